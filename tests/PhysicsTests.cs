/*
 * Checks the shot simulation on its own. TableState.executeShot runs on tables built by On or Aim,
 * and Shot.replay moves a computed shot onto the live table in 1/60 s frames. Each test reads the
 * returned event list (event types, times and per-ball data) or the final ball states. Aim is also
 * used by RulesTests to line balls up for its rule checks.
 */
using System;
using System.Collections.Generic;
using Pool;
using Pool.Rules;
using Xunit;

public class PhysicsTests
{
	/// <summary>
	/// Table size. On takes absolute positions, while Aim takes its aiming point as fractions of
	/// these two values.
	/// </summary>
	static readonly double W = Table.TABLE_WIDTH, L = Table.TABLE_LENGTH;
	/// <summary>
	/// Replay step of one sixtieth of a second, the same step RulesTests.Play uses.
	/// </summary>
	const double Frame = 1 / 60.0;

	/// <summary>
	/// Builds a table on which only the listed balls are placed, each STATIONARY at an absolute
	/// position.
	/// </summary>
	static TableState On(params (Ball.Type type, double x, double y)[] balls)
	{
		TableState ts = new TableState();
		foreach (var b in balls) ts.setBall(b.type, Ball.State.STATIONARY, new Point(b.x, b.y));
		return ts;
	}

	/// Lines up the balls 0.3, 0.45, .. m from the pocket towards from (fractions of W and L), the cue ball 0.15 m
	/// further back (alone: 0.3 m from the pocket); returns the heading into the pocket.
	internal static double Aim(TableState ts, Table.Pocket pocket, Point from, params Ball.Type[] balls)
	{
		// The pocket's enum index picks its point: indices 0 to 2 lie on x = 0 and 3 to 5 on x =
		// W, with y taken from the table of fractions. So index 0 is (0, 0), index 2 is (0, L) and
		// index 4 is (W, L/2).
		int i = (int)pocket;
		double px = i < 3 ? 0 : W, py = L * new[] { 0, 0.5, 1, 1, 0.5, 0 }[i];
		double dx = from.x * W - px, dy = from.y * L - py, d = Math.Sqrt(dx * dx + dy * dy), at = 0.3;
		// (dx, dy) / d is the unit step from the pocket towards the aiming point. Balls are placed
		// in listed order, so the first named is nearest the pocket and the last is the one the
		// cue strikes.
		foreach (Ball.Type b in balls) {
			ts.setBall(b, Ball.State.STATIONARY, new Point(px + at * dx / d, py + at * dy / d));
			at += 0.15;
		}
		// The extra 0.15 leaves a 0.3 gap before the cue: one ball goes at 0.3, the loop ends with
		// at = 0.45, and the cue lands at 0.6. With no balls the cue sits at 0.3 and is aimed
		// straight into the pocket.
		if (balls.Length > 0) at += 0.15;
		ts.setBall(Ball.Type.CUE, Ball.State.STATIONARY, new Point(px + at * dx / d, py + at * dy / d));
		// Heading from the cue towards the pocket in degrees, used as phi in ShotParams. From the
		// table centre to index 0 it is atan2(-L/2, -W/2), between -90 and -180.
		return Math.Atan2(-dy, -dx) * 180 / Math.PI;
	}

	[Fact]
	public void BreakIsSimulatedOnACopyAndReplayedFrameByFrameToItsRestingEnd()
	{
		// The break is played straight down the table (phi -90) at speed 8.
		GameState game = new GameStateEightBall(false, 0, 0);
		GameShot gameShot = new GameShot { shotParams = new ShotParams(0, 0, 5, -90, 8) };
		// tempState gives a copy on which the same shot is run to rest; its ball positions are the
		// expected end of the replay below.
		TableState end = game.tempState();
		end.executeShot(gameShot.shotParams, true, false);
		Point cueAt = game.tableState().getBall(Ball.Type.CUE).getPos();
		Shot shot = null;
		// executeShot computes the shot but leaves the live table where it was until replay moves
		// it, as the next assertion checks.
		Assert.Equal(ShotResult.SR_OK, game.executeShot(gameShot, ref shot));
		Assert.Equal(cueAt, game.tableState().getBall(Ball.Type.CUE).getPos());

		List<Event> replayed = new List<Event>(shot.replay(game.tableState(), Frame));
		// The first event's ball data carries the cue's starting speed. One frame therefore moves
		// it at most speed × Frame along -y, and less by no more than 1e-3 as it slows.
		double speed = replayed[0].getBall1Data().getVelocity().Mag();
		Assert.InRange(cueAt.y - game.tableState().getBall(Ball.Type.CUE).getPos().y, speed * Frame - 1e-3, speed * Frame);
		for (int frame = 2; !shot.isReplayed(); frame++) {
			foreach (Event e in shot.replay(game.tableState(), Frame)) {
				// Each later replay call yields only the events inside its own frame window, from
				// (frame-1)/60 to frame/60, with 1e-9 slack for rounding.
				Assert.InRange(e.getTime(), (frame - 1) * Frame - 1e-9, frame * Frame + 1e-9);
				replayed.Add(e);
			}
		}
		// Joined together, the per-frame batches equal the whole event list in order. The live
		// table must end where the copy did, with every ball pocketed or at rest.
		Assert.Equal(shot.getEventList(), replayed);
		foreach (Ball b in game.tableState().getBalls()) {
			Assert.Equal(end.getBall(b.getID()).getPos(), b.getPos());
			Assert.True(b.isPocketed() || b.getState() == Ball.State.STATIONARY, b.getID() + " " + b.getState());
		}
		Assert.Contains(game.tableState().getBalls(), b => b.isPocketed());
	}

	[Theory]
	[InlineData(Table.Pocket.SW, 0.5, 0.5)]
	[InlineData(Table.Pocket.W, 0.5, 0.5)]
	[InlineData(Table.Pocket.NW, 0.5, 0.5)]
	[InlineData(Table.Pocket.NE, 0.5, 0.5)]
	[InlineData(Table.Pocket.E, 0.5, 0.5)]
	[InlineData(Table.Pocket.SE, 0.5, 0.5)]
	[InlineData(Table.Pocket.SW, 1, 0.25)] // corners through the short rails
	[InlineData(Table.Pocket.NE, 0, 0.75)]
	public void StraightShotPotsTheBallInThePocketAimedAt(Table.Pocket pocket, double fromX, double fromY)
	{
		TableState ts = new TableState();
		double phi = Aim(ts, pocket, new Point(fromX, fromY), Ball.Type.ONE);
		// With true as the second argument the shot runs until the table settles, unlike the
		// aiming mode tested at the end of the file.
		List<Event> events = ts.executeShot(new ShotParams(0, 0, 5, phi, 2), true, false).getEventList();
		PocketedEvent potted = (PocketedEvent)events.Find(e => e.getType() == Event.Type.POCKETED);
		Assert.Equal(Ball.Type.ONE, potted.getBall1());
		Assert.Equal(pocket, potted.getPocket());
		// Pocketed states follow pocket order, so POCKETED_SW plus the pocket index is the state
		// for that pocket.
		Assert.Equal(Ball.State.POCKETED_SW + (int)pocket, ts.getBall(Ball.Type.ONE).getState());
	}

	[Theory]
	[InlineData(15, 1)]
	public void FollowAndDrawSendTheCueBallOnAndBackAfterAFullHit(double b, int direction)
	{
		// The cue ball sits 0.3 below the one ball on the same x, so phi 90 gives a full, straight
		// hit.
		TableState ts = On((Ball.Type.CUE, W / 2, 0.8), (Ball.Type.ONE, W / 2, 1.1));
		List<Event> events = ts.executeShot(new ShotParams(0, b, 5, 90, 3), true, false).getEventList();
		int hit = events.FindIndex(e => e.getType() == Event.Type.BALL_COLLISION);
		// After the full hit the collision event records the cue ball's velocity as zero, so only
		// the spin set by b moves it on.
		Assert.Equal(0, events[hit].getBall1Data().getVelocity().Mag());
		// The cue's first STATE_CHANGE after the hit is to ROLLING. The sign of its y velocity
		// gives the direction: b 15 drives it on along +y behind the object ball.
		Event rolls = events.Find(e => e.getTime() > events[hit].getTime() && e.getType() == Event.Type.STATE_CHANGE
			&& e.getBall1() == Ball.Type.CUE);
		Assert.Equal(Ball.State.ROLLING, rolls.getBall1Data().getState());
		Assert.Equal(direction, Math.Sign(rolls.getBall1Data().getVelocity().y));
	}

	[Fact]
	public void SideSpinLeftWhenTheCueBallStopsRunsDownToRest()
	{
		// With side offset a = 20 the cue stops after the hit but is still turning. Its last two
		// events are therefore SPINNING and then STATIONARY, and its spin is zero only at rest.
		TableState ts = On((Ball.Type.CUE, W / 2, 0.8), (Ball.Type.ONE, W / 2, 0.9));
		List<Event> cue = ts.executeShot(new ShotParams(20, 0, 5, 90, 2), true, false).getEventList()
			.FindAll(e => e.getBall1() == Ball.Type.CUE);
		Assert.Equal(Ball.State.SPINNING, cue[cue.Count - 2].getBall1Data().getState());
		Assert.Equal(Ball.State.STATIONARY, cue[cue.Count - 1].getBall1Data().getState());
		Assert.Equal(0, ts.getBall(Ball.Type.CUE).getSpin().Mag());
	}

	[Theory]
	[InlineData(30, 1, 0)]
	[InlineData(-60, 0, -1)]
	public void BallLeavesARailAtTheMirroredAngleDampedAcrossAndAlong(double phi, int nx, int ny)
	{
		TableState ts = On((Ball.Type.CUE, W / 2, 0.6));
		Event rail = ts.executeShot(new ShotParams(0, 0, 0, phi, 2), true, false).getEventList()
			.Find(e => e.getType() == Event.Type.RAIL_COLLISION);
		// n points from the table into the rail struck and t runs along that rail. Phi 30 from
		// mid-table reaches the x = W rail, and phi -60 reaches the y = 0 rail.
		Vector n = new Vector(nx, ny, 0), t = new Vector(-ny, nx, 0);
		Vector d = new Vector(Math.Cos(phi * Math.PI / 180), Math.Sin(phi * Math.PI / 180), 0);
		Vector v = rail.getBall1Data().getVelocity();
		// The velocity stored with the rail event is the outgoing one, moving away from the rail.
		Assert.True(Vector.Dot(v, n) < 0);
		// The outgoing along-to-across ratio must be 0.6/0.9 of the incoming one, to nine places.
		// For phi 30 the incoming tan 30 ≈ 0.577 gives ≈ 0.385, and phi -60 gives the same numbers
		// about its own rail.
		Assert.Equal(0.6 / 0.9 * Vector.Dot(d, t) / Vector.Dot(d, n), Vector.Dot(v, t) / -Vector.Dot(v, n), 9);
	}

	[Theory]
	[InlineData(29, 0, 5, -90, 2)]
	[InlineData(0, 0, 71, -90, 2)]
	[InlineData(0, 0, 5, -90, 11)]
	[InlineData(0, 0, 0, 90, 2)] // the cue would lie through the rack
	public void ShotTheCueCannotPlayIsInvalidAndImpossibleForTheRules(double a, double b, double theta, double phi, double v)
	{
		// Each row holds one value the cue cannot play. The table throws BadShotException for it,
		// while the game reports the same shot as SR_SHOT_IMPOSSIBLE instead of throwing.
		GameState game = new GameStateNineBall(0, 0);
		ShotParams sp = new ShotParams(a, b, theta, phi, v);
		BadShotException bad = Assert.Throws<BadShotException>(() => game.tempState().executeShot(sp, true, false));
		Assert.Equal(BadShotException.BadShotType.INVALID_CUE_PARAMS, bad.getType());
		Shot shot = null;
		Assert.Equal(ShotResult.SR_SHOT_IMPOSSIBLE, game.executeShot(new GameShot { shotParams = sp }, ref shot));
	}

	[Fact]
	public void QuarticSolverThatDoesNotConvergeReportsFailure()
	{
		// The five coefficients describe a quartic with a NaN among them. The solver cannot
		// converge on it and must return GSL_FAILURE rather than roots.
		double[] roots = new double[8];
		Assert.Equal(PolyRoots.GSL_FAILURE, PolyRoots.PolyComplexSolve(new double[] { double.NaN, 0, 0, 0, 1 }, 5,
			PolyRoots.PolyComplexWorkspaceAlloc(5), roots));
	}

	/// <summary>
	/// Straight down the table at speed 4 the cue meets the rack, sideways at speed 4 it meets a
	/// rail, and at 0.3 it stops short of both.
	/// </summary>
	[Theory]
	[InlineData(-90, 4, Event.Type.BALL_COLLISION)]
	[InlineData(0, 4, Event.Type.RAIL_COLLISION)]
	[InlineData(0, 0.3, Event.Type.STATE_CHANGE)]
	public void AimingShotEndsAtTheCueBallsFirstContactOrStop(double phi, double v, Event.Type end)
	{
		GameState game = new GameStateNineBall(0, 0);
		// With false as the second argument, the run ends at the cue ball's first contact with a
		// ball or rail, or where it comes to rest.
		List<Event> events = game.tempState().executeShot(new ShotParams(0, 0, 5, phi, v), false, false).getEventList();
		Event last = events[events.Count - 1];
		Assert.Equal(end, last.getType());
		Assert.Equal(Ball.Type.CUE, last.getBall1());
		// Rail and state-change events name the cue ball as both balls; only a ball collision
		// names a second ball, here the one ball.
		Assert.Equal(end == Event.Type.BALL_COLLISION ? Ball.Type.ONE : Ball.Type.CUE, last.getBall2());
		Assert.Equal(end == Event.Type.STATE_CHANGE ? 0 : 1, events.FindAll(e => e.getType() == Event.Type.BALL_COLLISION
			|| e.getType() == Event.Type.RAIL_COLLISION).Count);
		Assert.True(end != Event.Type.STATE_CHANGE || last.getBall1Data().getState() == Ball.State.STATIONARY);
	}
}
