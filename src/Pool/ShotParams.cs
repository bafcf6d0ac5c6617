namespace Pool {
	/// <summary>
	/// Cue tip offset a (sideways) and b (up) in mm, elevation theta and heading phi in degrees,
	/// cue speed v in m/s.
	/// </summary>
	public class ShotParams {
		public double a;
		public double b;
		public double theta;
		public double phi;
		public double v;

		public ShotParams() { }

		public ShotParams(double _a, double _b, double _theta, double _phi, double _v) {
			a = _a;
			b = _b;
			theta = _theta;
			phi = _phi;
			v = _v;
		}

		public bool IsEqual(ShotParams sp) {
			return a == sp.a && b == sp.b && theta == sp.theta && phi == sp.phi && v == sp.v;
		}
	}
}
