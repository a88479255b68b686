using UnityEngine;

/// <summary>
/// Active while the sprint button is held. Player forces full forward input while it is active.
/// </summary>
public class SprintAbility : ActiveAbility
{
}
