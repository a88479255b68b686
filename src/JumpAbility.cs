/*
 * Jump. MoveAbility is its permanent activator, so the ability is active unless deactivated. Act
 * costs 10 endurance and launches the body up and forward.
 */
using UnityEngine;

public class JumpAbility : ActiveAbility
{
    public float[] perLevelMultiplier;
    public float jumpHeight = 5f;
    public float jumpLength = 3f;
    public float jumpMultiplier = 1f;
    
    Rigidbody rb;
    MoveAbility moveAbility;
    Endurance endurance;
    protected override void Start()
    {
        base.Start();
        endurance = GetAbility<Endurance>();
        moveAbility = GetAbility<MoveAbility>();
        rb = animal.GetComponent<Rigidbody>();
        AddActivator(moveAbility);
        UpdateLevel();
    }

    public override void Act()
    {
        base.Act();
        endurance.Value -= 10;
        animal.animator.SetTrigger("jump");
        // With defaults 5, 3 and 1, velocity is 5 up plus 3 along forward.
        rb.velocity = (Vector3.up * jumpHeight + animal.transform.forward * jumpLength) * jumpMultiplier;
    }

    public override void UpdateLevel()
    {
        base.UpdateLevel();
        if (playerAbility && perLevelMultiplier != null && perLevelMultiplier.Length > 0)
        {
            // level must be below perLevelMultiplier.Length.
            jumpMultiplier = perLevelMultiplier[level];
        }
    }
}
