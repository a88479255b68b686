/*
 * Howl: Act shortens the cooldown by level, adds 3 to the move delay, plays the howl animation and
 * raises endurance by a large amount.
 */
using UnityEngine;
public class HowlAbility : ActiveAbility
{
    Endurance endurance;
    MoveAbility move;
    protected override void Start()
    {
        base.Start();
        endurance = GetAbility<Endurance>();
        move = GetAbility<MoveAbility>();
    }

    public override void Act()
    {
        base.Act();
        // At level 2, the multiplier is (60-10)/60 ≈ 0.83.
        buttonCoolDown.CD_multiplier = (60 - 5 * level) / 60f;
        move.delay += 3;
        animal.animator.SetTrigger("howl");
        endurance.Value += 9999999f;
    }
}
