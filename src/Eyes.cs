/*
 * Animates a pair of eyes. Each frame it may start a blink coroutine that swaps the whites and
 * masks to a blink sprite. It then either points both pupils at a set world target or, by chance,
 * glances in one of the allowed directions. An EyeEmotion profile supplies the sprites and
 * directions, and SetValidLookDir and SetLookTarget change where the eyes look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Eyes : MonoBehaviour
{
    /// <summary>
    /// Marks that there is no look target. Update compares lookTarget with it to choose between
    /// tracking and random glances.
    /// </summary>
    public static Vector2 NULL_VECTOR = new Vector2(-1000, 1000);
    public static Vector2 CENTER = new Vector2(0, 0);
    public static Vector2 DOWN = new Vector2(0, -1);
    public static Vector2 LEFT = new Vector2(-1, 0);
    public static Vector2 RIGHT = new Vector2(1, 0);
    public static Vector2 UP = new Vector2(0, 1);
    public static Vector2 UPLEFT = new Vector2(-1, 1);
    public static Vector2 UPRIGHT = new Vector2(1, 1);
    public static Vector2 DOWNLEFT = new Vector2(-1, -1);
    public static Vector2 DOWNRIGHT = new Vector2(1, -1);

    Sprite eyeShape;
    Sprite blinkShape;

    public EyeEmotion defaultEyeProfile;

    [Range(0, 100)] public float blinkChance;
    public float blinkLength;
    public SpriteRenderer[] eyeWhites;
    public SpriteMask[] eyeMasks;
    public GameObject leftPupil;
    public GameObject rightPupil;

    [Range(0, 100)] public float lookChance;
    public float distanceRadius;
    List<Vector2> validLookPositions;
    Vector2 lookTarget = NULL_VECTOR;

    IEnumerator curBlink;
    private void OnEnable()
    {
        // a blink cut off by a disable never cleared curBlink
        curBlink = null;
        SwitchEyeType(defaultEyeProfile);
    }

    private void Update()
    {
        //blinking
        float p = Random.Range(0f, 101f);
        if(p < blinkChance && curBlink == null) {
            curBlink = Blink();
            StartCoroutine(curBlink);
        }

        //looking
        if (lookTarget != NULL_VECTOR)
        {
            // Gives the unit direction from this object to the target, so the pupils settle at
            // distanceRadius in that direction. A new 0.15s move is started on every frame while
            // tracking.
            Vector2 dir = lookTarget - (Vector2)transform.position;
            dir.Normalize();
            Look(dir.x, dir.y);
        }
        else
        {
            if (p < lookChance)
            {
                RandomLook();
            }
        }
        

    }

    public void SetValidLookDirAll()
    {
        List<Vector2> newLookPositions = new List<Vector2>();
        newLookPositions.Add(CENTER);
        newLookPositions.Add(UP); newLookPositions.Add(DOWN); newLookPositions.Add(LEFT); newLookPositions.Add(RIGHT);
        newLookPositions.Add(UPLEFT); newLookPositions.Add(UPRIGHT); newLookPositions.Add(DOWNLEFT); newLookPositions.Add(DOWNRIGHT);
        SetValidLookDir(newLookPositions);
    }

    /// <summary>
    /// Clears any target first, so the new list is used at once for an immediate random glance.
    /// </summary>
    public void SetValidLookDir(List<Vector2> directions) {
        CancelLookTarget();
        validLookPositions = directions;
        RandomLook();
    }

    /// <summary>
    /// The Vector3 is converted to a Vector2, which drops z.
    /// </summary>
    public void SetLookTarget(Vector3 lookTarget)
    {
        this.lookTarget = lookTarget;
    }

    public void CancelLookTarget()
    {
        lookTarget = NULL_VECTOR;
    }

    void RandomLook() {
        // An empty list makes this index throw.
        Vector2 dir = validLookPositions[Random.Range(0, validLookPositions.Count)];
        Look(dir.x, dir.y);
    }

    void Look(float x, float y) {
        // A zero x pushes the left pupil to +1 and the right one to -1, so UP, DOWN and CENTER
        // still move the two pupils apart. For example, UP with a radius of 0.2 puts them at
        // (0.2,0.2) and (-0.2,0.2).
        leftPupil.transform.DOLocalMove(new Vector2(x == 0 ? 1 : x, y) * distanceRadius, 0.15f);
        rightPupil.transform.DOLocalMove(new Vector2(x == 0 ? -1 : x, y ) * distanceRadius, 0.15f);
    }

    public void SwitchEyeType(EyeEmotion eyeProfile) {
        // One shape is picked at random on each switch, so the same profile can give different
        // eyes on each enable.
        eyeShape = eyeProfile.eyeShape[Random.Range(0, eyeProfile.eyeShape.Length)];
        blinkShape = eyeProfile.blinkShape;
        validLookPositions = eyeProfile.getValidDirections();
        foreach(SpriteRenderer w in eyeWhites) {
            w.sprite = eyeShape;
        }
        foreach(SpriteMask w in eyeMasks) {
            w.sprite = eyeShape;
        }
        RandomLook();
    }

    /// <summary>
    /// If this object is disabled mid-blink the coroutine stops with curBlink still set; OnEnable
    /// clears it, so blinks start again.
    /// </summary>
    IEnumerator Blink() {

        //squeeze this eye
        foreach (SpriteRenderer w in eyeWhites)
        {
            w.sprite = blinkShape;
        }
        foreach (SpriteMask w in eyeMasks)
        {
            w.sprite = blinkShape;
        }

        yield return new WaitForSeconds(blinkLength);

        //return back to normal
        foreach (SpriteRenderer w in eyeWhites)
        {
            w.sprite = eyeShape;
        }
        foreach (SpriteMask w in eyeMasks)
        {
            w.sprite = eyeShape;
        }

        curBlink = null;
    }
}
