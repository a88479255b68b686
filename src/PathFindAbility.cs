/*
 * Declares an ability with no members of its own; GameScene puts one on every bot it builds.
 */
using UnityEngine;

public class PathFindAbility : Ability
{
}
