using UnityEngine;

/// <summary>
/// The eye emotions a piece can show.
/// </summary>
public class EyeEmotionList : ScriptableObject
{
    public EyeEmotion Neutral;
    public EyeEmotion Angry;
    public EyeEmotion Happy;
    public EyeEmotion Sad;
}
