/*
 * Measures elapsed wall-clock time between Start and Stop. ElapsedTime runs live while started and
 * stays fixed after Stop; both times start at construction, so it is near zero before the first
 * run.
 */
using System;

namespace GallaRen.Controls
{
	/// <summary>
	/// Zusammenfassung für CsStoppuhr.
	/// </summary>
	public class CsStoppuhr
	{
		private bool running;
		public bool Running
		{
			get
			{
				return running;
			}
		}

		private DateTime StartTime;
		private DateTime EndTime;
		public TimeSpan ElapsedTime
		{
			get
			{
				if (Running)
					return (TimeSpan)(DateTime.Now - StartTime);
				else
					return EndTime - StartTime;
			}
			// set is not defined
		}

		public CsStoppuhr()
		{
			StartTime = DateTime.Now;
			EndTime = DateTime.Now;
		}

		public void Start()
		{
			StartTime = DateTime.Now;
			running = true;
		}

		public TimeSpan Stop()
		{
			// Stopping again returns the last span and leaves EndTime unchanged.
			if (!Running)
				return EndTime - StartTime;

			running = false;

			EndTime = DateTime.Now;

			return EndTime - StartTime;
		}
	}
}
