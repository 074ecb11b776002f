/*
 * Keeps game progress in PlayerPrefs string keys: coin balance, typed content per quiz, solve
 * state per level, level lock state, level progress, current level and last solved quiz. Coins,
 * solve and lock states, current level and solved quiz go through the EnDec codec with a Salt from
 * the caller, so a read must pass the same Salt as the write. Quiz content and level progress are
 * stored as plain strings. Getters treat an empty stored string as unset and return a default, and
 * some of them also save that default. Most setters return early on null or empty input, leaving
 * the old value.
 */
using UnityEngine;
using System.Text;
public class GameData : Persistent<GameData>
{
    private EnDec codec;
    private string strUserRevealStatus = "UserRevealed";
    public GameData()
    {
        codec = new EnDec();
    }
    public void SetScore(int Coins, string Salt)
    {
        PlayerPrefs.SetString("coinBalance", codec.Encrypt(Coins.ToString(), Salt));
    }

    public int GetScore(string Salt)
    {
        // An empty string means the key is unset, so the balance is seeded with an encoded 0 and
        // later reads take the decrypt path.
        if (PlayerPrefs.GetString("coinBalance") == string.Empty)
        {
            PlayerPrefs.SetString("coinBalance", codec.Encrypt("0", Salt));
            return 0;
        }
        else
        {
            string DecryptedValue = codec.Decrypt(PlayerPrefs.GetString("coinBalance"), Salt);
            // int.Parse throws a FormatException if the decoded text is not a whole number.
            int Coins = int.Parse(DecryptedValue);
            return Coins;
        }

    }

    public  void SetUserProgress(int CurrentLevel, int CurrentQuiz, StringBuilder ContentData)
    {
        if (ContentData == null || ContentData.Length == 0)
        {
            return;
        }
        // The key is built from level and quiz; for example, level 2, quiz 5 gives
        // QuizContent_L2_Q5.
        PlayerPrefs.SetString("QuizContent_L" + CurrentLevel + "_Q" + CurrentQuiz, ContentData.ToString());
    }

    public  StringBuilder GetUserProgress(int CurrentLevel, int CurrentQuiz,int size)
    {
        StringBuilder ContentData = new StringBuilder();
        if (PlayerPrefs.GetString("QuizContent_L" + CurrentLevel + "_Q" + CurrentQuiz) == string.Empty)
        {
            // The first read builds a placeholder of size underscores (size 4 gives ____) and
            // saves it, so the next read returns the same string.
            for (int i = 0; i <size; i++)
            {
                ContentData.Append('_');
            }
            PlayerPrefs.SetString("QuizContent_L" + CurrentLevel + "_Q" + CurrentQuiz, ContentData.ToString());
            return ContentData;
        }
        else
        {
            // A stored value is returned as is; size is not used here, so the length can differ
            // from size.
            ContentData.Append(PlayerPrefs.GetString("QuizContent_L" + CurrentLevel + "_Q" + CurrentQuiz));
            return ContentData;
        }
    }

    public  void SetQuizState(int CurrentLevel, StringBuilder QuizData, string Salt)
    {
        if (QuizData == null || QuizData.Length == 0)
        {
            return;
        }
        PlayerPrefs.SetString("QuizSolveState_L" + CurrentLevel, codec.Encrypt(QuizData.ToString(), Salt));
    }

    public  StringBuilder GetQuizState(int CurrentLevel, string Salt)
    {
        StringBuilder ContentData = new StringBuilder();
        // Unlike GetUserProgress, this default is returned without being saved, so the key stays
        // empty until SetQuizState writes it.
        if (PlayerPrefs.GetString("QuizSolveState_L" + CurrentLevel) == string.Empty)
        {
            ContentData.Append("000000000000000000000000000000000");
            return ContentData;
        }
        else
        {
            ContentData.Append(codec.Decrypt(PlayerPrefs.GetString("QuizSolveState_L" + CurrentLevel), Salt));
            return ContentData;

        }

    }

    /// <summary>
    /// Shares the LevelProgress key with the Fabricated pair, which defaults to "1" instead of "0";
    /// whichever getter first reads an empty key fixes the stored value for both.
    /// </summary>
    public  string GetLevelProgress(int CurrentLevel)
    {
        if (PlayerPrefs.GetString("LevelProgress" + CurrentLevel) == string.Empty)
        {

            PlayerPrefs.SetString("LevelProgress" + CurrentLevel, "0");
        }
        return PlayerPrefs.GetString("LevelProgress" + CurrentLevel);
    }

    public  void SetLevelProgress(int CurrentLevel, string progress)
    {
        PlayerPrefs.SetString("LevelProgress" + CurrentLevel, progress);
    }

    /// <summary>
    /// Same key and flow as GetLevelProgress, only with "1" as the seeded value.
    /// </summary>
    public string GetLevelProgressFabricated(int CurrentLevel)
    {
        if (PlayerPrefs.GetString("LevelProgress" + CurrentLevel) == string.Empty)
        {

            PlayerPrefs.SetString("LevelProgress" + CurrentLevel, "1");
        }
        return PlayerPrefs.GetString("LevelProgress" + CurrentLevel);
    }

    public  void SetLevelProgressFabricated(int CurrentLevel, string progress)
    {
        PlayerPrefs.SetString("LevelProgress" + CurrentLevel, progress);
    }

    string GetPreferenceValue(string _strPrefName)
    {
        return PlayerPrefs.GetString(_strPrefName);
    }

    //set and get state of each Level
    public void SetLevelState(StringBuilder LevelData, string Salt)
    {
        if (LevelData == null || LevelData.Length == 0)
        {
            return;
        }
        PlayerPrefs.SetString("LevelLockState", codec.Encrypt(LevelData.ToString(), Salt));
    }

    public StringBuilder GetLevelState(string Salt)
    {
        StringBuilder ContentData = new StringBuilder();
        // Like GetQuizState, this default is not saved, so every read returns it until
        // SetLevelState runs.
        if (PlayerPrefs.GetString("LevelLockState") == string.Empty)
        {
            ContentData.Append("1100000000000000000000000000000");
            return ContentData;
        }
        else
        {
            ContentData.Append(codec.Decrypt(PlayerPrefs.GetString("LevelLockState"), Salt));
            return ContentData;
        }

    }

    //set and get current level
    public  void SetCurrentLevelState(string LevelData, string Salt)
    {
        if (LevelData == null || LevelData.Length == 0)
        {
            return;
        }
        PlayerPrefs.SetString("CurrntLevel", codec.Encrypt(LevelData, Salt));
    }

    public string GetCurrntLevelState(string Salt)
    {
        string ContentData = string.Empty;
        // Defaults to level "1" and stores it encoded with this Salt, so later calls must use the
        // same Salt.
        if (PlayerPrefs.GetString("CurrntLevel") == string.Empty)
        {
            ContentData = "1";
            PlayerPrefs.SetString("CurrntLevel", codec.Encrypt(ContentData, Salt));
            return ContentData;
        }
        else
        {
            ContentData = codec.Decrypt(PlayerPrefs.GetString("CurrntLevel"), Salt);
            return ContentData;
        }

    }

    public void SetCurrentSolvedQuiz(string _strQuizNo, string Salt)
    {
        if (_strQuizNo == null || _strQuizNo.Length == 0)
        {
            return;
        }
        PlayerPrefs.SetString("CurrentSolvedQuiz", codec.Encrypt(_strQuizNo, Salt));
    }

    public string GetCurrntSolvedQuiz(string Salt)
    {
        string ContentData = string.Empty;
        // Same seeding as GetCurrntLevelState: "1" is encoded with this Salt and saved.
        if (PlayerPrefs.GetString("CurrentSolvedQuiz") == string.Empty)
        {
            ContentData = "1";
            PlayerPrefs.SetString("CurrentSolvedQuiz", codec.Encrypt(ContentData, Salt));
            return ContentData;
        }
        else
        {
            ContentData = codec.Decrypt(PlayerPrefs.GetString("CurrentSolvedQuiz"), Salt);
            return ContentData;
        }

    }

    void SetPreferenceValue(string _strPrefName, string _strPrefVal)
    {
        PlayerPrefs.SetString(_strPrefName, _strPrefVal);
    }




}
