/*
 * Eases the camera each frame toward a position and view direction set by Activate from the pocket
 * nearest the cue ball on one side of the table. Update runs only while the component is enabled.
 * Activate sets the targets and starts movement, and Deactivate stops the camera where it is.
 */
using UnityEngine;
using UnityEngine.UI;

using Pool.Animation;

namespace Pool.Cameras {
    public class TableOverviewCam : MonoBehaviour {
        private PoolManager poolManager;
        private CueController cueController;
        private Vector3 targetPos;
        private Vector3 targetRot;
        public float smoothPos = 5f;
        public float smoothRot = 5f;
        public float depthOffset = 0.5f;
        public float heightOffset = 0.5f;
        public float pitchMax = 0.25f;
        public float pitchMin = 0.125f;

        void Awake() {
            poolManager = GameObject.Find("PoolManager").GetComponent<PoolManager>();
            cueController = GameObject.Find("Cue").GetComponent<CueController>();
        }

        void Update() {
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * smoothPos);
            transform.forward = Vector3.Lerp(transform.forward, targetRot, Time.deltaTime * smoothRot);
        }

        public void Activate(float shootAngle) {
            float shortestDist = float.MaxValue;
            Vector3 cueballPos = poolManager.balls[0].position;
            // Angles above 180 or below 0 pick the north pockets, and 0 to 180 inclusive pick the
            // south ones.
            Transform[] pockets = (shootAngle > 180f || shootAngle < 0f) ? poolManager.GetNorthPockets() : poolManager.GetSouthPockets();

            foreach (Transform pocket in pockets) {
                float dist = Vector3.Distance(cueballPos, pocket.position);

                if (dist < shortestDist) {
                    shortestDist = dist;
                    targetPos = pocket.position - pocket.forward * depthOffset;
                    // The view is -1.5 times the pocket's forward plus an upward part that falls
                    // from pitchMax to pitchMin as cue pitch goes from 0 to 1; with defaults,
                    // pitch 0.5 gives 0.1875.
                    targetRot = -1.5f * pocket.forward + Vector3.up * Mathf.Lerp(pitchMax, pitchMin, cueController.pitch);
                }
            }

            targetPos += Vector3.up * heightOffset;

            enabled = true;
        }

        public void Deactivate() {
            enabled = false;
        }
    }
}
