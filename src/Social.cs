using UnityEngine;

/// <summary>
/// Opens the phone's mail app on a new message to the developers.
/// </summary>
public class Social : Persistent<Social>
{
    public void ComposeANewEmail()
    {
        Application.OpenURL("mailto:support@example.com?subject=Feedback");
    }
}
