/*
 * Spawns children from childPrefab and grows them up in batches. Each Act clones the prefab beside
 * the animal and lists its ChildAbility as growing. Every feedsToGrow calls to Fed switch off all
 * growing children and move them to the grown list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes children beside the animal. After feedsToGrow feedings the growing children grow up.
/// </summary>
public class MakeChildAbility : ActiveAbility
{
    public GameObject childPrefab;
    public int childsCount;
    public int feedsToGrow = 3;
    private int feeds;
    private List<ChildAbility> growingChilds = new List<ChildAbility>();
    private List<ChildAbility> grownChilds = new List<ChildAbility>();

    protected override void Start()
    {
        base.Start();
        // Read from PlayerPrefs, which gives 0 if the key was never stored.
        childsCount = PlayerPrefs.GetInt("childsCount");
        // The button is usable from the start.
        AddActivator(this);
    }

    public override void Act()
    {
        base.Act();
        // The child appears one unit to the animal's right, facing the same way.
        GameObject child = Instantiate(childPrefab, animal.transform.position + animal.transform.right, animal.transform.rotation);
        ChildAbility childAbility = child.GetComponent<Animal>().GetAbility<ChildAbility>();
        childAbility.parent = this;
        growingChilds.Add(childAbility);
    }

    public void Fed()
    {
        feeds++;
        // With feedsToGrow 2, the second Fed grows the whole batch and resets the count; children
        // made afterwards wait for two new feedings.
        if (feeds >= feedsToGrow)
        {
            feeds = 0;
            foreach (ChildAbility child in growingChilds)
                child.AddDeactivator(this);
            grownChilds.AddRange(growingChilds);
            growingChilds.Clear();
        }
    }

    public void RemoveGrownChild(ChildAbility child)
    {
        // Removes only from the grown list; a child that is still growing is left untouched.
        grownChilds.Remove(child);
    }
}
