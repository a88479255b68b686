using UnityEngine;

/// <summary>
/// Refills by regenSpeed per second. Jumping and super attacks spend it; a howl refills it.
/// </summary>
public class Endurance : StatAbility
{
    public float regenSpeed = 1;

    public override void Act()
    {
        base.Act();
        Value += regenSpeed * refreshTime;
    }
}
