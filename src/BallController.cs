/*
 * Animates a ball into a pocket. Activate maps the pocket state to one of the PoolManager's pocket
 * transforms and runs the SplineController along that pocket's first child. The component's
 * enabled flag marks the animation and drives the spin in Update. OnAnimationCompleted plays the
 * pocket sound again. It then resets a "Player"-tagged ball and deactivates any other ball.
 * Initialize must run before the first Update, which reads poolManager.
 */
using Pool;
using Pool.Animation;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(AudioSource))]
public class BallController : MonoBehaviour
{
	private PoolManager poolManager;
	private AudioSource audioSource;
	private SplineController splineController;
	private Vector3 rot;

	// Store the pocket during pocket animation
	private Transform pocket;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		splineController = GetComponent<SplineController>();
	}

	void Update()
	{
		// If match is not being played, halt it
		if (poolManager.GetMatchState() != MatchState.Playing)
		{
			return;
		}
		transform.Rotate(rot);
	}

	public void Initialize(PoolManager poolManager)
	{
		this.poolManager = poolManager;
	}

	public bool IsAnimating()
	{
		return enabled;
	}

	// Start Update() spin/rotation animation and SplineController pocket animation
	public void Activate(Vector3 velocity, Vector3 angularVelocity, Ball.State state, bool isCueBall)
	{
		if (state == Ball.State.POCKETED_SW)
		{
			pocket = poolManager.pocketSW;
		}
		else if (state == Ball.State.POCKETED_W)
		{
			pocket = poolManager.pocketW;
		}
		else if (state == Ball.State.POCKETED_NW)
		{
			pocket = poolManager.pocketNW;
		}
		else if (state == Ball.State.POCKETED_NE)
		{
			pocket = poolManager.pocketNE;
		}
		else if (state == Ball.State.POCKETED_E)
		{
			pocket = poolManager.pocketE;
		}
		else if (state == Ball.State.POCKETED_SE)
		{
			pocket = poolManager.pocketSE;
		}
		else
		{
			// Any other state falls back to the SW pocket.
			pocket = poolManager.pocketSW;
		}

		// Faster balls take shorter animations. A ratio of 0.5 gives 0.5 s, and Mathf.Lerp clamps
		// ratios above 1 to 0.25 s.
		float velocityRatio = velocity.magnitude / (float)poolManager.maxVelocity;

		splineController.SplineRoot = pocket.GetChild(0).gameObject;
		splineController.Duration = Mathf.Lerp(0.75f, 0.25f, velocityRatio);
		splineController.StartInterpolation(OnAnimationCompleted);
		// The cue ball follows the spline but does not spin; enabled marks the animation for every ball.
		rot = isCueBall ? Vector3.zero : angularVelocity;
		enabled = true;

		AudioSource clip = pocket.GetComponent<AudioSource>();
		if (clip != null)
		{
			poolManager.PlayPocketSFX(clip, true, velocityRatio);
		}
	}

	// Stop spline animation and rotation Update()
	public void Deactivate()
	{
		splineController.StopInterpolation();

		if (enabled)
		{
			enabled = false;
		}
	}

	public void PlaySfx(AudioClip clip, float volumeScale = 1)
	{
		float sfxVol = SoundManager.GetVolumeSFX();
		// A volume of zero or less skips playback entirely.
		if (sfxVol <= 0.0F) return;
		audioSource.PlayOneShot(clip, volumeScale * sfxVol);
	}

	// Stop pocket animation/rotation Update()
	private void OnAnimationCompleted()
	{
		AudioSource clip = pocket.GetComponent<AudioSource>();
		if (clip != null)
		{
			poolManager.PlayPocketSFX(clip, false, 1f);
		}

		// The "Player"-tagged ball stays active with its rotation cleared, while every other ball
		// is switched off.
		if (CompareTag("Player"))
		{
			Deactivate();
			// Reset rotation
			transform.rotation = Quaternion.identity;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
