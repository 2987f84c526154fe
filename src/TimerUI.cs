/*
 * Drives a countdown slider and a stopwatch graphic from GameManager events. Start records the
 * graphic's resting scale and subscribes handlers. waitingForMovesEvent starts the sliderCountdown
 * coroutine. turnStartedEvent, doneWaitingEvent and restartGameEvent end it through
 * StopAllCoroutines. The countdown drains the slider from 1 toward 0 in two phases, and the last
 * phase enlarges the stopwatch and plays a ticking sound.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class TimerUI : MonoBehaviour {

    public Slider timer;

    [Space]

    public AudioSource source;
    public SoundEffectProfile tickerTickingSFX;
    public SoundEffectProfile timerFinishedSFX;

    public Image stopwatchGraphic;
    /// <summary>
    /// Resting scale read in Start; every return to rest tweens back to its x component as a
    /// uniform scale.
    /// </summary>
    Vector3 initScale;

    void Start(){
        initScale = stopwatchGraphic.transform.localScale;

        GameManager.instance.toLobbyEvent += () => timer.gameObject.SetActive(false);
        GameManager.instance.waitingForMovesEvent += setTimerUI;
        // Halts the countdown and silences the ticking, but leaves the slider and the stopwatch
        // size as they are.
        GameManager.instance.turnStartedEvent += () => {StopAllCoroutines(); source.Stop();};
        GameManager.instance.doneWaitingEvent += resetTimerUI;
        GameManager.instance.restartGameEvent += () => {resetTimerUI(120f);timer.gameObject.SetActive(false);};
    }

    public void setTimerUI(float time){
        StartCoroutine(sliderCountdown(time));
    }

    public void resetTimerUI(float time){
        // Stopping coroutines first keeps a running countdown from enlarging the graphic or
        // playing sounds after this reset.
        StopAllCoroutines();
        
        stopwatchGraphic.transform.DOScale(initScale.x, .25f);
        timer.GetComponent<AnimatedObject>().SwitchToFinalState();
        stopwatchGraphic.GetComponentInChildren<Eyes>()?.SetValidLookDirAll();
    }

    IEnumerator sliderCountdown(float time){
        timer.value = 1;

        timer.gameObject.SetActive(true);

        timer.GetComponent<AnimatedObject>().SwitchToIntialState();

        yield return new WaitForSeconds(1f);

        float timeElapsed = time;
        // Length of the final phase: half the time, capped at 10 seconds, so 30 seconds gives 10
        // and 12 gives 6.
        float transitionTime = Mathf.Min(time / 2, 10);
        
        // timeElapsed actually holds the time remaining, and percent is taken before the frame's
        // deltaTime is subtracted; with time 30, the slider reads 1.0 and then drains to about
        // 0.33 before this loop exits.
        while(timeElapsed > transitionTime){
            float percent = timeElapsed / time;
            timeElapsed -= Time.deltaTime;
            timer.value = percent;

            yield return null;
        }

        // Start of the final phase: the graphic grows by 0.5, shakes, its eyes are held to the
        // centre, and ticking begins.
        stopwatchGraphic.transform.DOScale(initScale.x + .5f, .75f).SetEase(Ease.OutElastic);
        stopwatchGraphic.transform.DOShakeRotation(1f, new Vector3(0, 0, 90), 1, 90f, true);
        stopwatchGraphic.GetComponentInChildren<Eyes>()?.SetValidLookDir(new List<Vector2>{ Eyes.CENTER });
        tickerTickingSFX.Play(source);

        while(timeElapsed > 0){
            float percent = timeElapsed / time;
            timeElapsed -= Time.deltaTime;
            timer.value = percent;

            yield return null;
        }

        // At zero the graphic returns to rest, the finish sound plays, and the eyes may look in
        // any direction again.
        stopwatchGraphic.transform.DOScale(initScale.x, .25f);
        timerFinishedSFX.Play(source);
        stopwatchGraphic.GetComponentInChildren<Eyes>()?.SetValidLookDirAll();
    }
}
