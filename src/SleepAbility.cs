using UnityEngine;

/// <summary>
/// Its own deactivator keeps it awake. While asleep, movement stops and sleepinness refills until it
/// is full.
/// </summary>
public class SleepAbility : PassiveAbility
{
    public float regenSpeed = 10;
    private Sleepinness sleepinness;
    private MoveAbility moveAbility;

    protected override void Start()
    {
        base.Start();
        sleepinness = GetAbility<Sleepinness>();
        moveAbility = GetAbility<MoveAbility>();
        AddDeactivator(this);
    }

    public void ForcedSleep()
    {
        RemoveDeactivator(this);
        moveAbility.AddDeactivator(this);
        animal.animator.SetBool("sleep", true);
    }

    public override void Act()
    {
        base.Act();
        sleepinness.Regen(regenSpeed * refreshTime);
        if (sleepinness.Value >= sleepinness.maxValue)
        {
            AddDeactivator(this);
            moveAbility.RemoveDeactivator(this);
            animal.animator.SetBool("sleep", false);
        }
    }
}
