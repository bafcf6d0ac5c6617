using Pool;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The "LevelDay" and "LevelNight" scenes (the same table, lit by day or by night): PoolManager with
/// its five ball sets, the six pockets with their drop paths, the table and the aiming aid.
/// Physics table coordinates (x, y) show at (x, 0, y).
/// </summary>
static class LevelScene
{
	public static void Build()
	{
		GameObject root = Obj("PoolManager");
		root.AddComponent<AudioListener>();
		PoolManager poolManager = root.AddComponent<PoolManager>();
		Transform t = root.transform;

		float w = (float)Table.TABLE_WIDTH;
		float l = (float)Table.TABLE_LENGTH;
		poolManager.table = Obj("Table", t).transform;
		poolManager.pocketSW = Pocket(t, "PocketSW", 0f, 0f, 225f);
		poolManager.pocketW = Pocket(t, "PocketW", 0f, l / 2f, 270f);
		poolManager.pocketNW = Pocket(t, "PocketNW", 0f, l, 315f);
		poolManager.pocketNE = Pocket(t, "PocketNE", w, l, 45f);
		poolManager.pocketE = Pocket(t, "PocketE", w, l / 2f, 90f);
		poolManager.pocketSE = Pocket(t, "PocketSE", w, 0f, 135f);

		poolManager.balls8Ball = BallSet(t, "Balls8Ball", 16);
		poolManager.balls9Ball = BallSet(t, "Balls9Ball", 10);
		poolManager.ballsFreeShots = BallSet(t, "BallsFreeShots", 16);
		poolManager.ballsSpeedPot = BallSet(t, "BallsSpeedPot", 16);
		poolManager.ballsSnooker = BallSet(t, "BallsSnooker", 22);

		poolManager.sfxCueBallWeak = Clips("CueBallWeak");
		poolManager.sfxCueBallNormal = Clips("CueBallNormal");
		poolManager.sfxCueBallHard = Clips("CueBallHard");
		poolManager.sfxBallBallWeak = Clips("BallBallWeak");
		poolManager.sfxBallBallNormal = Clips("BallBallNormal");
		poolManager.sfxBallBallHard = Clips("BallBallHard");
		poolManager.sfxBallTable = Clips("BallRail");
		poolManager.sfxPocket = Clips("Pocket");

		AimingSystem aimingSystem = Obj("AimingSystem", t).AddComponent<AimingSystem>();
		aimingSystem.objectBallTrackCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		aimingSystem.trackCueBall = Obj("TrackCueBall", aimingSystem.transform).AddComponent<AlignedLineRenderer>();
		aimingSystem.trackCueBallBack = Obj("TrackCueBallBack", aimingSystem.transform).AddComponent<AlignedLineRenderer>();
		aimingSystem.trackObjectBall = Obj("TrackObjectBall", aimingSystem.transform).AddComponent<AlignedLineRenderer>();
		aimingSystem.indicatorCueBall = Obj("IndicatorCueBall", aimingSystem.transform, false).transform;
		aimingSystem.indicatorGhostBall = Obj("IndicatorGhostBall", aimingSystem.transform, false).transform;
	}

	/// A pocket facing out of the table, with the path a potted ball drops along.
	static Transform Pocket(Transform parent, string name, float x, float z, float facing)
	{
		GameObject pocket = Obj(name, parent, new Vector3(x, 0f, z));
		pocket.transform.eulerAngles = new Vector3(0f, facing, 0f);
		pocket.AddComponent<AudioSource>();
		Transform path = Obj("DropPath", pocket.transform).transform;
		Obj("P0", path, new Vector3(0f, 0f, 0f));
		Obj("P1", path, new Vector3(0f, -0.05f, 0.05f));
		Obj("P2", path, new Vector3(0f, -0.15f, 0.1f));
		return pocket.transform;
	}

	/// Balls indexed by Ball.Type; the cue ball is tagged Player. They wait inactive until the game
	/// picks their set.
	static GameObject[] BallSet(Transform parent, string name, int count)
	{
		Transform set = Obj(name, parent).transform;
		return Many(count, i =>
		{
			GameObject ball = Obj(((Ball.Type)i).ToString(), set, false);
			ball.layer = LayerMask.NameToLayer("Ball");
			ball.AddComponent<Pool.Animation.SplineController>();
			ball.AddComponent<BallController>().enabled = false;
			if (i == 0)
			{
				ball.tag = "Player";
				ball.AddComponent<Animator>();
			}
			return ball;
		});
	}
}
