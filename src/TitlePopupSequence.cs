/*
 * Reveals a title one letter at a time in random order. Start finds every TextMeshPro child, hides
 * it, shuffles the array and starts titleSequence. After half a second, that coroutine activates
 * each letter, plays a scale pop and a placement sound, and then waits a random interval between
 * minInterval and maxInterval.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Collections;
using System.Linq;

[RequireComponent(typeof(AudioSource))]
public class TitlePopupSequence : MonoBehaviour
{
    public float minInterval = 0.1f;
    public float maxInterval = 0.2f;

    public TextMeshPro[] letters;
    AudioSource source;

    public SoundEffectProfile tilePlaceSFX;


    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();

        // Replaces any letters assigned in the inspector with the children found here.
        letters = GetComponentsInChildren<TextMeshPro>();

        foreach(var letter in letters)
            letter.gameObject.SetActive(false);

        // Ordering by a fresh random key for each element shuffles the reveal order.
        letters = letters.OrderBy(x => Random.value).ToArray();

        StartCoroutine(titleSequence());
    }

    IEnumerator titleSequence(){

        yield return new WaitForSeconds(0.5f);
        
        foreach(var c in letters){
            
            c.gameObject.SetActive(true);

            // Each target is computed from localScale when the tween is built, so the letter jumps
            // to 1.2 times its size, grows to 1.5 times, then eases back to its original scale.
            DOTween.Sequence().Append(
                c.transform.DOScale(c.transform.localScale * 1.2f, 0f)
            ).Append(
                c.transform.DOScale(c.transform.localScale * 1.5f, 0.025f)
            ).Append(
                c.transform.DOScale(c.transform.localScale, 0.25f).SetEase(Ease.OutBack)
            );

            // The null-conditional makes the placement sound optional.
            tilePlaceSFX?.Play(source);

            yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
        }
    }
}
