using UnityEngine;

/// <summary>
/// Active while the animal is still a child. The MakeChildAbility that made it switches it off when
/// the child grows up.
/// </summary>
public class ChildAbility : Ability
{
    public MakeChildAbility parent;
}
