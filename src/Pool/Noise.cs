namespace Pool {
	// Noise is a (dependency injection) strategy that allows us to add noise
	// into the shot parameters.
	//
	// Although it is true that any class can specialize this class, we have a
	// number of predefined (and tested) noise models and the NoiseType enum
	// that allows us to recurrently ask these models.
	public abstract class Noise {
		protected Noise() {
		}
		public abstract NoiseType noiseType();
		public abstract void applyNoise(ShotParams sp);
	}

	// No noise!
	public class NoNoise : Noise {
		public NoNoise() {
		}

		public override NoiseType noiseType() {
			return NoiseType.NT_NONE;
		}
		public override void applyNoise(ShotParams sp) {
		}
	}

	// GaussianNoise models a (shared by both shooting modes) model where
	// we use a zero-mean normal distribution for each shot parameter.
	public class GaussianNoise : Noise {
		double a;
		double b;
		double theta;
		double phi;
		double v;

		public GaussianNoise() : this(1.0) {
		}

		/// <summary>
		/// Standard deviations scale linearly with magnitude. Magnitude 2 gives a=b=1.0, theta=0.2,
		/// phi=0.25 and v=0.15. Magnitude 0 adds nothing, though random numbers are still drawn.
		/// </summary>
		public GaussianNoise(double magnitude) {
			a = 0.5 * magnitude;
			b = 0.5 * magnitude;
			theta = 0.1 * magnitude;
			phi = 0.125 * magnitude;
			v = 0.075 * magnitude;
		}

		public GaussianNoise(double _a, double _b, double _theta, double _phi, double _v) { 
			a = _a;
			b = _b;
			theta = _theta;
			phi = _phi;
			v = _v;
		}

		public override NoiseType noiseType() {
			return NoiseType.NT_GAUSSIAN;
		}
		/// <summary>
		/// Adds noise to sp's fields in place, so callers that need the clean shot must keep their
		/// own copy.
		/// </summary>
		public override void applyNoise(ShotParams sp) {
			// Each NextGaussian call draws two uniform values from the generator.
			sp.a += Utils.Rng().NextGaussian(sigma:a);
			sp.b += Utils.Rng().NextGaussian(sigma:b);
			sp.theta += Utils.Rng().NextGaussian(sigma:theta);
			sp.phi += Utils.Rng().NextGaussian(sigma:phi);
			sp.v += Utils.Rng().NextGaussian(sigma:v);
		}
	}
}
