namespace Pool {
	/// <summary>
	/// One thing that happened during a shot, with copies of its balls right after it. Events with a
	/// single ball (rail, pocket, state change, cue strike) carry that ball as both ball 1 and 2.
	/// </summary>
	public class Event {
		public enum Type { NO_EVENT, STATE_CHANGE, BALL_COLLISION, RAIL_COLLISION, POCKETED, CUE_STRIKE, MISCUE, UNKNOWN_EVENT }

		Type type;
		double time;
		Ball ball1;
		Ball ball2;

		internal Event(Type type, double time, Ball ball1, Ball ball2) {
			this.type = type;
			this.time = time;
			this.ball1 = ball1;
			this.ball2 = ball2;
		}

		public Type getType() {
			return type;
		}

		public double getTime() {
			return time;
		}

		public Ball.Type getBall1() {
			return ball1.getID();
		}

		public Ball.Type getBall2() {
			return ball2.getID();
		}

		public Ball getBall1Data() {
			return ball1;
		}

		/// Never null.
		public Ball getBall2Data() {
			return ball2;
		}
	}

	public class PocketedEvent : Event {
		Table.Pocket pocket;
		Vector lastVelocity;
		Vector lastSpin;

		internal PocketedEvent(double time, Ball ball, Table.Pocket pocket, Vector lastVelocity, Vector lastSpin)
			: base(Type.POCKETED, time, ball, ball) {
			this.pocket = pocket;
			this.lastVelocity = lastVelocity;
			this.lastSpin = lastSpin;
		}

		public Table.Pocket getPocket() {
			return pocket;
		}

		/// The ball's velocity just before it dropped.
		public Vector getLastVelocity() {
			return lastVelocity;
		}

		public Vector getLastSpin() {
			return lastSpin;
		}
	}
}
