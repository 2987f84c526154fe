/*
 * Types out a string as a row of bouncing TextMeshPro letters. spawnText moves this object and
 * starts spawnTextEnum. That coroutine first instantiates one blank letter per character, centred
 * on the object, then fills them in order, starting a textBounce on each and waiting textSpeed
 * seconds between them. Start runs it on the inspector string thing.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class popupText : MonoBehaviour
{ 
    public string thing;

    public float padding = 1;
    public float speed = 1;

    public TextMeshPro letter;

    public void Start() => spawnText(transform.position, thing, speed, 100000000f);

    public void spawnText(Vector3 pos, string s, float textSpeed, float destroyTime){
        transform.position = pos;
        StartCoroutine(spawnTextEnum(s, textSpeed, destroyTime));
    }

    IEnumerator spawnTextEnum(string s, float textSpeed, float destroyTime){

        char[] ar = s.ToCharArray();

        var letters = new TextMeshPro[ar.Length];

        for(int i = 0; i < s.Length; i++){
            // X offset is padding*(i - length/2); with padding 1 and five letters, they sit at
            // -2.5, -1.5, -0.5, 0.5 and 1.5, one unit along negative z.
            var letterTemp = Instantiate(letter, transform.position + (Vector3.right * padding * i) - (Vector3.right * padding * s.Length / 2) - Vector3.forward, Quaternion.identity).GetComponent<TextMeshPro>();

            letterTemp.transform.SetParent(transform, true);

            letters[i] = letterTemp;
            // Each letter schedules its own removal after destroyTime seconds, whether or not
            // typing has finished.
            Destroy(letterTemp.gameObject, destroyTime);

            // Letters start blank so the whole row exists before any character shows.
            letters[i].text = "";
        }

        for(int i = 0; i < s.Length; i++){
            letters[i].text = ar[i].ToString();
            StartCoroutine(textBounce(letters[i], 0.5f));
            yield return new WaitForSeconds(textSpeed);
        }



        yield return null;
    }

    public IEnumerator textBounce(TextMeshPro t, float bounce){
        float baseY = t.transform.position.y;

        float gravity = 0;

        // Moves per frame rather than per second. With bounce 0.5 the steps are 0.375, 0.25,
        // 0.125, 0 and then negative, so the letter rises 0.75 and the loop ends on the first
        // frame it drops below baseY, here about 0.5 below it.
        while(t.transform.position.y >= baseY){
            gravity += bounce / 4;
            t.transform.position += Vector3.up * (bounce - gravity);            
            
            yield return null;
        }

        yield return null;
    }

}
