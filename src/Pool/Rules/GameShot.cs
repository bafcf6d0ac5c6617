/*
 * GameState.executeShot simulates only shotParams, and beforeNextShot reads only decision; ball
 * and pocket start unknown.
 */
namespace Pool.Rules {
	public class GameShot {
		public ShotParams shotParams = new ShotParams();
		public double cue_x;
		public double cue_y;
		public Ball.Type ball = Ball.Type.UNKNOWN_ID;
		public Table.Pocket pocket = Table.Pocket.UNKNOWN_POCKET;
		public Decision decision = Decision.DEC_NO_DECISION;
	}
}
