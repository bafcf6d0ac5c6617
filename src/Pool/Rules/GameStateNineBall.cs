namespace Pool.Rules {
	public class GameStateNineBall : GameState {
		// The diamond from the apex down: the 1 in front, the 9 in the centre.
		static readonly Ball.Type[] RACK = {
			Ball.Type.ONE, Ball.Type.TWO, Ball.Type.THREE, Ball.Type.FOUR, Ball.Type.NINE,
			Ball.Type.FIVE, Ball.Type.SIX, Ball.Type.SEVEN, Ball.Type.EIGHT
		};

		public GameStateNineBall(double timeLeft1, double timeLeft2) : base(timeLeft1, timeLeft2) {
			rack();
		}

		protected override void rack() {
			placeRows(RACK, new int[] { 1, 2, 3, 2, 1 }, footSpot());
			placeCueBehindHeadString();
			turnType = TurnType.TT_BREAK;
		}

		protected override bool isTarget(Ball.Type ball) {
			return ball == lowestBall(null);
		}

		protected override void applyRules(ShotEvents shot) {
			// The lowest ball on the table when the shot began.
			Ball.Type lowest = lowestBall(shot);
			bool ninePotted = shot.potted.Contains(Ball.Type.NINE);
			bool wrongFirst = shot.firstHit != lowest;

			if (turnType == TurnType.TT_NINEBALL_FIRST_SHOT && wrongFirst && !shot.cuePotted) {
				// A push out: the balls stay where they are, the opponent plays on from there.
				if (ninePotted) {
					respot(Ball.Type.NINE, footSpot());
				}
				player1 = !player1;
				turnType = TurnType.TT_NINEBALL_PUSH_OUT;
				return;
			}

			if (shot.cuePotted || wrongFirst) {
				if (ninePotted) {
					respot(Ball.Type.NINE, footSpot());
				}
				player1 = !player1;
				turnType = TurnType.TT_BALL_IN_HAND;
				return;
			}

			if (ninePotted) {
				turnType = TurnType.TT_WIN;
				return;
			}

			bool wasBreak = turnType == TurnType.TT_BREAK;
			if (shot.potted.Count == 0) {
				player1 = !player1;
			}
			turnType = wasBreak ? TurnType.TT_NINEBALL_FIRST_SHOT : TurnType.TT_NORMAL;
		}
	}
}
