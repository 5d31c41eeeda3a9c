/*
 * Reports the milliseconds since construction or the last Reset, labelled with a caller's text,
 * either in a message box or on the console.
 */
using System;
using System.Windows.Forms;

namespace GallaRen.Controls 
{
	/// <summary>
	/// Summary description for CsTimeCheck.
	/// </summary>
	public class CsTimeCheck
	{
		DateTime startTime;

		public CsTimeCheck()
		{
			startTime = DateTime.Now;
		}

		public void ShowMessageBox(string info)
		{
			DateTime actTime = DateTime.Now;
			TimeSpan diff = actTime - startTime;
			MessageBox.Show(MessageString(info, diff));
		}

		public void ShowConsole(string info)
		{
			DateTime actTime = DateTime.Now;
			TimeSpan diff = actTime - startTime;
			Console.WriteLine(MessageString(info, diff));
		}

		public void Reset()
		{
			startTime = DateTime.Now;
		}

		private string MessageString(string info, TimeSpan diff)
		{
			// Produces text such as "Load: 1234ms", and the cast drops the fraction. Showing does
			// not restart the count, so repeated calls report cumulative times.
			string msg = info + ": " + ((long)diff.TotalMilliseconds).ToString() + "ms";

			return msg;
		}
	}
}
