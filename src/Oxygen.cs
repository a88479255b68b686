/*
 * Oxygen stat that drops on each Act, shows the breath object below lowValue, and damages health
 * only while it sits at exactly 0.
 */
using UnityEngine;

public class Oxygen : StatAbility
{
    private Health health;

    public GameObject breath;
    public float lowingSpeed = 0.5f;
    public float damageSpeed = 1;

    protected override void Start()
    {
        base.Start();        
        health = GetAbility<Health>();
    }

    public override void Act()
    {
        base.Act();

        // A lowingSpeed of 0.5 and a refreshTime of 0.2 remove 0.1 per call.
        Value -= lowingSpeed * refreshTime;
        breath.SetActive(Value < lowValue);
        if (Value == 0) health.ApplyDamage(damageSpeed * refreshTime, false);
    }
}
