using System.Collections.Generic;

namespace Pool {
	/// <summary>
	/// A simulated shot: its events, and the balls before and after it. Every change of a ball's
	/// motion is an event holding the ball right after it, so a ball's path is its closed form
	/// motion from its latest event.
	/// </summary>
	public class Shot {
		List<Event> events;
		List<Ball> initial;
		List<Ball> final;

		// Replay: per ball type, the times and states at which its segments start.
		List<double>[] segTimes;
		List<Ball>[] segBalls;
		int[] segIndex;
		double clock;
		int nextEvent;
		bool replayed;

		internal Shot(List<Event> events, List<Ball> initial, List<Ball> final) {
			this.events = events;
			this.initial = initial;
			this.final = final;
		}

		public List<Event> getEventList() {
			return events;
		}

		/// <summary>
		/// Moves the replay clock on by dt and puts every ball of ts where the simulation has it
		/// then; returns the events of this step. Once the clock has passed the last event the balls
		/// take the simulated end state.
		/// </summary>
		public List<Event> replay(TableState ts, double dt) {
			List<Event> step = new List<Event>();
			if (segTimes == null) {
				buildSegments();
			}
			clock += dt;
			while (nextEvent < events.Count && events[nextEvent].getTime() <= clock) {
				step.Add(events[nextEvent++]);
			}
			if (nextEvent == events.Count) {
				foreach (Ball b in final) {
					Ball live = ts.getBall(b.id);
					if (live != null) live.set(b);
				}
				replayed = true;
				return step;
			}
			foreach (Ball b in initial) {
				Ball live = ts.getBall(b.id);
				if (live != null) {
					stateAt(b.id, clock, live);
				}
			}
			return step;
		}

		public bool isReplayed() {
			return replayed;
		}

		/// <summary>
		/// ghostBallPos: the cue ball where it is struck. points: the cue ball every dt seconds after
		/// the strike, ending with its position at the last event.
		/// </summary>
		public void calculateAiming(TableState ts, double dt, out List<Point> points, out Point ghostBallPos) {
			if (segTimes == null) {
				buildSegments();
			}
			ghostBallPos = events[0].getBall1Data().getPos();
			points = new List<Point>();
			double last = events[events.Count - 1].getTime();
			Ball b = new Ball(Ball.Type.CUE, Ball.State.STATIONARY, new Point());
			for (int k = 1; k*dt < last; k++) {
				stateAt(Ball.Type.CUE, k*dt, b);
				points.Add(b.pos);
			}
			stateAt(Ball.Type.CUE, last, b);
			points.Add(b.pos);
		}

		void buildSegments() {
			int count = (int)Ball.Type.UNKNOWN_ID + 1;
			segTimes = new List<double>[count];
			segBalls = new List<Ball>[count];
			segIndex = new int[count];
			foreach (Ball b in initial) {
				segTimes[(int)b.id] = new List<double> { 0 };
				segBalls[(int)b.id] = new List<Ball> { b };
			}
			foreach (Event e in events) {
				addSegment(e.getTime(), e.getBall1Data());
				if (e.getBall2Data() != e.getBall1Data()) {
					addSegment(e.getTime(), e.getBall2Data());
				}
			}
		}

		void addSegment(double time, Ball b) {
			segTimes[(int)b.id].Add(time);
			segBalls[(int)b.id].Add(b);
		}

		/// Sets into's state to ball type's simulated state at time t (t only grows between calls
		/// for the replay; calculateAiming runs on its own pass from the start).
		void stateAt(Ball.Type type, double t, Ball into) {
			List<double> times = segTimes[(int)type];
			int i = segIndex[(int)type];
			if (i >= times.Count || times[i] > t) {
				i = 0;
			}
			while (i + 1 < times.Count && times[i + 1] <= t) {
				i++;
			}
			segIndex[(int)type] = i;
			into.set(segBalls[(int)type][i]);
			Simulation.advance(into, t - times[i]);
		}
	}
}
