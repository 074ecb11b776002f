/// <summary>
/// Each value indexes InputKeyboardHandler.inputSprites; slots 3 and 4 hold the key's normal and
/// hidden sprites, so the wrong-answer box comes after them.
/// </summary>
public enum IPBoxState
{
    NormalBox = 0,
    RevealedBox = 1,
    CorrectBox = 2,
    WrongBox = 5
}
