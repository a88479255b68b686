/*
 * Swimming movement that replaces MoveAbility's Act. The direction vector turns, pitches and
 * pushes the animal, feeds the animator, and banks the model into turns. FixedUpdate either steers
 * toward the player or levels out pitch and roll.
 */
using UnityEngine;

public class SwimAbility : MoveAbility
{
    private bool swimToPlayer;
    private Transform player;

    protected override void Start()
    {
        base.Start();
        player = Player.Instance.transform;
    }

    void FixedUpdate()
    {
        if (swimToPlayer)
        {
            animal.transform.rotation = Quaternion.Slerp(animal.transform.rotation, Quaternion.LookRotation(player.position - animal.transform.position), Time.deltaTime);
        }
        else if (delay <= 0)
        {
            // Keeps the yaw and eases pitch and roll back to zero, but only once delay has run
            // out.
            animal.transform.rotation = Quaternion.Slerp(animal.transform.rotation, Quaternion.Euler(0, animal.transform.eulerAngles.y, 0), Time.deltaTime * 1.3f);
        }
    }

    public override void Act()
    {
        if (moveDirection.magnitude > 1)
            moveDirection.Normalize();

        float m = 1;
        if (animal.transform.forward.y > 0) m = 1 - Vector3.Angle(Vector3.up, animal.transform.up) / 90f;

        // x yaws around world up, y pitches around the animal's right axis, and z thrusts forward.
        animal.transform.Rotate((Vector3.up * moveDirection.x + animal.transform.right * moveDirection.y) * rotateSpeed * refreshTime, Space.World);
        animal.transform.Translate(animal.transform.forward * moveSpeed * speedMultiplyer * refreshTime * moveDirection.z, Space.World);

        // During hard turns (|x| above 0.3), 0.3 is subtracted before blending and added back
        // after. A stored 1.0 therefore blends from 0.7 toward the target, and RotateModel gets
        // the value without the offset.
        float forward = Mathf.Lerp(animal.animator.GetFloat("moveForward") - (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0), moveDirection.z * speedMultiplyer, Time.deltaTime * 2);
        animal.animator.SetFloat("moveForward", forward + (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0));
        animal.animator.SetFloat("rotate", moveDirection.x);
        RotateModel(forward);
    }

    public void SetSwimToPlayer(bool on)
    {
        swimToPlayer = on;
        // Switching on also sets full forward thrust; switching off keeps the last direction.
        if (on) moveDirection = new Vector3(0, 0, 1);
    }

    private void RotateModel(float forward)
    {
        if(forward > 0 && rotateZ)
        {
            Transform model = animal.animator.transform;

            float angle = -zRotateAngle * forward * moveDirection.x;
            // Keeps the target in the same 0-360 range as the current angle: at 350, a target of
            // -15 becomes 345.
            if (model.eulerAngles.z > 180) angle += 360;

            model.eulerAngles = Vector3.Lerp(model.eulerAngles, model.eulerAngles.XY(angle), Time.deltaTime * 4);

            float zOffset = model.eulerAngles.z;
            if (zOffset > 180) zOffset -= 360;
            // Scales the signed angle into a sideways shift, so a bank of zRotateAngle degrees
            // gives zRotateOffset.
            zOffset *= zRotateOffset / zRotateAngle;
            model.localPosition = model.localPosition.YZ(zOffset);
        }
    }
}
