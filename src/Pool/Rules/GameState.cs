using System;
using System.Collections.Generic;

namespace Pool.Rules {
	public abstract class GameState {
		/// Room left between racked balls, so that no two of them start in contact.
		const double RACK_GAP = 0.0001;

		protected TableState state = new TableState();
		protected TurnType turnType;
		protected bool player1 = true;
		// The players' time allowances; kept, nothing reads them.
		protected double timeLeft1;
		protected double timeLeft2;

		protected GameState(double timeLeft1, double timeLeft2) {
			this.timeLeft1 = timeLeft1;
			this.timeLeft2 = timeLeft2;
		}

		public TableState tableState() { return state; }

		/// A copy of the live table for previews.
		public TableState tempState() { return new TableState(state); }

		/// Simulates on a copy; the live table is left as it is.
		public ShotResult executeShot(GameShot gameShot, ref Shot shot) {
			try {
				shot = new TableState(state).executeShot(gameShot.shotParams, true, false);
				return ShotResult.SR_OK;
			}
			catch (BadShotException) {
				return ShotResult.SR_SHOT_IMPOSSIBLE;
			}
		}

		/// Applies the rules to the live table, which already shows the end of the shot.
		public void processShot(List<Event> events, GameShot gameShot) {
			applyRules(new ShotEvents(events));
		}

		public virtual ShotResult beforeNextShot(GameShot gameShot) {
			if (gameShot.decision == Decision.DEC_RERACK) {
				rack();
			}
			else if (gameShot.decision == Decision.DEC_KEEP_SHOOTING) {
				turnType = TurnType.TT_NORMAL;
			}
			return ShotResult.SR_OK;
		}

		public TurnType getTurnType() { return turnType; }
		public void setTurnType(TurnType turnType) { this.turnType = turnType; }
		public bool isPlayer1() { return player1; }
		/// True in every game but eight-ball once the groups are set (PoolManager announces the
		/// shooter's group when it turns false).
		public virtual bool isOpenTable() { return true; }
		/// The group of the player at turn in eight-ball.
		public virtual bool playingSolids() { return false; }

		public bool positionRequired() {
			return turnType == TurnType.TT_BREAK || turnType == TurnType.TT_BALL_IN_HAND || turnType == TurnType.TT_BEHIND_LINE;
		}

		/// The camera's look angle, 270 - phi, towards the nearest ball the shooter may hit first
		/// (straight down the table when there is none).
		public double calculateNextShotAngle() {
			Point cue = state.getBall(Ball.Type.CUE).getPos();
			double phi = -90;
			double best = double.MaxValue;
			foreach (Ball b in state.getBalls()) {
				if (b.getID() == Ball.Type.CUE || !b.isInPlay() || !isTarget(b.getID())) {
					continue;
				}
				Point d = b.getPos() - cue;
				double dist = d.x * d.x + d.y * d.y;
				if (dist < best) {
					best = dist;
					phi = Math.Atan2(d.y, d.x) * 180.0 / Math.PI;
				}
			}
			return 270 - phi;
		}

		/// Sets up the balls for a new game and the turn type of its first shot.
		protected abstract void rack();
		protected abstract void applyRules(ShotEvents shot);

		/// Whether the shooter may hit this ball first now.
		protected virtual bool isTarget(Ball.Type ball) { return true; }

		protected Point footSpot() {
			Table t = state.getTable();
			return new Point(t.getWidth() / 2, t.getLength() / 4);
		}

		/// Places the cue ball a little behind the head string, in the middle of the width.
		protected void placeCueBehindHeadString() {
			Table t = state.getTable();
			state.setBall(Ball.Type.CUE, Ball.State.STATIONARY, new Point(t.getWidth() / 2, t.getHeadString() + 0.1));
		}

		/// Racks balls row by row from the apex down the table (towards y = 0), each row centred
		/// on the apex's x, e.g. rows {1, 2, 3, 4, 5} give a triangle.
		protected void placeRows(Ball.Type[] balls, int[] rowSizes, Point apex) {
			double dx = 2 * Ball.BALL_RADIUS + RACK_GAP;
			double dy = dx * Math.Sqrt(3) / 2;
			int i = 0;
			for (int row = 0; row < rowSizes.Length; row++) {
				for (int j = 0; j < rowSizes[row]; j++) {
					Point p = new Point(apex.x + (j - (rowSizes[row] - 1) / 2.0) * dx, apex.y - row * dy);
					state.setBall(balls[i++], Ball.State.STATIONARY, p);
				}
			}
		}

		/// Racks balls 1 to 15 in order in a triangle with its apex on the given point.
		protected void placeTriangle(Point apex) {
			Ball.Type[] balls = new Ball.Type[15];
			for (int i = 0; i < 15; i++) {
				balls[i] = Ball.Type.ONE + i;
			}
			placeRows(balls, new int[] { 1, 2, 3, 4, 5 }, apex);
		}

		/// Puts a ball back on its spot, next to it when the spot is taken.
		protected void respot(Ball.Type ball, Point spot) {
			try {
				state.spotBall(ball, spot, 0.00005);
			}
			catch (Exception) {
				state.setBall(ball, Ball.State.STATIONARY, spot);
				state.fixOverlap();
			}
		}

		/// The lowest object ball on the table, counting the balls the shot potted when shot is
		/// given (then the result is the lowest ball when the shot began).
		protected Ball.Type lowestBall(ShotEvents shot) {
			Ball.Type lowest = Ball.Type.UNKNOWN_ID;
			foreach (Ball b in state.getBalls()) {
				Ball.Type id = b.getID();
				if (id != Ball.Type.CUE && id < lowest && (b.isInPlay() || (shot != null && shot.potted.Contains(id)))) {
					lowest = id;
				}
			}
			return lowest;
		}

		/// The object balls (not the cue ball) still on the table.
		protected int ballsInPlay() {
			int n = 0;
			foreach (Ball b in state.getBalls()) {
				if (b.getID() != Ball.Type.CUE && b.isInPlay()) {
					n++;
				}
			}
			return n;
		}

		/// What the rules need to know about a shot's events.
		protected class ShotEvents {
			/// The first ball the cue ball touched, UNKNOWN_ID if none.
			public Ball.Type firstHit = Ball.Type.UNKNOWN_ID;
			public bool cuePotted;
			/// The object balls pocketed, in order, and their pockets.
			public List<Ball.Type> potted = new List<Ball.Type>();
			public List<Table.Pocket> pockets = new List<Table.Pocket>();
			/// The object balls that touched a rail.
			public HashSet<Ball.Type> railBalls = new HashSet<Ball.Type>();

			public ShotEvents(List<Event> events) {
				foreach (Event e in events) {
					switch (e.getType()) {
						case Event.Type.BALL_COLLISION:
							if (firstHit == Ball.Type.UNKNOWN_ID) {
								if (e.getBall1() == Ball.Type.CUE) {
									firstHit = e.getBall2();
								}
								else if (e.getBall2() == Ball.Type.CUE) {
									firstHit = e.getBall1();
								}
							}
							break;
						case Event.Type.RAIL_COLLISION:
							if (e.getBall1() != Ball.Type.CUE) {
								railBalls.Add(e.getBall1());
							}
							break;
						case Event.Type.POCKETED:
							if (e.getBall1() == Ball.Type.CUE) {
								cuePotted = true;
							}
							else {
								potted.Add(e.getBall1());
								pockets.Add(((PocketedEvent)e).getPocket());
							}
							break;
					}
				}
			}
		}
	}
}
