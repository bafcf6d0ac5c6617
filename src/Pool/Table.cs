namespace Pool {
	public class Table {
		public static double TABLE_LENGTH = 2.236;
		public static double TABLE_WIDTH = 1.116;
		public static double CORNER_POCKET_WIDTH = 0.11;
		public static double SIDE_POCKET_WIDTH = 0.12;
		public static double RAIL_HEIGHT = 0.040005;
		public static double CUE_LENGTH = 1.45;

		public enum Pocket { SW, W, NW, NE, E, SE, UNKNOWN_POCKET }

		public double getWidth() {
			return TABLE_WIDTH;
		}

		public double getLength() {
			return TABLE_LENGTH;
		}

		/// Breaks are played from beyond the head string (y greater than this).
		public double getHeadString() {
			return 0.75 * TABLE_LENGTH;
		}
	}
}
