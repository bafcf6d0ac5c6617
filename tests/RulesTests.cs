/*
 * Plays whole turns through the rule classes for eight-ball, nine-ball, snooker, trick shots, free
 * shots and speed pot, then checks the turn type, the player on, scores and ball states. Setup
 * strips the table to a few object balls on fixed spots, and Aim or Pot lines balls up through
 * PhysicsTests.Aim. Play runs the shot, replays it, passes the events to processShot, answers any
 * decision and calls beforeNextShot, in that order. Level reads trick-shot data through
 * LevelParser, and the last test drives the nine-ball computer player.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pool;
using Pool.AI;
using Pool.Rules;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// Absolute spots for the balls Setup keeps, one per place in its keep list, so at most four
	/// balls can be kept. Aim later moves whichever balls a shot uses.
	/// </summary>
	static readonly Point[] Spares = { new Point(0.1, 0.8), new Point(1.0, 1.5), new Point(0.1, 1.5), new Point(1.0, 0.8) };

	/// Plays a shot as PoolManager does; returns the turn type that its StopShot acts on.
	static TurnType Play(GameState game, double phi, double v, double b = 0)
	{
		// Every shot here uses no side offset and a cue elevation of 5; b is the follow or draw
		// offset.
		GameShot gameShot = new GameShot { shotParams = new ShotParams(0, b, 5, phi, v) };
		Shot shot = null;
		Assert.Equal(ShotResult.SR_OK, game.executeShot(gameShot, ref shot));
		while (!shot.isReplayed()) shot.replay(game.tableState(), 1 / 60.0);
		game.processShot(shot.getEventList(), gameShot);
		TurnType turn = game.getTurnType();
		// The decision answers the choice the turn offers: rerack after an eight-ball foul break
		// or the eight on the break, keep shooting after a nine-ball push-out, otherwise none.
		// Because beforeNextShot then sets up the next turn, getTurnType afterwards can differ
		// from the value Play returns.
		gameShot.decision = turn == TurnType.TT_EIGHTBALL_FOUL_ON_BREAK || turn == TurnType.TT_EIGHTBALL_8BALL_POCKETED_ON_BREAK
			? Decision.DEC_RERACK : turn == TurnType.TT_NINEBALL_PUSH_OUT ? Decision.DEC_KEEP_SHOOTING : Decision.DEC_NO_DECISION;
		game.beforeNextShot(gameShot);
		return turn;
	}

	/// Lines the balls (the first one nearest) up by hand towards the pocket and plays the straight shot.
	static double Aim(GameState game, Table.Pocket pocket, params Ball.Type[] balls)
	{
		// The line runs from the pocket through the table centre. Given no balls, the cue alone is
		// aimed into the pocket, which is how the tests force a scratch.
		return PhysicsTests.Aim(game.tableState(), pocket, new Point(0.5, 0.5), balls);
	}

	static TurnType Pot(GameState game, Table.Pocket pocket, params Ball.Type[] balls)
	{
		return Play(game, Aim(game, pocket, balls), 2);
	}

	/// Leaves only the given object balls on the table, on spare spots, and sets the turn.
	static void Setup(GameState game, TurnType turn, params Ball.Type[] keep)
	{
		TableState ts = game.tableState();
		// The loop walks a copy of the ball list. Object balls not in keep are set NOTINPLAY where
		// they lie, each kept ball goes STATIONARY onto the Spares spot of its index, and the cue
		// is left as it was.
		foreach (Ball b in ts.getBalls().ToArray()) {
			int i = Array.IndexOf(keep, b.getID());
			if (b.getID() != Ball.Type.CUE) ts.setBall(b.getID(), i < 0 ? Ball.State.NOTINPLAY : Ball.State.STATIONARY, i < 0 ? b.getPos() : Spares[i]);
		}
		game.setTurnType(turn);
	}

	/// A level file read as GameManager reads it.
	static TrickShotData Level(string name)
	{
		return LevelParser.Parse(((TextAsset)Resources.Load(name)).text);
	}

	[Fact]
	public void EightBallBreakPotsAndTheBreakerShootsOnAtAnOpenTable()
	{
		GameStateEightBall game = new GameStateEightBall(false, 0, 0);
		Assert.Equal(TurnType.TT_BREAK, game.getTurnType());
		// The speed-8 break pots a ball, so the breaker stays on and no group is assigned yet.
		Assert.Equal(TurnType.TT_NORMAL, Play(game, -90, 8));
		Assert.True(game.isPlayer1());
		Assert.True(game.isOpenTable());
	}

	[Theory]
	[InlineData(Ball.Type.TWO, true)]
	public void EightBallFirstPotGivesTheShooterItsGroupAndTheOpponentTheOther(Ball.Type ball, bool solids)
	{
		GameStateEightBall game = new GameStateEightBall(false, 0, 0);
		// Potting TWO first gives player 1 the group that playingSolids reports as true.
		Setup(game, TurnType.TT_NORMAL, Ball.Type.TWO, Ball.Type.TEN, Ball.Type.EIGHT);
		Assert.Equal(TurnType.TT_NORMAL, Pot(game, Table.Pocket.SW, ball));
		Assert.False(game.isOpenTable());
		Assert.True(game.isPlayer1());
		Assert.Equal(solids, game.playingSolids());
		// The foul passes the turn, and playingSolids now answers for player 2, so its value
		// flips.
		Assert.Equal(TurnType.TT_BALL_IN_HAND, Pot(game, Table.Pocket.NW)); // a scratch
		Assert.False(game.isPlayer1());
		Assert.Equal(!solids, game.playingSolids());
	}

	[Theory]
	[InlineData(Ball.Type.THREE, 0, TurnType.TT_NORMAL, true)]
	[InlineData(Ball.Type.TEN, 0, TurnType.TT_BALL_IN_HAND, false)]
	[InlineData(Ball.Type.THREE, 20, TurnType.TT_BALL_IN_HAND, false)] // the cue ball follows it in
	public void EightBallScratchOrOtherGroupFirstGivesTheOpponentBallInHand(Ball.Type ball, double follow, TurnType turn, bool player1)
	{
		GameStateEightBall game = new GameStateEightBall(false, 0, 0);
		// After TWO, THREE is a pot from the shooter's own group and TEN a pot from the other
		// group. THREE with follow 20 sends the cue ball in behind it.
		Setup(game, TurnType.TT_NORMAL, Ball.Type.TWO, Ball.Type.THREE, Ball.Type.TEN, Ball.Type.EIGHT);
		Pot(game, Table.Pocket.SW, Ball.Type.TWO);
		Assert.Equal(turn, Play(game, Aim(game, Table.Pocket.NW, ball), 2, follow));
		Assert.Equal(player1, game.isPlayer1());
	}

	[Theory]
	[InlineData(true, 0, Ball.Type.EIGHT)]
	[InlineData(false, 20, Ball.Type.EIGHT)] // the cue ball follows it in
	[InlineData(false, 0, Ball.Type.EIGHT, Ball.Type.TEN)] // the 10 knocks the 8 in while it is still on
	public void EightBallPottedLegallyAfterTheGroupWinsElseLoses(bool player1Wins, double follow, params Ball.Type[] balls)
	{
		GameStateEightBall game = new GameStateEightBall(false, 0, 0);
		// NINE takes the first spare spot and the listed balls the next ones. Potting NINE assigns
		// player 1 its group, so the eight is legal only while TEN is absent.
		Setup(game, TurnType.TT_NORMAL, [Ball.Type.NINE, .. balls]);
		Assert.Equal(TurnType.TT_NORMAL, Pot(game, Table.Pocket.SW, Ball.Type.NINE));
		// Every row ends on TT_WIN, and isPlayer1 then names the winner: a legal eight keeps
		// player 1, while a scratch or an early eight passes the win to player 2.
		Assert.Equal(TurnType.TT_WIN, Play(game, Aim(game, Table.Pocket.NE, balls), 2, follow));
		Assert.Equal(player1Wins, game.isPlayer1());
	}

	[Theory]
	[InlineData(false, TurnType.TT_EIGHTBALL_FOUL_ON_BREAK, false)]
	[InlineData(true, TurnType.TT_EIGHTBALL_8BALL_POCKETED_ON_BREAK, true)]
	public void EightBallFoulBreakOrEightOnTheBreakIsRacked(bool eightPotted, TurnType turn, bool player1Breaks)
	{
		GameStateEightBall game = new GameStateEightBall(false, 0, 0);
		// A second fresh game keeps the untouched rack as the reference the rerack must restore
		// ball for ball.
		List<Ball> rack = new GameStateEightBall(false, 0, 0).tableState().getBalls();
		if (eightPotted) Setup(game, TurnType.TT_BREAK, Ball.Type.EIGHT);
		// A soft break at speed 2 is a foul break. In the other row only the eight is left on a
		// break-turn table, and it is potted.
		Assert.Equal(turn, eightPotted ? Pot(game, Table.Pocket.SW, Ball.Type.EIGHT) : Play(game, -90, 2));
		Assert.Equal(TurnType.TT_BREAK, game.getTurnType());
		// After the foul break the other player breaks the rerack, while the player who pots the
		// eight on the break breaks again.
		Assert.Equal(player1Breaks, game.isPlayer1());
		foreach (Ball b in rack) {
			Ball now = game.tableState().getBall(b.getID());
			Assert.Equal(b.getPos(), now.getPos());
			Assert.Equal(Ball.State.STATIONARY, now.getState());
		}
	}

	[Fact]
	public void NineBallBreakThenAPushOutPassesTheTurnWithoutFoul()
	{
		GameStateNineBall game = new GameStateNineBall(0, 0);
		// The soft break passes the table to player 2 for the first shot after the break.
		Assert.Equal(TurnType.TT_NINEBALL_FIRST_SHOT, Play(game, -90, 2));
		Assert.False(game.isPlayer1());
		double pastTheOne = 270 - game.calculateNextShotAngle() + 60; // a soft shot that touches no ball
		// Play answers the push-out with DEC_KEEP_SHOOTING, after which player 1 shoots a normal
		// turn.
		Assert.Equal(TurnType.TT_NINEBALL_PUSH_OUT, Play(game, pastTheOne, 0.5));
		Assert.Equal(TurnType.TT_NORMAL, game.getTurnType());
		Assert.True(game.isPlayer1());
	}

	[Theory]
	[InlineData(true, Ball.Type.NINE, TurnType.TT_BALL_IN_HAND, false)]
	[InlineData(true, Ball.Type.ONE, TurnType.TT_NORMAL, true)]
	[InlineData(false, Ball.Type.NINE, TurnType.TT_WIN, true)]
	public void NineBallLowestBallFirstAndTheNineSpottedAfterAFoul(bool oneOnTable, Ball.Type ball, TurnType turn, bool player1)
	{
		GameStateNineBall game = new GameStateNineBall(0, 0);
		Setup(game, TurnType.TT_NORMAL, oneOnTable ? [Ball.Type.ONE, Ball.Type.NINE] : [Ball.Type.NINE]);
		// If ONE is on and the nine goes first, that is a foul: the nine is spotted again and
		// player 2 gets ball in hand. Potting ONE keeps player 1 on, and the nine potted alone
		// wins and stays off the table.
		Assert.Equal(turn, Pot(game, Table.Pocket.SW, ball));
		Assert.Equal(player1, game.isPlayer1());
		Assert.Equal(turn != TurnType.TT_WIN, game.tableState().getBall(Ball.Type.NINE).isInPlay());
	}

	[Fact]
	public void SnookerOpeningFromTheDPotsARedAndAColourIsOn()
	{
		GameStateSnooker game = new GameStateSnooker(0, 0);
		Assert.Equal(TurnType.TT_BEHIND_LINE, game.getTurnType());
		// The opening cue ball stands on its spot from spotPositions.
		Assert.Equal(game.spotPositions[Ball.Type.CUE], game.tableState().getBall(Ball.Type.CUE).getPos());
		// Phi -88 sends the cue just off straight into the reds. One red goes in for a point, and
		// a colour is on next (isRed false).
		Assert.Equal(TurnType.TT_NORMAL, Play(game, -88, 2));
		Assert.Equal(1, game.score1);
		Assert.True(game.isPlayer1());
		Assert.False(game.isRed);
	}

	[Fact]
	public void SnookerScoresRedThenColourThenTheColoursInOrder()
	{
		GameStateSnooker game = new GameStateSnooker(0, 0);
		// ONE is the only red left; YELLOW and GREEN are the remaining colours.
		Setup(game, TurnType.TT_NORMAL, Ball.Type.ONE, Ball.Type.YELLOW, Ball.Type.GREEN);
		Assert.Equal(TurnType.TT_NORMAL, Pot(game, Table.Pocket.SW, Ball.Type.ONE));
		Assert.Equal(TurnType.TT_NORMAL, Pot(game, Table.Pocket.NW, Ball.Type.GREEN));
		// 1 for the red plus 3 for the green. With the last red down, the colours follow in order,
		// yellow first.
		Assert.Equal(4, game.score1);
		Assert.False(game.hasRedsInPlay);
		// Yellow is on: the green knocking it in is a foul; PoolManager spots the yellow again.
		Assert.Equal(TurnType.TT_BEHIND_LINE, Pot(game, Table.Pocket.NW, Ball.Type.YELLOW, Ball.Type.GREEN));
		// The foul scores the minimum four for player 2, who now shoots.
		Assert.Equal(4, game.score2);
		game.tableState().spotBall(Ball.Type.YELLOW, game.spotPositions[Ball.Type.YELLOW], 0);
		Assert.Equal(TurnType.TT_NORMAL, Pot(game, Table.Pocket.SE, Ball.Type.YELLOW));
		// Once the colours are taken in order, a potted colour stays off the table rather than
		// being spotted.
		Assert.Equal(Ball.State.NOTINPLAY, game.tableState().getBall(Ball.Type.YELLOW).getState());
		// Green as the last ball ends the frame: player 2 has 4 + 2 + 3 = 9 and player 1 keeps 4.
		Assert.Equal(TurnType.TT_WIN, Pot(game, Table.Pocket.NW, Ball.Type.GREEN));
		Assert.Equal(4, game.score1);
		Assert.Equal(9, game.score2);
	}

	[Theory]
	[InlineData(7, Ball.Type.BLACK)]
	[InlineData(7, Ball.Type.BLACK, Ball.Type.ONE)] // the red knocks the black in
	[InlineData(4, Ball.Type.YELLOW)]
	[InlineData(4)]
	public void SnookerFoulGivesTheOpponentAtLeastFourAndTheD(int penalty, params Ball.Type[] balls)
	{
		GameStateSnooker game = new GameStateSnooker(0, 0);
		Setup(game, TurnType.TT_NORMAL, Ball.Type.ONE, Ball.Type.YELLOW, Ball.Type.BLACK);
		// Potting the black while a red is on costs 7, and so does the cue hitting the red first
		// when the red knocks the black in. Potting the yellow costs 4, and with no ball listed
		// the cue alone goes in for the minimum 4.
		Assert.Equal(TurnType.TT_BEHIND_LINE, Pot(game, Table.Pocket.SW, balls));
		Assert.False(game.isPlayer1());
		Assert.Equal(0, game.score1);
		Assert.Equal(penalty, game.score2);
	}

	[Theory]
	[InlineData("TrickShots/TrickShot001", -134.9)]
	[InlineData("TrickShots/TrickShot003", 74)]
	[InlineData("Challanges/Challange003", 131.2)]
	public void TrickShotLevelIsWonByItsKnownShot(string name, double phi)
	{
		// Each phi is a shot that clears its level in one stroke at speed 2 from the level's own
		// placement.
		GameStateTrickShots game = new GameStateTrickShots(Level(name), 0, 0);
		Assert.Equal(TurnType.TT_WIN, Play(game, phi, 2));
		Assert.True(game.allPocketed());
		Assert.Equal(1, game.getShotCount());
	}

	[Theory]
	[InlineData(true, false, 3, Ball.Type.TWO, Table.Pocket.SW, TurnType.TT_WIN)]
	[InlineData(false, true, 3, Ball.Type.ONE, Table.Pocket.NW, TurnType.TT_WIN)]
	[InlineData(false, false, 1, Ball.Type.ONE, Table.Pocket.SW, TurnType.TT_WIN)]
	[InlineData(false, false, 3, Ball.Type.ONE, Table.Pocket.SW, TurnType.TT_NORMAL)]
	public void TrickShotIsLostOnWrongOrderWrongPocketOrShotLimit(bool inOrder, bool target, int limit, Ball.Type ball, Table.Pocket pocket, TurnType turn)
	{
		// Positions are fractions of the table, as in a level file. sinkAllBalls is off whenever a
		// target pocket is given.
		TrickShotData data = new TrickShotData {
			shotLimit = limit, sinkAllBalls = !target, sinkInOrder = inOrder,
			ballData = new List<BallData> {
				new BallData { ball = Ball.Type.CUE, pos = new Point(0.5, 0.9) },
				new BallData { ball = Ball.Type.ONE, pos = new Point(0.1, 0.4) },
				new BallData { ball = Ball.Type.TWO, pos = new Point(0.9, 0.6) }
			},
			shotTargetData = target ? new List<ShotTargetData> { new ShotTargetData { ball = Ball.Type.ONE, pocket = Table.Pocket.SW } } : null
		};
		GameStateTrickShots game = new GameStateTrickShots(data, 0, 0);
		// Pot re-places the named ball and the cue. TWO before ONE breaks the order, ONE into NW
		// misses its SW target, a one-shot limit runs out with TWO still on, and the last row is a
		// legal pot with shots left.
		Assert.Equal(turn, Pot(game, pocket, ball));
		Assert.False(game.allPocketed());
		// In each TT_WIN row the level has ended with balls still on and outOfShots reports true;
		// the TT_NORMAL row has shots left.
		Assert.Equal(turn == TurnType.TT_WIN, game.outOfShots());
	}

	[Fact]
	public void LevelFileIsParsedAndItsBallsPlacedOnTheTable()
	{
		TrickShotData data = Level("TrickShots/TrickShot003");
		Assert.Equal((3, 2, false, false, 0, "Cut To The Side"), (data.id, data.shotLimit, data.sinkAllBalls, data.sinkInOrder, data.timer, data.title));
		Assert.Equal(new[] { Ball.Type.CUE, Ball.Type.THREE }, data.ballData.ConvertAll(b => b.ball));
		// Parsed positions are fractions, checked to nine places.
		Assert.Equal(230 / 328.0, data.ballData[0].pos.x, 9);
		Assert.Equal(142 / 678.0, data.ballData[0].pos.y, 9);
		Assert.Equal(279 / 328.0, data.ballData[1].pos.x, 9);
		Assert.Equal(288 / 678.0, data.ballData[1].pos.y, 9);
		Assert.Equal((Ball.Type.THREE, Table.Pocket.E), (data.shotTargetData[0].ball, data.shotTargetData[0].pocket));
		TableState ts = new GameStateTrickShots(data, 0, 0).tableState();
		foreach (BallData b in data.ballData) {
			// Placing a level scales each fraction by the table width or length. A ball the level
			// omits, such as ONE, is absent from the table, so getBall returns null.
			Assert.Equal(new Point(b.pos.x * Table.TABLE_WIDTH, b.pos.y * Table.TABLE_LENGTH), ts.getBall(b.ball).getPos());
		}
		Assert.Null(ts.getBall(Ball.Type.ONE));
	}

	[Fact]
	public void FreeShotsAreWonWhenAllBallsAreDown()
	{
		GameStateFreeShots game = new GameStateFreeShots(0, 0);
		// The break pots a ball and play carries on; clearing the one ball left wins.
		Assert.Equal(TurnType.TT_NORMAL, Play(game, -90, 8));
		Setup(game, TurnType.TT_NORMAL, Ball.Type.ONE);
		Assert.Equal(TurnType.TT_WIN, Pot(game, Table.Pocket.E, Ball.Type.ONE));
	}

	[Fact]
	public void SpeedPotCreditsTheBonusPerPottedBall()
	{
		GameStateSpeedPot game = new GameStateSpeedPot(0, 0);
		Assert.Equal(TurnType.TT_NORMAL, Play(game, -90, 8));
		// One ball off the break brings the clock to 125, and the last ball adds another five
		// seconds, to 130.
		Assert.Equal(1, game.pocketedBalls);
		Assert.Equal(125, game.time);
		Setup(game, TurnType.TT_NORMAL, Ball.Type.ONE);
		Assert.Equal(TurnType.TT_WIN, Pot(game, Table.Pocket.E, Ball.Type.ONE));
		Assert.Equal(130, game.time);
	}

	[Fact]
	public void SpeedPotScratchCostsABonusAndTheClockRunsOut()
	{
		GameStateSpeedPot game = new GameStateSpeedPot(0, 0);
		Setup(game, TurnType.TT_NORMAL, Ball.Type.ONE);
		Assert.Equal(TurnType.TT_BALL_IN_HAND, Pot(game, Table.Pocket.W));
		// A scratch counts as minus one ball and costs five seconds. Together with 125 after one
		// pot, this puts the clock's start at 120.
		Assert.Equal(-1, game.pocketedBalls);
		Assert.Equal(115, game.time);
		// update takes elapsed seconds. After 114.5 of the 115, 0.5 remain and the game goes on;
		// one more second would pass zero, so time stops at 0 and the game is lost.
		game.update(114.5f);
		Assert.False(game.isLost());
		game.update(1);
		Assert.Equal(0, game.time);
		Assert.True(game.isLost());
	}

	[Fact]
	public void NineBallComputerAimsAtTheLowestBall()
	{
		GameStateNineBall game = new GameStateNineBall(0, 0);
		// THREE stands on the first spare spot and TWO on the second, so the lowest ball is not
		// the first one listed.
		Setup(game, TurnType.TT_NORMAL, Ball.Type.THREE, Ball.Type.TWO);
		AI9BallPool ai = new AI9BallPool(AIDifficulty.VeryHard);
		// The test polls calculationCompleted every 10 ms for up to 60 real seconds before using
		// the result.
		ai.calculate(game);
		DateTime end = DateTime.Now.AddSeconds(60);
		while (!ai.calculationCompleted && DateTime.Now < end) Thread.Sleep(10);
		Assert.True(ai.calculationCompleted);
		// The chosen shot is played on a copy, and its first ball collision must be the cue ball
		// striking TWO.
		List<Event> events = game.tempState().executeShot(ai.shotParams, true, false).getEventList();
		Event hit = events.Find(e => e.getType() == Event.Type.BALL_COLLISION);
		Assert.Equal((Ball.Type.CUE, Ball.Type.TWO), (hit.getBall1(), hit.getBall2()));
	}
}
