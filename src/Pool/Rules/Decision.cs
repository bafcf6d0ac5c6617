/*
 * GameState.beforeNextShot racks again on DEC_RERACK and sets a normal turn on DEC_KEEP_SHOOTING.
 */
namespace Pool.Rules {
	public enum Decision { DEC_NO_DECISION, DEC_KEEP_SHOOTING, DEC_RERACK }
}
