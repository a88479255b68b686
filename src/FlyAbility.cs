/*
 * Passive ability for flying. Act makes the ability deactivate itself and calls Fly. Fly makes the
 * body kinematic without gravity, nudges it by the move direction, and blocks eating (and, for
 * non-players, path finding) using itself as deactivator. Land removes those deactivators and
 * restores physics. Each physics step, non-player allies copy whether the player's body is
 * kinematic. Touching a layer-31 object lands.
 */
using UnityEngine;

public class FlyAbility : PassiveAbility
{
    public float[] perLevelMultiplier;
    public float jumpHeight = 5f;
    public float jumpLength = 3f;
    public float jumpMultiplier = 1f;
    
    Rigidbody rb;
    MoveAbility moveAbility;
    AttackAbility attackAbility;
    EatAbility eatAbility;
    PathFindAbility pathFindingAbility;
    AllyAbility allyAbility;
    SuperAttackAbility attackSuperAbility;
    Endurance endurance;
    public AudioSource liftUp;
    protected override void Start()
    {
        base.Start();
        endurance = GetAbility<Endurance>();
        moveAbility = GetAbility<MoveAbility>();
        attackAbility = GetAbility<AttackAbility>();
        attackSuperAbility = GetAbility<SuperAttackAbility>();
        pathFindingAbility = GetAbility<PathFindAbility>();
        allyAbility = GetAbility<AllyAbility>();
        eatAbility = GetAbility<EatAbility>();
        rb = animal.GetComponent<Rigidbody>();
        UpdateLevel();
    }

    public override void Act()
    {
        base.Act();
        // Adding itself as a deactivator makes the ability inactive, which ends the periodic Act
        // from PassiveAbility until Land removes it.
        AddDeactivator(this);
        Fly();
        if (liftUp)
        {
            liftUp.Play();
        }
    }

    void FixedUpdate()
    {
        if (!playerAbility) {
            if (allyAbility != null && allyAbility.isAlly)
            {
                // When the player's body is kinematic and this one is not, this one takes off; in
                // the reverse case it lands.
                if (Player.Instance.rb.isKinematic)
                {
                    if (!rb.isKinematic)
                        Act();
                }
                else if (rb.isKinematic)
                    Land();
            }
        }
    }
    public void Fly()
    {
        // Act has already added this, and AddDeactivator's Contains check makes the second add a
        // no-op.
        AddDeactivator(this);
        // The 2D move direction maps y to forward and x to right.
        animal.transform.Translate(transform.forward * moveAbility.moveDirection.y + transform.right * moveAbility.moveDirection.x);
        rb.isKinematic = true;
        rb.useGravity = false;

        if (!playerAbility) {
            pathFindingAbility.AddDeactivator(this);
        }
        if(eatAbility!=null) eatAbility.AddDeactivator(this);
    }

    public void Land()
    {
        RemoveDeactivator(this);
        if(eatAbility!=null) eatAbility.RemoveDeactivator(this);
        if (!playerAbility){
            pathFindingAbility.RemoveDeactivator(this);
        }
        rb.useGravity = true;
        rb.isKinematic = false;
        animal.animator.SetBool("unjump", true);
    }

    public override void UpdateLevel()
    {
        base.UpdateLevel();
        if (playerAbility && perLevelMultiplier != null && perLevelMultiplier.Length > 0)
        {
            // level must be below perLevelMultiplier.Length. The value goes to MoveAbility's
            // jumpMultiplier, not this class's field.
            moveAbility.jumpMultiplier = perLevelMultiplier[level];
        }
    }
    public override bool CheckItem(GameObject item)
    {
        // Any object on layer 31 forces a landing; base.CheckItem then returns true.
        if(item.layer == 31){
            Land();
        }
        return base.CheckItem(item);
    }
}
