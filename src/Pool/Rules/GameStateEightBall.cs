using System.Collections.Generic;

namespace Pool.Rules {
	public class GameStateEightBall : GameState {
		// The rack from the apex down, row by row: the 8 in the middle, a solid and a stripe in
		// the back corners.
		static readonly int[] RACK = { 1, 9, 2, 10, 8, 3, 11, 4, 12, 5, 6, 13, 14, 7, 15 };

		bool shuffleRack;
		bool groupsSet;
		bool player1Solids;

		public GameStateEightBall(bool shuffleRack, double timeLeft1, double timeLeft2) : base(timeLeft1, timeLeft2) {
			this.shuffleRack = shuffleRack;
			rack();
		}

		public override bool isOpenTable() { return !groupsSet; }

		public override bool playingSolids() { return player1 == player1Solids; }

		protected override void rack() {
			List<int> solids = new List<int> { 1, 2, 3, 4, 5, 6, 7 };
			List<int> stripes = new List<int> { 9, 10, 11, 12, 13, 14, 15 };
			if (shuffleRack) {
				// Each group is shuffled within its own places, so the corners keep one of each.
				Utils.Rng().Shuffle(solids);
				Utils.Rng().Shuffle(stripes);
			}
			Ball.Type[] balls = new Ball.Type[RACK.Length];
			int s = 0, t = 0;
			for (int i = 0; i < RACK.Length; i++) {
				int n = RACK[i] == 8 ? 8 : RACK[i] < 8 ? solids[s++] : stripes[t++];
				balls[i] = (Ball.Type)n;
			}
			placeRows(balls, new int[] { 1, 2, 3, 4, 5 }, footSpot());
			placeCueBehindHeadString();
			groupsSet = false;
			turnType = TurnType.TT_BREAK;
		}

		protected override bool isTarget(Ball.Type ball) {
			if (!groupsSet) {
				return ball != Ball.Type.EIGHT;
			}
			return groupCleared() ? ball == Ball.Type.EIGHT : isOwn(ball);
		}

		protected override void applyRules(ShotEvents shot) {
			bool eightPotted = shot.potted.Contains(Ball.Type.EIGHT);

			if (turnType == TurnType.TT_BREAK) {
				if (eightPotted) {
					turnType = TurnType.TT_EIGHTBALL_8BALL_POCKETED_ON_BREAK;
				}
				else if (shot.potted.Count == 0 && shot.railBalls.Count < 4) {
					// An illegal break: the opponent breaks again.
					player1 = !player1;
					turnType = TurnType.TT_EIGHTBALL_FOUL_ON_BREAK;
				}
				else if (shot.cuePotted) {
					player1 = !player1;
					turnType = TurnType.TT_BALL_IN_HAND;
				}
				else {
					// The table stays open after the break.
					if (shot.potted.Count == 0) {
						player1 = !player1;
					}
					turnType = TurnType.TT_NORMAL;
				}
				return;
			}

			// Whether the shooter's group was already down before this shot.
			bool cleared = groupsSet && groupCleared(shot.potted);
			bool foul = shot.cuePotted || shot.firstHit == Ball.Type.UNKNOWN_ID;
			if (!foul) {
				if (!groupsSet) {
					foul = shot.firstHit == Ball.Type.EIGHT;
				}
				else {
					foul = cleared ? shot.firstHit != Ball.Type.EIGHT : !isOwn(shot.firstHit);
				}
			}

			if (eightPotted) {
				// Won when the 8 drops legally after the group; otherwise the opponent wins.
				if (foul || !cleared) {
					player1 = !player1;
				}
				turnType = TurnType.TT_WIN;
				return;
			}

			if (foul) {
				player1 = !player1;
				turnType = TurnType.TT_BALL_IN_HAND;
				return;
			}

			bool ownPotted = false;
			if (!groupsSet) {
				if (shot.potted.Count > 0) {
					// The first ball potted gives the shooter its group.
					bool solid = shot.potted[0] < Ball.Type.EIGHT;
					player1Solids = player1 == solid;
					groupsSet = true;
					ownPotted = true;
				}
			}
			else {
				foreach (Ball.Type b in shot.potted) {
					ownPotted |= isOwn(b);
				}
			}
			if (!ownPotted) {
				player1 = !player1;
			}
			turnType = TurnType.TT_NORMAL;
		}

		bool isOwn(Ball.Type ball) {
			bool solids = playingSolids();
			return solids ? ball >= Ball.Type.ONE && ball <= Ball.Type.SEVEN : ball >= Ball.Type.NINE && ball <= Ball.Type.FIFTEEN;
		}

		/// True when none of the shooter's group is on the table or among the balls potted by the
		/// shot just played (the live table already shows the end of the shot).
		bool groupCleared(List<Ball.Type> pottedNow = null) {
			foreach (Ball b in state.getBalls()) {
				Ball.Type id = b.getID();
				if (isOwn(id) && (b.isInPlay() || (pottedNow != null && pottedNow.Contains(id)))) {
					return false;
				}
			}
			return true;
		}
	}
}
