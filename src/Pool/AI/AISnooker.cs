/*
 * Scores simulated snooker shots. determineGoal sets an inclusive range of legal target ball
 * types, analyzeShot records only shots whose first ball contact is the cue on a ball in that
 * range, and getBestShot picks among them.
 */
using System.Collections.Generic;
using System.Linq;
using Pool.Rules;

namespace Pool.AI
{
    public class AISnooker : AIBase
    {
        /// <summary>
        /// Inclusive bounds compared by enum order; determineGoal sets both.
        /// </summary>
        private Ball.Type minTargetBall;
        private Ball.Type maxTargetBall;

        public AISnooker(AIDifficulty aiDifficulty) : base(aiDifficulty) { }

        public override bool forGame(GameType gt)
        {
            return gt == GameType.GT_SNOOKER;
        }

        protected override void determineGoal()
        {
            shots = new List<Dictionary<string, object>>();

            var s = gameState as GameStateSnooker;
            if (s.hasRedsInPlay)
            {
                // With isRed set, any type from ONE to FIFTEEN is a legal target; otherwise any
                // type from YELLOW to BLACK is.
                if(s.isRed)
                {
                    minTargetBall = Ball.Type.ONE;
                    maxTargetBall = Ball.Type.FIFTEEN;
                }
                else
                {
                    minTargetBall = Ball.Type.YELLOW;
                    maxTargetBall = Ball.Type.BLACK;
                }
            }
            else
            {
                var ts = gameState.tableState();
                // With no reds in play, the first in-play ball among types 16 to 21 becomes the
                // only target; if none is in play, the bounds keep their earlier values.
                for (var i = 16; i <= 21; i++)
                {
                    var b = ts.getBall((Ball.Type)i);
                    if (b.isInPlay())
                    {
                        minTargetBall = b.getID();
                        maxTargetBall = b.getID();
                        return;
                    }
                }
            }
        }

        protected override void analyzeShot(ShotParams shotParams, List<Event> eventList)
        {
            var hitTargetBall = false;
            var foul = 0;

            foreach (var e in eventList)
            {
                var evt = e.getType();

                if (evt == Event.Type.BALL_COLLISION)
                {
                    if (foul == 0)
                    {
                        // A ranking where higher is better: 1 when a rail came before the first
                        // ball contact, 2 when a ball was hit first.
                        foul = 2;
                    }
                    hitTargetBall =
                        e.getBall1() == Ball.Type.CUE && e.getBall2() >= minTargetBall && e.getBall2() <= maxTargetBall ||
                        e.getBall2() == Ball.Type.CUE && e.getBall1() >= minTargetBall && e.getBall1() <= maxTargetBall;
                    // Only the first ball contact decides whether the shot is kept.
                    break;
                }

                if (evt == Event.Type.RAIL_COLLISION && foul == 0)
                {
                    foul = 1;
                }
            }

            if(!hitTargetBall)
            {
                return;
            }

            var pocketed = eventList.Where(e => e.getType() == Event.Type.POCKETED);
            var cue = pocketed.Where(e => e.getBall1() == Ball.Type.CUE).Count();

            var dict = new Dictionary<string, object>();
            dict["shot"]    = shotParams;
            dict["prio"]    = foul;
            dict["event"]   = eventList.Count;
            dict["pocketed"] = pocketed.Count();
            dict["cue"]     = cue;
            shots.Add(dict);
        }

        protected override ShotParams getBestShot()
        {
            // Keeps shots that pocket exactly one ball and not the cue, then prefers the higher
            // ranking and fewer events.
            return (ShotParams)shots
                .Where(s => (int)s["cue"] == 0 && (int)s["pocketed"] == 1)
                .OrderByDescending(s => (int)s["prio"])
                .ThenBy(s => (int)s["event"])
                .First()["shot"];
        }
    }
}
