using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One look of the eyes: the shapes to pick from, the blink shape and where the pupils may look.
/// </summary>
public class EyeEmotion : ScriptableObject
{
    public Sprite[] eyeShape = new Sprite[1];
    public Sprite blinkShape;
    public List<Vector2> validLookDirections = new List<Vector2>() { Eyes.CENTER };

    public List<Vector2> getValidDirections()
    {
        return validLookDirections;
    }
}
