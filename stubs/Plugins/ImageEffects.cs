// Plain stand-ins for the main camera's image effects: components that only keep their settings.
// Written from the game's calls (QualityManager).
using UnityEngine;

namespace Smaa
{
	public enum QualityPreset { High, Ultra, Custom }

	public class Preset
	{
		public float Threshold;
		public int MaxSearchSteps;
		public int MaxSearchStepsDiag;
		public int CornerRounding;
	}

	public class SMAA : MonoBehaviour
	{
		public QualityPreset Quality;
		public Preset CustomPreset;
	}
}

public class SSAOPro : MonoBehaviour
{
	public enum SampleCount { Medium, High }

	public SampleCount Samples;
}

namespace ScionEngine
{
	public enum ColorGradingMode { Off, On }
	public enum DepthOfFieldQuality { Normal, High }

	public class ScionPostProcess : MonoBehaviour
	{
		public ColorGradingMode colorGradingMode;
		public bool grain;
		public bool vignette;
		public bool chromaticAberration;
		public bool bloom;
		public bool lensFlare;
		public bool lensDirt;
		public bool depthOfField;
		public DepthOfFieldQuality depthOfFieldQuality;
		public float exposureCompensation;
	}
}
