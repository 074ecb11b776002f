// Stand-in for the analytics plug-in: no hit leaves the machine; each one goes to the player log.
using UnityEngine;

public class GoogleAnalytics
{
    public static GoogleAnalytics Client { get; } = new GoogleAnalytics();

    public static void StartTracking() { EngineHost.Write("analytics: start tracking"); }

    public void SendScreenHit(string screen) { EngineHost.Write("analytics screen: " + screen); }

    public void SendEventHit(string category, string action, string label, int value)
    {
        EngineHost.Write("analytics event: " + category + " / " + action + " / " + label + " / " + value);
    }

    public void SendTransactionHit(string id, string store, string currency, float revenue, float shipping, float tax)
    {
        EngineHost.Write("analytics transaction: " + id + " " + store + " " + currency + " " + revenue);
    }
}
