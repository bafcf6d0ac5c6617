/*
 * Scores simulated eight-ball shots and picks one. determineGoal runs first and sets which group
 * the AI aims at and whether the eight is the target. analyzeShot is then given each simulated
 * shot's event list and appends a score record to the shared shots list. getBestShot filters and
 * sorts those records, so determineGoal must run before any shot is analysed.
 */
using System.Collections.Generic;
using System.Linq;
using Pool.Rules;

namespace Pool.AI
{
    public class AI8BallPool : AIBase
    {
        /// <summary>
        /// The group the AI aims at; on an open table it is chosen here rather than read from the
        /// game state.
        /// </summary>
        private bool playingSolids;
        /// <summary>
        /// True only when every ball of the AI's group is pocketed and the eight is still on the
        /// table.
        /// </summary>
        private bool eightBallLeft;
        private bool openTable;

        public AI8BallPool(AIDifficulty aiDifficulty) : base(aiDifficulty) { }

        public override bool forGame(GameType gt)
        {
            return gt == GameType.GT_EIGHTBALL;
        }

        protected override void determineGoal()
        {
            shots = new List<Dictionary<string, object>>();

            openTable = gameState.isOpenTable();
            if (openTable)
            {
                var solidCount = 0;
                var stripeCount = 0;
                var ts = gameState.tableState();
                for (var i = 1; i <= 7; i++) { if (!ts.getBall((Ball.Type)i).isPocketed()) { ++solidCount; } }
                for (var i = 9; i <= 15; i++) { if (!ts.getBall((Ball.Type)i).isPocketed()) { ++stripeCount; } }
                // Chooses the group with fewer balls left, with ties going to stripes: 5 solids
                // and 6 stripes left gives solids, while 6 and 6 gives stripes.
                playingSolids = solidCount < stripeCount;
                eightBallLeft = false;
            }
            else
            {
                playingSolids = gameState.playingSolids();
                foreach (var ball in gameState.tableState().getBalls())
                {
                    if (!ball.isPocketed())
                    {
                        if ((playingSolids && ball.getID() >= Ball.Type.ONE && ball.getID() <= Ball.Type.SEVEN)
                            || (!playingSolids && ball.getID() >= Ball.Type.NINE && ball.getID() <= Ball.Type.FIFTEEN))
                        {
                            eightBallLeft = false;
                            // Any ball of the AI's group still on the table means the eight is not
                            // yet the target, so the scan stops early.
                            return;
                        }
                    }
                }
                eightBallLeft = !gameState.tableState().getBall(Ball.Type.EIGHT).isPocketed();
            }
        }

        protected override void analyzeShot(ShotParams shotParams, List<Event> eventList)
        {
            // Despite its name this is a ranking where higher is better: 0 is no contact, 1 is a
            // rail before any ball, 2 is a ball hit first, and 3 is the cue meeting the eight
            // first while the eight is the target.
            var foul = 0;
            foreach (var e in eventList)
            {
                var evt = e.getType();

                if (evt == Event.Type.BALL_COLLISION)
                {
                    if (foul == 0)
                    {
                        if (eightBallLeft)
                        {
                            foul = e.getBall1() == Ball.Type.EIGHT && e.getBall2() == Ball.Type.CUE ||
                                   e.getBall2() == Ball.Type.EIGHT && e.getBall1() == Ball.Type.CUE
                                ? 3
                                : 2;
                            // With the eight as target only the first contact matters, so scanning
                            // stops here.
                            break;
                        }
                        foul = 2;
                    }

                    if (!eightBallLeft)
                    {
                        // The first ball contact counts only when the cue meets a ball of the AI's
                        // group; a rail hit before it keeps the ranking at 1.
                        var foulFree = playingSolids && (e.getBall1() >= Ball.Type.ONE && e.getBall1() <= Ball.Type.SEVEN && e.getBall2() == Ball.Type.CUE ||
                                                         e.getBall2() >= Ball.Type.ONE && e.getBall2() <= Ball.Type.SEVEN && e.getBall1() == Ball.Type.CUE) ||
                                       !playingSolids && (e.getBall1() >= Ball.Type.NINE && e.getBall1() <= Ball.Type.FIFTEEN && e.getBall2() == Ball.Type.CUE ||
                                                          e.getBall2() >= Ball.Type.NINE && e.getBall2() <= Ball.Type.FIFTEEN && e.getBall1() == Ball.Type.CUE);
                        if (foulFree)
                        {
                            break;
                        }
                        // The first contact is not with the AI's group, so the shot is dropped
                        // without a record.
                        return;
                    }
                }
                else if (evt == Event.Type.RAIL_COLLISION)
                {
                    if (foul == 0)
                    {
                        foul = 1;
                        if (eightBallLeft)
                        {
                            // With the eight as target, a rail before any ball fixes the ranking
                            // at 1 and later events are ignored.
                            break;
                        }
                    }
                }
            }
            var pocketed = eventList.Where(e => e.getType() == Event.Type.POCKETED);
            var solids = pocketed.Where(e => e.getBall1() >= Ball.Type.ONE && e.getBall1() <= Ball.Type.SEVEN).Count();
            var stripes = pocketed.Where(e => e.getBall1() >= Ball.Type.NINE && e.getBall1() <= Ball.Type.FIFTEEN).Count();
            var cue = pocketed.Where(e => e.getBall1() == Ball.Type.CUE).Count();
            var eight = pocketed.Where(e => e.getBall1() == Ball.Type.EIGHT).Count();

            var dict = new Dictionary<string, object>();
            dict["shot"] = shotParams;
            dict["prio"] = foul;
            dict["event"] = eventList.Count;
            dict["solids"] = solids;
            dict["stripes"] = stripes;
            dict["cue"] = cue;
            dict["eight"] = eight;
            shots.Add(dict);
        }

        protected override ShotParams getBestShot()
        {
            if (openTable)
            {
                if (playingSolids)
                {
                    // Keeps shots that pocket neither the cue nor the eight. It then prefers a
                    // higher ranking, then more own-group than other-group balls sunk (2 solids
                    // and 1 stripe scores 1), then fewer events. First throws if nothing is left,
                    // and the calculation thread's catch then uses a random shot.
                    return (ShotParams)shots.Where(s => (int)s["cue"] == 0 && (int)s["eight"] == 0).OrderByDescending(s => (int)s["prio"]).ThenByDescending(s => (int)s["solids"] - (int)s["stripes"]).ThenBy(s => (int)s["event"]).First()["shot"];
                }
                return (ShotParams)shots.Where(s => (int)s["cue"] == 0 && (int)s["eight"] == 0).OrderByDescending(s => (int)s["prio"]).ThenByDescending(s => (int)s["stripes"] - (int)s["solids"]).ThenBy(s => (int)s["event"]).First()["shot"];
            }

            if (eightBallLeft)
            {
                // With the eight as target, a shot must pocket the eight exactly once and must not
                // pocket the cue.
                return (ShotParams)shots.Where(s => (int)s["cue"] == 0 && (int)s["eight"] == 1).OrderByDescending(s => (int)s["prio"]).ThenBy(s => (int)s["event"]).First()["shot"];
            }

            if (playingSolids)
            {
                return (ShotParams)shots.Where(s => (int)s["cue"] == 0 && (int)s["eight"] == 0).OrderByDescending(s => (int)s["prio"]).ThenByDescending(s => (int)s["solids"] - (int)s["stripes"]).ThenBy(s => (int)s["event"]).First()["shot"];
            }
            return (ShotParams)shots.Where(s => (int)s["cue"] == 0 && (int)s["eight"] == 0).OrderByDescending(s => (int)s["prio"]).ThenByDescending(s => (int)s["stripes"] - (int)s["solids"]).ThenBy(s => (int)s["event"]).First()["shot"];
        }
    }
}
