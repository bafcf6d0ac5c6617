/*
 * Rotates a pivot-based rig from inputs stored by SetX and SetY and moves it toward m_Target. Each
 * Update, x turns the rig about the vertical axis and y tilts the pivot. Tilt builds up within
 * -m_TiltMin to m_TiltMax, or with m_VerticalAutoReturn it follows y directly, so zero input
 * brings it back level. Rotations are slerped toward their targets unless m_TurnSmoothing is zero
 * or less. The cursor is locked or freed according to m_LockCursor and is released on disable.
 */
using UnityEngine;

namespace Pool.Cameras
{
    public class FreeLookCam : PivotBasedCameraRig {
        const float k_LookDistance = 100f;

        [SerializeField] private float m_MoveSpeed = 1f;
        [SerializeField] [Range(0f, 10f)] private float m_TurnSpeed = 1.5f;
        [SerializeField] private float m_TurnSmoothing = 0.1f;
        [SerializeField] public float m_TiltMax = 75f;
        [SerializeField] public float m_TiltMin = 45f;
        [SerializeField] private bool m_LockCursor = false;
        [SerializeField] private bool m_VerticalAutoReturn = false;


        private float m_LookAngle;
        private float m_TiltAngle;

        private Vector3 m_PivotEulers;
        private Quaternion m_PivotTargetRot;
        private Quaternion m_TransformTargetRot;

        private float x;
        private float y;

        protected override void Awake()
        {
            base.Awake();
            Cursor.lockState = m_LockCursor ? CursorLockMode.Locked : CursorLockMode.None;
            Cursor.visible = !m_LockCursor;
            m_PivotEulers = m_Pivot.rotation.eulerAngles;

            m_PivotTargetRot = m_Pivot.transform.localRotation;
            m_TransformTargetRot = transform.localRotation;
        }


        protected void Update()
        {
            HandleRotationMovement();
        
            if (m_LockCursor && Input.GetMouseButtonUp(0))
            {
                Cursor.lockState = m_LockCursor ? CursorLockMode.Locked : CursorLockMode.None;
                Cursor.visible = !m_LockCursor;
            }
        }

        private void OnDisable()
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }


        protected override void FollowTarget(float deltaTime){
            if (m_Target == null) return;
            transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime * m_MoveSpeed);
        }

        private void HandleRotationMovement()
        {
            // Turning is skipped while time is paused; x and y stay stored and apply again once
            // timeScale rises.
            if(Time.timeScale < float.Epsilon) return;

            m_LookAngle += x * m_TurnSpeed;
            m_TransformTargetRot = Quaternion.Euler(0f, m_LookAngle, 0f);

            if(m_VerticalAutoReturn) {
                // y of 1 gives -m_TiltMin, y of -1 gives m_TiltMax and 0 gives 0; Mathf.Lerp
                // clamps t to 0..1, so larger inputs go no further, and with defaults y 0.5 gives
                // -22.5.
                m_TiltAngle = y > 0 ? Mathf.Lerp(0, -m_TiltMin, y) : Mathf.Lerp(0, m_TiltMax, -y);
            } else {
                m_TiltAngle -= y * m_TurnSpeed;
                m_TiltAngle = Mathf.Clamp(m_TiltAngle, -m_TiltMin, m_TiltMax);
            }

            // Only the pitch comes from m_TiltAngle; yaw and roll keep the pivot's world Euler
            // angles read once in Awake.
            m_PivotTargetRot = Quaternion.Euler(m_TiltAngle, m_PivotEulers.y, m_PivotEulers.z);

            if(m_TurnSmoothing > 0) {
                // The Slerp factor is m_TurnSmoothing times deltaTime, so with 0.1 at 60 fps each
                // frame covers about 0.17% of the remaining rotation.
                m_Pivot.localRotation = Quaternion.Slerp(m_Pivot.localRotation, m_PivotTargetRot, m_TurnSmoothing * Time.deltaTime);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, m_TransformTargetRot, m_TurnSmoothing * Time.deltaTime);
            } else {
                m_Pivot.localRotation = m_PivotTargetRot;
                transform.localRotation = m_TransformTargetRot;
            }
        }

        public void SetX(float x) { this.x = x; }
        public void SetY(float y) { this.y = y; }
        public void SetLookAngle(float lookAngle) { this.m_LookAngle = lookAngle; }
    }
}
