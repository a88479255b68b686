/*
 * Calls Act repeatedly while active, through one coroutine chosen by type: every frame, every
 * physics step, or every refreshTime seconds. None starts nothing. OnActivate restarts the loop
 * and OnDeactivate stops it. A positive delay pauses the loop once before the next Act and is then
 * consumed.
 */
using UnityEngine;
using System.Collections;
public class PassiveAbility : Ability
{
    [Header("Passive")]
    public RefreshType type;
    public float refreshTime;
    public float delay;
    private Coroutine mainCoroutine;
    protected override void OnActivate()
    {
        base.OnActivate();
        // The previous loop is stopped so only one ever runs.
        if (mainCoroutine != null)
        {
            StopCoroutine(mainCoroutine);
            mainCoroutine = null;
        }
        switch (type)
        {
            case RefreshType.Update:
                mainCoroutine=StartCoroutine(UpdateCoroutine());
                break;
            case RefreshType.FixedUpdate:
                mainCoroutine=StartCoroutine(FixedUpdateCoroutine());
                break;
            case RefreshType.TimedDelay:
                mainCoroutine=StartCoroutine(TimedCoroutine());
                break;
        }
    }
    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        if (mainCoroutine != null)
        {
            StopCoroutine(mainCoroutine);
            mainCoroutine = null;
        }
    }
    private IEnumerator UpdateCoroutine()
    {
        // active is checked only between iterations, so the loop can also end by itself.
        while (active)
        {
            yield return 0;
            if (delay != 0)
            {
                yield return Delay();
            }
            // refreshTime is overwritten with the frame time so Act can scale by it. In TimedDelay
            // mode it is the interval instead.
            refreshTime = Time.deltaTime;
            Act();
        }
    }
    private IEnumerator FixedUpdateCoroutine()
    {
        while (active)
        {
            yield return new WaitForFixedUpdate();
            if (delay != 0)
            {
                yield return Delay();
            }
            refreshTime = Time.fixedDeltaTime;
            Act();
        }
    }
    private IEnumerator TimedCoroutine()
    {
        while (active)
        {
            yield return new WaitForSeconds(refreshTime);
            if (delay != 0)
            {
                yield return Delay();
            }
            Act();
        }
    }
    private IEnumerator Delay()
    {
        if (delay > 0)
        {
            // Only the captured amount is subtracted, so delay added during the wait remains. For
            // example, 3 plus 2 added meanwhile leaves 2 for the next pass.
            float tempDelay = delay;
            yield return new WaitForSeconds(tempDelay);
            delay -= tempDelay;
        }
        else
        if (delay < 0)
        {
            // A negative delay is reset to zero without waiting.
            delay = 0;
        }
    }
    #region Enums
    public enum RefreshType
    {
        Update,
        FixedUpdate,
        TimedDelay,
        None
    }
    #endregion
}
