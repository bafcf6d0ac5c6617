/*
 * Names why a shot cannot be played; GameState.executeShot turns it into SR_SHOT_IMPOSSIBLE.
 */
namespace Pool {
	public class BadShotException : System.Exception {
		public enum BadShotType { OK, MISSED_BALL, INVALID_CUE_PARAMS }

		BadShotType type;

		public BadShotException(BadShotType type) : base(type.ToString()) {
			this.type = type;
		}

		public BadShotType getType() {
			return type;
		}
	}
}
