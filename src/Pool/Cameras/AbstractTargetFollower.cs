using UnityEngine;

namespace Pool.Cameras {
    /// <summary>
    /// Base of the cameras that follow a target: FollowTarget runs every frame after the Updates.
    /// </summary>
    public abstract class AbstractTargetFollower : MonoBehaviour {
        [SerializeField] protected Transform m_Target;

        protected abstract void FollowTarget(float deltaTime);

        /// <summary>
        /// Without a target, follows the object tagged "Player" (the cue ball) if there is one.
        /// </summary>
        protected virtual void Start() {
            if (m_Target == null) {
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                if (player != null) m_Target = player.transform;
            }
        }

        void LateUpdate() {
            FollowTarget(Time.deltaTime);
        }

        public virtual void SetTarget(Transform newTransform) {
            m_Target = newTransform;
        }
    }
}
