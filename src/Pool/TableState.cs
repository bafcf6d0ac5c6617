using System;
using System.Collections.Generic;

namespace Pool {
	/// <summary>
	/// The balls of one game on the table. executeShot simulates a shot on this state and leaves it
	/// as the shot ends, so callers run it on a copy.
	/// </summary>
	public class TableState {
		public static double MAX_VELOCITY = 10;
		public static double MIN_THETA = 0;
		public static double MAX_THETA = 70;

		// Cue radius (m) for the check that the cue stick passes clear of the other balls.
		const double CUE_RADIUS = 0.006;
		// Spotted and separated balls are kept this far (m) apart.
		const double CLEARANCE = 1e-6;

		Table table = new Table();
		// In ball type order; byType holds the same objects.
		List<Ball> balls = new List<Ball>();
		Ball[] byType = new Ball[(int)Ball.Type.UNKNOWN_ID + 1];

		public TableState() {
		}

		public TableState(TableState rhs) {
			foreach (Ball b in rhs.balls) {
				Ball c = new Ball(b);
				balls.Add(c);
				byType[(int)c.id] = c;
			}
		}

		public Table getTable() {
			return table;
		}

		/// Null for a ball that is not part of this game.
		public Ball getBall(Ball.Type type) {
			return byType[(int)type];
		}

		public List<Ball> getBalls() {
			return balls;
		}

		/// Adds the ball, or replaces the one of that type, at rest.
		public void setBall(Ball.Type type, Ball.State state, Point pos) {
			Ball b = new Ball(type, state, pos);
			Ball old = byType[(int)type];
			byType[(int)type] = b;
			if (old != null) {
				balls[balls.IndexOf(old)] = b;
				return;
			}
			int i = 0;
			while (i < balls.Count && balls[i].id < type) {
				i++;
			}
			balls.Insert(i, b);
		}

		/// <summary>
		/// Puts the ball at rest on the spot, moved at random by up to dither on each axis. If that
		/// place is taken, the nearest free place along the table's length is used; throws
		/// InvalidOperationException when there is none.
		/// </summary>
		public void spotBall(Ball.Type type, Point spot, double dither) {
			double r = Ball.BALL_RADIUS;
			Random rng = Utils.Rng();
			Point p = new Point(spot.x + (2*rng.NextDouble() - 1)*dither, spot.y + (2*rng.NextDouble() - 1)*dither);
			p = onCloth(p);
			double step = 0.001;
			for (int k = 0; p.y - k*step >= r || p.y + k*step <= Table.TABLE_LENGTH - r; k++) {
				Point up = new Point(p.x, p.y + k*step);
				if (up.y <= Table.TABLE_LENGTH - r && isFree(type, up)) {
					place(type, up);
					return;
				}
				Point down = new Point(p.x, p.y - k*step);
				if (down.y >= r && isFree(type, down)) {
					place(type, down);
					return;
				}
			}
			throw new InvalidOperationException("No free place to spot " + type);
		}

		bool isFree(Ball.Type type, Point p) {
			foreach (Ball b in balls) {
				if (b.id != type && b.overlaps(p, -CLEARANCE)) {
					return false;
				}
			}
			return true;
		}

		void place(Ball.Type type, Point p) {
			Ball b = byType[(int)type];
			if (b == null) {
				setBall(type, Ball.State.STATIONARY, p);
				return;
			}
			b.state = Ball.State.STATIONARY;
			b.pos = p;
			b.velocity = new Vector();
			b.spin = new Vector();
		}

		static Point onCloth(Point p) {
			double r = Ball.BALL_RADIUS;
			return new Point(Math.Min(Math.Max(p.x, r), Table.TABLE_WIDTH - r), Math.Min(Math.Max(p.y, r), Table.TABLE_LENGTH - r));
		}

		/// Pushes overlapping balls in play apart, each pair along its line of centres, until none
		/// overlap; balls stay on the cloth.
		public void fixOverlap() {
			double r = Ball.BALL_RADIUS;
			for (int iter = 0; iter < 1000; iter++) {
				bool moved = false;
				for (int i = 0; i < balls.Count; i++) {
					Ball b1 = balls[i];
					if (!b1.isInPlay()) continue;
					for (int j = i + 1; j < balls.Count; j++) {
						Ball b2 = balls[j];
						if (!b2.overlaps(b1.pos, 0)) continue;
						double dx = b2.pos.x - b1.pos.x;
						double dy = b2.pos.y - b1.pos.y;
						double d = Math.Sqrt(dx*dx + dy*dy);
						// Balls on the same place are parted along the length.
						double nx = d > 1e-9 ? dx/d : 0;
						double ny = d > 1e-9 ? dy/d : 1;
						double push = 0.5*(2*r + CLEARANCE - d);
						b1.pos = onCloth(new Point(b1.pos.x - nx*push, b1.pos.y - ny*push));
						b2.pos = onCloth(new Point(b2.pos.x + nx*push, b2.pos.y + ny*push));
						moved = true;
					}
				}
				if (!moved) return;
			}
		}

		/// <summary>
		/// Strikes the cue ball with sp (with Gaussian noise added to a copy of it when withNoise) and
		/// simulates until every ball rests (untilRest) or, for the aiming aid, until the cue ball's
		/// first contact with a ball or rail, its pocketing or its stop. Throws
		/// BadShotException(INVALID_CUE_PARAMS) for a shot the cue cannot play.
		/// </summary>
		public Shot executeShot(ShotParams sp, bool untilRest, bool withNoise) {
			if (withNoise) {
				sp = new ShotParams(sp.a, sp.b, sp.theta, sp.phi, sp.v);
				new GaussianNoise().applyNoise(sp);
			}

			double r = Ball.BALL_RADIUS;
			double m = Ball.BALL_MASS / 1000.0;
			double a = sp.a / 1000.0;
			double b = sp.b / 1000.0;
			Ball cue = getBall(Ball.Type.CUE);
			if (cue == null || !cue.isInPlay() || a*a + b*b > r*r || sp.theta < MIN_THETA || sp.theta > MAX_THETA
				|| sp.v <= 0 || sp.v > MAX_VELOCITY) {
				throw new BadShotException(BadShotException.BadShotType.INVALID_CUE_PARAMS);
			}

			double theta = Utils.ToRadians(sp.theta);
			double phi = Utils.ToRadians(sp.phi);
			double sinT = Math.Sin(theta);
			double cosT = Math.Cos(theta);
			double sinP = Math.Sin(phi);
			double cosP = Math.Cos(phi);
			double c = Math.Sqrt(Math.Max(0, r*r - a*a - b*b));
			checkCue(cue, a, b, c, sinT, cosT, sinP, cosP);

			List<Ball> initial = new List<Ball>(balls.Count);
			foreach (Ball ball in balls) {
				initial.Add(new Ball(ball));
			}

			// The strike in the cue's frame (second axis against the cue's horizontal direction),
			// then turned about z by phi + 90 degrees onto the table.
			double f = 2*m*sp.v / (1 + m/Simulation.CUE_MASS
				+ 5/(2*r*r) * (a*a + b*b*cosT*cosT + c*c*sinT*sinT - 2*b*c*cosT*sinT));
			double inertia = 0.4*m*r*r;
			double vy = -f*cosT/m;
			double wx = (-c*f*sinT + b*f*cosT)/inertia;
			double wy = a*f*sinT/inertia;
			double wz = -a*f*cosT/inertia;
			// cos(phi + 90) = -sin(phi), sin(phi + 90) = cos(phi)
			cue.velocity = new Vector(-vy*cosP, vy*(-sinP), 0);
			cue.spin = new Vector(-wx*sinP - wy*cosP, wx*cosP - wy*sinP, wz);
			Simulation.classify(cue);

			List<Event> events = new Simulation(balls).run(cue, untilRest);
			List<Ball> final = new List<Ball>(balls.Count);
			foreach (Ball ball in balls) {
				final.Add(new Ball(ball));
			}
			return new Shot(events, initial, final);
		}

		/// The cue lies behind the contact point, elevated by theta; it must clear every other ball
		/// in play along its whole length.
		void checkCue(Ball cue, double a, double b, double c, double sinT, double cosT, double sinP, double cosP) {
			double r = Ball.BALL_RADIUS;
			// Contact point: a to the left of the heading, c back from the centre, b up.
			double qx = cue.pos.x - a*sinP - c*cosP;
			double qy = cue.pos.y + a*cosP - c*sinP;
			double qz = b;
			double ex = -cosT*cosP;
			double ey = -cosT*sinP;
			double ez = sinT;
			double len = Table.CUE_LENGTH;
			double limit = r + CUE_RADIUS;
			foreach (Ball o in balls) {
				if (o == cue || !o.isInPlay()) continue;
				double wx = o.pos.x - qx;
				double wy = o.pos.y - qy;
				double wz = -qz;
				double s = Math.Min(Math.Max(wx*ex + wy*ey + wz*ez, 0), len);
				double dx = wx - s*ex;
				double dy = wy - s*ey;
				double dz = wz - s*ez;
				if (dx*dx + dy*dy + dz*dz < limit*limit) {
					throw new BadShotException(BadShotException.BadShotType.INVALID_CUE_PARAMS);
				}
			}
		}
	}
}
