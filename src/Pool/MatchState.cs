/*
 * Stages of a match: loading, playing, paused, won.
 */
namespace Pool {
	public enum MatchState { Loading, Playing, Paused, Won }
}
