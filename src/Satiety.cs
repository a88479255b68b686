/*
 * Hunger stat that drops by lowingSpeed times refreshTime on each Act, and damages health by
 * damageSpeed times refreshTime only while at exactly 0.
 */
using UnityEngine;

public class Satiety : StatAbility
{
    private Health health;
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

        Value -= lowingSpeed * refreshTime;
        if(Value == 0) health.ApplyDamage(damageSpeed * refreshTime, false);
    }
}
