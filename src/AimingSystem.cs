/*
 * Previews a shot by running it on a copy of the table state and drawing the result as lines and
 * markers. CalculateTrack takes the stored ShotParams and a flag that marks a moved cue ball, and
 * returns early when neither has changed. It then fills the main cue-ball line and places one
 * marker from Shot.calculateAiming. When the simulation ends on a rail or ball collision, it also
 * draws a short reflected cue-ball line and an object-ball line, each cut off by a raycast against
 * the Table layer. Initialize or Show must run first, because Show creates the stored params.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pool;
using Pool.Animation;
using UnityEngine;
using Event = Pool.Event;

public class AimingSystem : MonoBehaviour
{
	public AnimationCurve objectBallTrackCurve;
	public float cueBallReflectedTrackLength = 1f;
	public float objectBallTrackLength = 1f;
	public float trackResolution = 0.05f;
	public Color cueBallTrackColor = Color.white;
	public Color objectBallTrackColor = Color.yellow;
	public AlignedLineRenderer trackCueBall;
	public AlignedLineRenderer trackCueBallBack;
	public AlignedLineRenderer trackObjectBall;
	public Transform indicatorCueBall;
	public Transform indicatorGhostBall;
	private ShotParams sp;
	private int layerMaskTable;
	private bool hidden;
	private bool cueBallPosChanged;

	void Start()
	{
		layerMaskTable = LayerMask.GetMask("Table");
	}

	public void Initialize()
	{
		Camera cam = Camera.main;
		trackCueBall.SetCam(cam);
		trackCueBallBack.SetCam(cam);
		trackObjectBall.SetCam(cam);

		Show();
	}

	public void Show()
	{
		sp = new ShotParams();
		hidden = false;
	}

	public void Hide()
	{
		trackCueBall.enabled = false;
		trackCueBallBack.enabled = false;
		trackObjectBall.enabled = false;
		indicatorCueBall.gameObject.SetActive(false);
		indicatorGhostBall.gameObject.SetActive(false);

		hidden = true;
	}

	public void CueBallPosChanged()
	{
		cueBallPosChanged = true;
	}

	/// <summary>
	/// Any earlier call to CueBallPosChanged forces one recalculation even when IsEqual reports the
	/// params as unchanged. The flag is cleared before the work starts, so a thrown exception still
	/// clears it.
	/// </summary>
	public void CalculateTrack(TableState ts, ShotParams shotParams)
	{
		if ((!cueBallPosChanged && sp.IsEqual(shotParams)) || hidden) return;
		if (cueBallPosChanged)
		{
			cueBallPosChanged = false;
		}

		try
		{
			// Store current shot parameters
			sp = shotParams;
			// Prepare table state
			TableState tsClone = new TableState(ts);
			// Execute shot with prepared table state and shot parameters
			Shot shot = tsClone.executeShot(shotParams, false, false);

			List<Point> points;
			Point ghostBallPos;
			// Collect trajectory of the cue ball and the ghost ball position
			shot.calculateAiming(ts, 1f / 60f, out points, out ghostBallPos);
			// The type of the last simulated event decides whether the reflected and object-ball
			// lines are built further down.
			Event lastEvent = shot.getEventList().Last();
			// Table points are 2D (x, y) and map to Unity as (x, -BALL_RADIUS, y), so the table's
			// y becomes world z.
			var ghostBallPosVector = new Vector3(
				(float)ghostBallPos.x,
				-(float)Ball.BALL_RADIUS,
				(float)ghostBallPos.y);
			// Show the ghost ball position
			indicatorCueBall.position = ghostBallPosVector;
			indicatorCueBall.gameObject.SetActive(true);

			RaycastHit hit;
			var firstEvent = shot.getEventList().First();
			var fobVelocity = firstEvent.getBall1Data().getVelocity();

			// isPocketed is true whenever the last event is anything other than POCKETED. It sets
			// the end alpha of the main line to 1, and otherwise the line fades to 0.
			bool isPocketed = lastEvent.getType() != Event.Type.POCKETED;

			// Colorize trajectory of the cue ball and show its trajectory
			Color cueBallTrackStart = cueBallTrackColor;
			Color cueBallTrackEnd = new Color(cueBallTrackStart.r, cueBallTrackStart.g, cueBallTrackStart.b, isPocketed ? 1 : 0);
			trackCueBall.SetColors(cueBallTrackStart, cueBallTrackEnd);
			// Slot 0 holds ghostBallPos, and slots 1..Count hold the sampled points, so the vertex
			// count is one more than the number of points.
			trackCueBall.SetVertexCount(points.Count + 1);
			trackCueBall.SetPosition(0, new Vector3(
				(float)ghostBallPos.x,
				-(float)Ball.BALL_RADIUS,
				(float)ghostBallPos.y
			));

			for (int i = 0; i < points.Count; i++)
			{
				Point pos = points[i];
				trackCueBall.SetPosition(i + 1, new Vector3(
					(float)pos.x,
					-(float)Ball.BALL_RADIUS,
					(float)pos.y
				));
			}

			// With three or more points, the first point moves forward by 0.85 ball radius along
			// the first segment. The last two points both move back by the same amount along the
			// final direction, so that segment keeps its heading. The direction e is read before
			// those two writes.
			if (trackCueBall.Points.Length > 2)
			{
				var e = (trackCueBall.Points[1] - trackCueBall.Points[0]).normalized;
				trackCueBall.SetPosition(0, trackCueBall.Points[0] + e * (float)Ball.BALL_RADIUS * 0.85f);

				e = (trackCueBall.Points[trackCueBall.Points.Length - 1] - trackCueBall.Points[trackCueBall.Points.Length - 2]).normalized;
				trackCueBall.SetPosition(trackCueBall.Points.Length - 2, trackCueBall.Points[trackCueBall.Points.Length - 2] - e * (float)Ball.BALL_RADIUS * 0.85f);
				trackCueBall.SetPosition(trackCueBall.Points.Length - 1, trackCueBall.Points[trackCueBall.Points.Length - 1] - e * (float)Ball.BALL_RADIUS * 0.85f);
			}

			trackCueBall.enabled = true;

			List<Point> pointsCueBall = new List<Point>(32); // fixed capacity of 32
			List<Point> pointsFOB = new List<Point>(32);
			Point contactBallPos;
			float objectBallTrackWidth = (float)Ball.BALL_RADIUS;
			float objectBallTrackAlpha = 1f;
			// Only a final rail or ball collision produces the secondary lines. Ball1 of that
			// event is taken as the cue ball and Ball2 as the object ball.
			bool hasTrack = lastEvent.getType() == Event.Type.RAIL_COLLISION || lastEvent.getType() == Event.Type.BALL_COLLISION;
			if (hasTrack && isPocketed)
			{
				Ball cueBall = lastEvent.getBall1Data();
				Ball fob = lastEvent.getBall2Data();
				Point cueBallPos = cueBall.getPos();
				Vector cvl = cueBall.getVelocity().Norm();
				Point fobPos = fob.getPos();
				Vector fvl = fob.getVelocity().Norm();
				contactBallPos = cueBall.getPos();

				float cueBallTrackLength = cueBallReflectedTrackLength;
				Vector3 cueBallTrackPosition = new Vector3((float)cueBallPos.x, 0, (float)cueBallPos.y);
				// Velocities map as (x, z, y) to match the position mapping above. The ray starts
				// at height 0, while the line is drawn at -BALL_RADIUS.
				Vector3 cueBallTrackDirection = new Vector3((float)cvl.x, (float)cvl.z, (float)cvl.y);
				if (Physics.Raycast(cueBallTrackPosition, cueBallTrackDirection, out hit, cueBallReflectedTrackLength, layerMaskTable))
				{
					cueBallTrackLength = Vector3.Distance(cueBallTrackPosition, hit.point);
				}

				// This local shadows the field, so the shortening applied below never alters the
				// configured length.
				float objectBallTrackLength = this.objectBallTrackLength;
				Vector3 objectBallTrackPosition = new Vector3((float)fobPos.x, 0, (float)fobPos.y);
				Vector3 objectBallTrackDirection = new Vector3((float)fvl.x, (float)fvl.z, (float)fvl.y);
				if (Physics.Raycast(objectBallTrackPosition, objectBallTrackDirection, out hit, this.objectBallTrackLength, layerMaskTable))
				{
					objectBallTrackLength = Vector3.Distance(objectBallTrackPosition, hit.point);
				}

				// The line is sampled every trackResolution along the unit direction. For example,
				// a length of 1 and a resolution of 0.05 give about 20 points, and a length of 0
				// gives none.
				float n = 0;
				while (n < cueBallTrackLength)
				{
					pointsCueBall.Add(cueBallPos + (cvl * n).ToPoint());
					n += trackResolution;
				}

				if (lastEvent.getType() == Event.Type.BALL_COLLISION)
				{
					Vector3 _fobVelocityVector = new Vector3((float)fobVelocity.x, (float)fobVelocity.z, (float)fobVelocity.y);
					Vector3 _fvlV = new Vector3((float)fvl.x, (float)fvl.z, (float)fvl.y);
					// This is the angle in degrees between the velocity of the first event's Ball1
					// and the object ball's direction after impact.
					float fobVelocityAngle = Vector3.Angle(_fobVelocityVector, _fvlV);

					// The angle is scaled so that 90 degrees maps to 1 on the curve. A factor of 0
					// leaves width at one radius, length unchanged and alpha at 1. A factor of 1
					// gives 20 radii of width, zero length and alpha 0.5, and the empty point list
					// then disables the object-ball line.
					float factor = objectBallTrackCurve.Evaluate(fobVelocityAngle / 90f);
					objectBallTrackWidth *= 1f + 19f * factor;
					objectBallTrackLength *= 1f - factor;
					objectBallTrackAlpha *= 1f - 0.5f * factor;

					float n1 = 0;
					while (n1 < objectBallTrackLength)
					{
						pointsFOB.Add(fobPos + (fvl * n1).ToPoint());
						n1 += trackResolution;
					}
				}
			}
			else
			{
				// This placeholder is never drawn, because the marker below reads contactBallPos
				// only when the same condition holds.
				contactBallPos = new Point();
			}

			if (hasTrack && isPocketed)
			{
				// The second marker sits where the cue ball was at the final collision.
				indicatorGhostBall.position = new Vector3((float)contactBallPos.x, -(float)Ball.BALL_RADIUS, (float)contactBallPos.y);
				indicatorGhostBall.gameObject.SetActive(true);

				if (pointsCueBall.Count > 0)
				{
					cueBallTrackStart = cueBallTrackColor;
					cueBallTrackEnd = new Color(cueBallTrackStart.r, cueBallTrackStart.g, cueBallTrackStart.b, 0);
					trackCueBallBack.SetColors(cueBallTrackStart, cueBallTrackEnd);
					trackCueBallBack.SetVertexCount(pointsCueBall.Count);
					for (int i = 0; i < pointsCueBall.Count; i++)
					{
						Point pos = pointsCueBall[i];
						trackCueBallBack.SetPosition(i, new Vector3(
							(float)pos.x,
							-(float)Ball.BALL_RADIUS,
							(float)pos.y
						));
					}

					// Only the start of the reflected line is pulled in, and its far end fades to
					// alpha 0 instead.
					if (trackCueBallBack.Points.Length > 2)
					{
						var e = (trackCueBallBack.Points[1] - trackCueBallBack.Points[0]).normalized;
						trackCueBallBack.SetPosition(0, trackCueBallBack.Points[0] + e * (float)Ball.BALL_RADIUS * 0.85f);
					}

					trackCueBallBack.enabled = true;
				}
				else
				{
					trackCueBallBack.enabled = false;
				}

				if (pointsFOB.Count > 0)
				{
					Color fobTrackStart = new Color(objectBallTrackColor.r, objectBallTrackColor.g, objectBallTrackColor.b, objectBallTrackAlpha);
					Color fobTrackEnd = new Color(fobTrackStart.r, fobTrackStart.g, fobTrackStart.b, 0);
					trackObjectBall.SetColors(fobTrackStart, fobTrackEnd);
					// Width grows from one ball radius at the object ball to the curve-scaled
					// width at the far end.
					trackObjectBall.SetWidth((float)Ball.BALL_RADIUS, objectBallTrackWidth);
					trackObjectBall.SetVertexCount(pointsFOB.Count);
					for (int i = 0; i < pointsFOB.Count; i++)
					{
						Point pos = pointsFOB[i];
						trackObjectBall.SetPosition(i, new Vector3(
							(float)pos.x,
							-(float)Ball.BALL_RADIUS,
							(float)pos.y
						));
					}

					trackObjectBall.enabled = true;
				}
				else
				{
					trackObjectBall.enabled = false;
				}
			}
			else
			{
				// Without a final collision, both secondary lines and the second marker are
				// hidden, so no output from an earlier shot lingers.
				indicatorGhostBall.gameObject.SetActive(false);
				trackCueBallBack.enabled = false;
				trackObjectBall.enabled = false;
			}
		}
		catch (BadShotException ex)
		{
			throw ex;
		}
	}
}
