using System;
using System.Collections.Generic;

namespace Pool.Rules {
	public class GameStateSnooker : GameState {
		/// Distance of the baulk line from the head cushion (y = L), and the D's radius.
		const double BAULK = 0.7366;
		const double D_RADIUS = 0.29;

		/// The spot of the cue ball (in the D) and of each colour.
		public Dictionary<Ball.Type, Point> spotPositions;
		/// True while reds remain or the colour after the last red is still to play.
		public bool hasRedsInPlay;
		/// True while a red is on.
		public bool isRed;
		public int score1;
		public int score2;

		Point redsApex;
		/// The reds part of the frame: reds remain, or the colour after the last red is on.
		bool redsPhase;

		public GameStateSnooker(double timeLeft1, double timeLeft2) : base(timeLeft1, timeLeft2) {
			Table t = state.getTable();
			double w = t.getWidth();
			double l = t.getLength();
			double baulk = l - BAULK;
			double pinkY = 0.72;
			spotPositions = new Dictionary<Ball.Type, Point> {
				{ Ball.Type.CUE, new Point(w / 2 - D_RADIUS / 2, baulk + 0.1) },
				{ Ball.Type.YELLOW, new Point(w / 2 - D_RADIUS, baulk) },
				{ Ball.Type.GREEN, new Point(w / 2 + D_RADIUS, baulk) },
				{ Ball.Type.BROWN, new Point(w / 2, baulk) },
				{ Ball.Type.BLUE, new Point(w / 2, l / 2) },
				{ Ball.Type.PINK, new Point(w / 2, pinkY) },
				{ Ball.Type.BLACK, new Point(w / 2, 0.324) }
			};
			redsApex = new Point(w / 2, pinkY - 2 * Ball.BALL_RADIUS - 0.003);
			rack();
		}

		protected override void rack() {
			placeTriangle(redsApex);
			foreach (KeyValuePair<Ball.Type, Point> spot in spotPositions) {
				state.setBall(spot.Key, Ball.State.STATIONARY, spot.Value);
			}
			redsPhase = true;
			hasRedsInPlay = true;
			isRed = true;
			turnType = TurnType.TT_BEHIND_LINE;
		}

		public override ShotResult beforeNextShot(GameShot gameShot) {
			// processShot may have left hasRedsInPlay set for PoolManager to put colours back on
			// their spots; from here on it tells the phase of the frame again.
			hasRedsInPlay = redsPhase;
			return base.beforeNextShot(gameShot);
		}

		protected override bool isTarget(Ball.Type ball) {
			if (!redsPhase) {
				return ball == lowestColour(null);
			}
			return isRed == isRedBall(ball);
		}

		protected override void applyRules(ShotEvents shot) {
			Ball.Type colourOn = redsPhase ? Ball.Type.UNKNOWN_ID : lowestColour(shot);
			Ball.Type hit = shot.firstHit;

			bool foul = shot.cuePotted || hit == Ball.Type.UNKNOWN_ID;
			int penalty = Math.Max(4, Math.Max(value(hit), value(colourOn)));
			if (redsPhase && isRed) {
				foul |= !isRedBall(hit);
				foreach (Ball.Type b in shot.potted) {
					foul |= !isRedBall(b);
				}
			}
			else if (redsPhase) {
				// A colour is on: the first colour hit is the one played for, and only it may drop.
				foul |= isRedBall(hit) || shot.potted.Count > 1;
				foreach (Ball.Type b in shot.potted) {
					foul |= b != hit;
				}
			}
			else {
				foul |= hit != colourOn;
				foreach (Ball.Type b in shot.potted) {
					foul |= b != colourOn;
				}
			}

			// Until the turn ends here, hasRedsInPlay tells PoolManager to put the colours that
			// this shot potted back on their spots: always while reds were in play, and after a
			// foul when only colours are left.
			if (foul) {
				foreach (Ball.Type b in shot.potted) {
					penalty = Math.Max(penalty, value(b));
				}
				hasRedsInPlay = redsPhase || shot.potted.Count > 0;
				player1 = !player1;
				addScore(penalty);
				redsPhase = redsLeft();
				isRed = redsPhase;
			}
			else if (shot.potted.Count == 0) {
				player1 = !player1;
				redsPhase = redsLeft();
				isRed = redsPhase;
			}
			else if (redsPhase) {
				// A red earns a colour; after the colour a red is on again while any remains.
				foreach (Ball.Type b in shot.potted) {
					addScore(value(b));
				}
				if (isRed) {
					isRed = false;
				}
				else {
					redsPhase = redsLeft();
					isRed = redsPhase;
				}
			}
			else {
				// A colour potted in its turn stays down for good.
				addScore(value(colourOn));
				state.setBall(colourOn, Ball.State.NOTINPLAY, state.getBall(colourOn).getPos());
			}
			turnType = ballsInPlay() == 0 ? TurnType.TT_WIN : foul ? TurnType.TT_BEHIND_LINE : TurnType.TT_NORMAL;
		}

		void addScore(int points) {
			if (player1) {
				score1 += points;
			}
			else {
				score2 += points;
			}
		}

		static bool isRedBall(Ball.Type ball) {
			return ball >= Ball.Type.ONE && ball <= Ball.Type.FIFTEEN;
		}

		/// Red 1, yellow 2 .. black 7; 0 for no ball.
		static int value(Ball.Type ball) {
			if (isRedBall(ball)) {
				return 1;
			}
			if (ball >= Ball.Type.YELLOW && ball <= Ball.Type.BLACK) {
				return ball - Ball.Type.YELLOW + 2;
			}
			return 0;
		}

		bool redsLeft() {
			for (Ball.Type b = Ball.Type.ONE; b <= Ball.Type.FIFTEEN; b++) {
				if (state.getBall(b).isInPlay()) {
					return true;
				}
			}
			return false;
		}

		/// The lowest colour on the table, counting the balls the shot potted when shot is given.
		Ball.Type lowestColour(ShotEvents shot) {
			for (Ball.Type b = Ball.Type.YELLOW; b <= Ball.Type.BLACK; b++) {
				if (state.getBall(b).isInPlay() || (shot != null && shot.potted.Contains(b))) {
					return b;
				}
			}
			return Ball.Type.UNKNOWN_ID;
		}
	}
}
