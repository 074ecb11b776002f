/*
 * Runs the main screen and quiz flow of a picture word puzzle. On start it loads the saved level,
 * quiz and coin balance through GameData, and it builds each quiz screen from LoadDataFile text
 * and resource images. It moves to the next level and quiz when InputKeyboardHandler raises
 * OnPuzzleSolve. Coins are kept in _CoinBalance and written back with _Salt on pause, back
 * navigation, exit and some rewards, while hints, videos, social actions, installed titles and
 * purchases all change that same balance. Panels open and close through Transitions, and
 * _GoToPreviousPanel uses the top of that panel list to decide what the back key does. A second
 * keyboard path (KeyboardButtonListener, RevealOneInputLetter, RemoveUnusedKeyBoardLetters,
 * SolvedQuiz) places key buttons into answer slots by screen position and has its own hint prices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Linq;
using System.Text;

public class MainGui : Persistent<MainGui>
{
    /// <summary>
    /// Its x scale shows progress inside the current level in tenths, so quiz 3 of a level gives
    /// 0.2. PlayButtonListener, UpdateUI and NextQuiz each set it with their own formula.
    /// </summary>
    public GameObject ProgressBar;
    public GameObject LevelInfo;
    /// <summary>
    /// Encrypts and decrypts PlayerPrefs values with _Salt. Awake creates it before
    /// _InitializeUserPrefs, which needs it to seed the currentQuiz key.
    /// </summary>
    EnDec codec;
    /// <summary>
    /// True while the UpdateUI coroutine runs, so that _CheckSolution does not start a second copy
    /// when later input arrives during its waits.
    /// </summary>
    bool _UIUpdateInProgress;
    bool featuredGraphicsReady = false;
    string featuredGraphicsName;
    string featuredGraphicsLink;
    string featuredGraphicsDisc;
    string featuredGraphicsRew;
    /// <summary>
    /// Update forces a garbage collection whenever the frame count is a multiple of this value:
    /// with 35, that is frames 35, 70, 105 and so on. A value of zero makes the modulo throw
    /// DivideByZeroException.
    /// </summary>
    public int frameFreq = 35;
    /// <summary>
    /// Update copies this into Application.targetFrameRate whenever the two differ, so changing it
    /// in the Inspector at runtime takes effect on the next frame.
    /// </summary>
    public int TargetFrameRate = 120;

    /// <summary>
    /// _CurrentLevel and _CurrentQuiz are the quiz on screen, and _CoinBalance is the balance in
    /// memory. AddUserCoins only changes memory, while _UpdateCoins and SetScore calls write it
    /// through GameData.
    /// </summary>
    int _CurrentQuiz, _CurrentLevel, _CoinBalance;
    /// <summary>
    /// _Salt is passed to every GameData read and write and to the PremiumUser flag, so values
    /// written with one salt are read back with the same one.
    /// </summary>
    string _Salt, _HelperCalled, _PremiumUser;
    LoadDataFile _Data;
    /// <summary>
    /// Letters for the local keyboard: every non-blank solution letter plus random filler, at least
    /// _KeyLength entries, shuffled before use as KeyBoardBtn labels.
    /// </summary>
    List<string> _KeyboadKeys;

    /// <summary>
    /// Answer slots; slot i shows the letter for _Solution[i]. Slots past the solution length, and
    /// slots for blank characters, are deactivated.
    /// </summary>
    public GameObject[] InputBoxBtn;
    /// <summary>
    /// A key's index in this list fixes its home spot on the keyboard. _ResetKeyPosition and
    /// _ActivateKeyboard recompute that spot from the index.
    /// </summary>
    public List<GameObject> KeyBoardBtn;
    GameObject _EmptySlotGO;

    /// <summary>
    /// _InputFilled and _KeyBoardBtnInInputBox run parallel to InputBoxBtn: entry i says whether
    /// slot i holds a key and which key it holds. Both have 22 entries.
    /// </summary>
    bool[] _InputFilled;
    GameObject[] _KeyBoardBtnInInputBox;
    /// <summary>
    /// Letters of the current answer, blanks included and the '#' row break left out. _FirstRow and
    /// _SecondRow split the same letters by display row.
    /// </summary>
    List<string> _Solution;
    List<string> _FirstRow;
    List<string> _SecondRow;
    List<GameObject> _PanelContainer;
    List<string> _Images;

    /// <summary>
    /// Layout and price constants for the local keyboard. Answer rows sit at y 175 and 75 (175
    /// minus _OffsetPosY), and keyboard rows at -175 and -275. Code tells whether a key is in an
    /// answer slot only by comparing its y with 175 or 75, so those values must not overlap the
    /// keyboard rows. _KeyLength 20 gives two keyboard rows of 10.
    /// </summary>
    int _ShowAd = 1, _OffsetPosY = 100, _InputBoxPosY = 175,
        _KeyBoardStartPosition = -315, _KeyBoardBoxPosY = -175,
        _IBtnSpacing = 55, _KBtnSpacing = 70, _SolvePuzzleCharge = 30,
        _RemoveKeysCharge = 20, _RevealKeysCharge = 10, _KeyLength = 20;
    /// <summary>
    /// Pool for filler keyboard letters; CreateRandomKeyboarLetters picks from it with
    /// Random.Range(0, 26), which covers indexes 0 to 25.
    /// </summary>
    string[] _AlphaKeys = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
    /// <summary>
    /// _CanGoBack blocks the Escape key while UpdateUI runs. _AlignKeyboard makes keyboard
    /// positioning happen only on the first build. _KeyboardActive gates KeyboardButtonListener
    /// after a correct answer.
    /// </summary>
    bool _CanGoBack = true, _AlignKeyboard = true, _KeyboardActive = true;
    float _KeyScale = 1.0f;

    public Sprite AudioOn;
    public Sprite AudioOff;

    /// <summary>
    /// The action that the confirm dialog stands for. ShowConfirmDiaBox stores it and
    /// ListenerYesConfirmedBtn dispatches on it.
    /// </summary>
    public enum eValidationType { Reveal, Remove, Solve, Reset, QuitGame, ShowVideo };
    public GameObject[] QuizImagesTex;
    public GameObject[] Helper;
    public GameObject SolvedInfo;
    public GameObject Message;

    eValidationType mobjvalidationType;
    /// <summary>
    /// Answer text for the quiz on screen, taken from _Data.GetLevelQuizText. Its length also sizes
    /// the progress string that GameData returns.
    /// </summary>
    string mstrSolution;
    int _CurrenTutorialPage = 1;
    int iCoinsUser = 10;
    public bool mbisAudioOn = true;
    public bool mbisTutorialUsed = true;
    /// <summary>
    /// Counts solves since the last Rate or More Games offer. ShowNextorRateUsBtn compares it with
    /// miContinueSolveAfter and resets it to 1.
    /// </summary>
    int miCointinueSolve = 1;
    public bool mbIsVibrationOn = true;
    int miQuizLastSolved = 0; // current slovedquiz temporry stored
    StringBuilder mSbQuizData; // sb for level and quiz data
    StringBuilder mSbLevelData;
    int miLevel = 0;    // current level temporry stored
    /// <summary>
    /// 14 levels of 10 quizzes. Progress bars, poster names, level unlocks and the game-complete
    /// checks all derive from these two numbers.
    /// </summary>
    int _TotalLevel = 14;
    int _TotalQuizInALevel = 10;

    /***** coins transectoms ***/
    int miContinueSolveAfter = 5;
    /// <summary>
    /// Prices for the hints opened through the confirm dialog (RevealSolution, RemoveSolution,
    /// SolveQuiz). These are separate from the underscore prices that the local keyboard path uses.
    /// </summary>
    int miRevalOneKeyCharge = 60;
    int miRemoveKeysCharge = 100;
    int miSolvePuzzleCharge = 150;
    int miSocialCoins = 50;
    /// <summary>
    /// VideoAdDelay is the number of seconds added to mfVideoAdLock after each completed video, and
    /// VideoAdReward is the number of coins it pays.
    /// </summary>
    int VideoAdDelay = 120;
    int VideoAdReward = 60;
    int DailyFreeCoins = 50;
    int WelcomeCoins = 150;
    int miAnsCorrectCoins = 10;
    /// <summary>
    /// Set when a coin pack or video is chosen and cleared by BuyCoinsListener. If it is still
    /// false when the purchase panel is backed out of, _GoToPreviousPanel offers a free-coins
    /// video.
    /// </summary>
    public bool mbIsIapClicked = false;
    /// <summary>
    /// Seconds left before another rewarded video may play. It counts down in Update, and a video
    /// is available once it is zero or below.
    /// </summary>
    float mfVideoAdLock;

    /// <summary>
    /// Set by _UnlockNextLevel and consumed by _BuildGameScreenWithoutIenum, which shows the
    /// level-unlocked message once and then clears it.
    /// </summary>
    bool mbIsLevelCompleted = false;

    /// <summary>
    /// The codec and salt are set before _InitializeUserPrefs because that method encrypts the seed
    /// value for currentQuiz. MainPanel is added to the Transitions list here so it sits at the
    /// bottom of the stack that _GoToPreviousPanel inspects.
    /// </summary>
    void Awake()
    {
        codec = new EnDec();
        _Salt = "ENCRYPTION_SALT_PLACEHOLDER";
        _InitializeUserPrefs();

		GoogleAnalytics.StartTracking ();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // add be default the first panel in list
        Persistent<Transitions>.Instance.AddPanelInList(Persistent<GameObjects>.Instance.MainPanel);
    }

    void OnEnable()
    {
        // The handler is added here and removed in OnDisable, so a disabled MainGui does not react
        // when a puzzle is solved.
        Persistent<InputKeyboardHandler>.Instance.OnPuzzleSolve += new InputKeyboardHandler.InputSolutionHandler(puzzleSolved);
    }

    void OnDisable()
    {
        // Removing with a new delegate instance still detaches the one added in OnEnable, because
        // C# delegate equality compares the target and the method.
        Persistent<InputKeyboardHandler>.Instance.OnPuzzleSolve -= new InputKeyboardHandler.InputSolutionHandler(puzzleSolved);
    }

    /// <summary>
    /// The slot arrays are allocated with 22 entries before _InitializeUserData fills them; calling
    /// it earlier would index null arrays. The coin balance, level and quiz are then read from
    /// GameData, and the download rewards and the interstitial run only on Android.
    /// </summary>
    void Start()
    {
        mSbQuizData = new StringBuilder();
        mSbLevelData = new StringBuilder();
        _Solution = new List<string>();
        _FirstRow = new List<string>();
        _SecondRow = new List<string>();
        _Images = new List<string>();
        _Data = new LoadDataFile();
        _EmptySlotGO = new GameObject();
        _KeyboadKeys = new List<string>();
        _InputFilled = new bool[22];
        _PanelContainer = new List<GameObject>();
        _KeyBoardBtnInInputBox = new GameObject[22];
        _InitializeUserData();
        _CoinBalance = Persistent<GameData>.Instance.GetScore(_Salt);
        // PremiumUser writes an encrypted "false" on first run, so new players always see the
        // banner until a coin pack is credited.
        if (!PremiumUser())
        {
           Persistent<Advertisements>.Instance.ShowBanner();
        }
        SetupSocialBtns();
        SetVideoAvertismentStatus();
        LoadLevelData();
        LoadQuizData();
        ShowUserCoinsInUI();
		GoogleAnalytics.Client.SendScreenHit ("MainScreen");
        StopTheConfetti();
        if (Application.platform == RuntimePlatform.Android)
        {
            _DownloadReward();
            FreeHintsListenerDwnLoadGame();
        }
    }

    void FreeHintsListenerDwnLoadGame()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        Persistent<Native>.Instance.PlayInterstitial();       
    }

    /// <summary>
    /// Called every frame from Update. It stops once the lock reaches zero or below, so it ends
    /// slightly under zero by up to one frame's delta time.
    /// </summary>
    void UpdateVideoTimeGap()
    {
        if (mfVideoAdLock > 0.0f)
        {
            mfVideoAdLock -= Time.deltaTime;
        }
    }

    /// <summary>
    /// mfVideoAdLock starts at zero, so after this single decrement it is at or below zero and
    /// IsVidoAdAvailble is true from the first session.
    /// </summary>
    void SetVideoAvertismentStatus()
    {
        if (mfVideoAdLock >= 0.0f)
        {
            mfVideoAdLock -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Int32.Parse throws if GameData returns text that is not a whole number. miLevel holds the
    /// saved level and _CurrentLevel starts equal to it.
    /// </summary>
    void LoadLevelData()
    {
        string lStrLevelState = Persistent<GameData>.Instance.GetCurrntLevelState(_Salt);
        miLevel = Int32.Parse(lStrLevelState);
         _CurrentLevel = miLevel;
    }

    void LoadQuizData()
    {
        // miQuizLastSolved is the saved quiz within the level; GetcurrentQuiz later returns it
        // when a quiz screen is built.
        miQuizLastSolved = Int32.Parse(Persistent<GameData>.Instance.GetCurrntSolvedQuiz(_Salt));
        _CurrentQuiz = miQuizLastSolved;
    }

    /// <summary>
    /// An empty stored value means first run: an encrypted "false" is written and false is
    /// returned. After that, only a value that decrypts to "true" makes the player premium;
    /// anything else returns false.
    /// </summary>
    bool PremiumUser()
    {
        if (PlayerPrefs.GetString("PremiumUser") == string.Empty)
        {
            PlayerPrefs.SetString("PremiumUser", codec.Encrypt("false", _Salt));

            return false;
        }
        else if (codec.Decrypt(PlayerPrefs.GetString("PremiumUser"), _Salt).Equals("false"))
        {
            return false;
        }
        else if (codec.Decrypt(PlayerPrefs.GetString("PremiumUser"),_Salt).Equals("true"))
        {
            return true;
        }
        return false;
    }

    int GetUserCoins()
    {
        return _CoinBalance;
    }

    /// <summary>
    /// Replaces the in-memory balance with the stored one, which drops any unsaved in-memory
    /// changes.
    /// </summary>
    int GetUserCoinsFromDb()
    {
        _CoinBalance = Persistent<GameData>.Instance.GetScore(_Salt);
        return _CoinBalance;
    }

    void SetUserCoins(int _iCoins)
    {
       _CoinBalance = _iCoins;
    }

    void SetUserCoinsInDb(int _iCoins)
    {
        // Writes the stored score only; _CoinBalance is left as it was.
        Persistent<GameData>.Instance.SetScore(_iCoins, _Salt);
    }

    /// <summary>
    /// Changes memory only, and charges pass a negative amount. The value reaches storage when a
    /// caller such as _UpdateCoins, OnApplicationPause or ExitGame writes _CoinBalance.
    /// </summary>
    public void AddUserCoins(int _iCoins)
    {
        _CoinBalance = _CoinBalance + _iCoins;
    }

    /// <summary>
    /// Adds to the stored score, then keeps the larger of the stored and in-memory values. For
    /// example, with 100 stored, 120 in memory and 10 added, storage becomes 110 and memory stays
    /// 120.
    /// </summary>
    public void AddUserCoinsInDB(int _iCoins)
    {
        Persistent<GameData>.Instance.SetScore(Persistent<GameData>.Instance.GetScore(_Salt) + _iCoins, _Salt);
        int lInt = Persistent<GameData>.Instance.GetScore(_Salt);
        _CoinBalance = lInt > _CoinBalance ? lInt: _CoinBalance;
    }

    /// <summary>
    /// Every text in the CoinText list gets the in-memory balance, so call it after any change that
    /// should appear on screen.
    /// </summary>
    void ShowUserCoinsInUI()
    {
        foreach (GameObject lObjCoins in Persistent<GameObjects>.Instance.CoinText)
        {
            lObjCoins.GetComponent<Text>().text = _CoinBalance.ToString();
        }
    }

    /// <summary>
    /// Sets memory and storage together. Callers often pass _CoinBalance itself just to flush the
    /// in-memory value.
    /// </summary>
    void _UpdateCoins(int coins)
    {
        _CoinBalance = coins;
        Persistent<GameData>.Instance.SetScore(_CoinBalance, _Salt);
    }

    /// <summary>
    /// Writes the balance half a second after the coroutine starts and then waits another half
    /// second.
    /// </summary>
    IEnumerator SaveData()
    {
        yield return new WaitForSeconds(0.5f);
        Persistent<GameData>.Instance.SetScore(_CoinBalance,_Salt);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Runs only when the app is going into pause, and it flushes level, quiz and coins. Nothing is
    /// reloaded on resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveCurrentLevelData();
            SaveCurrentQuizData();
            _UpdateCoins(_CoinBalance);
        }
    }

    void Update()
    {
        UpdateVideoTimeGap();
        if (this.TargetFrameRate != Application.targetFrameRate)
        {
            Application.targetFrameRate = this.TargetFrameRate;
        }

        if (Time.frameCount % frameFreq == 0)
        {
            System.GC.Collect();
        }

       // _CanGoBack is false while UpdateUI plays the solved sequence, so Escape cannot leave the
       // game panel in the middle of it.
       if (Input.GetKeyDown(KeyCode.Escape) && _CanGoBack)
        {
         _GoToPreviousPanel();
        }
    }

    public void ListenerInstallAppBackClicked()
    {
        _GoToPreviousPanel();
    }

    /// <summary>
    /// The number returned by PlayInterstitial picks which title's store page to open. Zero and any
    /// number outside 1 to 5 do nothing. If the store string is neither value checked, no page
    /// opens but the analytics event is still sent.
    /// </summary>
    public void ListenerDownloadGameBtn()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        int iVal = Persistent<Native>.Instance.PlayInterstitial();
        switch (iVal)
        {
            case 0:
                break;
            case 1:
                if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.fruits.shootinggame.archery");
                }
                else if (Persistent<Strings>.Instance.AppStore == "AMAZON")
                {
                    Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.zensalix.fruits.shootinggame.archery");
                }
                GoogleAnalytics.Client.SendEventHit("Engagement","DownloadGame", "FSA",1);
                break;
            case 2:
                if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.mq");
                }
                else if (Persistent<Strings>.Instance.AppStore == "AMAZON")
                {
                    Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.zensalix.mq");
                }
                GoogleAnalytics.Client.SendEventHit("Engagement", "DownloadGame", "MQ", 1);
                break;
            case 3:
                if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.gte");
                }
                else if (Persistent<Strings>.Instance.AppStore == "AMAZON")
                {
                    Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.zensalix.guess.emoji.pop.quiz");
                }
                GoogleAnalytics.Client.SendEventHit("Engagement", "DownloadGame","GTE", 1);
                break;
            case 4:
                if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.pictrivia");
                }
                else if (Persistent<Strings>.Instance.AppStore == "AMAZON")
                {
                    Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.zensalix.pic.word.quiz");
                }
                GoogleAnalytics.Client.SendEventHit("Engagement", "DownloadGame", "PCT", 1);
                break;
            case 5:
                if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.emojimovie");
                }
                else if (Persistent<Strings>.Instance.AppStore == "AMAZON")
                {
                    Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.zensalix.guess.emoji.movie.film.quiz");
                }
                GoogleAnalytics.Client.SendEventHit("Engagement", "DownloadGame", "GTM", 1);
                break;
        }
    }

    /// <summary>
    /// For each title, the reward is given only if its PlayerPrefs flag is still empty and the
    /// package is found installed; the flag is then set so it pays once. With two new titles,
    /// loffer reaches 300 and the popup lists both names on separate lines.
    /// </summary>
    public void _DownloadReward()
    {
        int loffer = 0;
        string lStrInstalledGames = string.Empty;

        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        if (PlayerPrefs.GetString("fsa") == string.Empty &&
            Persistent<Native>.Instance.GetInstalledGames("com.zensalix.fruits.shootinggame.archery"))
        {
            PlayerPrefs.SetString("fsa", "true");
            lStrInstalledGames += "\n";
            lStrInstalledGames += "Fruit Shoot Archery";
            loffer += 150;
        }

        if (PlayerPrefs.GetString("gtb") == string.Empty &&
            Persistent<Native>.Instance.GetInstalledGames("com.zensalix.mq"))
        {
            PlayerPrefs.SetString("gtb", "true");
            lStrInstalledGames += "\n";
            lStrInstalledGames += "Movie Quiz";
            loffer += 150;
        }

        if (PlayerPrefs.GetString("gte") == string.Empty
            && Persistent<Native>.Instance.GetInstalledGames("com.zensalix.gte"))
        {
            PlayerPrefs.SetString("gte", "true");
            lStrInstalledGames += "\n";
            lStrInstalledGames += "Guess The Emoji";
            loffer += 150;
        }

        if (PlayerPrefs.GetString("gtm") == string.Empty
            && Persistent<Native>.Instance.GetInstalledGames("com.zensalix.emojimovie"))
        {
            PlayerPrefs.SetString("gtm", "true");
            lStrInstalledGames += "\n";
            lStrInstalledGames += "Guess The Emoji Movie";
            loffer += 150;
        }

        if (PlayerPrefs.GetString("pct") == string.Empty
            && Persistent<Native>.Instance.GetInstalledGames("com.zensalix.pictrivia"))
        {
            PlayerPrefs.SetString("pct", "true");
            lStrInstalledGames += "\n";
            lStrInstalledGames += "Pics Trivia";
            loffer += 150;
        }

        if (loffer > 0)
        {
            Persistent<MusicManager>.Instance.PlayRewardAudioAudio();
            ShowGameDownlodPopup("You get\n+ " + loffer + " free coins\nfor downloading" + lStrInstalledGames);
            // Unlike most rewards, this one is written to storage at once through _UpdateCoins.
            _UpdateCoins(_CoinBalance+loffer);
            ShowUserCoinsInUI();
			if( Persistent<Native>.Instance.DeactivateIntertitial()){}
        }
    }

    void ShowGameDownlodPopup(string strMsg)
    {
        Persistent<GameObjects>.Instance.GameDownloadMsg.GetComponent<Text>().text = strMsg;
        VerticleTransitionFwd(Persistent<GameObjects>.Instance.GameDownloadPanel);
    }

    /// <summary>
    /// The order of checks matters. An open download popup is closed first, then a visible
    /// interstitial panel, and only after that is the top of the Transitions list used to pick the
    /// action. Each early return skips the _CanGoBack reset at the end.
    /// </summary>
    void _GoToPreviousPanel()
    {
        PlaybuttonClickAudio();
        if (Persistent<Transitions>.Instance._PanelContainer.Contains(Persistent<GameObjects>.Instance.GameDownloadPanel))
        {
            VerticleTransitionRev(Persistent<GameObjects>.Instance.GameDownloadPanel);
            return;
        }

		if (Persistent<GameObjects>.Instance.InterstitialPanel.activeInHierarchy) {
			_DownloadReward();
			_UpdateCoins(_CoinBalance);
			VerticleTransitionRev (Persistent<GameObjects>.Instance.InterstitialPanel);
			return;
		}

        // Leaving the game panel flushes coins, level and quiz before sliding back, so progress
        // made during play is stored.
        if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.GamePanel)
        {
            _UpdateCoins(_CoinBalance);
            SaveCurrentLevelData();
            SaveCurrentQuizData();
            SolvedInfo.SetActive(false);
            Persistent<Transitions>.Instance.HorizontalTransitionReverse(Persistent<GameObjects>.Instance.GamePanel);
        }
        else if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.InterstitialPanel){
			_DownloadReward();
			_UpdateCoins(_CoinBalance);
			VerticleTransitionRev(Persistent<GameObjects>.Instance.InterstitialPanel); 
		}
        else if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.MainPanel)
        {
            Persistent<GameData>.Instance.SetScore(_CoinBalance, _Salt);
            ShowExitGamePopup();
        }
        else if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.solvedInfo_panel)
        {
            VerticleTransitionRev(Persistent<GameObjects>.Instance.solvedInfo_panel);
            HorizentalTransitionRev(Persistent<GameObjects>.Instance.GamePanel);
        }
        else if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.ImageScalePanel)
        {
            ScaleDownPoster();
        }
        else if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.TutorialPanel)
        {
            // do nothing
        }
        else if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.InterstitialPanel)
        {
            _DownloadReward();
            AddUserCoinsInDB(_CoinBalance);
			VerticleTransitionRev(Persistent<GameObjects>.Instance.InterstitialPanel);
        }
        else if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.IAPPanel)
        {
            if (!mbIsIapClicked)
            {
                mbIsIapClicked = false;
                ShowConfirmDiaBox("FREE COINS", "Watch a video ad and get " + VideoAdReward + " FREE coins", eValidationType.ShowVideo);
                VerticleTransitionRev(Persistent<GameObjects>.Instance.IAPPanel);
            }
            else
            {
                VerticleTransitionRev(Persistent<GameObjects>.Instance.IAPPanel);
            }
        }
        else
        {
            VerticleTransitionRev(Persistent<Transitions>.Instance.PreviousPanelFromList());
        }

        // Restores back navigation in case UpdateUI left it blocked.
        _CanGoBack = true;
    }

    /// <summary>
    /// Checks the panel list so that repeated Escape presses on the main panel do not stack more
    /// than one quit dialog.
    /// </summary>
    void ShowExitGamePopup()
    {
        if (!Persistent<Transitions>.Instance._PanelContainer.Contains(Persistent<GameObjects>.Instance.ConfirmPanel))
        {
            ShowConfirmDiaBox("Quit", "Do you want to quit the\ngame ?", eValidationType.QuitGame);
        }
    }

    /// <summary>
    /// Progress and coins are saved and PlayerPrefs.Save is forced before Application.Quit.
    /// </summary>
    void ExitGame()
    {
        SaveCurrentQuizData();
        SaveCurrentLevelData();
        _UpdateCoins(_CoinBalance);
        PlayerPrefs.Save();
        Application.Quit();
        GoogleAnalytics.Client.SendEventHit("HomeScreen", "Setting", "ExitApplicationConfirm", 1);
    }

    void SaveCurrentQuizData()
    {
        Persistent<GameData>.Instance.SetCurrentSolvedQuiz(miQuizLastSolved.ToString(),_Salt);
    }

    void SaveCurrentLevelData()
    {
        Persistent<GameData>.Instance.SetCurrentLevelState(miLevel.ToString(), _Salt);
    }

    /// <summary>
    /// Writes first-run defaults for the tutorial, sound, vibration and currentQuiz keys.
    /// ResetUserProgress calls it again after PlayerPrefs.DeleteAll to restore them.
    /// </summary>
    void _InitializeUserPrefs()
    {
        if (PlayerPrefs.GetString("tutorial") == string.Empty)
        {
            PlayerPrefs.SetString("tutorial", "false");
            mbisTutorialUsed = false;
        }
        else
        {
            mbisTutorialUsed = true;
        }

        if (PlayerPrefs.GetString("sound") == string.Empty)
        {
            PlayerPrefs.SetString("sound", "true");
            mbisAudioOn = true;
        }
        else
        {
            mbisAudioOn = false;
        }

        if (PlayerPrefs.GetString("vibrate") == string.Empty)
        {
            PlayerPrefs.SetString("vibrate", "true");
            mbIsVibrationOn = true;
        }
        else
        {
            mbIsVibrationOn = false;
        }

        // Seeds the currentQuiz key with an encrypted "0" on first run; UpdateUI overwrites it
        // after each solve.
        if (PlayerPrefs.GetString("currentQuiz") == string.Empty)
        {
            PlayerPrefs.SetString("currentQuiz", codec.Encrypt("0", "ENCRYPTION_SALT_PLACEHOLDER"));
        }

        // The audio flag and the main-screen audio icon are settled here from the stored string,
        // whatever the earlier branch set.
        if (PlayerPrefs.GetString("sound") == "true")
        {
            GameObject obj = Persistent<GameObjects>.Instance.MainPanel.transform.FindChild("AudioButton").transform.FindChild("AudioIcon").gameObject;
            obj.GetComponent<Image>().sprite = Persistent<GameObjects>.Instance.AudioOn;
            mbisAudioOn = true;
        }
        else
        {
            GameObject obj = Persistent<GameObjects>.Instance.MainPanel.transform.FindChild("AudioButton").transform.FindChild("AudioIcon").gameObject;
            obj.GetComponent<Image>().sprite = Persistent<GameObjects>.Instance.AudioOff;
            mbisAudioOn = false;
        }


        // SettingPanel is active only while its vibration label is updated. GetComponentInChildren
        // searches only active objects unless asked to include inactive ones.
        Persistent<Transitions>.Instance.ActivatePanel(Persistent<GameObjects>.Instance.SettingPanel);

        if (PlayerPrefs.GetString("vibrate") == "false")
        {
            mbIsVibrationOn = false;
            Persistent<GameObjects>.Instance.Vibration_txt.gameObject.GetComponentInChildren<Text>().text = "Vibration off";
        }
        else
        {
            mbIsVibrationOn = true;
            Persistent<GameObjects>.Instance.Vibration_txt.gameObject.GetComponentInChildren<Text>().text = "Vibration on";
        }

        Persistent<Transitions>.Instance.DeactivatePanel(Persistent<GameObjects>.Instance.SettingPanel);
    }

    /// <summary>
    /// Also hides SolvedInfo, so a session starts without the solved banner.
    /// </summary>
    void _InitializeUserData()
    {
        // Each of the 22 answer slots starts empty and points to the placeholder object
        // _EmptySlotGO. Code compares against _EmptySlotGO to tell whether a slot holds a key.
        for (int i = 0; i < 22; i++)
        {
            _InputFilled[i] = false;
            _KeyBoardBtnInInputBox[i] = _EmptySlotGO;
        }

        SolvedInfo.SetActive(false);
    }

    void ShowDiskableTxt()
    {
        Persistent<GameObjects>.Instance.DiskableTxtHeading.GetComponent<Text>().text = "Disclaimer";
        Persistent<GameObjects>.Instance.DiskableTxtMsg.GetComponent<Text>().text = "All icons and logos were created by Zensalix Entertainment, and are used as part of the trivia game. Logos represented in the game are copyright and or trademark of their respective corporations and are not associated with Guess the restaurant quiz. \nIf you are the right holder of a puzzle's solution and do not want to be in our game , please contact us. We will instantly remove the image.";
        VerticleTransitionFwd(Persistent<GameObjects>.Instance.DiskableTxt);
        GoogleAnalytics.Client.SendEventHit("HomeScreen", "SettingPanel", "Disclaimer",1);
    }

    /// <summary>
    /// Going back first closes the settings panel, so the disclaimer opens on top of the main
    /// screen.
    /// </summary>
    public void ListenerDiskableBtn()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        _GoToPreviousPanel();
        ShowDiskableTxt();    
    }

    /// <summary>
    /// Toggles on the stored "sound" string: "true" becomes "false", and any other value, including
    /// empty, becomes "true". The icon passed in is swapped to match.
    /// </summary>
    public void AudioListener(GameObject obj)
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        if (PlayerPrefs.GetString("sound") == "true")
        {  
            obj.GetComponent<Image>().sprite = Persistent<GameObjects>.Instance.AudioOff;
            PlayerPrefs.SetString("sound", "false");
            mbisAudioOn = false;
        }
        else
        {
            mbisAudioOn = true;
            obj.GetComponent<Image>().sprite = Persistent<GameObjects>.Instance.AudioOn;
            PlayerPrefs.SetString("sound", "true");
        }
    }

    public void ListenerDropAMail()
    {
        Persistent<Social>.Instance.ComposeANewEmail();
        GoogleAnalytics.Client.SendEventHit("HomeScreen", "SettingPanel", "DropAMail",1);
    }

    /// <summary>
    /// Sets bisRateUsNoCoinsUsed on a new Preferences instance; ShowNextorRateUsBtn reads the same
    /// property to choose between the Rate and More Games buttons.
    /// </summary>
    public void RateUsListener()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Application.OpenURL(Persistent<Strings>.Instance.StoreLink);
        new Preferences().bisRateUsNoCoinsUsed = true;
    }

    public void MoreGamesListener()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Application.OpenURL(Persistent<Strings>.Instance.DeveloperLink);
        GoogleAnalytics.Client.SendEventHit("Engagement", "MoreGames", "MoreGames",1);
    }

    public void MoreGamesPack1Listener()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.pictrivia");
    }
    public void MoreGamesPack2Listener()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.emojimovie");
    }
    public void MoreGamesPack3Listener()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.fpow");
    }
    public void MoreGamesPack4Listener()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.mq");
    }

    public void MoreGamesPack5Listener()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.obtero.GTB");
    }

    /// <summary>
    /// Works in two phases. Called from the settings panel, it closes settings and opens a reset
    /// confirmation. When the confirmation's Yes calls it again, the top panel is no longer
    /// SettingPanel, so the reset runs and the confirm panel is closed.
    /// </summary>
    public void ResetListener()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        if (Persistent<Transitions>.Instance.PreviousPanelFromList() == Persistent<GameObjects>.Instance.SettingPanel)
        {
            Persistent<Transitions>.Instance.VerticalTransitionReverse(Persistent<GameObjects>.Instance.SettingPanel);
            ShowConfirmDiaBox("RESET PROGRESS", "Do you want to reset your progress ?", eValidationType.Reset);
        }
        else
        {
            ResetUserProgress();
            Persistent<Transitions>.Instance.VerticalTransitionReverse(Persistent<GameObjects>.Instance.ConfirmPanel);
        }
    }

    /// <summary>
    /// Saves the values that must survive PlayerPrefs.DeleteAll (score, date, tutorial state,
    /// free-hint rewards and download rewards) and writes them back afterwards. Level and quiz
    /// restart at 1. Any key not read back here, such as the premium flag, is gone after the reset.
    /// </summary>
    void ResetUserProgress()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        List<string> lStrMoreGame = GetMoreGamesStatus();
        List<string> lStrFreeHints = GetFreeHintStatus();
        int lScore = Persistent<GameData>.Instance.GetScore(_Salt);
        string lStrDate = PlayerPrefs.GetString("date");
        string lStrTutorial = PlayerPrefs.GetString("tutorial");
        lStrMoreGame = GetMoreGamesStatus();
        PlayerPrefs.DeleteAll();
        Persistent<GameData>.Instance.SetScore(lScore, _Salt);
        miLevel = _CurrentLevel = 1;
        miQuizLastSolved = _CurrentQuiz = 1;
        SetFreeHintStatus(lStrFreeHints);
        setLevelData();
        setQuizSolvedData();
        PlayerPrefs.SetString("date", lStrDate);
        PlayerPrefs.SetString("tutorial", lStrTutorial);
        // An empty or "false" tutorial value means the tutorial was not finished, matching the
        // check in _BuildGameScreenWithoutIenum.
        mbisTutorialUsed = lStrTutorial != string.Empty && lStrTutorial != "false";
        ResetGameDownload(lStrMoreGame);
        _InitializeUserPrefs();
        GoogleAnalytics.Client.SendEventHit("HomeScreen", "SettingPanel", "ResetGameConfirm", 1);
    }

    /// <summary>
    /// Returns the stored values in the order of GetFreeHintsNames, which SetFreeHintStatus relies
    /// on to write each value back under the same key.
    /// </summary>
    List<string> GetFreeHintStatus()
    {
        List<string> strList = new List<string>();
        foreach (string lStr in GetFreeHintsNames())
            strList.Add(PlayerPrefs.GetString(lStr));
        return strList;
    }

    /// <summary>
    /// objList must have at least as many entries as GetFreeHintsNames, in the same order, or the
    /// indexing throws.
    /// </summary>
    void SetFreeHintStatus(List<string> objList)
    {
        List<string> lStr = GetFreeHintsNames();
        for (int i = 1; i <= lStr.Count; i++)
            PlayerPrefs.SetString(lStr[i - 1], objList[i - 1]);
    }

    List<string> GetFreeHintsNames()
    {
        List<string> lStr = new List<string>();
        lStr.Add("RateUs");
        lStr.Add("FBLikeUs");
        lStr.Add("FollowGPlus");
        return lStr;
    }



    /// <summary>
    /// Pairs entry i of the list with name i of GetGameNamesToDownload, so the list must come from
    /// GetMoreGamesStatus or follow the same order.
    /// </summary>
    void ResetGameDownload(List<string> strMoreGameStatus)
    {
        for (int i = 0; i < strMoreGameStatus.Count; i++)
        {
            PlayerPrefs.SetString(GetGameNamesToDownload()[i], strMoreGameStatus[i]);
        }
    }
    List<string> GetMoreGamesStatus()
    {
        string[] strGameToDown = GetGameNamesToDownload();
        List<string> strMoreGameStatus = new List<string>();
        for (int i = 0; i < strGameToDown.Length; i++)
        {
            strMoreGameStatus.Add(PlayerPrefs.GetString(strGameToDown[i]));
        }
        return strMoreGameStatus;
    }

    /// <summary>
    /// The same keys that _DownloadReward sets once a title is found installed. Keeping them
    /// through a reset stops the install reward from paying again.
    /// </summary>
    string[] GetGameNamesToDownload()
    {
        return new string[] { "fsa", "gtb", "gte", "pct", "gtm" };
    }

    void setLevelData()
    {
        Persistent<GameData>.Instance.SetCurrentLevelState(miLevel.ToString(), _Salt);
    }

    void setQuizSolvedData()
    {
        Persistent<GameData>.Instance.SetCurrentSolvedQuiz(miQuizLastSolved.ToString(), _Salt);
    }

    void ResetUserProgressTemp()
    {
        miLevel = _CurrentLevel = 1;
        Persistent<GameData>.Instance.SetCurrentLevelState(miLevel.ToString(), _Salt);
        _CurrentQuiz = miQuizLastSolved = 1;
        Persistent<GameData>.Instance.SetCurrentSolvedQuiz(mSbQuizData.ToString(), _Salt);
    }

    void ResetUserProgressOfRevealedLetter()
    {
        StringBuilder lStrNewSb = new StringBuilder("000000000000000000000000000000000");

        for (int i = 1; i <= _TotalLevel; i++)
        {
            for (int j = 1; j <= _TotalQuizInALevel; j++)
            {
                StringBuilder lStrSb = Persistent<GameData>.Instance.GetUserProgress(i, j, 20);
                int revealCount = 0;
                for (int k = 0; k < lStrSb.Length; k++)
                {
                    int chVal = lStrSb[k];

                    if (chVal <= 0 && chVal >= 26)
                    {
                        revealCount++;
                    }
                }

                if (revealCount >= lStrNewSb.Length)
                        Persistent<GameData>.Instance.SetUserProgress(i, j, lStrNewSb);
            }
        }
    }

    /// <summary>
    /// Flips the stored "vibrate" string between "true" and "false" and updates the label.
    /// _WrongButtonIndicator later parses this value with Boolean.Parse.
    /// </summary>
    public void VibrateListener()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        if (PlayerPrefs.GetString("vibrate") == "true")
        {
            PlayerPrefs.SetString("vibrate", "false");
            Persistent<GameObjects>.Instance.Vibration_txt.GetComponent<Text>().text = "Vibration off";
        }
        else
        {
            PlayerPrefs.SetString("vibrate", "true");
            Persistent<GameObjects>.Instance.Vibration_txt.GetComponent<Text>().text = "Vibration on";
        }

        Persistent<Transitions>.Instance.VerticalTransitionReverse(Persistent<GameObjects>.Instance.SettingPanel);
        GoogleAnalytics.Client.SendEventHit("HomeScreen", "SettingPanel", "Vibrate",1);
    }

    /// <summary>
    /// Marks the purchase as chosen so that the _GoToPreviousPanel call below closes the purchase
    /// panel without offering a video. Indexes outside 1 to 4 start no purchase but still go back.
    /// </summary>
    public void ListenerCoinsPack(int _iIndex)
    {
        mbIsIapClicked = true;

        switch (_iIndex)
        {
            case 1:
                Persistent<InAppPurchase>.Instance.PurchaseCoinsPack1();
                break;
            case 2:
                Persistent<InAppPurchase>.Instance.PurchaseCoinsPack2();
                break;
            case 3:
                Persistent<InAppPurchase>.Instance.PurchaseCoinsPack3();
                break;
            case 4:
                Persistent<InAppPurchase>.Instance.PurchaseCoinsPack4();
                break;
        }
        _GoToPreviousPanel();
    }

    /// <summary>
    /// Sets page 0 and queues the page 1 backward animation, which puts the panel on its first
    /// page. The Prev button stays hidden until the player moves forward.
    /// </summary>
    public void TutorialListener()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        TutorialPrevHide();
        VerticleTransitionRev(Persistent<GameObjects>.Instance.SettingPanel);
        VerticleTransitionFwd(Persistent<GameObjects>.Instance.TutorialPanel);
        _CurrenTutorialPage = 0;
        Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().PlayQueued("TutorialPage1BackwardAnimation");
        GoogleAnalytics.Client.SendEventHit("HomeScreen", "Settings", "Tutorial", 1);
    }


    void TutorialPrevShow()
    {
        Persistent<GameObjects>.Instance.TutorialPrevBtn.SetActive(true);
    }

    void TutorialPrevHide()
    {
        Persistent<GameObjects>.Instance.TutorialPrevBtn.SetActive(false);
    }

    /// <summary>
    /// Each Next press plays the forward animation for the current page and advances the counter.
    /// </summary>
    public void TutorialNextButtonListener()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        switch (_CurrenTutorialPage)
        {
            case 0:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage1ForwardAnimation");
                _CurrenTutorialPage++;
                TutorialPrevShow();
                break;
            case 1:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage2ForwardAnimation");
                _CurrenTutorialPage++;
                TutorialPrevShow();
                break;
            case 2:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage3ForwardAnimation");
                _CurrenTutorialPage++;
                break;
            case 8:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage4ForwardAnimation");
                _CurrenTutorialPage++;
                break;
                // The last page closes the tutorial. The welcome gift is paid only while the
                // tutorial key is empty or "false", and the key is then set to "true". The coins
                // go into memory and reach storage at the next flush.
                case 3:
                _CurrenTutorialPage = 0;
                string lStr = PlayerPrefs.GetString("tutorial");
                if (lStr == "false" || lStr == string.Empty)
                {
                    Persistent<MusicManager>.Instance.PlayRewardAudioAudio();
                    ShowUserMsg("WELCOME GIFT", "You got \n+ " + WelcomeCoins + " FREE COINS");
                    PlayerPrefs.SetString("tutorial","true");
                    mbisTutorialUsed = true;
                    AddUserCoins(WelcomeCoins);
                    ShowUserCoinsInUI();
                    GoogleAnalytics.Client.SendEventHit("Tutorial", "welcomeReward", WelcomeCoins.ToString(),1);
                }
                Persistent<Transitions>.Instance.VerticalTransitionReverse(Persistent<GameObjects>.Instance.TutorialPanel);
                break;
        }
    }

    /// <summary>
    /// Plays the backward animation for the current page and steps back. Reaching page 0 hides the
    /// Prev button again.
    /// </summary>
    public void TutorialPreviousButtonListener()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        switch (_CurrenTutorialPage)
        {
            case 0:
                _CurrenTutorialPage = 0;
                break;
            case 1:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage1BackwardAnimation");
                _CurrenTutorialPage--;
				TutorialPrevHide ();
                break;
            case 2:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage2BackwardAnimation");
                _CurrenTutorialPage--;
                break;
            case 3:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage3BackwardAnimation");
                _CurrenTutorialPage--;
                break;
            case 4:
                Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().Play("TutorialPage4BackwardAnimation");
                _CurrenTutorialPage--;
                break;
        }
    }

    public void CreditListener()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Message.GetComponent<Text>().text = "Credit!!!\n\nZensaLix Team";
        Persistent<Transitions>.Instance.VerticalTransitionReverse(Persistent<GameObjects>.Instance.SettingPanel);
        Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.MessagePanel);
    }

    /// <summary>
    /// Clears mbIsIapClicked so that leaving the purchase panel without buying leads to the
    /// free-video offer in _GoToPreviousPanel.
    /// </summary>
    public void BuyCoinsListener()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        mbIsIapClicked = false;
        Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.IAPPanel);
        GoogleAnalytics.Client.SendEventHit("Engagement", "CoinBtnClicked", "IapCalled",1);
    }

    public void SettingButtonListener()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.SettingPanel);
    }

    /// <summary>
    /// Only opens the confirm dialog with the price. The coins are charged in RemoveSolution after
    /// Yes is pressed.
    /// </summary>
    public void ListenerRemoveBtn()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        ShowConfirmDiaBox("REMOVE BUTTON", "Remove unused letters for " + miRemoveKeysCharge + " coins", eValidationType.Remove);
		GoogleAnalytics.Client.SendEventHit("Level " + _CurrentLevel, "Quiz " + _CurrentQuiz, "RemoveKeysCalled",1);
    }

    public void ListenerRevealBtn()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        ShowConfirmDiaBox("REVEAL LETTER", "Reveal a correct letter for " + miRevalOneKeyCharge + " coins", eValidationType.Reveal);
		GoogleAnalytics.Client.SendEventHit("Level " + _CurrentLevel, "Quiz " + _CurrentQuiz, "RevealKeysCalled",1);
    }

    public void ListenerSolveBtn()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
        ShowConfirmDiaBox("Solve Quiz", "Solve the puzzle for " + miSolvePuzzleCharge + " coins", eValidationType.Solve);
        GoogleAnalytics.Client.SendEventHit("Level " + _CurrentLevel, "Quiz "+ _CurrentQuiz,"SolvePuzzleCalled",1);
    }

    void ShowGameCompleteMsg()
    {
        ShowUserMsg("GAME COMPLETE", "You have completed the game !\nStay tuned for more levels !");
        Persistent<MusicManager>.Instance.PlayLevelCompleteAudio();
    }

    /// <summary>
    /// Before building the screen, the progress bar shows completed quizzes in the level: with
    /// _CurrentQuiz 13, (13 - 1) % 10 = 2 gives a scale of 0.2. A level past _TotalLevel shows the
    /// game-complete message instead.
    /// </summary>
    public void PlayButtonListener()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
		_DownloadReward();
        if (_CurrentLevel>_TotalLevel)
        {
           ShowGameCompleteMsg();
        }
        else
        {
            LevelInfo.GetComponent<Text>().text = "Level " + _CurrentLevel;
            ProgressBar.GetComponent<RectTransform>().localScale = new Vector3(0.1f * ((_CurrentQuiz - 1) % _TotalQuizInALevel), 1, 1);
            Persistent<Transitions>.Instance.HorizontalTransitionForward(Persistent<GameObjects>.Instance.GamePanel);
            _BuildGameScreenWithoutIenum();
            GoogleAnalytics.Client.SendEventHit("HomeScreen", "PlayButtonClicked", "Clicked",1);
        }
    }

    /// <summary>
    /// If the purchase panel is open, it is closed first, so the free-coins panel replaces it and
    /// is not stacked on top.
    /// </summary>
    public void ListenerFreeCoins()
    {
        if (Persistent<Transitions>.Instance._PanelContainer.Contains(
                     Persistent<GameObjects>.Instance.IAPPanel))
        {
            _GoToPreviousPanel();
        }
        ShowFreeCoin();

        GoogleAnalytics.Client.SendEventHit("HomeScreen", "FreeCoins", "Free",1);
    }

    public void ListenerBackBtn()
    {
        _GoToPreviousPanel();
        StopTheConfetti();
    }

    /// <summary>
    /// Sets mbIsIapClicked so the purchase panel closes later without repeating the video offer.
    /// The int argument is not read.
    /// </summary>
    public void ListenerWatchVideoBtn(int iShowConfirmation)
    {
        mbIsIapClicked = true;
        showVideoAd();
    }
    void showVideoAdNoWait()
    {
        Persistent<VideoHelper>.Instance.PlayVideoAd();
    }

    /// <summary>
    /// Runs the action stored by the last ShowConfirmDiaBox call, then closes the confirm panel.
    /// </summary>
    public void ListenerYesConfirmedBtn()
    {
        PlaybuttonClickAudio();
        switch (mobjvalidationType)
        {
            case eValidationType.Remove:
                RemoveSolution();
                break;
            case eValidationType.Reveal:
                RevealSolution();
                break;
            case eValidationType.Solve:
                SolveQuiz();
                break;
            case eValidationType.Reset:
                ResetListener();
                break;
            case eValidationType.QuitGame:
                ExitGame();
                break;
            case eValidationType.ShowVideo:
                showVideoAd();
                break;
            default:
                break;
        }

        VerticleTransitionRev(Persistent<GameObjects>.Instance.ConfirmPanel);
    }

    /// <summary>
    /// Clears the confetti and the solved panel, then builds the next quiz from the saved level and
    /// quiz.
    /// </summary>
    public void ListenerNextBtn_SolvedInfo()
    {
        StopTheConfetti();
        PlaySolvedInfoGoOffAnim();
        _BuildGameScreenWithoutIenum();
    }
    void PlaySolvedInfoGoOffAnim()
    {
        Persistent<GameObjects>.Instance.solvedInfo_panel.SetActive(false);
    }

  
    public void ListenerFbLikeBtn()
    {
        PlaybuttonClickAudio();
        LikeOnFB();
    }

    public void ListeneFollowGplus()
    {
        PlaybuttonClickAudio();
        FollowOnGplus();
    }

    public void ListeneRateUs()
    {
        PlaybuttonClickAudio();
        RateUsHome();
    }

    void PlaybuttonClickAudio()
    {
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
    }

    void PlayRewardClickAudio()
    {
        Persistent<MusicManager>.Instance.PlayRewardAudioAudio();
    }

    /// <summary>
    /// A stored "true" under a reward key means its coins were already paid, so the button shows
    /// its used state.
    /// </summary>
    void SetupSocialBtns()
    {
        if (PlayerPrefs.GetString("FBLikeUs") != "true")
        {
            EnableFBBtn();
        }
        else
        {
            DisableFBBtn();
        }
        if (PlayerPrefs.GetString("FollowGPlus") != "true")
        {
            EnableGPlusBtn();
        }
        else
        {
            DisableGPlusBtn();
        }
        if (PlayerPrefs.GetString("RateUs") != "true")
        {
            EnableRatUsBtn();
        }
        else
        {
            DisableRatUsBtn();
        }
    }
    void EnableFBBtn()
    {
        Persistent<GameObjects>.Instance.FreeHintsLikeUsFacebook.GetComponent<Button>().enabled = true;
        Persistent<GameObjects>.Instance.FreeHintsLikeUsFacebookUsed.SetActive(false);
    }
    void EnableGPlusBtn()
    {
        Persistent<GameObjects>.Instance.FreeHintsFollowUsGPlus.GetComponent<Button>().enabled = true;
        Persistent<GameObjects>.Instance.FreeHintsFollowUsGPlusUsed.SetActive(false);
    }
    void EnableRatUsBtn()
    {
        Persistent<GameObjects>.Instance.FreeHintsRateUs.GetComponent<Button>().enabled = true;
        Persistent<GameObjects>.Instance.FreeHintsRateUsUsed.SetActive(false);
    }
    void DisableFBBtn()
    {
        Persistent<GameObjects>.Instance.FreeHintsLikeUsFacebook.GetComponent<Button>().enabled = false;
        Persistent<GameObjects>.Instance.FreeHintsLikeUsFacebookUsed.SetActive(true);
    }
    void DisableGPlusBtn()
    {
        Persistent<GameObjects>.Instance.FreeHintsFollowUsGPlus.GetComponent<Button>().enabled = false;
        Persistent<GameObjects>.Instance.FreeHintsFollowUsGPlusUsed.SetActive(true);
    }
    void DisableRatUsBtn()
    {
        Persistent<GameObjects>.Instance.FreeHintsRateUsUsed.SetActive(true);
    }

    /// <summary>
    /// Opens the page on every press, but pays miSocialCoins only the first time, while the key is
    /// not yet "true".
    /// </summary>
    void LikeOnFB()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Application.OpenURL("https://www.facebook.com/ZensaLixG");
        if (PlayerPrefs.GetString("FBLikeUs") != "true")
        {
            DisableFBBtn();
            PlayerPrefs.SetString("FBLikeUs", "true");
            AddUserSocialCoin();
        }
    }

    void AddUserSocialCoin()
    {
        AddUserCoins(miSocialCoins);
        ShowUserCoinsInUI();
        ShowUserMsg("FREE COINS", "You got " + miSocialCoins + " Coins !");
    }
    void FollowOnGplus()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Application.OpenURL("https://plus.google.com/+Zensalix");
        string lStrData = PlayerPrefs.GetString("FollowGPlus");
        if (lStrData != "true")
        {
            DisableGPlusBtn();
            PlayerPrefs.SetString("FollowGPlus", "true");
            AddUserSocialCoin();
        }
    }
    void RateUsHome()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Application.OpenURL(Persistent<Strings>.Instance.StoreLink);
        if (PlayerPrefs.GetString("RateUs") != "true")
        {
            DisableRatUsBtn();
            PlayerPrefs.SetString("RateUs", "true");
            AddUserSocialCoin();
        }
    }

    /// <summary>
    /// The panel is opened before its texts are set, so the message appears on a panel that is
    /// already active.
    /// </summary>
    public void ShowUserMsg(string strHeader, string strmsg)
    {
        Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.MessagePanel);
        Persistent<GameObjects>.Instance.MsgUserHeading_txt.GetComponent<Text>().text = strHeader;
        Persistent<GameObjects>.Instance.MsgUserInfo_txt.GetComponentInChildren<Text>().text = strmsg;
    }

    /// <summary>
    /// The dialog is shown and its texts set, then the action type is stored; it stays until the
    /// next call overwrites it.
    /// </summary>
    void ShowConfirmDiaBox(string strHeader, string strmsg, eValidationType _eValidationType)
    {
        VerticleTransitionFwd(Persistent<GameObjects>.Instance.ConfirmPanel);
        Persistent<GameObjects>.Instance.ConfirmDiaHeader_txt.GetComponentInChildren<Text>().text = strHeader;
        Persistent<GameObjects>.Instance.ConfirmDiaMsg_txt.GetComponentInChildren<Text>().text = strmsg;
        mobjvalidationType = _eValidationType;
    }

    /// <summary>
    /// If the balance is too small, the purchase panel opens and nothing is charged. Otherwise
    /// RevealOneKey returns the revealed index, and the saved progress character at that index is
    /// replaced with the solution's character before being stored. For example, with index 2 and
    /// the solution APPLE, position 2 becomes 'P'.
    /// </summary>
    void RevealSolution()
    {
        int iCoins = GetUserCoins() - miRevalOneKeyCharge;

        if (iCoins < 0)
        {
            VerticleTransitionFwd(Persistent<GameObjects>.Instance.IAPPanel);
            SendGoogleHit("GameScreen", "Level " + miLevel + " quiz " + _CurrentQuiz, "RevealSolutionIapOffered");
        }
        else
        {
            StringBuilder lsbUserProgress = Persistent<GameData>.Instance.
                        GetUserProgress(_CurrentLevel,_CurrentQuiz,
                                        mstrSolution.Length);
            int indexOfChar = Persistent<InputKeyboardHandler>.Instance.RevealOneKey();
            lsbUserProgress[indexOfChar] =  mstrSolution[indexOfChar];
            Persistent<GameData>.Instance.SetUserProgress(_CurrentLevel, _CurrentQuiz, lsbUserProgress);
            AddUserCoins(-miRevalOneKeyCharge);
            SendGoogleHit("GameScreen", "Level " + miLevel + " quiz " + _CurrentQuiz, "RevealSolution");
            ShowUserCoinsInUI();
        }
    }

    /// <summary>
    /// The coins are deducted before removeOperation is called. Both the charge and the action
    /// depend only on the balance check above.
    /// </summary>
    void RemoveSolution()
    {
        int iCoins = GetUserCoins() - miRemoveKeysCharge;

        if (iCoins < 0)
        {
            VerticleTransitionFwd(Persistent<GameObjects>.Instance.IAPPanel);
            SendGoogleHit("GameScreen", "Level " + miLevel + " quiz " + _CurrentQuiz, "RemoveKeysIapOffered");
        }
        else
        {
            AddUserCoins(-miRemoveKeysCharge);
            Persistent<InputKeyboardHandler>.Instance.removeOperation();
            ShowUserCoinsInUI();
            SendGoogleHit("GameScreen", "Level " + miLevel + " quiz " + _CurrentQuiz, "RemoveKeys");
        }
    }

    /// <summary>
    /// Charges miSolvePuzzleCharge, then lets InputKeyboardHandler fill the answer; that handler's
    /// OnPuzzleSolve event later leads to puzzleSolved.
    /// </summary>
    void SolveQuiz()
    {
        int iCoins = GetUserCoins() - miSolvePuzzleCharge;

        if (iCoins < 0)
        {
            VerticleTransitionFwd(Persistent<GameObjects>.Instance.IAPPanel);
            SendGoogleHit("GameScreen", "Level " + miLevel + " quiz " + _CurrentQuiz, "PuzzleSolveIapOffered");
        }
        else
        {
            AddUserCoins(-miSolvePuzzleCharge);
            Persistent<InputKeyboardHandler>.Instance.solveQuiz();
            ShowUserCoinsInUI();
            SendGoogleHit("GameScreen", "Level " + miLevel + " quiz " + _CurrentQuiz, "PuzzleSolved");
        }
    }

    public void SendGoogleHit(string _strHeader, string _strEvent, string _strAction)
    {
        GoogleAnalytics.Client.SendEventHit(_strHeader, _strEvent, _strAction, 1);
    }

    void ShowFreeCoin()
    {
        VerticleTransitionFwd(Persistent<GameObjects>.Instance.FreeCoinsPanel);
    }

    public void SkipQuizListener()
    {
        _GoToPreviousPanel();
    }

    public void CloseButtonListener()
    {
        _GoToPreviousPanel();
    }

    /// <summary>
    /// The object is activated before the transition starts, so the transition runs on a visible
    /// panel.
    /// </summary>
    void VerticleTransitionFwd(GameObject _objGo)
    {
        _objGo.SetActive(true);
        Persistent<Transitions>.Instance.VerticalTransitionForward(_objGo);
    }

    /// <summary>
    /// The object is deactivated before the reverse transition is requested.
    /// </summary>
    void VerticleTransitionRev(GameObject _objGo)
    {
        _objGo.SetActive(false);
        Persistent<Transitions>.Instance.VerticalTransitionReverse(_objGo);
    }

    void HorizentalTransitionFwd(GameObject _objGo)
    {
        Persistent<Transitions>.Instance.HorizontalTransitionForward(_objGo);
    }

    void HorizentalTransitionRev(GameObject _objGo)
    {
        Persistent<Transitions>.Instance.HorizontalTransitionReverse(_objGo);
    }

    /// <summary>
    /// The image names for the quiz are separated by spaces. Images are centred 120 apart: with
    /// three names, lx starts at -120 and the images sit at -120, 0 and 120. Slots from index 3
    /// down to the image count are hidden, so QuizImagesTex needs four entries.
    /// </summary>
    void _InitializeFrame()
    {
         _Images.RemoveRange(0, _Images.Count);
         string lstrImagesInfo = _Data.GetImageInfo(_CurrentQuiz);
         string[] lstrSeparatedNames = lstrImagesInfo.Split(' ');
         for (int i = 0; i < lstrSeparatedNames.Length; i++)
         {
             _Images.Add(lstrSeparatedNames[i]);
         }
        int lx = (-60) * (_Images.Count - 1);

         for (int i = 3; i >= _Images.Count; i--)
         {
             QuizImagesTex[i].GetComponent<RawImage>().enabled = false;
         }

        for (int i = 0; i < _Images.Count; i++)
        {
            QuizImagesTex[i].gameObject.transform.localPosition = new Vector3(lx, 45f, 0f);
            QuizImagesTex[i].GetComponent<RawImage>().texture = (Resources.Load(_Images[i]) as Texture);
            lx += 120;
        }
    }

    /// <summary>
    /// Non-blank solution letters go in first, duplicates included. Random letters not yet present
    /// are then added until there are _KeyLength keys. The shuffle swaps each position, from the
    /// end, with a random earlier position. A solution with more than 20 letters makes the list
    /// longer than 20.
    /// </summary>
    public void CreateRandomKeyboarLetters()
    {
        _KeyboadKeys.Clear();
        for (int i = 0; i < _Solution.Count; i++)
        {
            if (_Solution[i].Trim().Length == 0)
                continue;
            _KeyboadKeys.Add(_Solution[i]);
        }

        while (_KeyboadKeys.Count < _KeyLength)
        {
            int index = UnityEngine.Random.Range(0, 26);
            if (!_KeyboadKeys.Contains(_AlphaKeys[index]))
            {
                _KeyboadKeys.Add(_AlphaKeys[index]);
            }
        }

        int n = _KeyboadKeys.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n);
            string value = _KeyboadKeys[k];
            _KeyboadKeys[k] = _KeyboadKeys[n];
            _KeyboadKeys[n] = value;
        }
    }
   
    /// <summary>
    /// Each quiz resets all 22 slots, reparses the answer, reloads the images and relabels the
    /// keys. KeyBoardBtn must not have more buttons than _KeyboadKeys has letters.
    /// </summary>
    void _InitializeKeyBoard()
    {
        bool _IsSecondRow = false;

        for (int i = 0; i < 22; i++)
        {
            _InputFilled[i] = false;
            _KeyBoardBtnInInputBox[i] = _EmptySlotGO;
        }

        string lstrQuizText = _Data.GetLevelText(_CurrentQuiz);

        _Solution.RemoveRange(0, _Solution.Count);
        _FirstRow.RemoveRange(0, _FirstRow.Count);
        _SecondRow.RemoveRange(0, _SecondRow.Count);

        foreach (char chValue in lstrQuizText.ToCharArray())
        {
            // A '#' starts the second row and drops the character just before it. For example,
            // "GOOD #DAY" gives the first row GOOD, the second row DAY and the solution GOODDAY.
            if (chValue.ToString().Equals("#"))
            {
                _FirstRow.RemoveAt(_FirstRow.Count - 1);
                _Solution.RemoveAt(_Solution.Count - 1);
                _IsSecondRow = true;
            }
            else
            {
                if (!_IsSecondRow)
                { _FirstRow.Add(chValue.ToString()); }
                else { _SecondRow.Add(chValue.ToString()); }

                _Solution.Add(chValue.ToString());
            }
        }

        _InitializeFrame();

        CreateRandomKeyboarLetters();

        for (int i = 0; i < KeyBoardBtn.Count; i++)
        {
            KeyBoardBtn[i].GetComponentInChildren<Text>().text = _KeyboadKeys[i];
        }

        // Slots past the solution length are hidden, from the last one down.
        for (int i = InputBoxBtn.Length - 1; i >= _Solution.Count; i--)
        {
            InputBoxBtn[i].SetActive(false);
        }


        // Rows are centred with an integer half spacing: -55 / 2 is -27. With 5 letters, lx starts
        // at -108 and the slots sit at -108, -53, 2, 57 and 112 on y 175. The second row uses the
        // same rule on y 75.
        int ly = _InputBoxPosY;
        int lx = (-_IBtnSpacing / 2) * (_FirstRow.Count - 1);
        for (int i = 0; i < _FirstRow.Count; i++)
        {
            InputBoxBtn[i].gameObject.transform.localPosition = new Vector3(lx, ly, 0f);
            if (_Solution[i].Trim().Length == 0)
                InputBoxBtn[i].SetActive(false);
            lx += _IBtnSpacing;
        }


        ly = _InputBoxPosY - _OffsetPosY;
        lx = (-_IBtnSpacing / 2) * (_SecondRow.Count - 1);
        for (int i = _FirstRow.Count; i < (_FirstRow.Count + _SecondRow.Count); i++)
        {
            InputBoxBtn[i].gameObject.transform.localPosition = new Vector3(lx, ly, 0f);
            if (_Solution[i].Trim().Length == 0)
                InputBoxBtn[i].SetActive(false);
            lx += _IBtnSpacing;
        }

        // Keys are positioned only on the first build. Later builds rely on _ResetKeyPosition and
        // _ActivateKeyboard to send keys back home.
        if (!_AlignKeyboard) return;

        // Keys 0 to 9 go in the upper row and keys 10 to 19 in the lower, at x = -315 + 70 *
        // column; lx returns to the start after key 9.
        lx = _KeyBoardStartPosition;
        for (int i = 0; i < KeyBoardBtn.Count; i++)
        {
            if (i < _KeyLength / 2)
                KeyBoardBtn[i].gameObject.transform.localPosition = new Vector3(lx, _KeyBoardBoxPosY, 0f);
            else
                KeyBoardBtn[i].gameObject.transform.localPosition = new Vector3(lx, _KeyBoardBoxPosY - _OffsetPosY, 0f);

            lx += _KBtnSpacing;

            if (i == _KeyLength / 2 - 1) lx = _KeyBoardStartPosition;
        }

        lx = _KeyBoardStartPosition;

        _AlignKeyboard = false;
    }

    /// <summary>
    /// The home spot comes from the key's index in KeyBoardBtn. Index 12 goes to the lower row at
    /// -315 + 70 * 2 = -175, y -275.
    /// </summary>
    void _ResetKeyPosition(GameObject obj)
    {
        int index = KeyBoardBtn.LastIndexOf(obj);
        int halfValue = _KeyLength / 2;

        if (index < halfValue)
            obj.gameObject.transform.localPosition = new Vector3(_KeyBoardStartPosition + _KBtnSpacing * index, _KeyBoardBoxPosY, 0f);
        else
            obj.gameObject.transform.localPosition = new Vector3(_KeyBoardStartPosition + _KBtnSpacing * (index - halfValue), _KeyBoardBoxPosY - _OffsetPosY, 0f);

        obj.GetComponent<Animation>().Play("ScaleAnimationBackward");
    }

    /// <summary>
    /// The key's y position says where it is. At 175 or 75, it sits in an answer slot and is sent
    /// back to the keyboard. Anywhere else, it is on the keyboard and moves into the first empty
    /// slot. The click sound plays even when input is locked.
    /// </summary>
    public void KeyboardButtonListener(GameObject obj)
    {
        Persistent<MusicManager>.Instance.PlayAudio((int)SoundData.PressedKeySound);
        if (!_KeyboardActive) return;
        int index;
        if (Mathf.Approximately(obj.gameObject.transform.localPosition.y , _InputBoxPosY))
        {
            // The slot index is recovered from x. With 5 letters, a key at x 57 gives 57 / 55 + 2
            // = 3.04, which floors to slot 3. This only matches when the slot layout used the same
            // row count.
            index = (int)Math.Floor((obj.gameObject.transform.localPosition.x / _IBtnSpacing) + (_FirstRow.Count / 2));
            _ResetKeyPosition(obj);
            _InputFilled[index] = false;
            _KeyBoardBtnInInputBox[index] = _EmptySlotGO;
            InputBoxBtn[index].GetComponentInChildren<Text>().text = string.Empty;
            _CheckSolution();
        }
        else if (Mathf.Approximately(obj.gameObject.transform.localPosition.y , (_InputBoxPosY - _OffsetPosY)))
        {
            index = (int)Math.Floor((obj.gameObject.transform.localPosition.x / _IBtnSpacing) + (_SecondRow.Count / 2)) + _FirstRow.Count;
            _ResetKeyPosition(obj);
            _InputFilled[index] = false;
            _KeyBoardBtnInInputBox[index] = _EmptySlotGO;
            InputBoxBtn[index].GetComponentInChildren<Text>().text = string.Empty;
            _CheckSolution();
        }
        else
        {
            for (int i = 0; i < _Solution.Count; i++)
            {
                if (InputBoxBtn[i].activeSelf == false) ++i;
                if (!_InputFilled[i])
                {
                    obj.gameObject.transform.localPosition = InputBoxBtn[i].gameObject.transform.localPosition;
                    InputBoxBtn[i].GetComponentInChildren<Text>().text = obj.GetComponentInChildren<Text>().text;
                    obj.GetComponent<Animation>().Play("ScaleAnimationForward");
                    _KeyBoardBtnInInputBox[i] = obj;
                    _InputFilled[i] = true;
                    break;
                }
            }
            _CheckSolution();
        }
    }

    /// <summary>
    /// Costs _RevealKeysCharge and opens the purchase panel when coins are short. The target is
    /// picked at random from active slots that are empty or hold a wrong letter, and nothing
    /// happens when there is none.
    /// </summary>
    public void RevealOneInputLetter()
    {
        Persistent<MusicManager>.Instance.PlayAudio(5);
        bool lbLetterPlaced = false;
        if (_CoinBalance - _RevealKeysCharge < 0)
        {
            Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.IAPPanel);
            return;
        }

        List<int> lwrongIndex = new List<int>();
        for (int i = 0; i < _Solution.Count; i++)
        {
            if (InputBoxBtn[i].activeSelf == false) continue;

            if (InputBoxBtn[i].GetComponentInChildren<Text>().text.Equals(_Solution[i])) continue;

            if (InputBoxBtn[i].GetComponentInChildren<Text>().text.Equals(string.Empty)) lwrongIndex.Add(i);
            else if (!InputBoxBtn[i].GetComponentInChildren<Text>().text.Equals(_Solution[i])) lwrongIndex.Add(i);
            else
            {
                return;
            }
        }

        if (lwrongIndex.Count == 0) return;

        // Get Random
        int j = lwrongIndex[UnityEngine.Random.Range(0, lwrongIndex.Count)];
        // A wrong letter in the chosen slot is first sent back to the keyboard, so the slot is
        // free for the correct one.
        if (InputBoxBtn[j].GetComponentInChildren<Text>().text != string.Empty &&
            !InputBoxBtn[j].GetComponentInChildren<Text>().text.Equals(_Solution[j]))
        {
            _Indicator(_KeyBoardBtnInInputBox[j], "Normal");
            InputBoxBtn[j].GetComponentInChildren<Text>().text = string.Empty;
            _ResetKeyPosition(_KeyBoardBtnInInputBox[j]);
            _KeyBoardBtnInInputBox[j] = _EmptySlotGO;
            _InputFilled[j] = false;
        }

        // Handle output
        for (int k = 0; k < KeyBoardBtn.Count; k++)
        {
            if (KeyBoardBtn[k].activeSelf == false) continue;

            if (Mathf.Approximately(KeyBoardBtn[k].gameObject.transform.localPosition.y, _InputBoxPosY) ||
                Mathf.Approximately(KeyBoardBtn[k].gameObject.transform.localPosition.y, (_InputBoxPosY - _OffsetPosY))) continue;

            if (KeyBoardBtn[k].GetComponentInChildren<Text>().text == _Solution[j])
            {
                KeyBoardBtn[k].gameObject.transform.localPosition = InputBoxBtn[j].gameObject.transform.localPosition;
                InputBoxBtn[j].GetComponentInChildren<Text>().text = _Solution[j];
                KeyBoardBtn[k].GetComponent<Animation>().Play("ScaleAnimationForward");
                _KeyBoardBtnInInputBox[j] = KeyBoardBtn[k];
                _InputFilled[j] = true;
                lbLetterPlaced = true;
                break;
            }
        }

        // if not found on keyboard then look in Input Box
        if (lbLetterPlaced == false)
        {
            for (int k = 0; k < InputBoxBtn.Length; k++)
            {
                if (InputBoxBtn[k].GetComponentInChildren<Text>().text == _Solution[k]) continue;

                if (InputBoxBtn[k].GetComponentInChildren<Text>().text == _Solution[j])
                {
                    _KeyBoardBtnInInputBox[k].gameObject.transform.localPosition = InputBoxBtn[j].gameObject.transform.localPosition;
  
                    InputBoxBtn[j].GetComponentInChildren<Text>().text = _Solution[j];
                    _KeyBoardBtnInInputBox[k].GetComponent<Animation>().Play("ScaleAnimationForward");
                    InputBoxBtn[k].GetComponentInChildren<Text>().text = string.Empty;
                    _KeyBoardBtnInInputBox[j] = _KeyBoardBtnInInputBox[k];
                    _KeyBoardBtnInInputBox[k] = _EmptySlotGO;
                    _InputFilled[j] = true;
                    _InputFilled[k] = false;
                    lbLetterPlaced = true;
                    break;
                }
            }
        }

        // Coins are charged only when a letter was actually placed.
        if (lbLetterPlaced)
        {
            _UpdateCoins(_CoinBalance - _RevealKeysCharge);
        }
        _CheckSolution();
        _Indicator(_KeyBoardBtnInInputBox[j], "Correct");
    }

    /// <summary>
    /// Every key whose letter does not occur in the answer is hidden. If such a key sat in an
    /// answer slot, it is first returned home and its slot cleared. The charge applies only if at
    /// least one key was removed, so a repeat press with nothing left costs nothing.
    /// </summary>
    public void RemoveUnusedKeyBoardLetters()
    {
        Persistent<MusicManager>.Instance.PlayAudio(5);
        bool lbIsRemoved = false;
        if (_CoinBalance - _RemoveKeysCharge < 0)
        {
            Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.IAPPanel);
            return;
        }
        for (int i = 0; i < KeyBoardBtn.Count; i++)
        {
            if (!_Solution.Contains(KeyBoardBtn[i].GetComponentInChildren<Text>().text))
            {
                if (Mathf.Approximately(KeyBoardBtn[i].gameObject.transform.localPosition.y, _InputBoxPosY))
                {
                    int index = (int)Math.Floor((KeyBoardBtn[i].gameObject.transform.localPosition.x / _IBtnSpacing)
                                        + (_FirstRow.Count / 2));
                    _ResetKeyPosition(KeyBoardBtn[i]);
                    _InputFilled[index] = false;
                    _KeyBoardBtnInInputBox[index] = _EmptySlotGO;
                    InputBoxBtn[index].GetComponentInChildren<Text>().text = string.Empty;
                }
                if (Mathf.Approximately(KeyBoardBtn[i].gameObject.transform.localPosition.y, (_InputBoxPosY - _OffsetPosY)))
                {
                    int index = (int)Math.Floor((KeyBoardBtn[i].gameObject.transform.localPosition.x / _IBtnSpacing)
                                            + (_SecondRow.Count / 2))
                                + _FirstRow.Count;
                    _ResetKeyPosition(KeyBoardBtn[i]);
                    _InputFilled[index] = false;
                    _KeyBoardBtnInInputBox[index] = _EmptySlotGO;
                    InputBoxBtn[index].GetComponentInChildren<Text>().text = string.Empty;
                }
                KeyBoardBtn[i].SetActive(false);
                lbIsRemoved = true;
            }
        }

        if (lbIsRemoved)
        {
            _UpdateCoins(_CoinBalance - _RemoveKeysCharge);
        }
    }

    /// <summary>
    /// First empties every filled slot, then for each active slot moves the first free matching key
    /// into it, shrunk to 0.9 scale. The charge is taken once the balance check passes, whatever
    /// was placed.
    /// </summary>
    public void SolvedQuiz()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        if (_CoinBalance - _SolvePuzzleCharge < 0)
        {
            Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.IAPPanel);
            return;
        }
        for (int i = 0; i < _KeyBoardBtnInInputBox.Length; i++)
        {
            if (_KeyBoardBtnInInputBox[i] != _EmptySlotGO)
            {
                InputBoxBtn[i].GetComponentInChildren<Text>().text = string.Empty;
                _ResetKeyPosition(_KeyBoardBtnInInputBox[i]);
                _KeyBoardBtnInInputBox[i] = _EmptySlotGO;
                _InputFilled[i] = false;
            }
        }
        for (int i = 0; i < _Solution.Count; i++)
        {
            if (InputBoxBtn[i].activeSelf == false) continue;

            for (int j = 0; j < KeyBoardBtn.Count; j++)
            {
                if (KeyBoardBtn[j].activeSelf == false) continue;
                if (Mathf.Approximately(KeyBoardBtn[j].gameObject.transform.localPosition.y, _InputBoxPosY) ||
                    Mathf.Approximately(KeyBoardBtn[j].gameObject.transform.localPosition.y, (_InputBoxPosY - _OffsetPosY)))
                    continue;
                

                if (KeyBoardBtn[j].GetComponentInChildren<Text>().text == _Solution[i])
                {
                    KeyBoardBtn[j].gameObject.transform.localPosition = InputBoxBtn[i].gameObject.transform.localPosition;
                    KeyBoardBtn[j].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    InputBoxBtn[i].GetComponentInChildren<Text>().text = _Solution[i];
                    KeyBoardBtn[j].GetComponent<Animation>().Play("ScaleAnimationForward");
                    _KeyBoardBtnInInputBox[i] = KeyBoardBtn[j];
                    _InputFilled[i] = true;
                    break;
                }
            }
        }

        _UpdateCoins(_CoinBalance - _SolvePuzzleCharge);
        _CheckSolution();
    }

    /// <summary>
    /// An empty last slot means the answer is unfinished, so keys return to normal colours.
    /// Otherwise each slot counts as matched, wrong or empty. All matched starts UpdateUI, all
    /// filled with at least one wrong flags the keys as wrong, and the rest resets colours.
    /// </summary>
    void _CheckSolution()
    {
        if (InputBoxBtn[_Solution.Count - 1].GetComponentInChildren<Text>().text == string.Empty)
        {
            _NormalButtonIndicator();
            return;
        }
        int lSlotsFilled = 0;
        int lSlotsMatched = 0;
        int lSlotsWrong = 0;

        for (int i = 0; i < _Solution.Count; i++)
        {
            if (InputBoxBtn[i].activeSelf == false)
            {
                ++lSlotsFilled;
                ++lSlotsMatched;
                ++i;
            }
                
            if (InputBoxBtn[i].GetComponentInChildren<Text>().text == _Solution[i])
            {
                ++lSlotsFilled;
                ++lSlotsMatched;
            }
            else if (InputBoxBtn[i].GetComponentInChildren<Text>().text != string.Empty)
            {
                ++lSlotsFilled;
                ++lSlotsWrong;
            }
        }

        if (lSlotsMatched == _Solution.Count && !_UIUpdateInProgress)
        {
            // Started by method name as a string, so renaming UpdateUI breaks this call without a
            // compile error.
            StartCoroutine("UpdateUI");
        }
        else if (lSlotsWrong > 0 && lSlotsFilled == _Solution.Count)
        {
            _WrongButtonIndicator();
        }
        else if (lSlotsMatched < _Solution.Count && !_UIUpdateInProgress)
        {
            _NormalButtonIndicator();
        }
    }

    /// <summary>
    /// Locks back navigation, then steps through the correct colours, saves the next quiz number
    /// and updates the bar at half-second intervals. With _CurrentQuiz 13, the bar becomes 0.1 *
    /// (13 % 10 + 1) = 0.4. The flags are cleared only at the end.
    /// </summary>
    IEnumerator UpdateUI()
    {
        _UIUpdateInProgress = true;
        _CanGoBack = false;

        yield return new WaitForSeconds(0.5f);
        _CorrectButtonIndicator();
        yield return new WaitForSeconds(0.5f);
        PlayerPrefs.SetString("currentQuiz", codec.Encrypt("" + (_CurrentQuiz + 1), "ENCRYPTION_SALT_PLACEHOLDER"));
        yield return new WaitForSeconds(0.5f);

        ProgressBar.GetComponent<RectTransform>().localScale = new Vector3(0.1f * ((_CurrentQuiz % _TotalQuizInALevel) + 1), 1, 1);

        _DeactivateKeyboard();
        _DeactivateHelper();
        SolvedInfo.SetActive(true);
        _UpdateCoins(_CoinBalance + 1);
        _CanGoBack = true;
        _UIUpdateInProgress = false;
    }

    /// <summary>
    /// Boolean.Parse throws unless the stored value is "true" or "false", which
    /// _InitializeUserPrefs and VibrateListener ensure.
    /// </summary>
    void _WrongButtonIndicator()
    {
        Persistent<MusicManager>.Instance.PlayAudio(3);
        if (Boolean.Parse(PlayerPrefs.GetString("vibrate")))
        {
            Handheld.Vibrate();
        }
        for (int i = 0; i < _KeyBoardBtnInInputBox.Length; i++)
        {
            if (_KeyBoardBtnInInputBox[i] != _EmptySlotGO)
            {
                _Indicator(_KeyBoardBtnInInputBox[i], "Wrong");
            }
        }
    }

    /// <summary>
    /// Sets _KeyboardActive to false, which locks KeyboardButtonListener until
    /// _NormalButtonIndicator runs again.
    /// </summary>
    void _CorrectButtonIndicator()
    {
        Persistent<MusicManager>.Instance.PlayAudio(2);
        _KeyboardActive = false;
        for (int i = 0; i < _KeyBoardBtnInInputBox.Length; i++)
        {
            if (_KeyBoardBtnInInputBox[i] != _EmptySlotGO)
            {
                _Indicator(_KeyBoardBtnInInputBox[i], "Correct");
            }
        }
    }


    /// <summary>
    /// Re-enables input. Hidden keys and keys in answer slots get the neutral look, and keys on the
    /// keyboard get the normal look.
    /// </summary>
    void _NormalButtonIndicator()
    {
        _KeyboardActive = true;
        for (int i = 0; i < KeyBoardBtn.Count; i++)
        {
            if (KeyBoardBtn[i].activeSelf == false ||
                Mathf.Approximately(KeyBoardBtn[i].gameObject.transform.localPosition.y, _InputBoxPosY) ||
                Mathf.Approximately(KeyBoardBtn[i].gameObject.transform.localPosition.y, (_InputBoxPosY - _OffsetPosY)))
                _Indicator(KeyBoardBtn[i], "Neutral");
            else
                _Indicator(KeyBoardBtn[i], "Normal");
        }
    }

    void _NeutralButtonIndicator()
    {
        _KeyboardActive = true;
        for (int i = 0; i < _KeyBoardBtnInInputBox.Length; i++)
        {
            if (_KeyBoardBtnInInputBox[i] == _EmptySlotGO) continue;
        }
    }

    /// <summary>
    /// Exactly one of the four child markers, neu, wro, nor or cor, is left active. An unknown
    /// state string changes nothing.
    /// </summary>
    void _Indicator(GameObject obj, string state)
    {
        switch (state)
        {
            case "Wrong":
                obj.transform.FindChild("neu").gameObject.SetActive(false);
                obj.transform.FindChild("wro").gameObject.SetActive(true);
                obj.transform.FindChild("nor").gameObject.SetActive(false);
                obj.transform.FindChild("cor").gameObject.SetActive(false);
                break;
            case "Correct":
                obj.transform.FindChild("neu").gameObject.SetActive(false);
                obj.transform.FindChild("wro").gameObject.SetActive(false);
                obj.transform.FindChild("nor").gameObject.SetActive(false);
                obj.transform.FindChild("cor").gameObject.SetActive(true);
                break;
            case "Normal":
                obj.transform.FindChild("neu").gameObject.SetActive(false);
                obj.transform.FindChild("nor").gameObject.SetActive(true);
                obj.transform.FindChild("wro").gameObject.SetActive(false);
                obj.transform.FindChild("cor").gameObject.SetActive(false);
                break;
            case "Neutral":
                obj.transform.FindChild("neu").gameObject.SetActive(true);
                obj.transform.FindChild("nor").gameObject.SetActive(false);
                obj.transform.FindChild("wro").gameObject.SetActive(false);
                obj.transform.FindChild("cor").gameObject.SetActive(false);
                break;
        }
    }

    void _ActivateHelper()
    {
        for (int i = 0; i < Helper.Length; i++)
        {
            Helper[i].SetActive(true);
        }
    }

    void _DeactivateHelper()
    {
        for (int i = 0; i < Helper.Length; i++)
        {
            Helper[i].SetActive(false);
        }
    }

    /// <summary>
    /// Returns every placed key to its home spot and resets any key left at 0.9 scale by
    /// SolvedQuiz. It then shows all keys, slots and images again and resets the colours.
    /// </summary>
    void _ActivateKeyboard()
    {
        for (int i = 0; i < _KeyBoardBtnInInputBox.Length; i++)
        {
            if (_KeyBoardBtnInInputBox[i] != _EmptySlotGO)
            {
                int index = KeyBoardBtn.LastIndexOf(_KeyBoardBtnInInputBox[i]);
                if (index < _KeyLength / 2)
                    _KeyBoardBtnInInputBox[i].gameObject.transform.localPosition = new Vector3(_KeyBoardStartPosition + _KBtnSpacing * index, _KeyBoardBoxPosY, 0f);
                else
                    _KeyBoardBtnInInputBox[i].gameObject.transform.localPosition = new Vector3(_KeyBoardStartPosition + _KBtnSpacing * (index - (_KeyLength / 2)), _KeyBoardBoxPosY - _OffsetPosY, 0f);
                if (_KeyBoardBtnInInputBox[i].transform.localScale.x != 1.0f)
                    _KeyBoardBtnInInputBox[i].transform.localScale = new Vector3(1, 1, 1);
            }
        }

        for (int i = 0; i < KeyBoardBtn.Count; i++)
        {
            KeyBoardBtn[i].SetActive(true);
        }

        for (int i = 0; i < InputBoxBtn.Length; i++)
        {
            InputBoxBtn[i].SetActive(true);
            InputBoxBtn[i].GetComponentInChildren<Text>().text = string.Empty;
        }

        for (int i = 0; i < QuizImagesTex.Length; i++)
        {
            if (!QuizImagesTex[i].GetComponent<RawImage>().enabled)
                QuizImagesTex[i].GetComponent<RawImage>().enabled = true;
        }

        _NormalButtonIndicator();
    }

    /// <summary>
    /// Hides only the keys still on the keyboard, so the placed answer stays visible.
    /// </summary>
    void _DeactivateKeyboard()
    {
        for (int i = 0; i < KeyBoardBtn.Count; i++)
        {
            if (Mathf.Approximately(KeyBoardBtn[i].gameObject.transform.localPosition.y, _InputBoxPosY) ||
                Mathf.Approximately(KeyBoardBtn[i].gameObject.transform.localPosition.y, (_InputBoxPosY - _OffsetPosY))) continue;
            KeyBoardBtn[i].SetActive(false);
        }
    }

    /// <summary>
    /// ImageScalePanel is added to the Transitions list here, so _GoToPreviousPanel finds it on top
    /// and calls ScaleDownPoster, which removes it.
    /// </summary>
    public void ScaleUpPoster(int _icharCode)
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Persistent<Transitions>.Instance.AddPanelInList(Persistent<GameObjects>.Instance.ImageScalePanel);
        Persistent<GameObjects>.Instance.ImageScalePanel.SetActive(true);
        Persistent<GameObjects>.Instance.ImageScalePanel.GetComponent<Animation>().Play("PosterAnimationForward");
        GetUserClickedPoster(_icharCode);
        Persistent<GameObjects>.Instance.ImageScalePanel.GetComponent<Image>().enabled = true;
    }

    public void GetUserClickedPoster(int _icharCode)
    {
        Persistent<GameObjects>.Instance.ImageScalePanel.transform.FindChild("Poster").GetComponent<Image>().sprite = GetSpriteForQuiz(_CurrentLevel, _CurrentQuiz, _icharCode);
    }

    /// <summary>
    /// The name is built from the _CurrentLevel and _CurrentQuiz fields. For level 1, or quiz 10
    /// and above, it is their product: level 1 quiz 7 gives "7", level 3 quiz 10 gives "30".
    /// Otherwise it is the previous level followed by the quiz, so level 3 quiz 4 gives "24".
    /// </summary>
    Sprite GetSpriteForQuiz(int _iCurrentLevel, int _iQuiz,int _iInedx)
    {
        string lImgPath = string.Empty; 
        if (_CurrentLevel <= 1 || _CurrentQuiz >= _TotalQuizInALevel)
        { lImgPath = (_CurrentLevel * _CurrentQuiz).ToString(); }
        else { lImgPath = (_CurrentLevel - 1).ToString() + _CurrentQuiz.ToString(); }
        
        return Resources.Load<Sprite>(lImgPath);
    }

    public void ScaleDownPoster()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        Persistent<Transitions>.Instance.RemovePanelFromList(Persistent<GameObjects>.Instance.ImageScalePanel);
        Persistent<GameObjects>.Instance.ImageScalePanel.GetComponent<Image>().enabled = false;
        Persistent<GameObjects>.Instance.ImageScalePanel.GetComponent<Animation>().Play("PosterAnimationBackward");
        Persistent<Transitions>.Instance.DeactivatePanel(Persistent<GameObjects>.Instance.ImageScalePanel);
    }

    /// <summary>
    /// _ShowAd counts the Next presses.
    /// </summary>
    public void NextQuizListener(GameObject obj)
    {
        ListenerNextBtn_SolvedInfo();
        _ShowAd++;
    }

    /// <summary>
    /// Level comes from _CurrentQuiz / 10, and level completion from (_CurrentQuiz + 1) % 10. With
    /// quiz 19, the level is 1 and the remainder 0, so the level rises to 2 and the completion
    /// message shows. With remainder 5, the rate panel opens if the rateus key is "false".
    /// </summary>
    public void NextQuiz()
    {
        Persistent<MusicManager>.Instance.PlayAudio(0);
        _CurrentLevel = _CurrentQuiz / _TotalQuizInALevel;
        int lCheckIfLevelComplete = (_CurrentQuiz + 1) % _TotalQuizInALevel;
        SolvedInfo.SetActive(false);
        if (_CurrentQuiz != 0 && lCheckIfLevelComplete == 0)
        {      
            _CurrentLevel++;
            Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.MessagePanel);

            if (_CurrentLevel < (_TotalLevel-1))
            {
                Message.GetComponentInChildren<Text>().text = "CONGRATULATIONS !!!\n\nLevel " + _CurrentLevel + " is Complete.";
            }
            else if (_CurrentLevel ==_TotalLevel)
            {
                Message.GetComponentInChildren<Text>().text = "WELL DONE! \nGAME COMPLETE! \n\nMERRY CHRISTMAS \n& \nA HAPPY NEW YEAR!";
            }
            else
            {
                Message.GetComponentInChildren<Text>().text = "CONGRATULATIONS !!!\nYou are about to finish the game.";
            }
        }
        else if (_CurrentLevel != 0 && lCheckIfLevelComplete == 5
            && PlayerPrefs.GetString("rateus") == "false")
        {
            Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.RatePanel);
            Persistent<GameObjects>.Instance.RatePanel.transform.FindChild("TextContent").gameObject.GetComponent<Text>().text = "YOU ARE DOING GOOD !!!\n\n Very nice.\n\nPlease rate us if you\nlike this game";
        }

        // From quiz 549 on, the game panel is left for the main panel; below that, the bar is set,
        // _CurrentQuiz advances and the screen is rebuilt.
        if (_CurrentQuiz >= 549)
        {
            Persistent<Transitions>.Instance.ActivatePanel(Persistent<GameObjects>.Instance.MainPanel);
            Persistent<Transitions>.Instance.HorizontalTransitionReverse(Persistent<GameObjects>.Instance.GamePanel);
        }
        else
        {         
            ProgressBar.GetComponent<RectTransform>().localScale = new Vector3(0.1f * lCheckIfLevelComplete, 1, 1);
            LevelInfo.GetComponent<Text>().text = "Level " + (_CurrentLevel + 1);
            _CurrentQuiz++;
            StartCoroutine(_BuildGameScreen());
        }
    }

    int GetNearestIncompleteQuiz()
    {
        return miQuizLastSolved;
    }

    /// <summary>
    /// If the lock has not expired, the remaining seconds are shown truncated, so 37.8 reads as 37.
    /// The analytics event is sent either way.
    /// </summary>
    void showVideoAd()
    {
        if (IsVidoAdAvailble())
        {
            Persistent<VideoHelper>.Instance.PlayVideoAd();
        }
        else
        {
            ShowUserMsg("WATCH VIDEO", "Next video in " + (int)mfVideoAdLock + " seconds");
        }

		GoogleAnalytics.Client.SendEventHit("Engaggement", "WatchVideo", "Yes",1);
    }

    bool IsVidoAdAvailble()
    {
        return mfVideoAdLock <= 0.0f;
    }
  

    /// <summary>
    /// Yields twice before rebuilding. It then follows the same steps as
    /// _BuildGameScreenWithoutIenum, but shows the interstitial at once and checks the tutorial key
    /// for "false".
    /// </summary>
    IEnumerator _BuildGameScreen()
    {
        yield return new WaitForSeconds(0.0f);
        yield return new WaitForSeconds(0.0f);
        Persistent<GameObjects>.Instance.solvedInfo_panel.SetActive(false);
        if (PlayerPrefs.GetString("tutorial").Equals("false"))
        {
            ShowTutorialToUser();
            PlayerPrefs.SetString("tutorial","false");
        }
        GetcurrentLevelAndQuiz();
        ActivatePuzzleSolvers();
        LoadPoster(_CurrentLevel, _CurrentQuiz);
        SetLevelStatusInUI(_CurrentQuiz - 1);
        mstrSolution = _Data.GetLevelQuizText(_CurrentLevel, _CurrentQuiz);
        StringBuilder _strUserData = Persistent<GameData>.Instance.GetUserProgress(
            _CurrentLevel, _CurrentQuiz,mstrSolution.Length);
        StartKeyBoardAndIpBox(_strUserData.ToString());
        Persistent<Advertisements>.Instance.ShowInterstitialAds();
        GoogleAnalytics.Client.SendScreenHit("GameScreen");
    }

    /// <summary>
    /// The game-complete exit requires level 15 or more and quiz 10 or more. A pending level unlock
    /// is announced first, then the tutorial opens if its key is not "true". Level and quiz are
    /// reloaded from the saved progress before the answer and the stored progress of the same
    /// length are handed to InputKeyboardHandler.
    /// </summary>
    void _BuildGameScreenWithoutIenum()
    {

        if (_CurrentLevel >= (_TotalLevel+1) && _CurrentQuiz >= _TotalQuizInALevel)
        {
            _GoToPreviousPanel();
            ShowGameCompleteMsg();
            return;
        }

        if (mbIsLevelCompleted)
        {
            mbIsLevelCompleted = false;
            ShowUserNewLevelUnlockMsg();
			GoogleAnalytics.Client.SendEventHit("Engaggement" , "Levels",_CurrentLevel.ToString(),1);
        }

        if (PlayerPrefs.GetString("tutorial") != "true")
        {
            ShowTutorialToUser();
            mbisTutorialUsed = false;
        }
        GetcurrentLevelAndQuiz();
        ActivatePuzzleSolvers();
        LoadPoster(_CurrentLevel, _CurrentQuiz);
        SetLevelStatusInUI(_CurrentQuiz - 1);
        mstrSolution = _Data.GetLevelQuizText(_CurrentLevel, _CurrentQuiz);
          

        StringBuilder _strUserData = Persistent<GameData>.Instance.GetUserProgress(
        _CurrentLevel, _CurrentQuiz, mstrSolution.Length);
        StartKeyBoardAndIpBox(_strUserData.ToString());
        // Invoked by method name after 2.3 seconds, so renaming ShowAdvertisment silently breaks
        // the interstitial.
        Invoke("ShowAdvertisment", 2.3f);
    }

    void SolveAuto()
    {
        Persistent<InputKeyboardHandler>.Instance.solveQuiz();
    }

    void ShowTutorialToUser()
    {
        _CurrenTutorialPage = 0;
        TutorialPrevHide();
        Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.TutorialPanel);
        Persistent<GameObjects>.Instance.TutorialPanel.GetComponent<Animation>().PlayQueued("TutorialPage1BackwardAnimation");
    }

    void GetcurrentLevelAndQuiz()
    {
       _CurrentLevel = GetcurrentLevel();
       _CurrentQuiz = GetcurrentQuiz();
    }

	/// <summary>
	/// When DeactivateIntertitial returns true, nothing else happens. Otherwise the interstitial
	/// plays and its panel is pushed, and _GoToPreviousPanel later handles it by paying any
	/// download rewards.
	/// </summary>
	public void FreeHintsListener(){
        Persistent<MusicManager>.Instance.PlayBtnClickAudio();
		if(Persistent<Native>.Instance.DeactivateIntertitial()){

		}else{
			Persistent<Native>.Instance.PlayInterstitial();
			Persistent<Transitions>.Instance.VerticalTransitionForward(Persistent<GameObjects>.Instance.InterstitialPanel);
		}
	}

    /// <summary>
    /// The quiz screen reads the saved level miLevel, not _CurrentLevel, so a level change counts
    /// only once _UnlockNextLevel has updated miLevel.
    /// </summary>
    int GetcurrentLevel()
    {
         return miLevel;
    }

    int GetcurrentQuiz()
    {
        return GetNearestIncompleteQuiz();
    }

    void ShowUserNewLevelUnlockMsg()
    {
        BlastTheConfetti();
        Persistent<MusicManager>.Instance.PlayLevelCompleteAudio();

        ShowUserMsg("CONGRATULATIONS !!", "You have completed the level !");
    }

    void ShowGameCompletePanel()
    {
        ShowUserMsg("GAME COMPLETE", "You have completed the game !\nStay Tuned for more levels !");
        Persistent<MusicManager>.Instance.PlayLevelCompleteAudio();
    }

    /// <summary>
    /// Runs after miQuizLastSolved has been incremented. Solving quiz 10 of level 3 makes it 11,
    /// which is above 10, so miLevel becomes 4, the quiz resets to 1, both are saved and the unlock
    /// flag is set for the next build.
    /// </summary>
    void _UnlockNextLevel()
    {
        if (miQuizLastSolved > _TotalQuizInALevel) // locking stopped to check if level is complte
        {
            mbIsLevelCompleted = true;
            // The game-complete branch saves everything and returns before the level counter is
            // incremented.
            if (_CurrentLevel >= _TotalLevel && _CurrentQuiz > _TotalQuizInALevel)
            {
                _GoToPreviousPanel();
                ShowGameCompleteMsg();              
                _UpdateCoins(_CoinBalance);
                SaveCurrentLevelData();
                SaveCurrentQuizData();
                mbIsLevelCompleted = true;
                return;
            }

            miLevel++;
            _CurrentLevel = miLevel;
            SaveCurrentLevelData();

            miQuizLastSolved = 1;
            SaveCurrentQuizData();

            if (_CurrentLevel <= _TotalLevel)
            {   
                mbIsLevelCompleted = true;
            }
            else
            {
            }
        }
        Persistent<MusicManager>.Instance.PlayAnsCorrectMusic();
    }

    /// <summary>
    /// The saved progress string is assigned after createInputAndKeyboard and before
    /// inputbox_datainit, in that order, before the keyboard is enabled.
    /// </summary>
    void StartKeyBoardAndIpBox(string _strUserData)
    {
        Persistent<InputKeyboardHandler>.Instance.createInputAndKeyboard(mstrSolution);
        Persistent<InputKeyboardHandler>.Instance.xmldefault_reveal = _strUserData;
        Persistent<InputKeyboardHandler>.Instance.inputbox_datainit();
        Persistent<InputKeyboardHandler>.Instance.EnableKeyboard();
    }

    /// <summary>
    /// The bar is reset to unit scale, then its width is set to 25 per quiz: quiz 4 gives a width
    /// of 100.
    /// </summary>
    void SetLevelStatusInUI(int iCurrentQuiz)
    {
        Persistent<GameObjects>.Instance.LevelIndex_txt.GetComponent<Text>().text = "LEVEL " + miLevel.ToString();
        Persistent<GameObjects>.Instance.ProgressBar_img.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        Persistent<GameObjects>.Instance.ProgressBar_img.GetComponent<RectTransform>().SetWidth(_CurrentQuiz * 25f);
    }

    /// <summary>
    /// The parameters hide the fields of the same name; the naming rule is the one in
    /// GetSpriteForQuiz.
    /// </summary>
    void LoadPoster(int _CurrentLevel, int _CurrentQuiz)
    {
        string lImgName = string.Empty;
        if (_CurrentLevel <= 1 || _CurrentQuiz >= _TotalQuizInALevel)
        { lImgName = (_CurrentLevel * _CurrentQuiz).ToString(); }
        else { lImgName = (_CurrentLevel - 1).ToString() + _CurrentQuiz.ToString(); }
        Persistent<GameObjects>.Instance.Poster_img.GetComponent<Image>().sprite = Resources.Load<Sprite>(lImgName);
    }
    /// <summary>
    /// Raised through OnPuzzleSolve. Input and hint buttons are locked first. The congrats panel
    /// then pays miAnsCorrectCoins and shows the poster of the quiz just solved. Only after that
    /// does miQuizLastSolved advance and _UnlockNextLevel run, since the unlock check needs the new
    /// count.
    /// </summary>
    void puzzleSolved()
    {
        Persistent<InputKeyboardHandler>.Instance.DeactivateIpBox();
        Persistent<InputKeyboardHandler>.Instance.DisableKeyboard();
        DactivatePuzzleSolver();
        miCointinueSolve++;
        ShowCongratsPanel(mstrSolution, miAnsCorrectCoins);
        miQuizLastSolved++;
        _UnlockNextLevel();
    }

    void BlastTheConfetti()
    {
        Persistent<GameObjects>.Instance.BlastConfetti.SetActive(true);
        Persistent<GameObjects>.Instance.BlastConfetti.GetComponent<ParticleSystem>().enableEmission = true;
        Persistent<GameObjects>.Instance.BlastConfetti.GetComponent<ParticleSystem>().Play(true);
    }

    void StopTheConfetti()
    {
        Persistent<GameObjects>.Instance.BlastConfetti.SetActive(false);
        Persistent<GameObjects>.Instance.BlastConfetti.GetComponent<ParticleSystem>().Clear();
        Persistent<GameObjects>.Instance.BlastConfetti.GetComponent<ParticleSystem>().enableEmission = false;
        Persistent<GameObjects>.Instance.BlastConfetti.GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// The panel is switched off and on so that its components receive OnDisable and OnEnable
    /// again, even if it was already showing.
    /// </summary>
    void ShowCongratsPanel(string _strSolution, int _pointsToShow)
    {
        Persistent<GameObjects>.Instance.solvedInfo_panel.SetActive(false);
        Persistent<GameObjects>.Instance.solvedInfo_panel.SetActive(true);
        string lImgName = string.Empty;
        if (_CurrentLevel <= 1 || _CurrentQuiz >= _TotalQuizInALevel)
        { lImgName = (_CurrentLevel * _CurrentQuiz).ToString(); }
        else { lImgName = (_CurrentLevel - 1).ToString() + _CurrentQuiz.ToString(); }

        Persistent<GameObjects>.Instance.SolvedInfoPostr_img.GetComponent<Image>().sprite
            = GetResourceImg(lImgName);

        Persistent<GameObjects>.Instance.SolvedReward_txt.GetComponent<Text>().text = "+" + _pointsToShow + " ";

        ShowNextorRateUsBtn();
        ShowCoinsAnimaio(_pointsToShow);
    }

    void ShowAdvertisment()
    {
        Persistent<Advertisements>.Instance.ShowInterstitialAds();
    }

    /// <summary>
    /// miCointinueSolve starts at 1 and puzzleSolved raises it before this call, so the fourth
    /// solve brings it to 5. That solve shows Next with Rate or More Games, and the counter resets;
    /// other solves show a single centred Next.
    /// </summary>
    void ShowNextorRateUsBtn()
    {
        if (miCointinueSolve >= miContinueSolveAfter)
        {
            miCointinueSolve = 1;
            if (new Preferences().bisRateUsNoCoinsUsed)
            {
                ShowNextAndMoreGamesBtn();
            }
            else
            {
                ShowNextAndRateUsBtn();
            }
        }
        else
        {
            ShowNextBtnOnly();
        }
    }

    void ShowNextAndMoreGamesBtn()
    {
        Persistent<GameObjects>.Instance.SolvedPuzzleNextCenter.SetActive(false);
        Persistent<GameObjects>.Instance.SolvedPuzzleRateUsbtn.SetActive(false);
        Persistent<GameObjects>.Instance.SolvedPuzzlNextBtn.SetActive(true);
        Persistent<GameObjects>.Instance.SolvedPuzzMoreGamesBtn.SetActive(true);
    }

    public void playBtnFadeInAnimation(GameObject _objToDadeInAnimate)
    {
    }


    void ShowNextAndRateUsBtn()
    {
        Persistent<GameObjects>.Instance.SolvedPuzzleNextCenter.SetActive(false);
        Persistent<GameObjects>.Instance.SolvedPuzzMoreGamesBtn.SetActive(false);
        Persistent<GameObjects>.Instance.SolvedPuzzlNextBtn.SetActive(true);
        Persistent<GameObjects>.Instance.SolvedPuzzleRateUsbtn.SetActive(true);
    }

    void ShowNextBtnOnly()
    {
        Persistent<GameObjects>.Instance.SolvedPuzzlNextBtn.SetActive(false);
        Persistent<GameObjects>.Instance.SolvedPuzzleRateUsbtn.SetActive(false);
        Persistent<GameObjects>.Instance.SolvedPuzzMoreGamesBtn.SetActive(false);
        Persistent<GameObjects>.Instance.SolvedPuzzleNextCenter.SetActive(true);
    }

    void ShowCoinsAnimaio(int _pointsToShow)
    {
        SpawnCoin();
    }

    /// <summary>
    /// This is where the solve reward is credited, in memory only, before the display is refreshed.
    /// </summary>
    void SpawnCoin()
    {
        AddUserCoins(miAnsCorrectCoins);
        ShowUserCoinsInUI();
    }

    /// <summary>
    /// Creates the Coins prefab under the solved panel, adds one coin and destroys the copy after
    /// one second.
    /// </summary>
    IEnumerator SpawnCoinCor()
    {
        GameObject objGoCoinToDEstroy = Instantiate(
            Resources.Load("Coins"), Vector3.forward, Quaternion.identity) as GameObject;
        objGoCoinToDEstroy.SetActive(true);
        objGoCoinToDEstroy.transform.parent = Persistent<GameObjects>.Instance.solvedInfo_panel.transform;
        AddUserCoins(1);
        ShowUserCoinsInUI();
        objGoCoinToDEstroy.transform.localPosition = new Vector3(0, -273f, 0);
        Destroy(objGoCoinToDEstroy, 1);
        yield return new WaitForSeconds(2f);
    }

    Sprite GetResourceImg(string _strImgName)
    {
        return Resources.Load<Sprite>(_strImgName);
    }


    void AddUserAnsCorrectCoins()
    {
        AddUserCoins(miAnsCorrectCoins);
        ShowUserCoinsInUI();
    }

    void SaveQuizState()
    {
        Persistent<GameData>.Instance.SetCurrentSolvedQuiz(miQuizLastSolved.ToString(),_Salt);
    }




    void DactivatePuzzleSolver()
    {
        foreach (GameObject lObj in Persistent<GameObjects>.Instance.lstGo_PuzzleSolvers)
        {
            lObj.SetActive(false);
        }
    }

    void ActivatePuzzleSolvers()
    {
        foreach (GameObject lObj in Persistent<GameObjects>.Instance.lstGo_PuzzleSolvers)
        {
            lObj.SetActive(true);
        }
    }

    /// <summary>
    /// The delay is added to whatever lock remains, so the next video waits VideoAdDelay seconds
    /// from the current lock value.
    /// </summary>
    public void VideoPlayedSuccessfully()
    {
        mfVideoAdLock += VideoAdDelay;
        AddUserVideoCoin();
    }

    public void AddUserVideoCoin()
    {
        Persistent<MusicManager>.Instance.PlayRewardAudioAudio();
        ShowUserMsg("FREE COINS", "Congratulations !\n You get\n+ " + VideoAdReward + " coins!");
        AddUserCoins(VideoAdReward);
        ShowUserCoinsInUI();
    }

    /// <summary>
    /// Each known sku maps to a coin amount and sends the matching transaction event for the store
    /// string. Any sku, even an unknown one that credits 0 coins, marks the player premium and
    /// hides the banner. The new balance is written to storage at once.
    /// </summary>
    public void _CreditCoins(string sku)
    {
        Persistent<MusicManager>.Instance.PlayAudio(5);
        int iCoins = 0;
        if (sku == "CoinsPack1")
        {
            iCoins = 300;
            if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack1", "GOOGLE", "USD", 0.99f, 0f, 0.33f);
            }
            if (Persistent<Strings>.Instance.AppStore == "AMAZON")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack1", "AMAZON", "USD", 1.99f, 0f, 0.33f);
            }
            if (Persistent<Strings>.Instance.AppStore == "IOS")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack1", "IOS", "USD", 1.99f, 0f, 0.33f);
            }
        }
        else if (sku == "CoinsPack2")
        {
            iCoins = 1000;
            if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack2", "GOOGLE", "USD", 2.99f, 0f, 0.66f);
            }
            if (Persistent<Strings>.Instance.AppStore == "AMAZON")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack2", "AMAZON", "USD", 2.99f, 0f, 0.66f);
            }
            if (Persistent<Strings>.Instance.AppStore == "IOS")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack2", "IOS", "USD", 2.99f, 0f, 0.66f);
            }
        }
        else if (sku == "CoinsPack3")
        {
            iCoins = 2000;
            if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack3", "GOOGLE", "USD", 4.99f, 0f, 0.99f);
            }
            if (Persistent<Strings>.Instance.AppStore == "AMAZON")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack3", "AMAZON", "USD", 4.99f, 0f, 0.99f);
            }
            if (Persistent<Strings>.Instance.AppStore == "IOS")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack3", "IOS", "USD", 4.99f, 0f, 0.99f);
            }
        }
        else if (sku == "CoinsPack4")
        {
            iCoins = 5000;
            if (Persistent<Strings>.Instance.AppStore == "GOOGLE")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack4", "GOOGLE", "USD", 9.99f, 0f, 1.65f);
            }
            if (Persistent<Strings>.Instance.AppStore == "AMAZON")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack4", "AMAZON", "USD", 9.99f, 0f, 1.65f);
            }
            if (Persistent<Strings>.Instance.AppStore == "IOS")
            {
                GoogleAnalytics.Client.SendTransactionHit("CoinsPack4", "IOS", "USD", 9.99f, 0f, 1.65f);
            }
        }
        PlayerPrefs.SetString("PremiumUser", codec.Encrypt("true",_Salt));
        Persistent<Advertisements>.Instance.HideBanner();
        AddUserCoins(iCoins);
        Persistent<GameObjects>.Instance.MessageText.GetComponent<Text>().text = iCoins + " coins credited.";
        Persistent<GameData>.Instance.SetScore(_CoinBalance, _Salt);
        ShowUserMsg("coins credited", "Congtatulations\n+ " + iCoins + " coins credited.");
        ShowUserCoinsInUI();
    }
}
