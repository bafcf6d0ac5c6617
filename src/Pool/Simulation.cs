using System;
using System.Collections.Generic;

namespace Pool {
	/// <summary>
	/// The event simulator behind TableState.executeShot. Between events every ball follows a closed
	/// form path from its state right after its own last event (the start of its segment). The next
	/// event is the earliest of the balls' own times (a change of motion state or a rail line
	/// crossing) and the pairs' collision times. After an event only the balls it involved get new
	/// times. A pair first gets a cheap lower bound on its meeting time; the quartic is solved only
	/// when that bound comes up as the earliest entry.
	/// </summary>
	internal class Simulation {
		internal const double G = 9.81;
		internal const double MU_SLIDE = 0.2;
		internal const double MU_ROLL = 0.015;
		internal const double MU_SPIN = 0.044;
		/// kg
		internal const double CUE_MASS = 0.528;

		// Slower slip or speed (m/s) counts as none; likewise for the z spin (rad/s).
		const double EPS_V = 1e-6;
		const double EPS_W = 1e-3;
		// A contact counts only when the balls (or a ball and a rail) approach faster than this
		// (m/s) along the normal, so touching balls at rest and balls just parted never collide.
		const double EPS_APPROACH = 1e-9;
		// Balls always part at least this fast (m/s) after a collision. A ball that keeps pushing
		// another (spin or friction drives it on) would otherwise meet it again and again at ever
		// smaller intervals; this way each push is a short, finite series of light knocks.
		const double MIN_PARTING = 0.01;
		// Closer than this (m) counts as touching.
		const double EPS_DIST = 1e-9;
		const int MAX_EVENTS = 5000;
		const double INF = double.PositiveInfinity;

		Ball[] balls;
		int n;
		double R;
		double W;
		double L;
		double now;
		// Per ball: start of its segment, acceleration on it, time and kind of its own next event
		// (-1 the end of its motion state, 0..3 the rail line x=R, x=W-R, y=R, y=L-R).
		double[] t0;
		Vector[] acc;
		double[] own;
		int[] ownKind;
		// Per pair i<j at i*n+j: the collision time, or a lower bound while not exact.
		double[] pairTime;
		bool[] pairExact;
		PolyRoots.PolyComplexWorkspace ws = PolyRoots.PolyComplexWorkspaceAlloc(5);
		double[] coef = new double[5];
		double[] roots = new double[8];
		List<Event> events = new List<Event>();

		internal Simulation(List<Ball> ballList) {
			balls = ballList.ToArray();
			n = balls.Length;
			R = Ball.BALL_RADIUS;
			W = Table.TABLE_WIDTH;
			L = Table.TABLE_LENGTH;
			t0 = new double[n];
			acc = new Vector[n];
			own = new double[n];
			ownKind = new int[n];
			pairTime = new double[n*n];
			pairExact = new bool[n*n];
		}

		/// Runs from t = 0, where the cue ball has just been struck, and returns the events.
		internal List<Event> run(Ball cue, bool untilRest) {
			Ball c = new Ball(cue);
			events.Add(new Event(Event.Type.CUE_STRIKE, 0, c, c));
			for (int i = 0; i < n; i++) {
				acc[i] = accel(balls[i]);
				updateOwn(i);
			}
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					updatePair(i, j);
				}
			}

			while (events.Count < MAX_EVENTS) {
				double best;
				int bi, bj;
				while (true) {
					best = INF;
					bi = -1;
					bj = -1;
					for (int i = 0; i < n; i++) {
						if (own[i] < best) {
							best = own[i];
							bi = i;
						}
					}
					for (int i = 0; i < n; i++) {
						int row = i*n;
						for (int j = i + 1; j < n; j++) {
							if (pairTime[row + j] < best) {
								best = pairTime[row + j];
								bi = i;
								bj = j;
							}
						}
					}
					if (bj < 0 || pairExact[bi*n + bj]) {
						break;
					}
					pairTime[bi*n + bj] = solvePair(bi, bj);
					pairExact[bi*n + bj] = true;
				}
				if (best == INF) {
					break;
				}

				now = best;
				Event e = bj >= 0 ? collide(bi, bj) : ownEvent(bi);
				events.Add(e);
				if (!untilRest && endsAiming(e, cue)) {
					break;
				}
			}

			for (int i = 0; i < n; i++) {
				advanceTo(i, now);
			}
			return events;
		}

		/// The aiming aid follows the cue ball up to its first contact, its pocketing or its stop.
		static bool endsAiming(Event e, Ball cue) {
			if (e.getBall1() != Ball.Type.CUE && e.getBall2() != Ball.Type.CUE) {
				return false;
			}
			if (e.getType() == Event.Type.STATE_CHANGE) {
				return cue.state == Ball.State.STATIONARY || cue.state == Ball.State.SPINNING;
			}
			return true;
		}

		Event ownEvent(int i) {
			Ball b = balls[i];
			advanceTo(i, now);
			int r = ownKind[i];
			if (r < 0) {
				finish(b);
				refresh(i, -1);
				Ball c = new Ball(b);
				return new Event(Event.Type.STATE_CHANGE, now, c, c);
			}

			// Put the centre exactly on the rail line.
			if (r == 0) b.pos.x = R;
			else if (r == 1) b.pos.x = W - R;
			else if (r == 2) b.pos.y = R;
			else b.pos.y = L - R;

			Table.Pocket p = pocketAt(r, b.pos);
			if (p != Table.Pocket.UNKNOWN_POCKET) {
				Vector lastVelocity = b.velocity;
				Vector lastSpin = b.spin;
				b.state = Ball.State.POCKETED_SW + (int)p;
				b.velocity = new Vector();
				b.spin = new Vector();
				refresh(i, -1);
				return new PocketedEvent(now, new Ball(b), p, lastVelocity, lastSpin);
			}

			if (r < 2) {
				b.velocity = new Vector(-0.9*b.velocity.x, 0.6*b.velocity.y, 0);
			}
			else {
				b.velocity = new Vector(0.6*b.velocity.x, -0.9*b.velocity.y, 0);
			}
			b.spin = b.spin * 0.1;
			classify(b);
			refresh(i, -1);
			Ball d = new Ball(b);
			return new Event(Event.Type.RAIL_COLLISION, now, d, d);
		}

		/// Equal masses: the velocity components along the line of centres are exchanged (slow
		/// contacts part at MIN_PARTING).
		Event collide(int i, int j) {
			advanceTo(i, now);
			advanceTo(j, now);
			Ball b1 = balls[i];
			Ball b2 = balls[j];
			Vector nrm = new Vector(b2.pos.x - b1.pos.x, b2.pos.y - b1.pos.y, 0).Norm();
			double v1 = Vector.Dot(b1.velocity, nrm);
			double v2 = Vector.Dot(b2.velocity, nrm);
			double n1 = v2;
			double n2 = v1;
			if (n2 - n1 < MIN_PARTING) {
				double mid = 0.5*(v1 + v2);
				n1 = mid - 0.5*MIN_PARTING;
				n2 = mid + 0.5*MIN_PARTING;
			}
			b1.velocity = b1.velocity + nrm*(n1 - v1);
			b2.velocity = b2.velocity + nrm*(n2 - v2);
			if (b1.velocity.Mag() <= EPS_V) b1.velocity = new Vector();
			if (b2.velocity.Mag() <= EPS_V) b2.velocity = new Vector();
			classify(b1);
			classify(b2);
			refresh(i, j);
			if (b2.id == Ball.Type.CUE) {
				Ball t = b1;
				b1 = b2;
				b2 = t;
			}
			return new Event(Event.Type.BALL_COLLISION, now, new Ball(b1), new Ball(b2));
		}

		Table.Pocket pocketAt(int rail, Point p) {
			double cw = Table.CORNER_POCKET_WIDTH;
			double half = 0.5*Table.SIDE_POCKET_WIDTH;
			if (rail < 2) {
				bool west = rail == 0;
				if (p.y < cw) return west ? Table.Pocket.SW : Table.Pocket.SE;
				if (p.y > L - cw) return west ? Table.Pocket.NW : Table.Pocket.NE;
				if (Math.Abs(p.y - 0.5*L) < half) return west ? Table.Pocket.W : Table.Pocket.E;
			}
			else {
				bool south = rail == 2;
				if (p.x < cw) return south ? Table.Pocket.SW : Table.Pocket.NW;
				if (p.x > W - cw) return south ? Table.Pocket.SE : Table.Pocket.NE;
			}
			return Table.Pocket.UNKNOWN_POCKET;
		}

		/// New segments for ball i (and j unless negative) start now.
		void refresh(int i, int j) {
			t0[i] = now;
			acc[i] = accel(balls[i]);
			updateOwn(i);
			if (j >= 0) {
				t0[j] = now;
				acc[j] = accel(balls[j]);
				updateOwn(j);
			}
			for (int k = 0; k < n; k++) {
				if (k != i) updatePair(Math.Min(i, k), Math.Max(i, k));
				if (j >= 0 && k != j && k != i) updatePair(Math.Min(j, k), Math.Max(j, k));
			}
		}

		void advanceTo(int i, double t) {
			if (t > t0[i]) {
				advance(balls[i], t - t0[i]);
				t0[i] = t;
			}
		}

		bool moving(int i) {
			return balls[i].state == Ball.State.SLIDING || balls[i].state == Ball.State.ROLLING;
		}

		/// Position and velocity of ball i at time t inside its current segment (z = 0).
		void posAt(int i, double t, out Vector p, out Vector v) {
			Ball b = balls[i];
			double s = t - t0[i];
			Vector a = acc[i];
			p = new Vector(b.pos.x + b.velocity.x*s + 0.5*a.x*s*s, b.pos.y + b.velocity.y*s + 0.5*a.y*s*s, 0);
			v = new Vector(b.velocity.x + a.x*s, b.velocity.y + a.y*s, 0);
		}

		/// The end of ball i's motion state or its first rail line crossing, from the start of its
		/// segment (now).
		void updateOwn(int i) {
			Ball b = balls[i];
			own[i] = INF;
			ownKind[i] = -1;
			if (!b.isInPlay()) {
				return;
			}
			double best = duration(b);
			int kind = -1;
			if (moving(i)) {
				Vector a = acc[i];
				double t = railTime(b.pos.x, b.velocity.x, a.x, R, -1, best);
				if (t < best) { best = t; kind = 0; }
				t = railTime(b.pos.x, b.velocity.x, a.x, W - R, 1, best);
				if (t < best) { best = t; kind = 1; }
				t = railTime(b.pos.y, b.velocity.y, a.y, R, -1, best);
				if (t < best) { best = t; kind = 2; }
				t = railTime(b.pos.y, b.velocity.y, a.y, L - R, 1, best);
				if (t < best) { best = t; kind = 3; }
			}
			own[i] = t0[i] + best;
			ownKind[i] = kind;
		}

		/// First time within h at which x0 + v t + a t^2 / 2 reaches the line moving outwards (sign
		/// -1 for the low rails, +1 for the high ones).
		static double railTime(double x0, double v, double a, double line, double sign, double h) {
			if (sign*(x0 - line) >= -EPS_DIST && sign*v > EPS_APPROACH) {
				return 0;
			}
			double r0 = 0;
			double r1 = 0;
			int count = PolyRoots.PolySolveQuadratic(0.5*a, v, x0 - line, ref r0, ref r1);
			if (count > 0 && r0 > 0 && r0 <= h && sign*(v + a*r0) > EPS_APPROACH) {
				return r0;
			}
			if (count > 1 && r1 > 0 && r1 <= h && sign*(v + a*r1) > EPS_APPROACH) {
				return r1;
			}
			return INF;
		}

		/// A time before which balls i and j cannot meet (they can close the gap at most at their
		/// summed speeds and decelerations), or no entry if they cannot meet inside their segments.
		void updatePair(int i, int j) {
			int k = i*n + j;
			pairTime[k] = INF;
			pairExact[k] = true;
			if (!(moving(i) || moving(j)) || !balls[i].isInPlay() || !balls[j].isInPlay()) {
				return;
			}
			Vector pi, vi, pj, vj;
			posAt(i, now, out pi, out vi);
			posAt(j, now, out pj, out vj);
			double gap = (pj - pi).Mag() - 2*R;
			double tau = 0;
			if (gap > EPS_DIST) {
				double s = vi.Mag() + vj.Mag();
				double a = acc[i].Mag() + acc[j].Mag();
				tau = 2*gap/(s + Math.Sqrt(s*s + 2*a*gap));
			}
			if (now + tau > Math.Min(own[i], own[j])) {
				return;
			}
			pairTime[k] = now + tau;
			pairExact[k] = false;
		}

		/// The first time from now, inside both segments, at which the centres of i and j come to 2R
		/// while approaching: |d + dv t + da t^2/2|^2 = 4R^2 is a quartic in t.
		double solvePair(int i, int j) {
			Vector pi, vi, pj, vj;
			posAt(i, now, out pi, out vi);
			posAt(j, now, out pj, out vj);
			Vector d = pj - pi;
			Vector v = vj - vi;
			Vector a = acc[j] - acc[i];
			double h = Math.Min(own[i], own[j]) - now;
			double dist = d.Mag();
			if (dist - 2*R <= EPS_DIST && Vector.Dot(d, v) < -EPS_APPROACH*dist) {
				return now;
			}

			double c4 = 0.25*Vector.Dot(a, a);
			double c3 = Vector.Dot(a, v);
			double c2 = Vector.Dot(v, v) + Vector.Dot(a, d);
			double c1 = 2*Vector.Dot(d, v);
			double c0 = Vector.Dot(d, d) - 4*R*R;
			double best = INF;
			if (c4 < 1e-18) {
				// Equal accelerations: |d + dv t|^2 = 4R^2.
				double r0 = 0;
				double r1 = 0;
				int count = PolyRoots.PolySolveQuadratic(c2, c1, c0, ref r0, ref r1);
				if (count > 0) best = firstContact(r0, h, d, v, a, best);
				if (count > 1) best = firstContact(r1, h, d, v, a, best);
			}
			else {
				coef[0] = c0;
				coef[1] = c1;
				coef[2] = c2;
				coef[3] = c3;
				coef[4] = c4;
				if (PolyRoots.PolyComplexSolve(coef, 5, ws, roots) != PolyRoots.GSL_SUCCESS) {
					return INF;
				}
				for (int r = 0; r < 4; r++) {
					double t = roots[2*r];
					if (Math.Abs(roots[2*r + 1]) > 1e-7*(1 + Math.Abs(t))) {
						continue;
					}
					// Two Newton steps sharpen the root found by the eigenvalue solver.
					for (int it = 0; it < 2; it++) {
						double f = (((c4*t + c3)*t + c2)*t + c1)*t + c0;
						double df = ((4*c4*t + 3*c3)*t + 2*c2)*t + c1;
						if (df == 0) break;
						t -= f/df;
					}
					best = firstContact(t, h, d, v, a, best);
				}
			}
			return now + best;
		}

		/// t if it lies in [0, min(h, best)) and the balls approach there, else best.
		static double firstContact(double t, double h, Vector d, Vector v, Vector a, double best) {
			if (t < 0 || t > h || t >= best) {
				return best;
			}
			Vector dt = d + v*t + a*(0.5*t*t);
			Vector vt = v + a*t;
			return Vector.Dot(dt, vt) < -EPS_APPROACH*dt.Mag() ? t : best;
		}

		// ---- Motion between events; the replay uses the same closed forms. ----

		/// Velocity of the contact point with the cloth: u = v + R (k x w).
		internal static Vector slip(Ball b) {
			double r = Ball.BALL_RADIUS;
			return new Vector(b.velocity.x - r*b.spin.y, b.velocity.y + r*b.spin.x, 0);
		}

		static Vector accel(Ball b) {
			if (b.state == Ball.State.SLIDING) {
				return slip(b).Norm() * (-MU_SLIDE*G);
			}
			if (b.state == Ball.State.ROLLING) {
				return b.velocity.Norm() * (-MU_ROLL*G);
			}
			return new Vector();
		}

		/// How long the ball stays in its motion state.
		static double duration(Ball b) {
			switch (b.state) {
				case Ball.State.SLIDING: return 2*slip(b).Mag() / (7*MU_SLIDE*G);
				case Ball.State.ROLLING: return b.velocity.Mag() / (MU_ROLL*G);
				case Ball.State.SPINNING: return Math.Abs(b.spin.z) / spinDecay();
				default: return INF;
			}
		}

		static double spinDecay() {
			return 2.5*MU_SPIN*G / Ball.BALL_RADIUS;
		}

		static double decayZ(double wz, double dt) {
			double d = spinDecay()*dt;
			if (Math.Abs(wz) <= d) return 0;
			return wz > 0 ? wz - d : wz + d;
		}

		/// Moves b on by dt inside its current motion state.
		internal static void advance(Ball b, double dt) {
			double r = Ball.BALL_RADIUS;
			switch (b.state) {
				case Ball.State.SLIDING: {
					Vector uh = slip(b).Norm();
					double a = MU_SLIDE*G;
					b.pos = new Point(b.pos.x + b.velocity.x*dt - 0.5*a*dt*dt*uh.x, b.pos.y + b.velocity.y*dt - 0.5*a*dt*dt*uh.y);
					b.velocity = new Vector(b.velocity.x - a*dt*uh.x, b.velocity.y - a*dt*uh.y, 0);
					// The friction at the cloth turns the spin by (5 mu g / 2R) t (k x u^).
					double k = 2.5*a/r*dt;
					b.spin = new Vector(b.spin.x - k*uh.y, b.spin.y + k*uh.x, decayZ(b.spin.z, dt));
					break;
				}
				case Ball.State.ROLLING: {
					Vector vh = b.velocity.Norm();
					double a = MU_ROLL*G;
					b.pos = new Point(b.pos.x + b.velocity.x*dt - 0.5*a*dt*dt*vh.x, b.pos.y + b.velocity.y*dt - 0.5*a*dt*dt*vh.y);
					b.velocity = new Vector(b.velocity.x - a*dt*vh.x, b.velocity.y - a*dt*vh.y, 0);
					b.spin = new Vector(-b.velocity.y/r, b.velocity.x/r, decayZ(b.spin.z, dt));
					break;
				}
				case Ball.State.SPINNING:
					b.spin = new Vector(0, 0, decayZ(b.spin.z, dt));
					break;
			}
		}

		/// The motion state that b's velocity and spin call for.
		internal static void classify(Ball b) {
			if (slip(b).Mag() > EPS_V) {
				b.state = Ball.State.SLIDING;
			}
			else if (b.velocity.Mag() > EPS_V) {
				roll(b);
			}
			else {
				stop(b);
			}
		}

		/// The end of b's motion state.
		static void finish(Ball b) {
			if (b.state == Ball.State.SLIDING && b.velocity.Mag() > EPS_V) {
				roll(b);
			}
			else if (b.state == Ball.State.SPINNING) {
				b.spin = new Vector();
				b.state = Ball.State.STATIONARY;
			}
			else {
				stop(b);
			}
		}

		static void roll(Ball b) {
			double r = Ball.BALL_RADIUS;
			b.spin = new Vector(-b.velocity.y/r, b.velocity.x/r, b.spin.z);
			b.state = Ball.State.ROLLING;
		}

		static void stop(Ball b) {
			b.velocity = new Vector();
			if (Math.Abs(b.spin.z) > EPS_W) {
				b.spin = new Vector(0, 0, b.spin.z);
				b.state = Ball.State.SPINNING;
			}
			else {
				b.spin = new Vector();
				b.state = Ball.State.STATIONARY;
			}
		}
	}
}
