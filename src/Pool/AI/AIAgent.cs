/*
 * Drives the computer player's cue. Initialize builds a game-specific AI, and Activate seeds the
 * cue controller and starts a shot search on a worker thread. Update polls for the finished result
 * and starts a coroutine that steers the cue, shoots, waits for the replay and hands control back
 * through Deactivate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Pool.AI
{
    [RequireComponent(typeof(CueController))]
    public class AIAgent : MonoBehaviour
    {
        private PoolManager poolManager;
        private CueController cueController;
        private AIBase ai;

        private void Awake()
        {
            this.cueController = this.GetComponent<CueController>();
        }

        private void OnDestroy()
        {
            // Aborts any running search thread when the component goes away.
            if (ai != null)
            {
                ai.AbortThread();
            }
        }

        private void Update()
        {
            // The flag is set by the worker thread; clearing it here means each result starts the
            // steering coroutine only once. Update only runs while the component is enabled, which
            // is between Activate and Deactivate.
            if (this.ai != null && this.ai.calculationCompleted)
            {
                StartCoroutine(this.AdjustCue(this.ai.shotParams));
                this.ai.calculationCompleted = false;
            }
        }

        public void Initialize(PoolManager pm, AIDifficulty aiDifficulty)
        {
            this.poolManager = pm;

            // create ai object based on game type
            switch(this.poolManager.GetGameType())
            {
                case Pool.Rules.GameType.GT_EIGHTBALL:
                    ai = new AI8BallPool(aiDifficulty);
                    break;
                case Pool.Rules.GameType.GT_NINEBALL:
                    ai = new AI9BallPool(aiDifficulty);
                    break;
                case Pool.Rules.GameType.GT_SNOOKER:
                    ai = new AISnooker(aiDifficulty);
                    break;
                #pragma warning disable CS0618
                // No AI is created for three-cushion or unlisted game types, so ai stays null.
                case Pool.Rules.GameType.GT_3CUSHIONBILLIARDS:
                    break;
                #pragma warning restore CS0618
                default:
                    break;
            }
        }

        public bool IsActive()
        {
            return this.enabled;
        }

        public void Activate()
        {
            // Any steering coroutine left from an earlier turn is stopped before new values are
            // written.
            StopAllCoroutines();

            var sp = this.poolManager.GetShotParams();
            this.cueController.controllable = false;
            this.cueController.aiEnabled = true;
            // The cue's AI pose starts from the pool manager's current shot parameters: phi goes
            // to yaw, theta to pitch, a and b to the offsets, and v to power.
            this.cueController.aiYaw = (float)sp.phi;
            this.cueController.aiPitch = (float)sp.theta;
            this.cueController.aiOffsetX = (float)sp.a;
            this.cueController.aiOffsetY = (float)sp.b;
            this.cueController.aiPower = (float)sp.v;
            this.enabled = true;

            if(this.cueController.GetControlState() == CueController.ControlState.PlaceBall)
            {
                this.poolManager.ControlStatePlaceBall();
            }

            // Returns at once; the result arrives later through calculationCompleted.
            ai.calculate(this.poolManager.GetGameState());
        }

        public void Deactivate()
        {
            this.enabled = false;
            this.cueController.controllable = true;
            StopAllCoroutines();
        }

        private IEnumerator AdjustCue(ShotParams tp)
        {
            var adjustmentNeeded = true;

            do
            {
                // Adjust is called once per frame until it reports that no further adjustment is
                // needed.
                adjustmentNeeded = this.cueController.Adjust(tp);
                yield return new WaitForEndOfFrame();
            }
            while (adjustmentNeeded);
            
            this.cueController.aiEnabled = false;
            this.cueController.Shoot();

            // wait a little
            yield return new WaitForSeconds(0.5f);

            // wait until shot replay is finished
            while (this.poolManager.IsShotReplaying())
            {
                yield return new WaitForEndOfFrame();
            }

            this.Deactivate();
            yield break;
        }
    }
}
