using UnityEngine;

/// <summary>
/// The store the build is for ("GOOGLE", "AMAZON" or "IOS") and its links.
/// </summary>
public class Strings : Persistent<Strings>
{
    public string AppStore = "GOOGLE";
    public string StoreLink = "https://store.example.com/app";
    public string DeveloperLink = "https://store.example.com/developer";
}
