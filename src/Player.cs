/*
 * Player-controlled animal kept as a scene singleton, assigned in Awake rather than found on
 * demand. Each frame it reads the cross-platform input axes and hands the same direction vector to
 * both its move and swim abilities.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Управляется игроком
/// Может двигаться
/// </summary>
public class Player : Animal {
    private static Player instance;
    public static Player Instance
    {
        get
        {
            return instance;
        }
    }

    private MoveAbility moveAbility;
    private SwimAbility swimAbility;
    private SprintAbility sprintAbility;    

    [SerializeField]
    private Vector3 joystick;

    void Awake()
    {
        // A second Player logs a message and leaves the first as Instance; base.Awake still builds
        // its own ability lookup.
        if(instance != null && instance != this)
        {
            Debug.Log("There is more than one player in scene!");
        }
        else
        {
            instance = this;
        }
        base.Awake();
    }

    void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        swimAbility = GetAbility<SwimAbility>();
        sprintAbility = GetAbility<SprintAbility>();
    }

    protected override void Update()
    {
        base.Update();
        // x turns, y is the inverted vertical axis, and z is thrust from Vertical2; sprinting
        // forces full thrust.
        joystick = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), -CrossPlatformInputManager.GetAxis("Vertical"), CrossPlatformInputManager.GetAxis("Vertical2"));
        if (sprintAbility.active) joystick.z = 1;
        moveAbility.moveDirection = joystick;
        swimAbility.moveDirection = joystick;
    }
}
