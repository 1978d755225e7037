/*
 * Fires CallBackEvent once, after 1.5 seconds of unpaused time counted from the first enable when
 * PlayOnAwake is set. Start and stop animation events, received through EventDispatcher, resume
 * and pause that countdown by toggling the shared paused flag.
 */
using QuariRen.Stick;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ActionLoopController : MonoBehaviour
{
    public bool PlayOnAwake;
    public UnityEvent CallBackEvent;

    StartAnimationEvent startAnimationEvent;
    StopAnimationEvent stopAnimationEvent;

    bool hasStarted;
    bool paused;

    void OnEnable()
    {
        if (PlayOnAwake == true && hasStarted == false)
        {
            StartCoroutine(RunCallback());
            // hasStarted stays true after a disable, so re-enabling the object never schedules the
            // callback a second time.
            hasStarted = true;
        }
        // Handlers are created anew on each enable and kept in fields so that OnDisable removes
        // the same instances it added.
        startAnimationEvent = new StartAnimationEvent(OnAnimationStarted); 
        EventDispatcher.AddListener(startAnimationEvent);

        stopAnimationEvent = new StopAnimationEvent(OnAnimationStopped); 
        EventDispatcher.AddListener(stopAnimationEvent);

    }

    void OnDisable()
    {
        StopCoroutine(RunCallback());
        EventDispatcher.RemoveListener(startAnimationEvent);
        EventDispatcher.RemoveListener(stopAnimationEvent);

    }

    IEnumerator RunCallback()
    {
        // The 1.5s wait counts only while the animations are not stopped.
        for (float time = 0; time < 1.5f; time += paused ? 0 : Time.deltaTime)
            yield return null;
        CallBackEvent.Invoke();
    }

    private void OnAnimationStarted()
    {
        paused = false;
    }

    private void OnAnimationStopped()
    {
        paused = true;
    }


}
