/*
 * Recruits nearby animals into the owner's group. The trigger reports ally-tagged animals. A
 * living, non-allied one becomes an activator and the candidate ally, unless its ChildAbility
 * object is active. Act recruits the candidate within a level-based cap and stores counts in
 * PlayerPrefs. At Start, SpawnAllies re-links existing child animals and instantiates random ally
 * prefabs to make up the stored count.
 */
using System.Collections.Generic;
using UnityEngine;
public class GetAllysAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public AllyAbility ally;
    public List<AllyAbility> allies;
    public int alliesCount;
    MakeChildAbility makeChildAbility;
    public int alliesPerLevel = 1;
    protected override void Start()
    {
        base.Start();
        // In the menu scene, registration and spawning are skipped.
        if (Application.loadedLevel == 0) return;

        allies = new List<AllyAbility>();
        triggerCollider.itemCheckers.Add(this);
        makeChildAbility = GetAbility<MakeChildAbility>();
        SpawnAllies();
    }
    void SpawnAllies()
    {
        // A missing key reads as 0, so nothing is spawned on a first run.
        alliesCount = PlayerPrefs.GetInt("alliesCount");
        if (makeChildAbility != null)
        {
            ChildAbility[] childs = FindObjectsOfType<ChildAbility>();
            foreach (ChildAbility child in childs)
            {
                AllyAbility aa = child.GetAbility<AllyAbility>();
                if (aa != null)
                {
                    aa.SetAlly(animal);
                    allies.Add(aa);
                }
            }
        }
        int childCount = PlayerPrefs.GetInt("childsCount");
        // Only allies beyond the stored child count are spawned. For example, alliesCount 5 and
        // childsCount 2 spawn 3 prefabs at random XZ offsets around the owner.
        for (int i = childCount; i < alliesCount; i++)
        {
            GameObject o = Instantiate(GamePrefabs.Instance.allys.RandomItem(), animal.transform.position.RandomizeXZ(2f), animal.transform.rotation);
            Animal a = o.GetComponent<Animal>();
            AllyAbility aa = a.GetAbility<AllyAbility>();
            // ForceStart is called on the fresh instance before SetAlly links it to the owner.
            aa.ForceStart();
            aa.SetAlly(animal);
            allies.Add(aa);
        }
    }
    public override void Act()
    {
        base.Act();
        // The cap is level * alliesPerLevel + 1. At level 2 with 1 per level, a fourth recruit is
        // refused once 3 allies are held.
        if (allies.Count >= level * alliesPerLevel + 1){
            Debug.Log("Allies overflow");
            LANRIDOR.GameManager.Instance.ShowInfo("Upgrade your group ability in shop to get more animals!");
            return;
        }
        if (ally != null && !ally.isAlly)
        {
            ally.SetAlly(animal);
            alliesCount++;
            PlayerPrefs.SetInt("alliesCount", alliesCount);
            // The recruit stops being an activator, so the ability goes inactive if no other
            // candidate remains.
            RemoveActivator(ally.animal.gameObject);
            allies.Add(ally);
            LANRIDOR.GameManager.Instance.ShowInfo("You've got a new animal in your group!");
            // An ally without ChildAbility counts as FindFemale. A child raises and stores
            // childsCount and leaves MakeChildAbility's grown-child tracking.
            if (ally.GetAbility<ChildAbility>() == null)
            {
                Mission.Progress(TaskType.FindFemale, 1);
            }
            else
            {
                if (makeChildAbility != null)
                {
                    makeChildAbility.childsCount++;
                    PlayerPrefs.SetInt("childsCount", makeChildAbility.childsCount);
                    makeChildAbility.RemoveGrownChild(ally.GetAbility<ChildAbility>());
                }
                Mission.Progress(TaskType.GetChildToAGroup, 1);
            }
        }
        
    }
    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("ally"))
        {
            Animal a = item.GetComponent<Animal>();
            if (a != null)
            {
                AllyAbility aa = a.GetAbility<AllyAbility>();
                ChildAbility ca = a.GetAbility<ChildAbility>();
                Health h = a.GetAbility<Health>();
                // aa and h are used without null checks, so every ally-tagged Animal needs
                // AllyAbility and Health.
                if (!aa.isAlly && h.Value > 0)
                {
                    if (ca == null || !ca.gameObject.activeSelf)
                    {
                        AddActivator(item);
                        ally = aa;
                    }
                }
            }
            // True is returned for any ally-tagged object, whether or not it became a candidate.
            return true;
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("ally"))
        {
            RemoveActivator(item);
            ally = null;
            // The first remaining non-allied activator becomes the new candidate; ally stays null
            // if there is none.
            foreach (Object o in activators)
            {
                GameObject go = o as GameObject;
                Animal a = go != null ? go.GetComponent<Animal>() : null;
                AllyAbility aa = a != null ? a.GetAbility<AllyAbility>() : null;
                if (aa != null && !aa.isAlly)
                {
                    ally = aa;
                    break;
                }
            }
        }
    }
}
