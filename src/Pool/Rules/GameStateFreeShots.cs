/*
 * Rules without fouls or turn changes: racks balls one to fifteen on the foot spot with the cue
 * ball behind the head string, and is won once no object ball remains.
 */
namespace Pool.Rules {
	public class GameStateFreeShots : GameState {
		public GameStateFreeShots(double timeLeft1, double timeLeft2) : base(timeLeft1, timeLeft2) {
			rack();
		}

		protected override void rack() {
			placeTriangle(footSpot());
			placeCueBehindHeadString();
			turnType = TurnType.TT_BREAK;
		}

		protected override void applyRules(ShotEvents shot) {
			if (ballsInPlay() == 0) {
				turnType = TurnType.TT_WIN;
			}
			else {
				turnType = shot.cuePotted ? TurnType.TT_BALL_IN_HAND : TurnType.TT_NORMAL;
			}
		}
	}
}
