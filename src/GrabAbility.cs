/*
 * Carries food in the owner's mouth. The trigger reports food, which is added as an activator
 * unless it is larger than the owner. It also reports active child animals, kept in childs when
 * the owner can make children. Act toggles between states. The first Act grabs the current food,
 * parents it to the mouth and blocks attacking. The next Act drops it, or, for the player with
 * children nearby, moves it far below and calls Fed. The button sprite shows grab, release or
 * feed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GrabAbility : ActiveAbility
{
    EatAbility eatAbility;
    public PlayerTriggerCollider triggerCollider;
    AttackAbility attackAbility;
    public Transform mouth;
    public Image buttonImage;
    public Sprite grabSprite;
    public Sprite releaseSprite;
    public Sprite feedSprite;
    MakeChildAbility makeChildAbility;
    List<ChildAbility> childs;
    Food food;
    public Food foodInMouth;
    
    protected override void Start()
    {
        base.Start();
        eatAbility = GetAbility<EatAbility>();
        attackAbility = GetAbility<AttackAbility>();
        triggerCollider.itemCheckers.Add(this);
        makeChildAbility = GetAbility<MakeChildAbility>();
        if (makeChildAbility != null)
        {
            // childs exists only when makeChildAbility does; every later use checks
            // makeChildAbility first.
            childs = new List<ChildAbility>();
        }
    }

    public override void Act()
    {
        base.Act();
        if (foodInMouth == null)
        {
            if (food != null)
            {
                foodInMouth = food;
                // The attack deactivator is this ability. Update and UncheckItem remove it
                // whenever nothing is held.
                attackAbility.AddDeactivator(this);
                if (attackAbility.enemyHealthBar != null)
                {
                    attackAbility.enemyHealthBar.gameObject.SetActive(false);
                }
                foodInMouth.transform.parent = mouth;
                foodInMouth.transform.localPosition = Vector3.zero;
                foodInMouth.transform.localRotation = Quaternion.identity;
                foodInMouth.SetTrigger(true);

                if(playerAbility) buttonImage.sprite = releaseSprite;
            }
        }
        else
        {
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;
                // With children in range, the held food is moved far below the scene instead of
                // being dropped in place.
                if(makeChildAbility != null && childs.Count>0)
                {
                    foodInMouth.transform.position=Vector3.down*9999;
                    makeChildAbility.Fed();
                }
            }
            foodInMouth.SetTrigger(false);
            foodInMouth.transform.parent = null;
            // This removes foodInMouth, not this, as a deactivator. After release, colliding
            // objects are rescanned for a new target.
            attackAbility.RemoveDeactivator(foodInMouth);
            foodInMouth = null;
            foreach (GameObject go in triggerCollider.collidedObjects)
            {
                if (CheckItem(go))
                {
                    break;
                }
            }
        }
    }
    protected override void Update()
    {
        base.Update();
        if (foodInMouth == null)
        {
            // This runs every frame while nothing is held and is harmless when this was not a
            // deactivator.
            attackAbility.RemoveDeactivator(this);
        }
        else if (playerAbility) {
            if (makeChildAbility != null && childs.Count > 0)
            {
                buttonImage.sprite = feedSprite;
            }
            else {
                buttonImage.sprite = releaseSprite;
            }
                
        }
    }
    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("food"))
        {
            // Only the first food becomes the target, and food larger than the owner is rejected
            // without becoming an activator.
            if (food == null)
            {
                food = Food.Check(item);
                if(food.size>animal.size){
                    food = null;
                    return false;
                }
            }
            AddActivator(item);
        }else
        if(item.CompareTag("ally")){
            Animal a = item.GetComponent<Animal>();
            if(a != null){
                ChildAbility child = a.GetAbility<ChildAbility>();
                if(makeChildAbility != null && child!=null && child.gameObject.activeSelf){
                    childs.Add(child);
                }
            }
        }
        // base.CheckItem returns true, so every item except oversized food returns true. The
        // rescans in Act and UncheckItem therefore stop at the first such object.
        return base.CheckItem(item);
    }

    public override void UncheckItem(GameObject item)
    {
        if(item.CompareTag("ally")){
            Animal a = item.GetComponent<Animal>();
            if(a != null){
                ChildAbility child = a.GetAbility<ChildAbility>();
                if(makeChildAbility != null && child != null)childs.Remove(child);
            }
        }
        // RemoveActivator is false for items never added, such as allies.
        if (RemoveActivator(item))
        {
            // This early return also skips the attack cleanup and the base call below.
            if (food == null)
                return;
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;
            }
            food = null;
            foreach (GameObject go in triggerCollider.collidedObjects)
            {
                if (CheckItem(go))
                {
                    break;
                }
            }
        }
        if (foodInMouth == null)
        {
            attackAbility.RemoveDeactivator(this);
        }
        base.UncheckItem(item);
    }
}
