using System.Collections.Generic;

namespace Pool {
	/// <summary>
	/// One trick shot or challenge level as LevelParser reads it. Ball positions are fractions of
	/// the table's width (x) and length (y).
	/// </summary>
	public class TrickShotData {
		public int id;
		public int shotLimit;
		public bool sinkAllBalls;
		public bool sinkInOrder;
		public int timer;
		public List<BallData> ballData;
		public List<ShotTargetData> shotTargetData;
		public string title;
	}

	public class BallData {
		public Ball.Type ball;
		public Point pos;
	}

	public class ShotTargetData {
		public Ball.Type ball;
		public Table.Pocket pocket;
	}
}
