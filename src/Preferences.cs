using UnityEngine;

/// <summary>
/// Kept in PlayerPrefs, so every new instance sees what an earlier one set. "rateus" is the key
/// MainGui.NextQuiz reads for the same state.
/// </summary>
public class Preferences
{
    public bool bisRateUsNoCoinsUsed
    {
        get { return PlayerPrefs.GetString("rateus") == "true"; }
        set { PlayerPrefs.SetString("rateus", value ? "true" : "false"); }
    }
}
