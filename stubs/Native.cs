// Stand-in for the phone's native plug-in: the promoted-games interstitial shows games 1 to 5 in
// turn, and the installed packages are the ones the setting WORDQUIZ_INSTALLED lists (comma
// separated; none by default).
using System;
using System.Linq;
using UnityEngine;

public class Native : MonoBehaviour
{
    int shown;

    public int PlayInterstitial()
    {
        shown = shown % 5 + 1;
        EngineHost.Write("native: interstitial shows game " + shown);
        return shown;
    }

    public bool GetInstalledGames(string package)
    {
        string installed = Environment.GetEnvironmentVariable("WORDQUIZ_INSTALLED") ?? "";
        return installed.Split(',').Select(p => p.Trim()).Contains(package);
    }

    public bool DeactivateIntertitial() { return false; }
}
