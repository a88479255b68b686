using UnityEngine;

/// <summary>
/// An animal that can join the player's group. Once an ally it takes the leader's side and swims to the
/// player.
/// </summary>
public class AllyAbility : Ability
{
    public bool isAlly;
    private SwimAbility swimAbility;
    private bool started;

    protected override void Start()
    {
        if (started) return;
        started = true;
        base.Start();
        swimAbility = GetAbility<SwimAbility>();
    }

    /// <summary>
    /// Runs Start at once, for an instance made this frame that the engine has not started yet.
    /// </summary>
    public void ForceStart()
    {
        Start();
    }

    public void SetAlly(Animal leader)
    {
        isAlly = true;
        animal.side = leader.side;
        if (swimAbility != null) swimAbility.SetSwimToPlayer(true);
    }
}
