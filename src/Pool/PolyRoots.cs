using System;

// A C# variant of GSL's polynomial solver. Actually, the class is derived from from GNU Scientific Library, version 1.15; GSL is an open-source library for math, statistics, etc.
//
// This module is intended to solve polynomials (at any order) with real coefficients, and gives complex roots.
//
// IMPLEMENTATION
//
// poly/roots.c
// poly/solve_quadratic.c
// poly/companion.c
// linalg.c

namespace Pool {
	/// <summary>
	/// Finds all roots of a real polynomial as the eigenvalues of its balanced companion matrix,
	/// using QR iteration.
	/// </summary>
	public class PolyRoots {
		public struct PolyComplexWorkspace {
			public uint nc;
			public double[] matrix;
		}

		public static readonly int GSL_SUCCESS = 0;
		public static readonly int GSL_FAILURE = -1;
		public static readonly int GSL_EINVAL = 4;
		public static readonly int GSL_EFAILED = 5;

		public static readonly double RADIX = 2.0;
		public static readonly double RADIX2 = RADIX * RADIX;
		public static readonly double GSL_DBL_EPSILON = 2.2204460492503131e-16;

		// allocate a workspace for solving degree n polynomials
		public static PolyComplexWorkspace PolyComplexWorkspaceAlloc(uint n) {
			// this function, in the original C code, get the data directly into memory. However, in C#, we can simply do value copying.
			var w = new PolyComplexWorkspace();

			// Pass the same n as to PolyComplexSolve, which is the coefficient count. A cubic has
			// n=4, giving nc=3 and a 9-element matrix. n=0 yields nc 0 and no matrix.
			if (n == 0) {
				return w;
			}

			// there is no need to allocate enough memory for a square matrix of
			// degree (n - 1), because the nth row and column are always equal to
			// zero (so long as a[n] is non-zero), which implies an eigenvalue of
			// zero. As such this is eliminated from the calculation.

			uint nc = n - 1;

			w.nc = nc;
			// Row-major storage: element (i, j) is at i*nc + j.
			w.matrix = new double[nc * nc];

			return w;
		}

		/* solve equation given a real coefficients c[i] x^i, */
		public static int PolyComplexSolve(double[] a, uint n, PolyComplexWorkspace w, double[] z) {
			// a holds n coefficients, from the constant a[0] to the leading a[n-1]. z needs
			// 2*(n-1) doubles, holding real and imaginary parts of each root in pairs. Constant
			// and linear inputs fail here; PolySolveQuadratic handles those.
			if (n == 0) {
				/* Constant polynomial, no roots */
				return GSL_FAILURE;
			}
			else if (n == 1) {
				/* Linear polynomial */
				return GSL_FAILURE;
			}
			else if(a[n-1] == 0.0) {
				/* Zero leading coefficient */
				return GSL_FAILURE;
			}
			else if (w.nc != (n - 1)) {
				/* Size of matrix incorrect for polynomial */
				return GSL_FAILURE;
			}
			else {
				/* The QR algorithm which follows is O(n^3). It is there worth reducing cases where low degree polynomials are asked to solve for roots */

				int status;

				// The workspace matrix is overwritten. A struct copy still shares this array, so
				// one workspace must not serve two solves at once.
				double[] m = w.matrix;

				SetCompanionMatrix(a,n-1,m);
				BalanceCompanionMatrix(m,n-1);

				status = QRCompanion(m,n-1,z);

				if(status != GSL_SUCCESS) {
					return GSL_FAILURE;
				}

				return GSL_SUCCESS;
			}
		}

		/* solves the quadratic equation, given coefficients */
		public static int PolySolveQuadratic(double a, double b, double c, ref double x0, ref double x1) {
			// Returns the number of real roots written, in order x0 <= x1; a double root counts as
			// 2 with x0 == x1. When 0 is returned, x0 and x1 are untouched, and in the linear case
			// only x0 is set. For a=1, b=-3, c=2: disc=1 and temp=2, so x0=1 and x1=2.
			double disc = b * b - 4 * a * c;

			if (a == 0) {
				/* Handle linear and constant cases */
				if (b == 0) {
					/* Polynomial is a constant */
					return 0;
				}
				else {
					/* Linear solution */
					x0 = -c / b;
					return 1;
				}
			}

			if (disc > 0) {
				if (b == 0) {
					double r = Math.Abs (0.5 * Math.Sqrt (disc) / a);
					x0 = -r;
					x1 = r;
				}
				else {
					/* Numerical Recipes, Section 5.6 */
					double sgnb = (b > 0 ? 1.0 : -1.0);
					// Takes the larger-magnitude root first and gets the other from the product
					// c/a. This avoids cancellation between b and sqrt(disc) when b*b is much
					// larger than 4ac.
					double temp = -0.5 * (b + sgnb * Math.Sqrt (disc));
					double r1 = temp / a;
					double r2 = c / temp;

					if (r1 < r2) {
						x0 = r1;
						x1 = r2;
					}
					else {
						x0 = r2;
						x1 = r1;
					}
				}
				return 2;
			}
			else if (disc == 0) {
				x0 = -0.5 * b / a;
				x1 = -0.5 * b / a;
				return 2;
			}
			else {
				return 0;
			}
		}


		/* construct the companion matrix in c[nc*nc], from the polynomial coefficients in a[nc+1] */
		static void SetCompanionMatrix(double[] a, uint nc, double[] m) {
			/* zero matrix */
			for (uint i = 0; i < nc; i++) {
				for (uint j = 0; j < nc; j++) {
					m[i * nc + j] = 0;
				}
			}

			/* subdiagonal 1's */
			for (uint i = 1; i < nc; i++) {
				m[i * nc + (i - 1)] = 1;
			}

			/* last column contains coefficients of matrix */
			for (uint i = 0; i < nc; i++) {
				// For x^2-3x+2 (a={2,-3,1}, nc=2) this gives [[0,-2],[1,3]], whose eigenvalues are
				// 1 and 2.
				m[i * nc + (nc - 1)] = -a[i] / a[nc];
			}
		}

		/*
		 * B1=diag[0.5,1,1,...,1,2] * A * diag[2,1,1,...,1,0.5],
		 * B=D^-1 P A P D
		 * where P is the permutation matrix which interchanges the last two indices.
		 * In terms of matrix elements:
		 *   B(i,j) = A(p(i),p(j))*d(p(j))/d(p(i))
		 * where d={2,1,...,1,1/2} and p=[n-2, 1, ..., n-3, n-1];
		 */
		static void BalanceCompanionMatrix(double[] m, uint nc) {
			// Scales rows and columns by powers of two until their norms roughly match;
			// eigenvalues do not change. Only the subdiagonal and the last column can be nonzero,
			// so only those are visited.
			bool converged = false;
			double g, f, s;
			double c,r;

			while (!converged) {
				converged = true;

				for (uint i = 0; i < nc; i++) {
					if (i != (nc - 1)) {
						c = Math.Abs (m [(i + 1) * nc + i]);
					}
					else {
						c = 0.0;

						for (uint j = 0; j < nc - 1; j++) {
							c += Math.Abs (m [j * nc + (nc - 1)]);
						}
					}

					if (i == 0) {
						r = Math.Abs (m [0 * nc + (nc - 1)]);
					}
					else if (i == nc - 1) {
						r = Math.Abs (m [i * nc + (i - 1)]);
					}
					else {
						r = Math.Abs (m [i * nc + (nc - 1)]) + Math.Abs (m [i * nc + (i - 1)]);
					}

					// A zero norm cannot be balanced, and scaling it would loop forever in the
					// while loops below.
					if (c == 0 || r == 0) {
						continue;
					}

					f = r / RADIX;
					g = 1.0;
					s = c + r;

					while (c < f) {
						g *= RADIX;
						c *= RADIX2;
					}

					f = r * RADIX;

					while (c > f) {
						g /= RADIX;
						c /= RADIX2;
					}

					// A step is applied only if it cuts the combined norm by more than 5%. The
					// outer loop ends after a pass with no step.
					if ((r + c) < 0.95 * s * g) {
						/* convergence test */
						converged = false;

						f = 1.0 / g;

						/* apply similarity transform */
						if (i == 0) {
							m [0 * nc + (nc - 1)] *= f;
						}
						else {
							m [i * nc + (i - 1)] *= f;
							m [i * nc + (nc - 1)] *= f;
						}

						if (i == (nc - 1)) {
							for (uint j = 0; j < nc; j++) {
								m [j * nc + i] *= g;
							}
						}
						else {
							m [(i + 1) * nc + i] *= g;
						}
					}
				}
			}
		}

		/*
		 * Finds the roots of the companion matrix h with the QR algorithm,
		 * reducing the active part of the matrix by one or two rows at a time.
		 * Roots are stored in zroot[] as pairs of real and imaginary parts.
		 */
		static int QRCompanion(double[] h, uint nc, double[] zroot) {
			// shift accumulates the exceptional shifts subtracted from the diagonal and is added
			// back to each root as it is split off.
			double shift = 0.0;

			// n is the active size. The indexing below is 1-based, so h(i, j) is h[(i-1)*nc +
			// (j-1)].
			uint n = nc;

			while (true) {
				uint l;
				double a, c, d, s;
				double p = 0.0, q = 0.0, r = 0.0;

				if (n == 0) {
					return GSL_SUCCESS;
				}

				/* QR iterations */

				for (uint iter = 0;;) {

					/* look for single small subdiagonal element */
					for (l = n; l >= 2; l--) {
						double s1 = Math.Abs (h[(l - 1) * nc + (l - 1 - 1)]);
						double s2 = Math.Abs (h[(l - 1 - 1) * nc + (l - 1 - 1)]);
						double s3 = Math.Abs (h[(l - 1) * nc + (l - 1)]);

						// A negligible subdiagonal at row l splits the matrix, and only rows l..n
						// are iterated on.
						if (s1 <= GSL_DBL_EPSILON * (s2 + s3)) {
							break;
						}
					}

					a = h[(n - 1) * nc + (n - 1)];

					// A 1x1 block at the bottom gives a real root and shrinks the active size by
					// one.
					if (l == n) {
						zroot[2 * (n - 1)] = a + shift;
						zroot[2 * (n - 1) + 1] = 0.0;
						n--;
						break;
					}

					d = h[(n - 1 - 1) * nc + (n - 1 - 1)];
					c = h[(n - 1 - 1) * nc + (n - 1)] * h[(n - 1) * nc + (n - 1 - 1)];

					// A 2x2 block is solved directly. q <= 0 gives a conjugate pair with imaginary
					// parts of plus and minus sqrt(|q|).
					if (l == (n - 1)) {
						p = (d - a)/2.0;
						q = p * p + c;
						double sq = Math.Sqrt (Math.Abs (q));

						a += shift;

						if (q > 0) {
							if (p < 0) {
								sq = -sq;
							}

							sq += p;

							zroot[2 * (n - 1)] = a - c / sq;
							zroot[2 * (n - 1) + 1] = 0.0;
							zroot[2 * (n - 2)] = a + sq;
							zroot[2 * (n - 2) + 1] = 0.0;

						}
						else {
							zroot[2 * (n - 1)] = a + p;
							zroot[2 * (n - 1) + 1] = -sq;

							zroot[2 * (n - 2)] = a + p;
							zroot[2 * (n - 2) + 1] = sq;
						}

						n -= 2;

						break;
					}

					// iter restarts for each split-off block, so the 60-iteration limit applies
					// per root or pair.
					if (iter == 60) {
						/* 60 iterations have elapsed -- bailout */
						return GSL_FAILURE;
					}

					// At iterations 10, 20, 30 and so on, an exceptional shift replaces the usual
					// one to break slow cycles.
					if (iter % 10 == 0 && iter > 0) {
						/* Wilkinson's ad hoc shift */

						shift += a;

						for (uint i = 1; i <= n; i++) {
							h[(i - 1) * nc + (i - 1)] -= a;
						}

						s = Math.Abs (h[(n - 1) * nc + (n - 2)]) +
						    Math.Abs (h[(n - 2) * nc + (n - 3)]);

						a = 0.75 * s;
						d = 0.75 * s;
						c = -0.4375 * s * s;
					}

					iter++;

					uint m;

					for (m = n - 2; m >= l; m--) {
						double h21s;

						double Haa = h[(m - 1) * nc + (m - 1)];
						s = a - Haa;
						double t = d - Haa;

						p = h[(m - 1) * nc + (m + 1 - 1)]
						     + (s * t - c) / h[(m + 1 - 1) * nc + (m - 1)];

						q = h[(m + 1 - 1) * nc + (m + 1 - 1)] - Haa - s - t;
						r = h[(m + 2 - 1) * nc + (m + 1 - 1)];

						s = Math.Abs (p) + Math.Abs (q) + Math.Abs (r);

						p /= s;
						q /= s;
						r /= s;

						if (m == l) {
							break;
						}

						h21s = Math.Abs (h[(m - 1) * nc + (m - 1 - 1)]);

						double s1 = Math.Abs (h[(m - 1 - 1) * nc + (m - 1 - 1)]);
						double s2 = Math.Abs (h[(m + 1 - 1) * nc + (m + 1 - 1)]);

						if (h21s * (Math.Abs (q) + Math.Abs (r)) <= GSL_DBL_EPSILON * Math.Abs (p) * (s1 + s2)) {
							break;
						}
					}

					// Zeros the second and third subdiagonals in rows m+2..n so the step starts
					// from Hessenberg form.
					for (uint i = m + 2; i <= n; i++) {
						h[(i - 1) * nc + (i - 2 - 1)] = 0.0;
					}

					for (uint i = m + 3; i <= n; i++) {
						h[(i - 1) * nc + (i - 3 - 1)] = 0.0;
					}

					/* double QR step involing rows l:n and columns m:n */

					uint k;
					bool flag;

					// Each k applies a 3-element reflection, or 2 elements on the last row when
					// flag is false, to chase the bulge down to row n.
					for (k = m; k <= n - 1; k++) {
						flag = (k != n - 1);

						if (k != m) {
							p = h[(k - 1) * nc + (k - 1 - 1)];
							q = h[(k + 1 - 1) * nc + (k - 1 - 1)];
							r = (flag ? h[(k + 2 - 1) * nc + (k - 1 - 1)] : 0.0);

							a = Math.Abs (p) + Math.Abs (q) + Math.Abs (r);

							if (a == 0) {
								continue;
							}

							p /= a;
							q /= a;
							r /= a;
						}

						s = Math.Sqrt (p * p + q * q + r * r);

						if (p < 0) {
							s = -s;
						}

						if (k != m) {
							h[(k - 1) * nc + (k - 1 - 1)] = -s * a;
						}
						else if (l != m) {
							h[(k - 1) * nc + (k - 1 - 1)] *= -1.0;
						}

						p += s;

						a = p / s;
						d = q / s;
						c = r / s;

						q /= p;
						r /= p;

						for (uint j = k; j <= n; j++) {
							p = h[(k - 1) * nc + (j - 1)] + q * h[(k + 1 - 1) * nc + (j - 1)];

							if (flag) {
								p += r * h[(k + 2 - 1) * nc + (j - 1)];
								h[(k + 2 - 1) * nc + (j - 1)] -= p * c;
							}

							h[(k + 1 - 1) * nc + (j - 1)] -= p * d;
							h[(k - 1) * nc + (j - 1)] -= p * a;

						}

						uint jj = (k + 3 < n ? k + 3 : n);

						for (uint i = l; i <= jj; i++) {
							p = a * h[(i - 1) * nc + (k - 1)] + d * h[(i - 1) * nc + (k + 1 - 1)];

							if (flag) {
								p += c * h[(i - 1) * nc + (k + 2 - 1)];
								h[(i - 1) * nc + (k + 2 - 1)] -= p * r;
							}

							h[(i - 1) * nc + (k + 1 - 1)] -= p * q;
							h[(i - 1) * nc + (k - 1)] -= p;
						}
					}
				}
			}
		}
	}
}
