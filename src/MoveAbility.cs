using UnityEngine;

/// <summary>
/// Movement settings shared by the movers. SwimAbility does the moving; delay pauses it.
/// </summary>
public class MoveAbility : PassiveAbility
{
    [Header("Move")]
    public Vector3 moveDirection;
    public float moveSpeed;
    public float rotateSpeed;
    public float speedMultiplyer = 1;
    public float jumpMultiplier = 1;
    public bool rotateZ;
    public float zRotateAngle;
    public float zRotateOffset;
}
