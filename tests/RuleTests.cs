/*
 * Tests the rules under the features in two ways. The cipher, the level file and GameData are
 * called directly. The rest drive the scene through GameTest's Do and Type helpers: answer rows,
 * the buttons shown after a solve, level and game completion, hints without coins, Reveal and
 * vibration. StartAt writes saved state and then rebuilds the scene, so a test can begin mid-game
 * as a later session would.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the features rest on.</summary>
public class RuleTests : GameTest
{
    // Starts the game at a saved level and quiz, as a later session would.
    void StartAt(int level, int quiz)
    {
        // Both values are stored through GameData with the shared Salt before Restart, because the
        // rebuilt scene reads them back from the saved PlayerPrefs.
        GameData.Instance.SetCurrentLevelState(level.ToString(), Salt);
        GameData.Instance.SetCurrentSolvedQuiz(quiz.ToString(), Salt);
        // Marking the tutorial lets a bare Play tap reach the quiz, without PlayPastTutorial's
        // Next and Ok taps.
        PlayerPrefs.SetString("tutorial", "true");
        Restart();
        Do("tap Play");
    }

    [Fact]
    public void EnDecRoundTripsAsBase64AndRefusesAWrongKey()
    {
        EnDec codec = new EnDec();
        string cipher = codec.Encrypt("1200", "key one");
        Assert.NotEqual("1200", cipher);
        Assert.NotEmpty(System.Convert.FromBase64String(cipher));
        Assert.Equal("1200", codec.Decrypt(cipher, "key one"));
        // A wrong key has to fail with a CryptographicException rather than return some other
        // text.
        Assert.ThrowsAny<CryptographicException>(() => codec.Decrypt(cipher, "key two"));
    }

    [Fact]
    public void LevelFileHoldsFourteenLevelsOfTenAnswersThatFitTheKeyboard()
    {
        LoadDataFile data = new LoadDataFile();
        for (int level = 1; level <= 14; level++)
            for (int quiz = 1; quiz <= 10; quiz++)
            {
                string answer = data.GetLevelQuizText(level, quiz);
                // Each answer starts with a capital and holds only capitals, spaces and '#'.
                Assert.Matches("^[A-Z][A-Z #]*$", answer);
                // Letters alone are counted, and at most 16 fit, the number of keys a fresh quiz
                // shows.
                Assert.InRange(answer.Count(char.IsLetter), 1, 16);
            }
    }

    [Fact]
    public void GameDataIgnoresEmptyValues()
    {
        GameData data = GameData.Instance;
        data.SetCurrentLevelState("4", Salt);
        // Each empty or null write below must leave the value stored before it untouched.
        data.SetCurrentLevelState("", Salt);
        data.SetCurrentSolvedQuiz(null, Salt);
        data.SetUserProgress(1, 1, new StringBuilder("A__"));
        data.SetUserProgress(1, 1, new StringBuilder());
        data.SetQuizState(1, null, Salt);
        data.SetLevelState(new StringBuilder(), Salt);
        Assert.Equal("4", data.GetCurrntLevelState(Salt));
        // The solved quiz was never set validly here, so it reads "1".
        Assert.Equal("1", data.GetCurrntSolvedQuiz(Salt));
        Assert.Equal("A__", data.GetUserProgress(1, 1, 3).ToString());
        Assert.Equal("1100000000000000000000000000000", data.GetLevelState(Salt).ToString());
        Assert.Equal("1", data.GetLevelProgressFabricated(9));
    }

    [Fact]
    public void AnswerRowsBreakAtHashAndWrapLongText()
    {
        StartAt(4, 10);
        // The '#' in this answer splits it into two rows.
        Assert.Equal(new[] { "TOOTH", "BRUSH" }, InputKeyboardHandler.Instance.inputRows);
        Do("back");
        StartAt(5, 10);
        // This answer has no '#', so the long text wraps at its space, while Answer still joins
        // only the letters.
        Assert.Equal(new[] { "HOT AIR", "BALLOON" }, InputKeyboardHandler.Instance.inputRows);
        Assert.Equal("HOTAIRBALLOON", Answer);
    }

    [Fact]
    public void EveryFourthSolveOffersRateUsThenMoreGamesOnceRated()
    {
        PlayPastTutorial();
        // The first three solves show only the centred Next button.
        for (int i = 0; i < 3; i++)
        {
            Type(Answer);
            Do("wait 2");
            Assert.True(O.SolvedPuzzleNextCenter.activeSelf && !O.SolvedPuzzleRateUsbtn.activeSelf);
            Do("tap SolvedPuzzleNextCenter");
        }
        // The fourth solve swaps in Rate Us with the side Next button.
        Type(Answer);
        Do("wait 2");
        Assert.True(O.SolvedPuzzleRateUsbtn.activeSelf && O.SolvedPuzzlNextBtn.activeSelf && !O.SolvedPuzzleNextCenter.activeSelf);
        Do("tap SolvedPuzzleRateUsbtn", "tap SolvedPuzzlNextBtn");
        // After rating, solves five to seven are passed over, and the eighth offers More Games
        // where Rate Us was.
        for (int i = 0; i < 3; i++) SolveAndNext();
        Type(Answer);
        Do("wait 2");
        Assert.True(O.SolvedPuzzMoreGamesBtn.activeSelf && !O.SolvedPuzzleRateUsbtn.activeSelf);
    }

    [Fact]
    public void TheTenthQuizOpensTheNextLevelWithItsMessage()
    {
        StartAt(1, 10);
        SolveAndNext();
        Assert.Equal("You have completed the level !", TextOf(O.MsgUserInfo_txt));
        Assert.Equal("LEVEL 2", TextOf(O.LevelIndex_txt));
        Assert.Equal("11", SpriteOf(O.Poster_img.transform));
        // Restart checks that the new level was saved, not just shown.
        Restart();
        Do("tap Play");
        Assert.Equal("LEVEL 2", TextOf(O.LevelIndex_txt));
    }

    [Fact]
    public void AfterLevelFourteenEitherNextButtonCompletesTheGame()
    {
        // Quiz 7 plus three solves reaches quiz 10. That fourth solve of the session shows the
        // side Next button, which is why it is tapped here.
        StartAt(14, 7);
        for (int i = 0; i < 3; i++) SolveAndNext();
        Type(Answer);
        Do("wait 2", "tap SolvedPuzzlNextBtn");
        Assert.Equal("GAME COMPLETE", TextOf(O.MsgUserHeading_txt));
        Assert.False(O.GamePanel.activeSelf);
        // Once the game is complete, Play leads back to the completion message and not the game
        // panel.
        Do("tap Ok", "tap Play");
        Assert.Equal("GAME COMPLETE", TextOf(O.MsgUserHeading_txt));
        Assert.False(O.GamePanel.activeSelf);
    }

    [Fact]
    public void HintsWithTooFewCoinsOpenTheShopAndCostNothing()
    {
        StartAt(1, 1);
        foreach (string hint in new[] { "Reveal", "Remove", "Solve" })
        {
            // With no coins, Yes opens the shop. Close and No then back out of it.
            Do("tap " + hint, "tap Yes");
            Assert.True(O.IAPPanel.activeSelf);
            Do("tap Close", "tap No");
        }
        Assert.Equal(0, Coins);
        Assert.All(InputKeyboardHandler.Instance.inputGo, b => Assert.Equal("normal", SpriteOf(b)));
        Assert.Equal(16, InputKeyboardHandler.Instance.keyboardGO.Count(k => k.gameObject.activeSelf));
    }

    [Fact]
    public void RevealOnFullWrongBoxesPutsTheRightLetterInOne()
    {
        PlayPastTutorial();
        string answer = Answer;
        // Rotating the answer by one fills every box with its own letters out of place, and
        // TapFirstKey uses the same keys Reveal looks up.
        foreach (char c in answer.Substring(1) + answer[0]) TapFirstKey(c);
        Do("tap Reveal", "tap Yes");
        var boxes = InputKeyboardHandler.Instance.inputGo;
        var revealed = boxes.Single(b => SpriteOf(b) == "revealed");
        Assert.Equal(revealed.nativecharacter, TextOf(revealed.gameObject));
        // The right key came from another wrong box, and it belongs to this one now.
        Assert.Same(revealed, revealed.connectedClass.connectedClass);
        // The Reveal was paid for, which leaves a balance of 90.
        Assert.Equal(90, Coins);
    }

    [Fact]
    public void WrongAnswersVibrateOnlyWhileVibrationIsOn()
    {
        // Tapping the vibration label in Settings before play switches vibration off.
        Do("tap Settings", "tap Vibration_txt");
        PlayPastTutorial();
        Type(new string(Answer.Reverse().ToArray()));
        Assert.True(Logged("audio: wrong"));
        Assert.False(Logged("vibrate"));
    }
}
