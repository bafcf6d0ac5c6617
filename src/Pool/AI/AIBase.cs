using System.Threading;
using Pool.Rules;
using System.Collections.Generic;

namespace Pool.AI
{
    public abstract class AIBase
    {
        private Thread thread;

        protected GameState gameState;
        protected List<Dictionary<string, object>> shots;
        protected AIDifficulty difficulty;
        protected GameShot shot = new GameShot();

        public bool calculationCompleted = false;
        public ShotParams shotParams;

        public AIBase(AIDifficulty aiDifficulty)
        {
            difficulty = aiDifficulty;
        }

        public virtual bool forGame(GameType gt)
        {
            return false;
        }

        public void calculate(GameState gs)
        {
            calculationCompleted = false;
            gameState = gs;

            TableState ts = gs.tableState();
            Ball cue = ts.getBall(Ball.Type.CUE);
            Point cuePos = cue.getPos();
            shot.decision = Pool.Rules.Decision.DEC_NO_DECISION;
            shot.pocket = Table.Pocket.UNKNOWN_POCKET;
            shot.ball = Ball.Type.UNKNOWN_ID;
            shot.cue_x = cuePos.x;
            shot.cue_y = cuePos.y;

            determineGoal();
            try
            {
                thread = new Thread(CalculateShots);
                thread.Start();
            }
            catch(System.Exception e)
            {
#if UNITY_EDITOR
                UnityEngine.Debug.Log(e.Message);
#endif
            }
            
        }

        public void AbortThread()
        {
            try
            {
                thread.Abort();
            }
            catch (System.Exception e)
            {
#if UNITY_EDITOR
                UnityEngine.Debug.Log(e.Message);
#endif
            }
        }

        public void CalculateShots()
        {
            try
            {
                var turnType = gameState.getTurnType();
                var isBreakShotOrBehindLine = turnType == TurnType.TT_BREAK || turnType == TurnType.TT_BEHIND_LINE;
                var stepAngle = 1f;
                for (var phi = -90f; phi < 270f; phi += stepAngle)
                {
                    if (isBreakShotOrBehindLine && !(phi < -45f || phi > 225f))
                    {
                        continue;
                    }
                    for (var v = 3; v < 34; v += 6)
                    {
                        Shot newShot = null;
                        shot.shotParams = new ShotParams(0.0, 0.0, v, phi, TableState.MAX_VELOCITY * 0.4);
                        var result = gameState.executeShot(shot, ref newShot);
                        if (result == ShotResult.SR_SHOT_IMPOSSIBLE)
                        {
                            continue;
                        }
                        analyzeShot(shot.shotParams, newShot.getEventList());
                        break;
                    }
                }
                shotParams = getBestShot();

                double maxPhi = 0;
                switch (difficulty)
                {
                    case AIDifficulty.VeryEasy: maxPhi = Utils.Rng().NextDouble() * 1 - 0.5; break;
                    case AIDifficulty.Easy: maxPhi = Utils.Rng().NextDouble() * 0.75 - 0.375; break;
                    case AIDifficulty.Normal: maxPhi = Utils.Rng().NextDouble() * 0.5 - 0.25; break;
                    case AIDifficulty.Hard: maxPhi = Utils.Rng().NextDouble() * 0.25 - 0.125; break;
                }
                shotParams.phi += maxPhi;
            }
            catch(System.Exception e)
            {
#if UNITY_EDITOR
                UnityEngine.Debug.Log(e.Message);
#endif
                var randomizer = Utils.Rng();
                shotParams = new ShotParams(0.0, 0.0, randomizer.Next(20, 30), randomizer.Next(-90, 270), TableState.MAX_VELOCITY * 0.5);
            }
            finally
            {
                calculationCompleted = true;
            }
        }

        protected abstract void determineGoal();
        protected abstract void analyzeShot(ShotParams shotParams, List<Event> eventList);
        protected abstract ShotParams getBestShot();
    }
}
