namespace Pool {
	public class Ball {
		public static double BALL_RADIUS = 0.028575;
		/// Mass in grams, as the Inspector shows it.
		public static double BALL_MASS = 163.01;

		/// Reds of snooker are ONE..FIFTEEN; the colours follow in their potting order.
		public enum Type {
			CUE, ONE, TWO, THREE, FOUR, FIVE, SIX, SEVEN, EIGHT, NINE, TEN, ELEVEN, TWELVE, THIRTEEN,
			FOURTEEN, FIFTEEN, YELLOW, GREEN, BROWN, BLUE, PINK, BLACK, UNKNOWN_ID
		}

		public enum State {
			STATIONARY, SPINNING, SLIDING, ROLLING,
			POCKETED_SW, POCKETED_W, POCKETED_NW, POCKETED_NE, POCKETED_E, POCKETED_SE,
			NOTINPLAY
		}

		// The simulator works on these directly.
		internal Type id;
		internal State state;
		internal Point pos;
		internal Vector velocity;
		internal Vector spin;

		public Ball(Type id, State state, Point pos) {
			this.id = id;
			this.state = state;
			this.pos = pos;
		}

		public Ball(Ball rhs) {
			id = rhs.id;
			set(rhs);
		}

		/// Takes over everything but the id.
		internal void set(Ball rhs) {
			state = rhs.state;
			pos = rhs.pos;
			velocity = rhs.velocity;
			spin = rhs.spin;
		}

		public Type getID() {
			return id;
		}

		public State getState() {
			return state;
		}

		public Point getPos() {
			return pos;
		}

		/// Moves the ball; its state, velocity and spin stay as they are.
		public void setPos(Point pos) {
			this.pos = pos;
		}

		public Vector getVelocity() {
			return velocity;
		}

		public Vector getSpin() {
			return spin;
		}

		public bool isInPlay() {
			return state != State.NOTINPLAY && !isPocketed();
		}

		public bool isPocketed() {
			return state >= State.POCKETED_SW && state <= State.POCKETED_SE;
		}

		/// True when this ball is in play and its centre is closer to p than 2R - epsilon.
		public bool overlaps(Point p, double epsilon) {
			if (!isInPlay()) {
				return false;
			}
			double dx = pos.x - p.x;
			double dy = pos.y - p.y;
			double d = 2.0 * BALL_RADIUS - epsilon;
			return dx*dx + dy*dy < d*d;
		}
	}
}
