using System;

namespace Pool {
	public abstract class Stopwatch {
		abstract public Stopwatch create();
		protected abstract double now();
		
		public Stopwatch() {
			_extra = 0;
			_running = false;
		}
		
		// clears the stopwatch to zero
		public void clear() {
			_extra = 0;
			_running = false;
		}
		
		// clears the stopwatch to zero, and starts timing again
		public void restart() {
			_extra = 0;
			_start = now();
			_running = true;
		}
		
		// returns how long the stopwatch has been running for, in the units of now()
		public double getElapsed() {
			// Returns the time banked by earlier runs, plus the current run while running. After
			// stop() it returns only the banked total.
			return (_running ? (now() - _start) : 0f) + _extra;
		}
		
		// stops the stopwatch
		public void stop() {
			if (_running) {
				_extra += now() - _start;
			}
			
			_running = false;
		}
		
		// starts the stopwatch, or returns if it's already started...
		public void start() {
			// start() after stop() resumes and adds to the earlier total; restart() discards it.
			if (!_running) {
				_start = now();
				_running = true;
			}
		}
		
		private double _start;
		private double _extra;
		
		bool _running;
	}
	
	// time is expressed in ticks of 100 nanoseconds
	public class TimevalStopwatch : Stopwatch {
		public TimevalStopwatch() {
		}
		
		protected override double now() {
			return System.DateTime.Now.Ticks;
		}
		
		/// <summary>
		/// Returns a new, cleared stopwatch; this one's timing state is not copied.
		/// </summary>
		public override Stopwatch create() {
			return new TimevalStopwatch();
		}
	}
}
