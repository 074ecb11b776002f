/// <summary>
/// Indexes of MusicManager's clips.
/// </summary>
public enum SoundData
{
    PressedKeySound = 1
}
