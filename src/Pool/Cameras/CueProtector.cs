/*
 * Keeps the cue out of balls and table each frame, unless a shot is replaying or the cue is
 * animating. It sweeps a sphere back along the cue against the Ball and Table layers. On a hit, or
 * when the pool manager asks for an adjustment, it raises the cue's pitch, or its vertical offset
 * once pitch is at 1 or more. CanReducePitch runs the same sweep with a lowered direction.
 */
using Pool.Animation;

namespace Pool.Cameras {
    public class CueProtector : UnityEngine.MonoBehaviour {
        public float cueRadius = 0.01f;
        public float pitchIncrement = 0.05f;
        public float offsetIncrement = 0.001f;

        public UnityEngine.Transform tipTransform;

        private PoolManager poolManager;
        private CueController cueController;

        private int raycastLayerMask;

        void Awake() {
            poolManager = UnityEngine.GameObject.Find("PoolManager").GetComponent<PoolManager>();
            cueController = GetComponentInChildren<CueController>();
            raycastLayerMask = UnityEngine.LayerMask.GetMask("Ball", "Table");
        }

        void Update() {
            if (poolManager.IsShotReplaying() || cueController.IsAnimating()) return;

            // dir points from the tip toward its parent, back along the cue; the sweep starts a
            // quarter ball radius past the tip and runs for CUE_LENGTH.
            UnityEngine.Vector3 dir = (tipTransform.parent.position - tipTransform.position).normalized;
            UnityEngine.Vector3 pos = tipTransform.position - dir * (float)Ball.BALL_RADIUS * 0.25f;
            UnityEngine.RaycastHit raycastHit;

            bool bNeedShotParamAdjustment = poolManager.NeedShotParamAdjustment();

            if (bNeedShotParamAdjustment || UnityEngine.Physics.SphereCast(pos, cueRadius, dir, out raycastHit, (float)Table.CUE_LENGTH, raycastLayerMask)){
                // One step per frame: pitch rises by pitchIncrement while it is below 1 and may
                // pass 1 by one step, after that offset.y rises by offsetIncrement, and the step
                // repeats on later frames while the sweep still hits.
                if (cueController.pitch < 1f) cueController.pitch += pitchIncrement;
                else cueController.offset = new UnityEngine.Vector2(cueController.offset.x, cueController.offset.y + offsetIncrement);
                if (bNeedShotParamAdjustment) poolManager.ShotParamAdjusted();
            }
        }

        public bool CanReducePitch() {
            // Tilts the back-pointing direction by 0.05 downward before normalizing; the result is
            // true only when that sweep hits no Ball or Table collider.
            UnityEngine.Vector3 dir = (tipTransform.parent.position - tipTransform.position + UnityEngine.Vector3.down * 0.05f).normalized;
            UnityEngine.Vector3 pos = tipTransform.position - dir * (float)Ball.BALL_RADIUS * 0.25f;
            UnityEngine.RaycastHit raycastHit;

            return !UnityEngine.Physics.SphereCast(pos, cueRadius, dir, out raycastHit, (float)Table.CUE_LENGTH, raycastLayerMask);
        }
    }
}
