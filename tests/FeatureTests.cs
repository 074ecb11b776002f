/*
 * Each test drives the game with player-style commands through Do ("tap" an object by name, "wait"
 * seconds, "back", "pause"). It then checks texts, sprite names, active panels, the host's log,
 * PlayerPrefs and the coin count. Restart is used wherever a test must show that a step was saved
 * across a new launch. Some tests go past the UI: they call GameData with Salt, LoadDataFile and
 * DynamicButtonResize directly, or reach non-public members through reflection. The two tests that
 * swap console streams, environment variables or Resources files restore them in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, run from the start's scene as a player would.</summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void LaunchStoresDefaultsAndShowsTheSavedState()
    {
        // A fresh launch writes its own defaults: the coin counter reads 0, the tutorial flag is
        // already stored as "false", and the panel stack holds only MainPanel.
        Assert.Equal("0", TextOf(O.CoinText[0]));
        Assert.Equal("sound on", SpriteOf(O.MainPanel.transform.FindChild("AudioButton").FindChild("AudioIcon")));
        Assert.Equal("Vibration on", O.Vibration_txt.GetComponent<Text>().text);
        Assert.False(O.FreeHintsLikeUsFacebookUsed.activeSelf);
        Assert.Equal("false", PlayerPrefs.GetString("tutorial"));
        Assert.True(Logged("ads: show banner"));
        Assert.Equal(new[] { O.MainPanel }, Transitions.Instance._PanelContainer);
    }

    [Fact]
    public void PlayBuildsTheSavedQuiz()
    {
        Do("tap Play");
        Assert.Equal("LEVEL 1", TextOf(O.LevelIndex_txt));
        Assert.Equal("Level 1", TextOf(Scene.Gui.LevelInfo));
        Assert.Equal(0f, Scene.Gui.ProgressBar.transform.localScale.x);
        Assert.Equal("1", SpriteOf(O.Poster_img.transform));
        // Answer is the stored quiz text with its spaces removed, so a quiz "RED FOX" gives the
        // answer "REDFOX".
        Assert.Equal(new LoadDataFile().GetLevelQuizText(1, 1).Replace(" ", ""), Answer);
        string keys = string.Concat(InputKeyboardHandler.Instance.keyboardGO.Select(k => k.nativecharacter));
        Assert.Equal(16, keys.Length);
        // The 16 keys must hold each answer letter at least as often as the answer does: an answer
        // with two Ss needs two S keys.
        Assert.All(Answer, c => Assert.True(keys.Count(k => k == c) >= Answer.Count(a => a == c)));
        Assert.True(O.TutorialPanel.activeSelf);
        // The random letters are drawn from the whole alphabet, Z included.
        var letter = typeof(MainGui).Assembly.GetType("RandomLetter").GetMethod("GetLetter");
        // With 1000 draws, it is very unlikely that any of the 26 letters is never drawn by
        // chance.
        string drawn = string.Concat(Enumerable.Range(0, 1000).Select(i => letter.Invoke(null, null)));
        Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", string.Concat(drawn.Distinct().OrderBy(c => c)));
    }

    [Fact]
    public void KeysFillTheBoxesAndTheRightAnswerSolves()
    {
        PlayPastTutorial();
        var boxes = InputKeyboardHandler.Instance.inputGo;
        string answer = Answer;
        Type(answer.Substring(0, 1));
        Assert.Equal(answer.Substring(0, 1), TextOf(boxes[0].gameObject));
        // With only the first box filled, no box may turn right or wrong yet.
        Assert.All(boxes, b => Assert.Equal("normal", SpriteOf(b)));
        // Tapping the object named 14 empties box 0; the loop below taps 14 + i to clear box i.
        Do("tap 14");
        Assert.Equal("", TextOf(boxes[0].gameObject));
        Type(new string(answer.Reverse().ToArray()));
        // With every box filled and the whole word wrong, all boxes turn wrong, and the miss shows
        // in both the audio and the vibrate log lines.
        Assert.All(boxes, b => Assert.Equal("wrong", SpriteOf(b)));
        Assert.True(Logged("audio: wrong") && Logged("vibrate"));
        for (int i = 0; i < boxes.Count; i++) Do("tap " + (14 + i));
        Assert.All(boxes, b => Assert.Equal("", TextOf(b.gameObject)));
        Type(answer);
        Do("wait 2");
        Assert.True(O.solvedInfo_panel.activeSelf);
        Assert.Equal("+10 ", TextOf(O.SolvedReward_txt));
        // 160 is the 150 left after the tutorial, plus the +10 shown in SolvedReward_txt.
        Assert.Equal(160, Coins);
        Assert.All(boxes, b => Assert.Equal("correct", SpriteOf(b)));
    }

    [Fact]
    public void BothNextButtonsBuildTheFollowingQuiz()
    {
        PlayPastTutorial();
        // Three solves bring the poster to 4; SolvedPuzzlNextBtn then takes it to 5, so each Next
        // button moves ahead exactly one quiz.
        for (int i = 0; i < 3; i++) SolveAndNext();
        Assert.Equal("4", SpriteOf(O.Poster_img.transform));
        Type(Answer);
        Do("wait 2", "tap SolvedPuzzlNextBtn");
        Assert.Equal("5", SpriteOf(O.Poster_img.transform));
        Assert.Equal(new LoadDataFile().GetLevelQuizText(1, 5).Replace(" ", ""), Answer);
    }

    [Fact]
    public void RevealPlacesARightLetterThatComesBackOnReplay()
    {
        PlayPastTutorial();
        Do("tap Reveal", "tap Yes");
        // Reveal costs 60: 150 − 60 = 90.
        Assert.Equal(90, Coins);
        // Single also requires that exactly one box took the revealed sprite, and that box must
        // show its own letter.
        var revealed = InputKeyboardHandler.Instance.inputGo.Single(b => SpriteOf(b) == "revealed");
        Assert.Equal(revealed.nativecharacter, TextOf(revealed.gameObject));
        int index = revealed.number;
        // Back and Play rebuild the quiz; the same index still showing revealed proves the reveal
        // was stored.
        Do("tap Back", "tap Play");
        var again = InputKeyboardHandler.Instance.inputGo[index];
        Assert.Equal("revealed", SpriteOf(again));
        Assert.Equal(again.nativecharacter, TextOf(again.gameObject));
        // The key that the last empty box needs sits in a wrong box: Reveal moves it, and it
        // belongs to the box it now fills.
        var free = InputKeyboardHandler.Instance.inputGo.Where(b => b != again).ToList();
        PrefabClass key = TapFirstKey(free[1].nativecharacter[0]);
        Do("tap Reveal", "tap Yes");
        Assert.Equal("", TextOf(free[0].gameObject));
        Assert.Equal(free[1].nativecharacter, TextOf(free[1].gameObject));
        // connectedClass links the key to the box it fills, so after the move it must be free[1],
        // not free[0].
        Assert.Same(free[1], key.connectedClass);
    }

    [Fact]
    public void RemoveHidesTheKeysThatAreNotInTheAnswer()
    {
        PlayPastTutorial();
        // The stray key is the first key whose letter is not in the answer. It is tapped into a
        // box first, so Remove must also take it out of that box.
        PrefabClass stray = TapFirstKey(InputKeyboardHandler.Instance.keyboardGO.Select(k => k.nativecharacter[0]).First(c => !Answer.Contains(c)));
        Do("tap Remove", "tap Yes");
        // Remove costs 100: 150 − 100 = 50.
        Assert.Equal(50, Coins);
        // The stray key left the box it was in: the box is empty, and the hidden key is free.
        Assert.Equal("", TextOf(InputKeyboardHandler.Instance.inputGo[0].gameObject));
        Assert.Null(stray.connectedClass);
        var shown = InputKeyboardHandler.Instance.keyboardGO.Where(k => k.gameObject.activeSelf).Select(k => k.nativecharacter[0]).ToList();
        Assert.All(shown, c => Assert.Contains(c, Answer));
        // Together the two checks make the shown letters the same set as the answer's letters; how
        // often each letter occurs is not compared.
        Assert.All(Answer, c => Assert.Contains(c, shown));
    }

    [Fact]
    public void SolveFillsTheAnswerAndSolves()
    {
        PlayPastTutorial();
        Do("tap Solve", "tap Yes", "wait 2");
        Assert.Equal(Answer, string.Concat(InputKeyboardHandler.Instance.inputGo.Select(b => TextOf(b.gameObject))));
        Assert.True(O.solvedInfo_panel.activeSelf);
        // Solve costs 140: 150 − 140 = 10.
        Assert.Equal(10, Coins);
    }

    [Fact]
    public void LeavingSavesAndYesQuits()
    {
        PlayPastTutorial();
        SolveAndNext();
        // The first back only leaves the game panel; the second, on the main panel, opens the Quit
        // dialog.
        Do("back");
        Assert.False(O.GamePanel.activeSelf);
        Do("back");
        Assert.Equal("Quit", TextOf(O.ConfirmDiaHeader_txt));
        Do("tap Yes");
        Assert.True(EngineHost.QuitRequested);
        Restart();
        // After Restart, the 160 coins and poster 2 show that the solve was stored on the way out.
        Assert.Equal(160, Coins);
        Do("tap Play");
        Assert.Equal("2", SpriteOf(O.Poster_img.transform));
    }

    [Fact]
    public void PauseSaves()
    {
        PlayPastTutorial();
        SolveAndNext();
        // pause alone, with no quit, must store enough for Restart to find 160 coins and quiz 2.
        Do("pause");
        Restart();
        Assert.Equal(160, Coins);
        Do("tap Play");
        Assert.Equal("2", SpriteOf(O.Poster_img.transform));
    }

    [Fact]
    public void TheStartSavesWhenItStops()
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        Environment.SetEnvironmentVariable("WORDQUIZ_PREFS", Path.Combine(Dir, "prefs.json"));
        // The script taps Play, four Nexts and Ok to pass the tutorial, three letters and a
        // two-second wait to solve quiz 1, then the centre next button, and ends with quit.
        Console.SetIn(new StringReader("tap Play\ntap Next\ntap Next\ntap Next\ntap Next\ntap Ok\ntap C\ntap A\ntap T\nwait 2\ntap SolvedPuzzleNextCenter\nquit\n"));
        Console.SetOut(TextWriter.Null);
        try { typeof(Scene).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }); }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
            Environment.SetEnvironmentVariable("WORDQUIZ_PREFS", null);
        }
        Restart();
        Assert.Equal(160, Coins);
        Do("tap Play");
        Assert.Equal("2", SpriteOf(O.Poster_img.transform));
    }

    [Fact]
    public void SettingsSwitchSoundAndVibrationAndOpenEachPage()
    {
        Do("tap AudioButton");
        Assert.Equal("sound off", SpriteOf(O.MainPanel.transform.FindChild("AudioButton").FindChild("AudioIcon")));
        Assert.Equal("false", PlayerPrefs.GetString("sound"));
        // Clearing the log leaves only what the vibration tap logs. Sound was just switched off,
        // so no audio line may appear.
        EngineHost.Log.Clear();
        Do("tap Settings", "tap Vibration_txt");
        Assert.False(Logged("audio:"));
        Assert.Equal("Vibration off", TextOf(O.Vibration_txt));
        Assert.Equal("false", PlayerPrefs.GetString("vibrate"));
        Do("tap Settings", "tap Credit");
        Assert.Equal("Credit!!!\n\nZensaLix Team", TextOf(O.MsgUserInfo_txt));
        Do("tap Ok", "tap Settings", "tap Disclaimer");
        Assert.StartsWith("All icons and logos", TextOf(O.DiskableTxtMsg));
        Do("tap Close", "tap Settings", "tap Mail");
        Assert.True(Logged("open url: mailto:"));
    }

    [Fact]
    public void TutorialPagesAndTheWelcomeGiftOnce()
    {
        Do("tap Play", "tap Next", "tap Next");
        // From page 3, two Prev taps reach page 1, where the Prev button must be hidden.
        Do("tap TutorialPrevBtn", "tap TutorialPrevBtn");
        Assert.False(O.TutorialPrevBtn.activeSelf);
        // Four Next taps from page 1 close the tutorial and pay the 150 gift.
        Do("tap Next", "tap Next", "tap Next", "tap Next");
        Assert.False(O.TutorialPanel.activeSelf);
        Assert.Equal(150, Coins);
        // Reopening the tutorial from Settings and paging through it again must not pay a second
        // time.
        Do("tap Ok", "tap Back", "tap Settings", "tap Tutorial", "tap Next", "tap Next", "tap Next", "tap Next");
        Assert.False(O.TutorialPanel.activeSelf);
        Assert.Equal(150, Coins);
    }

    [Fact]
    public void ResetKeepsCoinsTutorialAndRewards()
    {
        PlayPastTutorial();
        SolveAndNext();
        Do("tap Back", "tap FreeCoins", "tap FreeHintsLikeUsFacebook", "tap Ok", "tap Close");
        Do("tap Settings", "tap Reset", "tap Yes");
        // Reset rewinds level and quiz to "1" but keeps the coins and the tutorial and like flags.
        Assert.Equal("1", GameData.Instance.GetCurrntLevelState(Salt));
        Assert.Equal("1", GameData.Instance.GetCurrntSolvedQuiz(Salt));
        Assert.Equal(160, GameData.Instance.GetScore(Salt));
        Assert.Equal("true", PlayerPrefs.GetString("tutorial"));
        Assert.Equal("true", PlayerPrefs.GetString("FBLikeUs"));
        Do("tap Play");
        Assert.Equal("1", SpriteOf(O.Poster_img.transform));
    }

    [Fact]
    public void TheShopCreditsOnlyWhatIsPaid()
    {
        // An unpaid purchase credits nothing, but the shop panel still closes.
        Do("tap BuyCoins", "tap Pack1", "wait 1");
        Assert.Equal(0, Coins);
        Assert.False(O.IAPPanel.activeSelf);
        Persistent<InAppPurchase>.Instance.AnswerPaidForTest();
        Do("tap BuyCoins", "tap Pack2", "wait 1");
        Assert.Equal(1000, Coins);
        Assert.Equal("Congtatulations\n+ 1000 coins credited.", TextOf(O.MsgUserInfo_txt));
        // The banner hides after a purchase, and after Restart no show line is logged, so the
        // no-ads state was stored.
        Assert.True(Logged("ads: hide banner"));
        Restart();
        Assert.Equal(1000, Coins);
        Assert.False(Logged("ads: show banner"));
        Do("tap BuyCoins", "back");
        Assert.Equal("FREE COINS", TextOf(O.ConfirmDiaHeader_txt));
    }

    [Fact]
    public void FreeCoinsOnceAndTheVideoCooldown()
    {
        Do("tap FreeCoins", "tap FreeHintsLikeUsFacebook", "tap Ok", "tap FreeHintsLikeUsFacebook");
        Do("tap FreeHintsFollowUsGPlus", "tap Ok", "tap FreeHintsRateUs", "tap Ok", "tap FreeHintsRateUs", "tap Ok");
        // Like and Rate are each tapped twice, yet the three rewards together add only 150.
        Assert.Equal(150, Coins);
        Assert.True(Logged("open url: https://www.facebook.com/") && Logged("open url: https://store.example.com/app"));
        Do("tap Video");
        // A video pays 60: 150 + 60 = 210.
        Assert.Equal(210, Coins);
        Do("tap Ok", "wait 10", "tap Video");
        Assert.Equal(210, Coins);
        // Ten seconds after the first video, a cooldown of about 120 seconds leaves 110; the
        // pattern also accepts 109.
        Assert.Matches("^Next video in 1(09|10) seconds$", TextOf(O.MsgUserInfo_txt));
        Do("tap Ok", "wait 111", "tap Video");
        // 111 more seconds make 121 in all, so the cooldown has passed and the video pays again:
        // 210 + 60 = 270.
        Assert.Equal(270, Coins);
        Do("pause");
        Restart();
        Assert.True(O.FreeHintsLikeUsFacebookUsed.activeSelf && O.FreeHintsFollowUsGPlusUsed.activeSelf && O.FreeHintsRateUsUsed.activeSelf);
        Assert.False(O.FreeHintsLikeUsFacebook.GetComponent<Button>().enabled);
    }

    [Fact]
    public void OtherGamesAndTheInstallRewardOnce()
    {
        Do("tap MoreGames", "tap MoreGamesPack1");
        Assert.True(Logged("open url: https://store.example.com/developer") && Logged("open url: https://play.google.com/store/apps/details?id="));
        Do("tap FreeHints");
        Assert.True(O.InterstitialPanel.activeSelf);
        Do("tap Download");
        Assert.True(Logged("native: interstitial shows game 3") && Logged("open url: https://play.google.com/store/apps/details?id=com.zensalix.gte"));
        // The first Restart with WORDQUIZ_INSTALLED set pays 150 and names the game. The second
        // Restart, with the same value, pays nothing more and hides the panel.
        Environment.SetEnvironmentVariable("WORDQUIZ_INSTALLED", "com.zensalix.mq");
        Restart();
        Assert.Equal(150, Coins);
        Assert.EndsWith("for downloading\nMovie Quiz", TextOf(O.GameDownloadMsg));
        Restart();
        Assert.Equal(150, Coins);
        Assert.False(O.GameDownloadPanel.activeSelf);
    }

    [Fact]
    public void PosterOpensLargeAndCloses()
    {
        PlayPastTutorial();
        Do("tap Poster_img");
        Assert.Equal("1", SpriteOf(O.ImageScalePanel.transform.FindChild("Poster")));
        Do("tap Close");
        Assert.False(O.ImageScalePanel.activeSelf);
        // back closes only the large view and leaves GamePanel active.
        Do("tap Poster_img", "back");
        Assert.False(O.ImageScalePanel.activeSelf);
        Assert.True(O.GamePanel.activeSelf);
    }

    [Fact]
    public void FpsIsLoggedEveryHalfSecond()
    {
        Do("wait 1");
        // One second of host time gives two FPS lines, one per half second, each reading 50.00.
        Assert.Equal(2, EngineHost.Log.Count(l => l == "FPS-:50.00 FPS"));
    }

    [Fact]
    public void ProgressBarFillsAtFivePercentASecond()
    {
        Do("wait 10");
        // At 5% a second, 10 seconds fill half the bar: 60 × 0.5 = 30 for the full box drawn over
        // the 60-wide empty one.
        Assert.Equal("gui: box 20,40 60x20 empty; box 20,40 30x20 full", EngineHost.Log.Last(l => l.StartsWith("gui:")));
    }

    [Fact]
    public void TheLevelFileToolWritesWhatTheConstructorReadsBack()
    {
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        string home = Environment.GetEnvironmentVariable("HOME");
        Directory.CreateDirectory(Path.Combine(Dir, "Desktop"));
        File.WriteAllText(Path.Combine(resources, "levelfilesource.xml"), "<levels><level><quiz>RED FOX</quiz></level></levels>");
        try
        {
            // HOME points at Dir, so the encoded file is written to Dir/Desktop, where the next
            // line reads it.
            Environment.SetEnvironmentVariable("HOME", Dir);
            LoadDataFile tool = new LoadDataFile();
            tool.EncriptFile("levelfile", "levelfilesource");
            Assert.DoesNotContain("RED FOX", File.ReadAllText(Path.Combine(Dir, "Desktop", "levelfile.xml")));
            File.Copy(Path.Combine(Dir, "Desktop", "levelfile.xml"), Path.Combine(resources, "levelfilecopy.xml"));
            // DecriptLevelFile is non-public, so it is called through reflection on the copy; quiz
            // 1 of level 1 must read back the source text.
            typeof(LoadDataFile).GetMethod("DecriptLevelFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tool, new object[] { "levelfilecopy" });
            Assert.Equal("RED FOX", tool.GetLevelQuizText(1, 1));
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", home);
            File.Delete(Path.Combine(resources, "levelfilesource.xml"));
            File.Delete(Path.Combine(resources, "levelfilecopy.xml"));
        }
    }

    [Fact]
    public void KeySizesFollowTheScreenWidth()
    {
        new DynamicButtonResize().setKeyBtnwidth();
        // In both pairs the gap is a ninth of the width, and 8 × (60.75 + 6.75) = 12 × (40.5 +
        // 4.5) = 540.
        Assert.Equal(60.75f, CustomButton_Data.keybordKeyWidth);
        Assert.Equal(6.75f, CustomButton_Data.KEY_BUTTON_GAP_X);
        // The answer boxes: 12 a row, with their own gap and width.
        new DynamicButtonResize().setInputBtnwidth();
        Assert.Equal(40.5f, CustomButton_Data.inputBtnWidth);
        Assert.Equal(4.5f, CustomButton_Data.INPUT_BUTTON_GAP_X);
    }

    [Fact]
    public void GameDataKeepsValuesWithTheirDefaults()
    {
        GameData data = GameData.Instance;
        data.SetScore(25, Salt);
        // The score is not stored as the plain text "25", yet it reads back as 25 with the same
        // Salt.
        Assert.NotEqual("25", PlayerPrefs.GetString("coinBalance"));
        Assert.Equal(25, data.GetScore(Salt));
        data.SetCurrentLevelState("3", Salt);
        data.SetCurrentSolvedQuiz("7", Salt);
        Assert.Equal(("3", "7"), (data.GetCurrntLevelState(Salt), data.GetCurrntSolvedQuiz(Salt)));
        // Progress of an unseen quiz defaults to one underscore per letter (four here), and that
        // default is also written to PlayerPrefs.
        Assert.Equal("____", data.GetUserProgress(2, 5, 4).ToString());
        Assert.Equal("____", PlayerPrefs.GetString("QuizContent_L2_Q5"));
        data.SetQuizState(1, new System.Text.StringBuilder("101"), Salt);
        Assert.Equal("101", data.GetQuizState(1, Salt).ToString());
        // A level that was never written has a quiz state of all zeros.
        Assert.Equal("000000000000000000000000000000000", data.GetQuizState(2, Salt).ToString());
        data.SetLevelState(new System.Text.StringBuilder("11"), Salt);
        Assert.Equal("11", data.GetLevelState(Salt).ToString());
        Assert.Equal("0", data.GetLevelProgress(4));
        Assert.Equal("0", data.GetLevelProgressFabricated(4));
        // Setting the fabricated progress changes what GetLevelProgress returns.
        data.SetLevelProgressFabricated(4, "7");
        Assert.Equal("7", data.GetLevelProgress(4));
    }
}
