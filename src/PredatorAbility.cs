/*
 * Lets an animal eat dead animals from another side. CheckItem hands an already-dead enemy
 * straight to the eat ability and queues a living enemy's Health. Act polls that queue and hands
 * over any enemy whose health has reached zero. UncheckItem undoes both when the item leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class PredatorAbility : PassiveAbility
{
	public PlayerTriggerCollider triggerCollider;

	public bool playerCanMoveAnimals;

	private EatAbility eatAbility;

	private GrabAbility grabAbility;

	private List<Health> itemsToCheck;

	protected override void Start()
	{
		base.Start();
		eatAbility = animal.GetAbility<EatAbility>();
		grabAbility = GetAbility<GrabAbility>();
		triggerCollider.itemCheckers.Add(this);
		itemsToCheck = new List<Health>();
	}

	public override void Act()
	{
		base.Act();
		foreach (Health itemToCheck in itemsToCheck)
		{
			if (itemToCheck != null)
			{
				// Only an exact zero counts as dead; the enemy stays queued, so it is handed over
				// again on every later Act.
				if (itemToCheck.Value == 0f)
				{
					Animal animal = itemToCheck.animal;
					animal.tag = "food";
					eatAbility.food = Food.Check(animal.gameObject);
					eatAbility.CheckItem(animal.gameObject);
					if (grabAbility != null)
					{
						grabAbility.CheckItem(animal.gameObject);
					}
				}
			}
			else
			{
				// Removing inside foreach would break the enumerator, so the loop stops here and
				// drops one null entry per Act.
				itemsToCheck.Remove(itemToCheck);
				break;
			}
		}
	}

	public override bool CheckItem(GameObject item)
	{
		Animal otherAnimal = item.GetComponentInChildren<Animal>(true);
		if (otherAnimal != null && otherAnimal.side != animal.side)
		{
			Health health = otherAnimal.GetAbility<Health>();
			if (health != null)
			{
				if (health.Value == 0f)
				{
					otherAnimal.tag = "food";
					eatAbility.food = Food.Check(item);
					eatAbility.CheckItem(item);
					// True only for enemies that are food at once; living ones are tracked but
					// return false.
					return true;
				}
				itemsToCheck.Add(health);
			}
		}
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		base.UncheckItem(item);
		if (eatAbility.RemoveActivator(item))
		{
			eatAbility.food = null;
		}
		Animal otherAnimal = item.GetComponentInChildren<Animal>(true);
		if (otherAnimal != null && otherAnimal.side != animal.side)
		{
			Health health = otherAnimal.GetAbility<Health>();
			if (health != null)
			{
				itemsToCheck.Remove(health);
			}
		}
	}
}
