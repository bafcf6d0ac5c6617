using System;

namespace Pool.Rules {
	/// Free shots against the clock.
	public class GameStateSpeedPot : GameStateFreeShots {
		/// Seconds left on the clock.
		public float time = 120;
		/// Seconds credited per potted ball.
		public int timeBonus = 5;
		/// Balls potted since the bonus was last shown; a scratch counts negative.
		public int pocketedBalls;

		public GameStateSpeedPot(double timeLeft1, double timeLeft2) : base(timeLeft1, timeLeft2) {
		}

		public void update(float dt) {
			time = Math.Max(0, time - dt);
		}

		public bool isLost() { return time <= 0; }

		protected override void applyRules(ShotEvents shot) {
			// A scratch costs one ball's bonus.
			pocketedBalls = shot.potted.Count - (shot.cuePotted ? 1 : 0);
			time += pocketedBalls * timeBonus;
			base.applyRules(shot);
		}
	}
}
