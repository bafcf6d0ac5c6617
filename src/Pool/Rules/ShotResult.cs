/*
 * beforeNextShot returns this: the shot is fine, or it cannot be played.
 */
namespace Pool.Rules {
	public enum ShotResult { SR_OK, SR_SHOT_IMPOSSIBLE }
}
