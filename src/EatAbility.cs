/*
 * Eating ability fed by a trigger collider. The trigger reports nearby objects tagged food or
 * specialFood through CheckItem/UncheckItem, which add them as activators and track the current
 * Food. Act sets isEating. Each Update then bites the food, turns the amount lost into health and
 * satiety gains and a progress display, until Ate clears the flag.
 */
using UnityEngine;
public class EatAbility : ActiveAbility
{
    public PlayerTriggerCollider trigger;
    public Food food;
    public bool isEating;
    private Health health;
    private Satiety satiety;
    public float eatSpeed = 10f;
    public int specialFoodReward = 200;
    protected override void Start()
    {
        base.Start();
        health = GetAbility<Health>();
        satiety = GetAbility<Satiety>();
        // Registering here makes the trigger call CheckItem and UncheckItem on this ability.
        trigger.itemCheckers.Add(this);
    }
    public override void Act()
    {
        // base.Act is not called; the sound is played here instead.
        isEating = true;
        if (animal.audioSource != null && actionSound != null)
            animal.audioSource.PlayOneShot(actionSound);
    }
    protected override void Update()
    {
        base.Update();
        if(food!=null && isEating){
            animal.animator.SetTrigger("eating");
            
            // Bite size scales with frame time. For example, eatSpeed 10 at 0.02 s per frame asks
            // for 0.2.
            float lostValue = food.Eat(this,eatSpeed*Time.deltaTime);
            
            // food is tested again after Eat, so a Food that became null in between is skipped.
            if(food != null && lostValue>0){
                UIController.Instance.ShowProgress(buttonSprite, food.progress, 1f, false);
                // Integer Random.Range excludes its maximum, so the factors are 10–14 and 25–49.
                // For example, lostValue 0.2 gives health +2 to +2.8.
                if(health!=null)health.Value+=Random.Range(10,15)*lostValue;
                if(satiety!=null)satiety.Value+=Random.Range(25,50)*lostValue;
            }
        }
    }
    public void Ate(float size){
    
        if(playerAbility){
            // This reads food, so food must still be set when Ate is called.
            if(food.isSpecial){
                LANRIDOR.GameManager.Instance.AddMoney(specialFoodReward);
            }
            Mission.Progress(TaskType.Eat, 1);
        }
        isEating = false;
    }
    public override bool CheckItem(GameObject item)
    {
        bool result = false;
        if (food == null)
        {
            isEating = false;
        }
        if (item.CompareTag("food"))
        {
            AddActivator(item);
            // The newly detected food replaces the current one, even while eating another.
            food = Food.Check(item);
            result = true;
        } 
        else
        if (item.CompareTag("specialFood"))
        {
            AddActivator(item);
            food = Food.Check(item);
            result = true;
        }
        if (food == null)
        {
            isEating = false;
        }
        return result;
    }

    public override void UncheckItem(GameObject item)
    {
        if (RemoveActivator(item))
        {
            // Eating stops only if the departing object is the food being eaten.
            if (food != null && food.gameObject == item)
            {
                isEating = false;
                food = null;
            }
            // Remaining colliding objects are rescanned; the first one CheckItem accepts becomes
            // the new food.
            foreach (GameObject o in trigger.collidedObjects)
            {
                if (o != null && CheckItem(o))
                {
                    break;
                }
            }
        }

    }
}
