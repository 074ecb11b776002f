using UnityEngine;

/// <summary>
/// The scene's references, set once when the scene is built and looked up through
/// Persistent&lt;GameObjects&gt;.Instance.
/// </summary>
public class GameObjects : Persistent<GameObjects>
{
    public GameObject inputBox, KeyBoard_panel, MainPanel, IpBtn, keyBtn, GamePanel, solvedInfo_panel,
        ImageScalePanel, TutorialPanel, TutorialPrevBtn, IAPPanel, ConfirmPanel, SettingPanel, MessagePanel,
        FreeCoinsPanel, RatePanel, InterstitialPanel, GameDownloadPanel, GameDownloadMsg, DiskableTxt,
        DiskableTxtHeading, DiskableTxtMsg, Vibration_txt, MsgUserHeading_txt, MsgUserInfo_txt,
        ConfirmDiaHeader_txt, ConfirmDiaMsg_txt, MessageText, LevelIndex_txt, ProgressBar_img, Poster_img,
        SolvedInfoPostr_img, SolvedReward_txt, SolvedPuzzleNextCenter, SolvedPuzzlNextBtn,
        SolvedPuzzleRateUsbtn, SolvedPuzzMoreGamesBtn, BlastConfetti, FreeHintsLikeUsFacebook,
        FreeHintsLikeUsFacebookUsed, FreeHintsFollowUsGPlus, FreeHintsFollowUsGPlusUsed, FreeHintsRateUs,
        FreeHintsRateUsUsed;

    public Sprite AudioOn, AudioOff;

    public GameObject[] CoinText, lstGo_PuzzleSolvers;
}
