// Stand-in for the video-ad network: the video "plays" to its end at once and reports it, as the
// real one does when the player has watched it through.
using UnityEngine;

public class VideoHelper : MonoBehaviour
{
    public void PlayVideoAd()
    {
        EngineHost.Write("ads: video played to the end");
        Persistent<MainGui>.Instance.VideoPlayedSuccessfully();
    }
}
