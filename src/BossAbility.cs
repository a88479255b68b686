using UnityEngine;

/// <summary>
/// Marks a boss, which gets a red map mark.
/// </summary>
public class BossAbility : Ability
{
}
