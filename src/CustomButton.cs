/*
 * Sizes on-screen key and input buttons from the current screen width. A static class holds the
 * layout values, and DynamicButtonResize overwrites some of them in place. Each resize method
 * stores the screen size and reserves OUTOFSAFEWIDTHAREA percent of the width as SAFE_AREA_WIDTH.
 * It then splits the remaining width by a column count and gives GAPX_AS_PERCENTAGE percent of
 * each column to the gap. Code that reads these widths or gaps needs the matching method to run
 * first.
 */
using UnityEngine.UI;
using UnityEngine;

public static class CustomButton_Data
{
    public static float SCREEN_WIDTH;
    public static float SCREEN_HEIGHT;
    public static int INPUT_MAXCOLUMN_IN_ROW = 12;
    public static int MAXCOLUMN_IN_ROW = 8;
    public static float KEY_BUTTON_GAP_X = 30f;
    public static float INPUT_BUTTON_GAP_X = 8f;
    public static float INPUT_BUTTON_GAP_Y = 75f;
    public static float KEY_BUTTON_GAP_Y = 115f;
    //80*109
    public static float keybordKeyWidth = 80f;
    public static float keybordKeyHeight = 109f;
    /// <summary>
    /// Has no initializer, so it stays 0 until setInputBtnwidth runs.
    /// </summary>
    public static float inputBtnWidth;
    public static float keybordStartPosY = 170f;
    public static float inputStartPosY = 160f;
    public static float GAPX_AS_PERCENTAGE = 10;
    public static int MAX_KEYBOARD_LENGTH = 16;
    public static float inputBoxStartY = 10;
    /// <summary>
    /// Both resize methods overwrite this, so 780 holds only until one of them runs.
    /// </summary>
    public static float SAFE_AREA_WIDTH = 780f;
    public static float OUTOFSAFEWIDTHAREA = 50f;
    public static string KEYBOARD_BUTTON_TEXTURE = "keyboardbutton";
    public static string INPUT_BUTTON_TEXTURE = "CustomButon";


}

public class DynamicButtonResize
{

    public DynamicButtonResize()
    {

    }

    public void setKeyBtnwidth()
    {
        Debug.Log("first------------width:" + Screen.width);
        var minDimension = 0.0f;
       
        CustomButton_Data.SCREEN_WIDTH = Screen.width;
        CustomButton_Data.SCREEN_HEIGHT = Screen.height;

        CustomButton_Data.SAFE_AREA_WIDTH = CustomButton_Data.OUTOFSAFEWIDTHAREA * CustomButton_Data.SCREEN_WIDTH / 100;
        Debug.Log("first------------safearea:" + CustomButton_Data.SAFE_AREA_WIDTH);
 
        minDimension = (Screen.width - CustomButton_Data.SAFE_AREA_WIDTH) / CustomButton_Data.MAXCOLUMN_IN_ROW;

        // Example at 1080 pixels wide: the safe area is 540, the column is (1080 - 540) / 8 =
        // 67.5, the gap is 6.75 and the key width is 60.75.
        CustomButton_Data.KEY_BUTTON_GAP_X = minDimension * CustomButton_Data.GAPX_AS_PERCENTAGE / 100;
        CustomButton_Data.keybordKeyWidth = minDimension - CustomButton_Data.KEY_BUTTON_GAP_X;

    }



    public void setInputBtnwidth()
    {


        var minDimension = 0.0f;
       

        CustomButton_Data.SCREEN_WIDTH = Screen.width;
        CustomButton_Data.SCREEN_HEIGHT = Screen.height;


        CustomButton_Data.SAFE_AREA_WIDTH = CustomButton_Data.OUTOFSAFEWIDTHAREA * CustomButton_Data.SCREEN_WIDTH / 100;

        // The same formula as setKeyBtnwidth, on the input row's columns, gap and width.
        minDimension = (Screen.width - CustomButton_Data.SAFE_AREA_WIDTH) / CustomButton_Data.INPUT_MAXCOLUMN_IN_ROW;

        CustomButton_Data.INPUT_BUTTON_GAP_X = minDimension * CustomButton_Data.GAPX_AS_PERCENTAGE / 100;
        // At 1080 pixels wide: (1080 - 540) / 12 = 45, so the gap is 4.5 and the button width is
        // 40.5.
        CustomButton_Data.inputBtnWidth = minDimension - CustomButton_Data.INPUT_BUTTON_GAP_X;


    }




}
