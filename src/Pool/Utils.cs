using System;

namespace Pool {
	public static class Utils {
		public static double ToRadians(double degrees) {
			return degrees * Math.PI / 180.0;
		}

		/// One generator shared by the whole game.
		public static Random Rng() {
			return rng;
		}

		static readonly Random rng = new LockedRandom();

		// The AI draws from a worker thread while the game draws on the main one, so every call
		// the game makes is serialised.
		class LockedRandom : Random {
			readonly object gate = new object();

			public override int Next() { lock (gate) { return base.Next(); } }
			public override int Next(int maxValue) { lock (gate) { return base.Next(maxValue); } }
			public override int Next(int minValue, int maxValue) { lock (gate) { return base.Next(minValue, maxValue); } }
			public override double NextDouble() { lock (gate) { return base.NextDouble(); } }
		}
	}
}
