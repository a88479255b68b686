/*
 * Lets an animal damage living animals of other sides within its reach. The trigger collider
 * offers each entering object to CheckItem, which keeps living opponents as activators;
 * UncheckItem drops them when they leave. Act strikes every activator that is still alive.
 */
using UnityEngine;

/// <summary>
/// Enabled while a living animal of another side is in the trigger. Act hits every such animal.
/// </summary>
public class AttackAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    /// <summary>
    /// Ten per hit, so a 50-health opponent needs five hits.
    /// </summary>
    public float damage = 10;
    public StatBar enemyHealthBar;

    protected override void Start()
    {
        base.Start();
        triggerCollider.itemCheckers.Add(this);
    }

    public override void Act()
    {
        base.Act();
        animal.animator.SetTrigger("attack");
        // Iterates a copy of the activators, so changes to the list while damage is dealt do not
        // break the loop.
        foreach (Object o in activators.ToArray())
        {
            GameObject item = o as GameObject;
            // An activator that is not a GameObject is skipped.
            Health health = item != null ? item.GetComponent<Animal>().GetAbility<Health>() : null;
            if (health != null && health.Value > 0)
            {
                health.ApplyDamage(damage, true);
                if (playerAbility)
                {
                    // Shows the fraction of health left; for example, 40 of 50 fills the bar to
                    // 0.8.
                    ShowEnemyHealth(health.Value / health.maxValue);
                }
            }
        }
    }

    public void ShowEnemyHealth(float fill)
    {
        enemyHealthBar.gameObject.SetActive(true);
        enemyHealthBar.FillAmount = fill;
    }

    public override bool CheckItem(GameObject item)
    {
        Animal a = item.GetComponent<Animal>();
        if (a != null && a.side != animal.side)
        {
            Health health = a.GetAbility<Health>();
            if (health != null && health.Value > 0)
            {
                AddActivator(item);
                return true;
            }
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        RemoveActivator(item);
    }
}
