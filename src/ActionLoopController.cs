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

    void OnEnable()
    {
        // hasStarted limits the delayed callback to the first enable; later re-enables skip it.
        if (PlayOnAwake == true && hasStarted == false)
        {
            StartCoroutine(RunCallback());
            hasStarted = true;
        }
        // The delegates are kept in fields so OnDisable removes the same instances it added here.
        startAnimationEvent = new StartAnimationEvent(OnAnimationStarted); 
        Stick.instance.OnAnimationStarted.AddListener(startAnimationEvent);

        stopAnimationEvent = new StopAnimationEvent(OnAnimationStopped); 
        Stick.instance.OnAnimationStopped.AddListener(stopAnimationEvent);

    }

    void OnDisable()
    {
        StopCoroutine(RunCallback());
        // Only this side is null-checked, so disabling after Stick.instance is gone does not
        // throw.
        if (Stick.instance != null)
        {

            Stick.instance.OnAnimationStarted.RemoveListener(startAnimationEvent);
            Stick.instance.OnAnimationStopped.RemoveListener(stopAnimationEvent);
        }

    }

    IEnumerator RunCallback()
    {
        // RepeatCount of -1 means the banner loops forever, so the callback is never invoked.
        if (Stick.instance.banner1Anim.RepeatCount == -1)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        CallBackEvent.Invoke();
    }

    private void OnAnimationStarted()
    {

    }

    private void OnAnimationStopped()
    {

    }


}
