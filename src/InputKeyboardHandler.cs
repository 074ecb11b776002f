/*
 * Builds and runs a letter-entry puzzle: an answer string becomes rows of input boxes, and its
 * letters plus random filler become a shuffled on-screen keyboard. createInputAndKeyboard drives
 * setup in a fixed order: it clears earlier buttons, parses the answer into rows and keys, lays
 * out the boxes and then the keys, with textureName choosing which prefab each button gets. Taps
 * are handled by listeners attached in prefabcreator: a key fills the first free box, a filled box
 * gives its letter back, and each tap re-runs updateInputBox, which styles boxes as empty, wrong
 * or correct and raises OnPuzzleSolve when every box matches. Boxes and keys are paired through
 * connectedClass links, while the marks array records, per box index, either "." for free or the
 * letter placed there; the reveal, remove and restore helpers edit links and marks together.
 */
#region "Namespaces"

using System;
using System.Linq;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

#endregion

public class InputKeyboardHandler : Persistent<InputKeyboardHandler>
{
    #region "Variables"
    
    public delegate void InputSolutionHandler();

    public event InputSolutionHandler OnPuzzleSolve;
    public event InputSolutionHandler OnPuzzleWrong;

    private int maxColumn = 13; // the maximum no of column you want to go in a row 
    private int maxColumnIN_ROW = 8;
    /// <summary>
    /// Button width used both by getStartX to centre a row and by arrangeRow to step from one
    /// button to the next; initialize sets it back to 55.
    /// </summary>
    private float btnwidth = 55;
    private float gapX = 10f;
    private float gapY = 10f;
    /// <summary>
    /// Reveal pattern aligned to the answer letters: '_' leaves a box for the player, and any other
    /// character pre-reveals it. setUp_string strips its spaces and '#' so that index i matches box
    /// i, and inputbox_datainit empties it after use.
    /// </summary>
    public string xmldefault_reveal = "tdddd_isis";
    string words = string.Empty;
    public List<string> xmlwords = new List<string>();
    public string tempstring = string.Empty;
    private string textureName = string.Empty;

    private GameObject top;
    private GameObject bottom;
    private GameObject center;
    private string fullword;
    private int count;
    public int currentword;
    /// <summary>
    /// Index of the box a key tap fills, taken from cursorposition; 999 means no free slot.
    /// </summary>
    private int cursor;
    private int cursermax;
    private PrefabClass cursorclassref;
    private float startX;
    private float startY;
    private GameObject keyboard;
    private GameObject IpContainer;
    /// <summary>
    /// Answer in upper case with spaces and '#' removed; its length is the number of boxes and
    /// bounds the loops that read marks and inputGo.
    /// </summary>
    private string realword;
    private string[] hashParts;
    private string[] lastPartWords;
    private int len;
    /// <summary>
    /// Answer rows as laid out, spaces kept; a space becomes an empty gap, not a box.
    /// </summary>
    public List<string> inputRows;
    /// <summary>
    /// The shuffled key string, cut into equal keyboard rows by createkeyBoard.
    /// </summary>
    public List<string> randomcharlist;
    /// <summary>
    /// One box per answer letter, in answer order; each box's number equals its index here.
    /// </summary>
    public List<PrefabClass> inputGo;
    public List<PrefabClass> keyboardGO;
    public List<PrefabClass> ipWrapper;
    /// <summary>
    /// Per-box state: "." is free, and any other value is the letter placed or revealed there.
    /// setUp_string sizes it to 30, and entries past the answer length stay ".", which matters to
    /// cursorposition.
    /// </summary>
    public string[] marks;
    public List<string> keyboardchar;
    List<int> unwantedkeys;
    char[] WordcharArray;
    GameObject revealbutn;
    GameObject removebtn;
    GameObject arrac;
    float CenterX;
    float CenterY;

    /// <summary>
    /// Set true by updateInputBox once every box holds its answer letter.
    /// </summary>
    public bool state = false;
    /// <summary>
    /// Indexed by IPBoxState values for boxes; indices 3 and 4 serve as the keys' visible and
    /// hidden backgrounds, and 4 is also applied to a box emptied by a tap.
    /// </summary>
    public Sprite[] inputSprites;
    [HideInInspector]
    private float buttonHeight, buttonWith;
    #endregion

    public InputKeyboardHandler() {
    }


    #region "Public Functions"
    /// <summary>
    /// Raises OnPuzzleSolve only when some handler is subscribed; updateInputBox calls it after a
    /// solved check.
    /// </summary>
    public void puzzleSolved()
    {
        if (OnPuzzleSolve != null) {
            OnPuzzleSolve();
        }
    }

    /// <summary>
    /// Caches the keyboard panel and the input-box parent from the shared GameObjects instance;
    /// createInputAndKeyboard calls it first so that layout has both parents.
    /// </summary>
    public void initialize (GameObject Keyboard_panel) {
        keyboard = Keyboard_panel;
        IpContainer = Persistent<GameObjects>.Instance.inputBox;
      
       
        CenterX = Screen.width / 2;
        CenterY = Screen.height / 2;

        btnwidth = 55;
    }

    

    /// <summary>
    /// Applies xmldefault_reveal after the boxes exist. Each box whose pattern character isn't '_'
    /// gets its component disabled, which the box tap handler checks so that a revealed letter
    /// can't be removed. Its answer letter is also recorded in marks so that cursorposition and
    /// findFreePosition skip it. The pattern needs at least one character per box, and it is
    /// emptied at the end so the next puzzle starts without one.
    /// </summary>
    public void inputbox_datainit() {
        for (int i = 0; i < inputGo.Count; i++) {
            if (!xmldefault_reveal[i].Equals('_')) {
                inputGo[i].enabled = false;
                marks[i] = inputGo[i].nativecharacter;
                inputGo[i].showText();
            }
            ChangeColorOfIp(xmldefault_reveal);
        }
        xmldefault_reveal = string.Empty;
    }

    /// <summary>
    /// Same restore as inputbox_datainit, driven by a saved pattern, but boxes are locked through
    /// inActivate and the pattern is left as passed in.
    /// </summary>
    public void RestoreUserData(string _strDataToRestore) {
        for (int i = 0; i < inputGo.Count; i++) {
            if(!_strDataToRestore[i].Equals('_')) {
                inputGo[i].inActivate();
                marks[i] = inputGo[i].nativecharacter;
                inputGo[i].showText();
            }
            ChangeColorOfIp(_strDataToRestore);
        }
        
    }

    /// <summary>
    /// Locks one box as revealed: marks it filled with its answer letter, shows it, gives it the
    /// RevealedBox sprite and turns its button off.
    /// </summary>
    public void RestoreUserDataOfIndex(int iIndex) {
        int intClr = (int)IPBoxState.RevealedBox;
            inputGo[iIndex].inActivate();
            inputGo[iIndex].changeTextColor(Color.white);
            marks[iIndex] = inputGo[iIndex].nativecharacter;
            inputGo[iIndex].showText();
            inputGo[iIndex].GetComponent<Image>().sprite = inputSprites[intClr];
            inputGo[iIndex].GetComponent<Button>().interactable = false;
        
    }

    /// <summary>
    /// Styles each revealed position ('_' excluded) as RevealedBox. Because the button becomes
    /// non-interactable, the empty and wrong branches of updateInputBox leave these boxes alone.
    /// </summary>
    public void ChangeColorOfIp(string str_xmlRevealData) {
        int intClr = (int)IPBoxState.RevealedBox;
        for (int i = 0; i < str_xmlRevealData.Length; i++) {
            if (!str_xmlRevealData[i].Equals('_')) {
                inputGo[i].changeTextColor(Color.white);
                inputGo[i].GetComponent<Image>().sprite = inputSprites[intClr];
                inputGo[i].GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Styles one box as revealed and sets its referenced text to its answer letter; RevealOneKey
    /// passes the index that revealOneOperation reported.
    /// </summary>
    public void ChangeColorOfIpToReveal(int _iRevealedIndex) {
        int intClr = (int)IPBoxState.RevealedBox;
        inputGo[_iRevealedIndex].changeTextColor(Color.white);
        inputGo[_iRevealedIndex].GetComponent<Image>().sprite = inputSprites[intClr];
        inputGo[_iRevealedIndex].GetComponent<Button>().interactable = false;
        inputGo[_iRevealedIndex].setreferencedtextChar(inputGo[_iRevealedIndex].nativecharacter);
    }

    public void ChangeColorOfIpToNormal(string str_xmlRevealData) {
        // The argument is ignored; the length comes from realword, the answer without spaces and
        // '#', one letter a box.
        str_xmlRevealData = realword;
        // Every answer box gets the NormalBox sprite and white text, and its button is turned off,
        // so updateInputBox will not restyle it afterwards.
        int intClr = (int)IPBoxState.NormalBox;
        for (int i = 0; i < str_xmlRevealData.Length; i++) {
            inputGo[i].changeTextColor(Color.white);
            inputGo[i].GetComponent<Image>().sprite = inputSprites[intClr];
            inputGo[i].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Shows every box's text in white and gives all boxes the CorrectBox sprite; userchar and
    /// marks are not changed, so checkSolution still reports what the player entered.
    /// </summary>
    public void FillInputBoxWithSolution() {

        for (int i = 0; i < inputGo.Count; i++) {
            inputGo[i].showText();
            inputGo[i].changeTextColor(Color.white);
        }
        ShowCorrectColor();
    }

    public void ShowCorrectColor() {
        for (int i = 0; i < inputGo.Count; i++) {
            inputGo[i].GetComponentInChildren<Image>().sprite = inputSprites[(int)IPBoxState.CorrectBox];
        }
    }

    void setUpSprite() {
        // useless function
    }

    /// <summary>
    /// Entry point for a new puzzle, and the order matters. initialize sets the parents,
    /// clearcanvas destroys the previous buttons and nulls the lists, and setUp_string recreates
    /// the lists and rows. Boxes are then built before keys. When the keyboard panel is missing,
    /// the new lists stay empty and nothing is laid out.
    /// </summary>
    public void createInputAndKeyboard(string s) {
        initialize(Persistent<GameObjects>.Instance.KeyBoard_panel);
        Persistent<GameObjects>.Instance.MainPanel.SetActive(true);
        clearcanvas();   // jo b create hua pehle agare hai toh remove kardo 

        setUp_string(s);

        if (keyboard == null) {

        }
        else {

            keyboard.SetActive(true);
            textureName = CustomButton_Data.INPUT_BUTTON_TEXTURE;
            float startypos = 0;
            // Top Y for the boxes by row count: 2 rows start at 100, 3 at 120, and any other count
            // at 50. createButtonInRow subtracts the row gap before the first row, so row one sits
            // at this value minus INPUT_BUTTON_GAP_Y.
            if (inputRows.Count == 2)
            {
                startypos = 100f;
            }
            else if (inputRows.Count == 3)
            {
                startypos = 120f;
            }
            else
            {
                startypos = 50f;
            }

            createButtonInRow(inputRows, inputGo, IpContainer, startypos, CustomButton_Data.INPUT_BUTTON_GAP_Y, CustomButton_Data.INPUT_BUTTON_GAP_X, true);
            // textureName must change before the keys are built, because prefabcreator chooses the
            // prefab from it.
            textureName = CustomButton_Data.KEYBOARD_BUTTON_TEXTURE;

            createkeyBoard(keyboardGO, keyboard);
            cursorclassref = inputGo[0];
            currentword = 1;
        }
    }

    /// <summary>
    /// Lays out rows from the top down. Each row first moves Y down by gapY, so gapY alone sets the
    /// row pitch. The row's character count, spaces included, then picks even or odd centring.
    /// </summary>
    void createButtonInRow(List<string> fullWord_As_List, List<PrefabClass> containerList, GameObject parentas_Go,
                                     float startY, float gapY, float gapX, bool inputorkey) {
        int strlen = 0;
        for (int i = 0; i < fullWord_As_List.Count; i++) {
            startY -= gapY;
            strlen = fullWord_As_List[i].Length;
           
            if (( strlen % 2) == 0) {    // even
                startX = getStartX(strlen, true, gapX);                                          //this will make sure the alignment start from the center of screen 
                 arrangeRow(fullWord_As_List[i], startX, startY, gapX, 0, containerList, inputorkey,parentas_Go);    //fill row by row
            }
            if((strlen % 2 )!=0) {
                startX = getStartX(strlen, false, gapX);
               arrangeRow(fullWord_As_List[i], startX, startY, gapX, 1,containerList,inputorkey, parentas_Go);       //odd
            }
        }
    }

    /// <summary>
    /// Returns the X of a row's left edge so that the row centres on zero. With btnwidth 55 and a
    /// gap of 10, an odd row of 5 gives -(2*55 + 2*10 + 22.5) = -152.5; arrangeRow then adds
    /// i*(55+10) + 22.5, so box 2 lands at 0. An even row of 4 gives -(5 + 110 + 10) = -125.
    /// </summary>
    float getStartX(int len, bool even, float gapx) {

        float temp = 0;
        if (even) {
            temp = -1 * ((gapx / 2) +
                                              ((len / 2) * btnwidth) +
                                              ((((len / 2) - 1) * (gapx))));
        } else {
            temp = -1 * (
                         ((len / 2) * btnwidth) + (len / 2) * (gapx) + 22.5f // for odd ones the starting point is the center of button
                           );
        }
        return temp;
    }

    /// <summary>
    /// Creates one button per non-space character. A space still advances i, so "AB CD" puts
    /// buttons at slots 0, 1, 3 and 4, with a gap between the words. The position given to
    /// prefabcreator does not last: after parenting, the final spot comes from the Translate that
    /// uses the startX field.
    /// </summary>
    void arrangeRow(string str, float start, float startY, float gapx, int flag,List<PrefabClass>containerlist,bool inputorkey,GameObject parentas_GO) {
        GameObject tempgo = null;

        for (int i = 0; i < str.Length; i++) {
            if (str[i] != ' ') {
                if (flag == 0) {
                    tempgo = prefabcreator(startX + (i * btnwidth + gapx * i + btnwidth), startY);
                }
                if (flag == 1) {

                    tempgo = prefabcreator(((startX + (i * btnwidth) + ((i) * gapx))), startY);

                }
                // PrefabClass is added here, after prefabcreator has attached the click listener,
                // so the listener looks the component up at click time.
                var tempscrpt = tempgo.AddComponent<PrefabClass>();
                RectTransform trans = tempgo.GetComponent<RectTransform>();
                tempscrpt.settextref(tempgo.GetComponentInChildren<Text>());
                tempscrpt.changetext(string.Empty);
                tempscrpt.nativecharacter = str[i].ToString();
                tempscrpt.setnativetextchar(str[i].ToString());
                // Keys show their letter at once and get sprites 3 and 4 as their visible and
                // hidden backgrounds; boxes start blank with NormalBox.
                if (!inputorkey) {
                    tempgo.GetComponentInChildren<Text>().text = str[i].ToString();
                    tempscrpt.setNormalBackground(inputSprites[3]);
                    tempscrpt.setReferenceInvisibleBackground(inputSprites[4]);
                } else {
                    tempscrpt.changeBackGroundSprite(inputSprites[(int)IPBoxState.NormalBox]);
                }

                tempscrpt.ChangeTextToCustomColor(new Color32(75, 54, 42, 255));
                tempscrpt.inputorkey = inputorkey;

                // Only boxes are numbered, from count, which setUp_string resets to 0. Because
                // boxes are added in answer order, number equals the box's index in inputGo and in
                // marks.
                if (inputorkey) {
                    tempscrpt.number = count;
                    count++;
                }

                tempgo.transform.parent = parentas_GO.transform;
                tempgo.transform.localPosition = parentas_GO.transform.localScale;
                tempgo.transform.Translate(0,0,0);
                tempgo.transform.Translate(startX + (i * btnwidth + i * gapx + 22.5f), startY, 0);
                containerlist.Add(tempscrpt);
            }
        }
        // Runs the solution check after every row, including during the build.
        updateInputBox();
    }

    /// <summary>
    ///  String string manupulation of os string 
    /// </summary>
    /// <param name="str_param"></param>
    void setUp_string(string str_param) {

        // Resets all per-puzzle state; marks gets 30 slots, each set to "." below.
        count = 0;
        keyboardchar = new List<string>();
        keyboardGO = new List<PrefabClass>();
        inputGo = new List<PrefabClass>();
        unwantedkeys = new List<int>();
        inputRows = new List<string>();
        randomcharlist = new List<string>();
        marks = new string[30];

        // Strips the reveal pattern the same way as the answer, so both index the boxes alike.
        xmldefault_reveal = String.Join(string.Empty, xmldefault_reveal.Split(' ', '#'));
       
        words = str_param.ToUpper();
        // tempstring, realword and fullword all start as the upper-case answer with spaces and '#'
        // removed.
        tempstring = realword = fullword = String.Join(string.Empty, words.Split(' ', '#'));

        cursermax = realword.Length;
        WordcharArray = realword.ToCharArray();

        for (int k = 0; k < marks.Length; k++)
            marks[k] = ".";

        // Pads tempstring with random letters. j runs from 0 to MAX_KEYBOARD_LENGTH minus the
        // length, inclusive, which is one more than needed: a 10-letter answer with a limit of 14
        // gets 5 letters, making 15, and only the first 14 become keys. A longer answer gets no
        // padding, and only its first MAX_KEYBOARD_LENGTH letters become keys.
        for (int i = CustomButton_Data.MAX_KEYBOARD_LENGTH - tempstring.Length, j = 0; j <= i; j++)
        {
            tempstring += (RandomLetter.GetLetter());
        }
        for (int i = 0; i < CustomButton_Data.MAX_KEYBOARD_LENGTH; i++)
        {
            keyboardchar.Add(tempstring[i].ToString());
        }

        // Fisher-Yates shuffle: UnityEngine.Random.Range with ints excludes its maximum, so
        // position i swaps with a random position from i to the end, itself included.
        for (int i = 0; i < keyboardchar.Count; i++) {

            string temp = keyboardchar[i];
            int Ranoffset = UnityEngine.Random.Range(i, keyboardchar.Count);

            keyboardchar[i] = keyboardchar[Ranoffset];
            keyboardchar[Ranoffset] = temp;
        }

        // From here on, fullword holds the shuffled keyboard string, not the answer.
        // createkeyBoard slices it into rows.
        fullword = string.Join(string.Empty, keyboardchar.ToArray());

        // Every '#' part except the last becomes its own input row verbatim, spaces kept. Because
        // rows keep the answer's order and boxes skip spaces, the non-space characters of
        // inputRows read back as realword, so box i holds realword[i].
        hashParts = words.Split('#');
        len = hashParts.Length;
        for (int i = 0; i < len - 1; i++) {
            inputRows.Add(hashParts[i]);
        }
        // The last part is packed greedily by words: a word joins the row when row length + 1 +
        // word length fits INPUT_MAXCOLUMN_IN_ROW. With a limit of 8, "GOOD MORNING SUN" gives
        // GOOD (4+1+7=12), MORNING (7+1+3=11) and SUN. A word longer than the limit still gets a
        // row to itself.
        string row = hashParts[len - 1];
        lastPartWords = row.Split(' ');
        row = lastPartWords[0];

        for (int i = 1; i < lastPartWords.Length; i++) {
            if ((row.Length + lastPartWords[i].Length + 1) <= CustomButton_Data.INPUT_MAXCOLUMN_IN_ROW) {
                row = row + " " + lastPartWords[i];
            } else {
                inputRows.Add(row);
                row = lastPartWords[i];
            }
        }
        // An answer ending in '#' leaves an empty last part, which adds no row.
        if (row != string.Empty) {
            inputRows.Add(row);
        }
    }

    /// <summary>
    /// INTERNAL TO INPUT PUZZLE
    /// </summary>
    public void clearcanvas(){
        // Destroys all boxes and keys and nulls the lists and marks; until setUp_string runs
        // again, methods that read them would hit null references. fullword, the panels and the
        // reveal pattern are kept.
        if (keyboardGO != null) {
            for (int i = 0; i < keyboardGO.Count; i++) {
                keyboardGO[i].destroyprefab();
            }
            keyboardGO.Clear();
            keyboardGO = null;
        }
        if (inputGo != null) {
            for (int i = 0; i < inputGo.Count; i++) {
                inputGo[i].destroyprefab();
            }
            inputGo.Clear();
            inputGo = null;
        }
        keyboardchar = null;
        unwantedkeys = null;

        if (inputRows != null) {
            inputRows.Clear();
            inputRows = null;
        }
        randomcharlist = null;
        WordcharArray = null;

        this.tempstring = this.realword = this.words = null;
        startX = startY = 0f;
        hashParts = null;
        lastPartWords = null;
        marks = null;
        count = 0;
    }


    /// <summary>
    /// Destroys only the keys; boxes, marks and the boxes' links remain.
    /// </summary>
    public void ClearKeyboard() {
        if (keyboardGO != null) {
            for (int i = 0; i < keyboardGO.Count; i++) {
                keyboardGO[i].destroyprefab();
            }
            keyboardGO.Clear();
            keyboardGO = null;
        }

    }
    void revealBydefault(string xmlreveal) {

    }

    //prefab related code 

    void createkeyBoard(List<PrefabClass> kbrdlist, GameObject parentas_Go) {
        // Cuts the shuffled fullword into equal rows: rows = MAX_KEYBOARD_LENGTH /
        // MAXCOLUMN_IN_ROW, and row length = MAX_KEYBOARD_LENGTH / rows, both by integer division.
        // With 21 and 7 that is 3 rows of 7; with 20 and 7 it is 2 rows of 10. Keys are laid out
        // with inputorkey false, so they get no number.
        int rowsInKeyboard = CustomButton_Data.MAX_KEYBOARD_LENGTH / CustomButton_Data.MAXCOLUMN_IN_ROW;
        int len = CustomButton_Data.MAX_KEYBOARD_LENGTH / rowsInKeyboard;

        for (int j = 0; j < rowsInKeyboard; j++)
        {
            randomcharlist.Add(fullword.Substring(j * len, len));
        }
        createButtonInRow(randomcharlist, keyboardGO, parentas_Go, CustomButton_Data.keybordStartPosY, CustomButton_Data.KEY_BUTTON_GAP_Y, CustomButton_Data.KEY_BUTTON_GAP_X, false);
    }

    // answer related code 

    string getinputboxAs_string() {
        // One character per answer box: the placed letter, or a space where userchar is the empty
        // string.
        string temp = string.Empty;
        for (int i = 0; i < realword.Length; i++) {
            if (inputGo[i].userchar == string.Empty) {
                temp = temp + " ";
            } else {
                temp = temp + inputGo[i].userchar;
            }
        }
        return temp;
    }

    List<string> getInputBoxAsList() {
        
        List<string> li = new List<string>();

        for (int i = 0; i < realword.Length; i++) {
            if (inputGo[i].userchar == string.Empty) {
                li.Add(" ");
            } else {
                li.Add(inputGo[i].userchar);
            }
        }
        return li;
    }

    /// <summary>
    /// removeOp related code 
    /// </summary>
    /// <returns></returns>
    public bool removeOperation() {

        // Pairs wrong boxes with keys that could still fix them. wrongInPos holds boxes whose
        // placed letter differs from the answer, empty ones included. wrongInkeyboard holds keys
        // that are free or sit in a box needing another letter.
        List<int> wrongInPos = getWrongInPositions();
        List<int> wrongInkeyboard = getwrongKeyboard();

        bool norem = true;

        // For each such key, if some wrong box needs its letter, the key is made visible again,
        // the box is emptied and unlinked, and its mark is reset. Both then leave their lists, so
        // one key serves one box, and i steps back because RemoveAt shifted the next key into slot
        // i. A key whose letter no wrong box needs is deactivated and unlinked.
        for (int i = 0; i < wrongInkeyboard.Count; i++) {
            for (int b = 0; b < wrongInPos.Count; b++) {
                if (keyboardGO[wrongInkeyboard[i]].nativecharacter == inputGo[wrongInPos[b]].nativecharacter) {
                    norem = false;
                    keyboardGO[wrongInkeyboard[i]].changetovisible();
                    inputGo[wrongInPos[b]].changetext(string.Empty);
                    inputGo[wrongInPos[b]].connectedClass = null;
                    keyboardGO[wrongInkeyboard[i]].connectedClass = null;
                    marks[wrongInPos[b]] = ".";
                    wrongInkeyboard.RemoveAt(i);
                    wrongInPos.RemoveAt(b);
                    i = i - 1;
                    break;
                }
            }
            if (norem) {
                keyboardGO[wrongInkeyboard[i]].setActiveFalse();
                keyboardGO[wrongInkeyboard[i]].connectedClass = null;
            }
            norem = true;
        }
        // norem is reset to true after every key, so the return value is true in every case.
        return norem;
    }


    /// <summary>
    /// Indexes of keys that are unplaced, or placed in a box whose answer letter differs from the
    /// key's.
    /// </summary>
    List<int> getwrongKeyboard() {
        List<int> temp = new List<int>();
        for (int i = 0; i < keyboardGO.Count; i++) {
            if ((keyboardGO[i].connectedClass == null )) {
                temp.Add(i);

            } else if (keyboardGO[i].connectedClass != null) {
                if ( keyboardGO[i].connectedClass.nativecharacter != keyboardGO[i].nativecharacter) {
                    temp.Add(i);
                }
            }
        }
        return temp;
    }

    /// <summary>
    /// Returns the last box whose placed letter equals c, or 999 when none does.
    /// </summary>
    int getReferenceBynativeChar(string c)
    {
        int temp = 999;
        for (int i = 0; i < inputGo.Count; i++) {
            if (inputGo[i].userchar == c) {
                temp = i;
            }
        }
        return temp;
    }


    public void revealOneInput()
    {
        
    }

    /// <summary>
    /// Reveals one letter: a random free box when any exists, otherwise a wrongly filled box via
    /// revealByPassArray. It then re-runs the check.
    /// </summary>
    public void revealOperation() {

        List<int> lis = findFreePosition();
        if (lis.Count > 0) {
            revealByPassList(lis);
        } else {
            revealByPassArray(marks);
        }
        updateInputBox();
    }

    /// <summary>
    /// Like revealOperation, but also styles the revealed box as RevealedBox and returns its index.
    /// </summary>
    public int RevealOneKey()
    {
           
        int iReturn = revealOneOperation();
        ChangeColorOfIpToReveal(iReturn);
        updateInputBox();
        return iReturn;
    }

    /// <summary>
    /// Returns the index of the box it filled, or -1 when no key could supply the letter.
    /// </summary>
    public int revealOneOperation() {

        List<int> lis = findFreePosition();
        if (lis.Count > 0) {
            return revealByPassList(lis);
        } else {
            return revealByPassArray(marks);
        }
      
    }

    /// <summary>
    /// solve implementation
    /// </summary>
    public void solveQuiz() {
        // Every box is solved and given CorrectBox, the keys are deactivated, and updateInputBox
        // then runs the usual check.
        for (int i = 0; i < inputGo.Count; i++)
        {
            inputGo[i].solveInputBox();
            inputGo[i].changeBackGroundSprite(inputSprites[(int)IPBoxState.CorrectBox]);
        }
        
        hideKeyboard();
        updateInputBox();
    }
    #endregion

    #region "Private and Protected Functions"

    public void hideKeyboard() {
        for (int i = 0; i < keyboardGO.Count; i++) {
            keyboardGO[i].setActiveFalse();
        }

    }

    /// <summary>
    /// Free boxes within the answer length; marks slots beyond it are ignored.
    /// </summary>
    List<int> findFreePosition() {
        List<int> temp = new List<int>();
        for (int i = 0; i < realword.Length; i++) {
            if (marks[i] == ".") {
                temp.Add(i);
            }
        }
        return temp;
    }

    void displ() {
        for (int i = 0; i < inputGo.Count; i++) {
            if (inputGo[i].userchar == null) {

            }
        }
    }


    /// <summary>
    /// reveal by pass of list and array 
    /// </summary>
    /// <param name="lis"></param>
    int revealByPassList(List<int> lis) {
        // Picks a random free box and looks for a key with its letter. With 999, a free key is
        // found; it is linked to the box, recorded in marks and deactivated. With 888, the key
        // sits in a box where it is wrong; that box is emptied, its mark is reset through the
        // key's box number, and the key moves to the revealed box. Returns -1 when no key carries
        // the letter.
        int ranOffset = getRand_number(lis);

        int[] temp = getReferenceBynativeCharofkeyboard(inputGo[ranOffset].nativecharacter);
        if (temp[0] != 777) {
            if (temp[1] == 999) {
                inputGo[ranOffset].showText();
                inputGo[ranOffset].userchar = inputGo[ranOffset].nativecharacter;
                inputGo[ranOffset].connectedClass = keyboardGO[temp[0]];
                keyboardGO[temp[0]].connectedClass = inputGo[ranOffset];
                marks[ranOffset] = inputGo[ranOffset].nativecharacter;
                keyboardGO[temp[0]].setActiveFalse();
                return ranOffset;
            } else if (temp[1] == 888) {
                inputGo[ranOffset].showText();
                keyboardGO[temp[0]].connectedClass.changetext(string.Empty);
                marks[keyboardGO[temp[0]].connectedClass.number] = ".";
                inputGo[ranOffset].connectedClass = keyboardGO[temp[0]];
                keyboardGO[temp[0]].connectedClass.connectedClass = null;
                keyboardGO[temp[0]].connectedClass = inputGo[ranOffset];
                marks[ranOffset] = inputGo[ranOffset].nativecharacter;
                keyboardGO[temp[0]].changetoinvisible();
                return ranOffset;
            }
        }
        return -1;
    }

    /// <summary>
    /// Boxes whose placed letter is not the answer letter, empty boxes included.
    /// </summary>
    List<int> getWrongInPositions() {
        List<int> temp = new List<int>();

        for (int i = 0; i < inputGo.Count; i++) {
            if (inputGo[i].nativecharacter != inputGo[i].userchar) {
                temp.Add(i);
            }
        }
        return temp;
    }

    int[] findChar(string c) { // this checks for the character in the input box context and return wrt the ref
        int[] temp = new int[2];
        temp[0] = 777; // 777 means not found in inpuptbox
        temp[1] = 888; // 888 means free to insert new word so 999 means free 

        // Returns at the first box holding c where c is not its answer letter, with [1] set to
        // 999; otherwise the defaults 777 and 888 come back.
        for (int i = 0; i < inputGo.Count; i++) {
            if (inputGo[i].userchar == c && inputGo[i].nativecharacter != c) {

                temp[0] = i;
                temp[1] = 999;
                i = inputGo.Count;
                return temp;
            }
        }
        return temp;
    }

    int[] getReferenceBynativeCharofkeyboard(string c) {
        // Scans keys in list order and returns at the first key with letter c that is either free
        // ([1] = 999) or sitting in a box whose placed letter is wrong ([1] = 888). An earlier
        // misplaced key wins over a later free one. [0] stays 777 when neither exists, and callers
        // test [0] before [1], since 888 is also the default.
        int[] temp = new int[2];
        temp[0] = 777;
        temp[1] = 888;

        for (int i = 0; i < keyboardGO.Count; i++) {
            if (keyboardGO[i].nativecharacter == c && keyboardGO[i].connectedClass == null) {
                temp[0] = i;
                temp[1] = 999;
                return temp;
            } else if (keyboardGO[i].nativecharacter == c && keyboardGO[i].connectedClass != null) {

                if (keyboardGO[i].connectedClass.userchar != keyboardGO[i].connectedClass.nativecharacter) {
                    temp[0] = i;
                    temp[1] = 888;
                    return temp;
                }
            } else
                continue;
        }
        return temp;
    }

    int revealByPassArray(string[] array) {

        List<int> wrongInPosCopy = getWrongInPositions();

        // Runs when no box is free and picks a wrongly filled box. With a single such box the
        // index is 0 either way, since Range(0, 0) returns 0.
        if (wrongInPosCopy.Count != 0) {
            int ln = wrongInPosCopy.Count;
            if (ln == 1)
                ln--;
            int ranOffset = UnityEngine.Random.Range(0, ln);

            int[] temp = getReferenceBynativeCharofkeyboard(inputGo[wrongInPosCopy[ranOffset]].nativecharacter);
            if (temp[0] != 777) {
                // A free key has the right letter: the box's current key goes back to the keyboard
                // and is unlinked, then the box takes the free key and records its answer letter.
                if (temp[1] == 999) {
                    inputGo[wrongInPosCopy[ranOffset]].showText();
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass.changetovisible();
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass.userchar = string.Empty;
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass.connectedClass = null;
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass = keyboardGO[temp[0]];
                    keyboardGO[temp[0]].connectedClass = inputGo[wrongInPosCopy[ranOffset]];
                    marks[wrongInPosCopy[ranOffset]] = inputGo[wrongInPosCopy[ranOffset]].nativecharacter;
                    keyboardGO[temp[0]].setActiveFalse();
                    return wrongInPosCopy[ranOffset];

                } else if (temp[1] == 888) {
                    // The right key sits in another wrong box. This box gives back its own key,
                    // the other box is emptied and marked free through its number, and the key
                    // moves here with the answer letter. The reveal fixes one box but frees
                    // another.
                    inputGo[wrongInPosCopy[ranOffset]].changetext(string.Empty);
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass.connectedClass = null;
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass.changetovisible();
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass = null;

                    keyboardGO[temp[0]].connectedClass.changetext(string.Empty);
                    int oldIndex = keyboardGO[temp[0]].connectedClass.number;

                    keyboardGO[temp[0]].connectedClass.connectedClass = null;

                    marks[oldIndex] = ".";

                    keyboardGO[temp[0]].setActiveFalse();
                    keyboardGO[temp[0]].connectedClass = inputGo[wrongInPosCopy[ranOffset]];
                    marks[wrongInPosCopy[ranOffset]] = ".";

                    inputGo[wrongInPosCopy[ranOffset]].connectedClass = keyboardGO[temp[0]];
                    inputGo[wrongInPosCopy[ranOffset]].showText();
                    inputGo[wrongInPosCopy[ranOffset]].connectedClass.changetoinvisible();
                    inputGo[wrongInPosCopy[ranOffset]].userchar = inputGo[wrongInPosCopy[ranOffset]].nativecharacter;
                    marks[wrongInPosCopy[ranOffset]] = inputGo[wrongInPosCopy[ranOffset]].nativecharacter;
                    return wrongInPosCopy[ranOffset];
                }
            }
        }
        return -1;

    }

    /// <summary>
    /// Returns 0 while any box's userchar is the empty string, 1 when all are filled and one
    /// differs from its answer letter, and 2 when every box matches. Emptiness is checked first, so
    /// a half-filled board is never styled as wrong.
    /// </summary>
    int checkSolution() {

        for (int i = 0; i < inputGo.Count; i++)
        {
            if (inputGo[i].userchar == string.Empty)
            {
                return 0;
            }
        }

        for(int i=0;i<inputGo.Count;i++)
        {
            if (inputGo[i].userchar == inputGo[i].nativecharacter)
            {
                continue;
            }
            else {
                return 1;
            }
           
          
        }
        return 2;
    }




    /// <summary>
    /// update input based on hit input manager is consider as external controller
    /// </summary>

    public void DeactivateIpBox()
    {
        // Calls inActivate on every box; ActivateIpBox undoes it with Activate.
        for (int i = 0; i < inputGo.Count; i++)
        {
            inputGo[i].inActivate();
        }
    }

    public void ActivateIpBox()
    {
        for (int i = 0; i < inputGo.Count; i++)
        {
            inputGo[i].Activate();
        }
    }


    void updateInputBox() {
        // Restyles boxes from checkSolution. In the empty and wrong cases only interactable boxes
        // are restyled, so revealed boxes keep their sprite.
        if (checkSolution() == 0) {
            // this is empty and circled
            for (int i = 0; i < inputGo.Count; i++) {
                if (inputGo[i].GetComponent<Button>().interactable) {
                    inputGo[i].GetComponentInChildren<Image>().sprite = inputSprites[(int)IPBoxState.NormalBox];   // make sure this takes only the InpuNormalBoxtonsprite
                }
            }
        } else if (checkSolution() == 1) {
            for (int i = 0; i < inputGo.Count; i++) {
                if (inputGo[i].GetComponent<Button>().interactable)
                {
                    inputGo[i].changeTextColor(Color.white);
                    inputGo[i].GetComponentInChildren<Image>().sprite = inputSprites[(int)IPBoxState.WrongBox];//circled red
                }
            }
            // Vibrates and plays the wrong-answer sound on every call that finds a full, wrong
            // board, such as each later tap.
            AnsWrongTransitions();
        } else if (checkSolution() == 2) {
            // Solved: setInBtnInvisible calls setActiveFalse on every box, then each box is
            // brought back with CorrectBox and a jump, staggered by 0.1 s per index, so box 3
            // returns after 0.3 s.
            setInBtnInvisible();

            for (int i = 0; i < inputGo.Count; i++) {

                
                inputGo[i].changeTextColor(Color.white);

                float pos = 0f + i*0.1f;

                StartCoroutine(PlayAnimationOfIpBox(inputGo[i],pos));
            }
            state = true; // solved
            puzzleSolved();

        }
    }

    void setInBtnInvisible() {
        for (int i = 0; i < inputGo.Count; i++) {
            inputGo[i].setActiveFalse();
        }
    }

    IEnumerator PlayAnimationOfIpBox(PrefabClass objPre,float _fHowLong) {

        // The null test uses Unity's destroyed-object check, so a box destroyed by clearcanvas
        // during the wait is skipped.
        yield return new WaitForSeconds(_fHowLong);
        if (objPre != null) {
            objPre.setActiveTrue();
            objPre.GetComponentInChildren<Image>().sprite = inputSprites[(int)IPBoxState.CorrectBox];
            objPre.PlayJumpAnimation(objPre);

        }


    }

    void AnsWrongTransitions() {

        Persistent<MusicManager>.Instance.VibrateDevice(10);
        Persistent<MusicManager>.Instance.PlayAnsWrong();
    }

    public void puzzleState(string empty)
    {
        

    }

    //common functions 
    int getRand_number(List<int> list) {
        // Returns a random element; int Range excludes its maximum, so any index from 0 to Count-1
        // can come back. revealByPassList only calls it with a non-empty list.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    int cursorposition() {
        // First "." across all 30 marks, or 999. Slots past the answer stay ".", so with every
        // answer box filled this returns the answer length (10 for a 10-letter answer) rather than
        // 999. That is why the key handler also checks cursor < inputGo.Count.
        int v = 999;
        for (int i = 0; i < marks.Length; i++) {
            if (marks[i] == ".") {
                v = i;
                break;
            }
        }
        return v;
    }

    //////////  /// prefab related code 
    GameObject prefabcreator( float x, float y) {


        
        GameObject go;

        // Chooses the box or the key prefab by textureName, which createInputAndKeyboard switches
        // between the two layouts.
        if (textureName == CustomButton_Data.INPUT_BUTTON_TEXTURE) {
            go = Instantiate(Persistent<GameObjects>.Instance.IpBtn, new Vector3(x, y),Quaternion.identity) as GameObject;
        } else {
            go = Instantiate(Persistent<GameObjects>.Instance.keyBtn, new Vector3(x, y), Quaternion.identity) as GameObject;
        }
        // One listener per button. A box tap (inputorkey true) works only on an enabled, filled
        // box: its key is made visible, both links clear, the mark goes back to "." and the box is
        // blanked. A key tap puts the key's letter into the first free box, links the two, records
        // the letter in marks and deactivates the key. Either way, the key sound plays and the
        // board is re-checked.
        go.GetComponent<Button>().onClick.AddListener(() => {
            PrefabClass temp = go.GetComponent<PrefabClass>();
            if (temp.inputorkey) {

                if (temp.enabled && marks[temp.number] != ".") {
                    temp.connectedClass.changetovisible();
                    temp.connectedClass.connectedClass = null;
                    temp.userchar = null;
                    marks[temp.number] = ".";
                    temp.changetext(string.Empty);
                    temp.changeBackGroundSprite(inputSprites[4]);
                    temp.connectedClass = null;
                }
            } else {
                cursor = cursorposition();

                if (cursor != 999 && cursor < inputGo.Count)
                {
                    cursorclassref = inputGo[cursor];
                    cursorclassref.changetext(temp.userchar);
                    cursorclassref.setRefClass(temp);
                    temp.connectedClass = cursorclassref;

                    cursorclassref.userchar = temp.nativecharacter;
                    cursorclassref.changetext(temp.nativecharacter);
                    temp.setActiveFalse();
                    marks[cursor] = temp.nativecharacter;
                    temp.connectedClass = cursorclassref;
                    temp.changeBackGroundSprite(inputSprites[4]);
                    cursorclassref.ChangeTextToCustomColor(new Color32(255, 255, 255, 255));
                }
            }
            PlayKeySound();
            updateInputBox();


        });
        return go;

    }
    public void DisableKeyboard() {
        // Both toggles need initialize to have run so that keyboard is set.
        keyboard.SetActive(false);
    }

    public void EnableKeyboard() {
        keyboard.SetActive(true);
    }


    #region "play sound"

    void PlayKeySound() {
        
        Persistent<MusicManager>.Instance.PlayAudio((int)SoundData.PressedKeySound);

    }
    #endregion
    #endregion
}
