namespace Pool.Rules {
	public class GameStateTrickShots : GameState {
		TrickShotData data;
		int shotCount;
		bool goalMet;
		/// Set when a ball dropped out of order or into the wrong pocket.
		bool failed;

		public GameStateTrickShots(TrickShotData data, double timeLeft1, double timeLeft2) : base(timeLeft1, timeLeft2) {
			this.data = data;
			rack();
		}

		public int getShotLimit() { return data.shotLimit; }
		public int getShotCount() { return shotCount; }

		/// True when the shots are used up, or the level can no longer be won.
		public bool outOfShots() { return failed || shotCount >= data.shotLimit; }

		/// True when the level's goal is met.
		public bool allPocketed() { return goalMet; }

		protected override void rack() {
			Table t = state.getTable();
			foreach (BallData b in data.ballData) {
				state.setBall(b.ball, Ball.State.STATIONARY, new Point(b.pos.x * t.getWidth(), b.pos.y * t.getLength()));
			}
			turnType = TurnType.TT_NORMAL;
		}

		protected override bool isTarget(Ball.Type ball) {
			return !data.sinkInOrder || ball == lowestBall(null);
		}

		protected override void applyRules(ShotEvents shot) {
			shotCount++;
			if (data.sinkInOrder) {
				// Each ball must be the lowest one left when it drops.
				for (int i = 0; i < shot.potted.Count; i++) {
					for (int j = i + 1; j < shot.potted.Count; j++) {
						failed |= shot.potted[j] < shot.potted[i];
					}
					failed |= lowestBall(null) < shot.potted[i];
				}
			}
			bool targetsMet = true;
			if (data.shotTargetData != null) {
				foreach (ShotTargetData target in data.shotTargetData) {
					int i = shot.potted.IndexOf(target.ball);
					if (i >= 0 && shot.pockets[i] != target.pocket) {
						failed = true;
					}
					targetsMet &= !state.getBall(target.ball).isInPlay();
				}
			}
			bool allDown = ballsInPlay() == 0;
			bool sinkAll = data.sinkAllBalls || data.sinkInOrder || data.shotTargetData == null;
			goalMet = !failed && targetsMet && (allDown || !sinkAll);

			if (goalMet || outOfShots()) {
				turnType = TurnType.TT_WIN;
			}
			else {
				turnType = shot.cuePotted ? TurnType.TT_BALL_IN_HAND : TurnType.TT_NORMAL;
			}
		}
	}
}
