using System;

namespace Pool {
	/// <summary>
	/// A three dimensional vector on the table frame: x across the width, y along the length and
	/// z up.
	/// </summary>
	public struct Vector {
		public double x;
		public double y;
		public double z;

		public Vector(double xx, double yy, double zz) {
			x = xx;
			y = yy;
			z = zz;
		}

		public double Mag() {
			return Math.Sqrt(x*x + y*y + z*z);
		}

		/// Unit vector; a zero vector stays zero.
		public Vector Norm() {
			double m = Mag();
			return m > 0 ? new Vector(x/m, y/m, z/m) : new Vector(0, 0, 0);
		}

		/// Drops z.
		public Point ToPoint() {
			return new Point(x, y);
		}

		public static double Dot(Vector v1, Vector v2) {
			return v1.x*v2.x + v1.y*v2.y + v1.z*v2.z;
		}

		public static Vector operator +(Vector v1, Vector v2) {
			return new Vector(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
		}

		public static Vector operator -(Vector v1, Vector v2) {
			return new Vector(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
		}

		public static Vector operator *(Vector v, double d) {
			return new Vector(v.x*d, v.y*d, v.z*d);
		}
	}
}
