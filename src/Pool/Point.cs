namespace Pool {
	/** @file
	 * @brief A minimalistic point class for 2-dimensional orientations. */

	/** @brief A point in two dimensional surface.
	 *
	 * This class is used when we need point (coordinates) on first-down-view
	 * style of graphics.
	 */
	public struct Point {

		/// The x-component of the Point.
		public double x;

		/// The y-component of the Point.
		public double y;

		/// A constructor with (optional) x, y components.
		public Point(double xx = 0, double yy = 0) {
			x = xx;
			y = yy;
		}

		/// A copy constructor.
		public Point(Point rhs) {
			x = rhs.x;
			y = rhs.y;
		}

		/// Rotates this point around the origin by angle phi.
		public Point Rotate(double cos_phi, double sin_phi) {
			// Takes the cosine and sine rather than the angle, so one pair can be reused across
			// many points. With cos=0 and sin=1, (1, 0) becomes (0, 1).
			return new Point(x*cos_phi-y*sin_phi, x*sin_phi+y*cos_phi);
		}

		/// Method to convert this Point to a Vector, which is oftentimes convenient.
		public Vector ToVector() {
			// The point is placed in the z = 0 plane.
			return new Vector(x, y, 0.0);
		}

		/// You will never use this function, unless you are debugging.
		public override string ToString() {
			return string.Format("({0}, {1})", x, y); 
		}

		/// Adds up two points.
		public static Point operator+(Point p1, Point p2) {
			return new Point(p1.x + p2.x, p1.y + p2.y); 
		}

		/// Subtracts two points.
		public static Point operator-(Point p1, Point p2) {
			return new Point(p1.x - p2.x, p1.y - p2.y); 
		}
	}
}
