using Pool.Cameras;
using UnityEngine;

public class FollowCam : AbstractTargetFollower
{
    [SerializeField] private float m_MoveSpeed = 5f;
    [SerializeField] private float m_RotSpeed = 5f;

    protected override void FollowTarget(float deltaTime)
    {
        if (m_Target == null) return;

        transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime * m_MoveSpeed);
        transform.rotation = Quaternion.Lerp(transform.rotation, m_Target.rotation, deltaTime * m_RotSpeed);

        bool bPositionCondition = (transform.position - m_Target.position).sqrMagnitude < 0.0001f;
        bool bRotationCondition = Quaternion.Angle(transform.rotation, m_Target.rotation) < 0.01f;

        // The follower switches itself off once it is within 0.01 units and 0.01 degrees of the
        // target. It must be re-enabled to follow again.
        if (bPositionCondition && bRotationCondition) enabled = false;
    }
}
