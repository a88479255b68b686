/*
 * Special attack available only while the animal's attack ability is active. Each use costs
 * endurance, starts a cooldown of 10 on the button, and hits every animal of another side inside
 * the trigger collider.
 */
using UnityEngine;

public class SuperAttackAbility : ActiveAbility
{    
    public PlayerTriggerCollider triggerCollider;
    private AttackAbility attackAbility;
    private Endurance endurance;    

    public float enduranceCost = 25;

    protected override void Start()
    {
        base.Start();
        attackAbility = GetAbility<AttackAbility>();
        endurance = GetAbility<Endurance>();
    }

    protected override void Update()
    {
        base.Update();
        if (attackAbility.active)
        {
            // Re-evaluated every frame, so the attack ability's state switches this one on and
            // off.
            AddActivator(this);
        }
        else
        {
            RemoveActivator(this);
        }
    }

    public override void Act()
    {
        base.Act();
        // Without enough endurance, nothing happens beyond base.Act.
        if (endurance.Value >= enduranceCost)
        {
            endurance.Value -= enduranceCost;
            buttonCoolDown.SetTimer(10);
            animal.animator.SetTrigger("specialAttack");

            foreach (GameObject obj in triggerCollider.collidedObjects)
            {
                // Destroyed objects left in the list are skipped; the local animal is the target,
                // while this.animal is the attacker.
                if (obj == null) continue;
                Animal animal = obj.GetComponent<Animal>();
                if (animal != null && animal.side != this.animal.side)
                {
                    Health health = animal.GetAbility<Health>();
                    if (health != null)
                    {
                        // Damage grows by 10 per level, so level 3 deals 55.
                        health.ApplyDamage(25 + level * 10, true);
                        if (playerAbility)
                        {
                            attackAbility.ShowEnemyHealth(health.Value / health.maxValue);
                        }
                    }
                }
            }
        }
    }
}
