/*
 * Base behaviour for a tile-like element with a name label and an inner element that carries its
 * visible scale. spawnIn, and makeRoomForEnemy when justSpawned is set, record the rest position
 * and scale. Pop plays a sound and a bounce that settles on originalScale, and unhighlightTile
 * returns to that same scale. The other tween methods return their DOTween Sequence so callers can
 * chain it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

using DG.Tweening;

public class TileUIElement : MonoBehaviour
{
    public GameObject innerElement;

    public TextMeshPro text;

    public Vector3 originalScale;
    public Vector3 originalPos;

    /// <summary>
    /// Names are lowercased before the lookup, so case is ignored; a match replaces the inner
    /// element's text.
    /// </summary>
    static HashSet<string> sharkNames = new HashSet<string>() { "shark", "gura", "shrimp", "gawr"};
    public void setName(string name)
    {
        text.text = name;
        if (sharkNames.Contains(name.ToLower()))
        {
            innerElement.GetComponent<TextMeshPro>().text = "a";
        }
    }

    public void setColor(int layer)
    {
        innerElement.GetComponent<BoardVisual>()?.SetColor(layer);
    }

    public Sequence spawnIn(SoundEffectProfile sound = null)
    {
        originalPos = transform.localPosition;
        originalScale = innerElement.transform.localScale;
        return Pop(1, sound);
    }

    [Space]
    AudioSource source;
    public SoundEffectProfile tilePlaceSFX;
    /// <summary>
    /// With no sound given, the tile's own placement effect plays instead. originalScale becomes
    /// the inner element's present scale times scalePercent. The tween jumps to one unit larger,
    /// grows by 0.06 more over 0.05 seconds, then eases back: from (1,1,1) it goes to (2,2,2), then
    /// (2.06,2.06,2.06), then back to 1. speed -1 picks a random 0.2 to 0.4 seconds.
    /// </summary>
    public Sequence Pop(float scalePercent = 1, SoundEffectProfile sound = null, float speed = -1)
    {
        if (sound == null)
        {
            source = GetComponent<AudioSource>();
            tilePlaceSFX?.Play(source);
        }
        else
        {
            source = GetComponent<AudioSource>();
            sound?.Play(source);
        }
        if(this.GetComponent<TrailRenderer>() != null)
        {
            // The trail width follows half the world x scale.
            this.GetComponent<TrailRenderer>().widthMultiplier = transform.lossyScale.x / 2;
        }
        
        originalScale = innerElement.transform.localScale * scalePercent;
        return DOTween.Sequence().Append(innerElement.transform.DOScale(Vector3.one + originalScale, 0f)).Append(innerElement.transform.DOScale(Vector3.one * 1.06f + originalScale, 0.05f)).Append(innerElement.transform.DOScale(originalScale, speed == -1 ? Random.Range(0.2f, 0.4f) :speed).SetEase(Ease.OutBack));
    }

    public Sequence highlightTile(float scaleUp = 1.4f)
    {
        // Scales the inner element to an absolute scaleUp, not one relative to originalScale, and
        // at the same time brings it forward to local z -4.
        return DOTween.Sequence().Join(innerElement.transform.DOScale(Vector3.one * scaleUp, 0.2f)).Join(innerElement.transform.DOLocalMoveZ(-4, 0.25f));
    }
    public Sequence unhighlightTile()
    {
        // Returns to originalScale over a random 0.4 to 0.7 seconds and to z 0.
        return DOTween.Sequence().Join(innerElement.transform.DOScale(originalScale, Random.Range(0.4f, 0.7f)).SetEase(Ease.OutBack)).Join(innerElement.transform.DOLocalMoveZ(0, 0.25f));
    }

    /// <summary>
    /// justSpawned captures the rest scale and position first. The tile shrinks from its present
    /// size.
    /// </summary>
    public Sequence makeRoomForEnemy(float movement, bool moveLeft, bool justSpawned = false, float speed = 0.1f)
    {
        if(justSpawned)
        {
            originalScale = innerElement.transform.localScale;
            originalPos = transform.localPosition;
        }
        // Targets are computed when the sequence is built: the tile scales to two thirds of its
        // scale, then moves x by movement. At scale 3 and x 5 with movement 1 to the left, it ends
        // at scale 2 and x 4.
        return DOTween.Sequence().Append(this.transform.DOScale(transform.localScale / 1.5f, speed).SetEase(Ease.InOutFlash)).Append(this.transform.DOLocalMoveX(transform.localPosition.x + (moveLeft ? -movement : movement), speed));
    }

    public void makeRoomForFriend()
    {

    }

    public virtual Sequence fallOffBoard()
    {
        if (this.GetComponent<TrailRenderer>() != null)
        {
            this.GetComponent<TrailRenderer>().widthMultiplier = transform.lossyScale.x / 2;
        }
        // Random.Range(-1,1) yields -1 or 0, and Sign(0) is 1, so the object goes left or right by
        // 3 to 14 units. At the same time it drops 10 units with a quadratic ease-in and turns by
        // -90 to 89 degrees, then it is destroyed after 0.5 seconds.
        return DOTween.Sequence().Append(this.transform.DOLocalMoveX(transform.localPosition.x + (Random.Range(3, 15) * Mathf.Sign(Random.Range(-1, 1))), 0.5f)).Join(this.transform.DOLocalMoveY(transform.localPosition.y - 10, 0.5f).SetEase(Ease.InQuad)).Join(this.transform.DORotate(new Vector3(0,0, Random.Range(-90, 90)), 0.5f)).AppendCallback(() =>
        {
            Destroy(this.gameObject);
        });
    }
}
