/*
 * Shows a countdown to a set time on a text label, refreshed once a second. Set stores the target
 * time and end callback, and Go restarts the timer. Once the time has passed, onEnd runs and the
 * watch stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StopWatch : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh label;

    public bool isGoing;

    private DateTime targetTime;

    private Coroutine timer;

    private Action onEnd;

    private WaitForSeconds wait1s = new WaitForSeconds(1f);

    public void Set(DateTime _targetTime, Action _onEnd = null)
    {
        targetTime = _targetTime;
        onEnd = _onEnd;
    }

    public void Go()
    {
        if (timer != null)
        {
            StopCoroutine(timer);
        }

        timer = StartCoroutine(CoStartTimer());

        isGoing = true;
    }

    public void Stop()
    {
        if (timer != null)
        {
            StopCoroutine(timer);
        }

        isGoing = false;
    }

    private IEnumerator CoStartTimer()
    {
        var span = TimeSpan.Zero;

        // Starting at zero enters the loop. A span of zero or less shows 00:00:00, and the loop
        // ends once the span turns negative.
        while (span.TotalSeconds >= 0)
        {
            // Exiting here skips onEnd and leaves isGoing true.
            if (!gameObject.activeInHierarchy)
            {
                yield break;
            }

            span = targetTime - DateTime.Now;
            label.text = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);

            if (span.TotalSeconds <= 0)
            {
                label.text = "00:00:00";
            }

            yield return wait1s;
        }

        if (onEnd != null)
        {
            onEnd();
        }

        Stop();
    }
}
