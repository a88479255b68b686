/*
 * Stat ability that adds nothing to StatAbility's Start and Act.
 */
using UnityEngine;

public class WeightCarry : StatAbility
{
    protected override void Start()
    {
        base.Start();
    }

    public override void Act()
    {
        base.Act();
    }
}
