/*
 * Extension methods that let any Random draw normal or triangular values, return a fair boolean,
 * or shuffle a list in place.
 */
using System;
using System.Collections;

namespace Pool {
	public static class RandomExtensions {
		public static double NextGaussian (this Random r, double mu = 0, double sigma = 1) {
			var u1 = r.NextDouble();
			var u2 = r.NextDouble();

			var rand_std_normal = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Sin(2.0 * Math.PI * u2);
			var rand_normal = mu + sigma * rand_std_normal;
			return rand_normal;
		}

		public static double NextTriangular (this Random r, double a, double b, double c) {
			var u = r.NextDouble();
			// Inverse triangular CDF with ends a and b and peak c: e.g. a=0, b=2, c=1 and u=0.25
			// is below 0.5, giving sqrt(0.25*2*1)≈0.707.
			return u < (c-a)/(b-a) ? a + Math.Sqrt(u*(b-a)*(c-a)): b - Math.Sqrt((1-u)*(b-a)*(b-c));
		}

		public static bool NextBoolean (this Random r) {
			return r.Next(2) > 0;
		}

		// Custom extension method which uses the Random class to shuffle a given list
		public static void Shuffle(this Random r, IList list) {
			for (int i=0;i<list.Count;i++) {
				int j = r.Next(0,i+1);
				var tmp = list[j];
				list[j]=list[i];
				list[i]=tmp;
			}
		}
	}
}
