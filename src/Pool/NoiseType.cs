/*
 * Two noise settings: none or Gaussian.
 */
namespace Pool {
	public enum NoiseType { NT_NONE, NT_GAUSSIAN }
}
