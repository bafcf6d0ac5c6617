/*
 * Moves the camera toward the spline control point nearest the ball, then hands control to a
 * SplineController on the same object. StartOrbit picks that point, renumbers the control point
 * names and enables following. FollowTarget eases the camera toward the point and starts
 * interpolation once it arrives. StopOrbit ends interpolation and disables the component, and only
 * StartOrbit resets the targetReaced and orbiting flags.
 */
using Pool.Cameras;
using Pool.Animation;
using UnityEngine;

public class OrbitCam : AbstractTargetFollower
{
    [SerializeField] private float m_MoveSpeed = 5f;
    [SerializeField] private float m_RotSpeed = 5f;

    Transform[] controlPoints;
    SplineController splineController;
    GameObject spline;

    bool targetReaced;
    bool orbiting;

    private void Awake() {
        splineController = GetComponent<SplineController>();

        // Awake needs an object named StandUpSpline with at least one child, since
        // controlPoints[0] is read below; spline ends up as that object itself.
        Transform standUpSpline = GameObject.Find("StandUpSpline").transform;
        controlPoints = new Transform[standUpSpline.childCount];

        for (int i = 0; i < standUpSpline.childCount; i++) {
            controlPoints[i] = standUpSpline.GetChild(i);
        }

        spline = controlPoints[0].parent.gameObject;

    }

    protected override void FollowTarget(float deltaTime)
    {
        if (m_Target == null) return;
        // After arrival the Lerp is skipped, and StartInterpolation runs only on the first such
        // frame because orbiting keeps it from being called again.
        if (targetReaced) {
            if (!orbiting) {
                splineController.StartInterpolation(null);
                orbiting = true;
            }
            return;
        }
        else {
            // Arrival is tested before this frame's move, using thresholds of 0.1 units and
            // 0.1 degrees between the rotations.
            targetReaced = (transform.position - m_Target.position).sqrMagnitude < 0.01f
            && Quaternion.Angle(transform.rotation, m_Target.rotation) < 0.1f;
        }

        transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime * m_MoveSpeed);
        transform.rotation = Quaternion.Lerp(transform.rotation, m_Target.rotation, deltaTime * m_RotSpeed);
    }

    public void StartOrbit(Vector3 ballPosition) {
        float shortestDist = float.MaxValue;
        int shortestIdx = 0;

        for (int i = 0; i < controlPoints.Length; i++) {
            Transform cp = controlPoints[i];
            float dist = (cp.position - ballPosition).sqrMagnitude;

            if (dist < shortestDist) {
                shortestDist = dist;
                m_Target = cp;
                shortestIdx = i;
            }
        }

        // Names are renumbered from the nearest point and wrap past the end: with five points and
        // shortestIdx 3, indices 3, 4, 0, 1 and 2 become CP0 to CP4.
        int CPidx = 0;
        for(int i = shortestIdx; i < controlPoints.Length; i++) {
            controlPoints[i].name = "CP" + (CPidx++).ToString();
        }
        for (int i = 0; i < shortestIdx; i++) {
            controlPoints[i].name = "CP" + (CPidx++).ToString();
        }

        splineController.SplineRoot = spline;

        targetReaced = false;
        orbiting = false;
        enabled = true;
    }

    public void StopOrbit() {
        splineController.StopInterpolation();
        enabled = false;
    }

 }
