/*
 * Scores simulated nine-ball shots. determineGoal picks the target ball, analyzeShot keeps only
 * shots whose first ball contact is the cue on that target and records a score, and getBestShot
 * sorts the records.
 */
using System.Collections.Generic;
using System.Linq;
using Pool.Rules;

namespace Pool.AI
{
    public class AI9BallPool : AIBase
    {
        private Ball.Type targetBall;

        public AI9BallPool(AIDifficulty aiDifficulty) : base(aiDifficulty) { }

        public override bool forGame(GameType gt)
        {
            return gt == GameType.GT_NINEBALL;
        }

        protected override void determineGoal()
        {
            shots = new List<Dictionary<string, object>>();

            var ts = gameState.tableState();
            // The lowest-numbered ball from one to nine still in play becomes the target, so with
            // 1 and 2 gone and 3 in play the target is 3; if none is found, the previous target
            // stays.
            for (var i = 1; i <= 9; i++)
            {
                var b = ts.getBall((Ball.Type)i);
                if (b.isInPlay())
                {
                    targetBall = b.getID();
                    return;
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
                        // ball contact, 2 when the first contact was a ball.
                        foul = 2;
                    }
                    hitTargetBall =
                        e.getBall1() == Ball.Type.CUE && e.getBall2() == targetBall ||
                        e.getBall2() == Ball.Type.CUE && e.getBall1() == targetBall;
                    break;
                }

                if (evt == Event.Type.RAIL_COLLISION && foul == 0)
                {
                    foul = 1;
                }
            }
            if (!hitTargetBall)
            {
                // Shots with no ball contact, or whose first contact is off the target, are not
                // recorded.
                return;
            }

            var pocketed = eventList.Where(e => e.getType() == Event.Type.POCKETED);
            var cue = pocketed.Where(e => e.getBall1() == Ball.Type.CUE).Count();

            var dict = new Dictionary<string, object>();
            dict["shot"] = shotParams;
            dict["prio"] = foul;
            dict["event"] = eventList.Count;
            dict["pocketed"] = pocketed.Count();
            dict["cue"] = cue;
            shots.Add(dict);
        }

        protected override ShotParams getBestShot()
        {
            // Drops shots that sink the cue, then prefers the higher ranking, then more pocketed
            // balls, then fewer events.
            return (ShotParams)shots
                .Where(s => (int)s["cue"] == 0)
                .OrderByDescending(s => (int)s["prio"])
                .ThenByDescending(s => (int)s["pocketed"])
                .ThenBy(s => (int)s["event"])
                .First()["shot"];
        }
    }
}
