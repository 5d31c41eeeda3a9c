/*
 * Computes statistics and a score over a set of controls that all implement IsMusterElement; the
 * set is assigned from outside through Controls. Every property recounts by walking the
 * collection, so results follow each element's current IsClicked and IsClickOk state. The counts
 * feed the percentages, and the percentages feed GetPoints.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using GallaRen.SpeechAndSound;

namespace LorroMex
{
	/// <summary>
	/// Summary description for CsMusterElementCollection.
	/// </summary>
	public class CsMusterElementCollection
	{
		#region Eigenschaften

		private Control.ControlCollection controls;
		public Control.ControlCollection Controls
		{
			get
			{
				return controls;
			}
			set
			{
				controls = value;
			}
		}

		private int NumControls
		{
			get
			{
				return Controls.Count;
			}
		}

		public int NumErrors
		{
			get
			{
				int Result = 0;
				// Each control is cast to IsMusterElement, so a control that does not implement it
				// throws InvalidCastException here.
				foreach (IsMusterElement Elem in Controls)                            
				{
					if ((!Elem.IsClickOk) && Elem .IsClicked) 
						Result ++;
				}
				return Result;
			}
		}

		public bool SomethingClicked
		{
			get
			{
				foreach (IsMusterElement Elem in Controls)                            
				{
					if (Elem.IsClicked)
						return true;
				}
				return false;
			}
		}

		public int NumElementsToFind
		{
			get
			{
				int Result = 0;
				foreach (IsMusterElement Elem in Controls)                            
				{
					if (Elem.IsClickOk)
						Result ++;
				}
				return Result;
			}
		}

		public int NumElementsFound
		{
			get
			{
				int Result = 0;
				foreach (IsMusterElement Elem in Controls)                            
				{
					if (Elem.IsClickOk && Elem.IsClicked)
						Result ++;
				}
				return Result;
			}
		}

		public double PercentElementsFound
		{
			get
			{
				return ((double) NumElementsFound) / NumElementsToFind * 100;
			}
		}

		public double PercentErrors
		{
			get
			{
				return ((double) NumErrors) / NumControls * 100;
			}
		}

		public int NumElementsNotFound
		{
			get
			{
				return NumElementsToFind - NumElementsFound;
			}
		}

		public bool AllElementsFound
		{
			get
			{
				return NumElementsNotFound == 0;
			}
		}
	

		#endregion

		public void MarkNotFoundElements()
		{
			foreach (IsMusterElement Elem in controls)                            
			{
				Elem.MarkIfOk();
			}
		}

		public int GetPoints(TimeSpan elapsedTime, int Level)
		{
			const double FehlerFaktor = 4 ;
			// Example: 20 controls, 60 s, Level 2, all 10 targets found and no errors: 20/60*60/4
			// = 5, plus 100, plus 200, plus 10 (NumControls/2 is integer division), giving 315;
			// one wrong click makes 5% errors and costs 100.
			int Result =  (int) (1.0 * NumControls / elapsedTime.TotalSeconds * 60 / FehlerFaktor + Level * 50
				+ PercentElementsFound * 2 + NumControls /2
				- PercentErrors * 20
				- NumElementsNotFound * 20) ;
			// The score is clamped so it is never negative.
			if (Result < 0)
				Result = 0;
			return Result;
		}

		public int GetValidIndex()
		{
			ArrayList IndexAuswahl = new ArrayList ();
			for (int i = 0; i <  NumControls; i ++)
			{
				if (((IsMusterElement )Controls[i]).IsClickOk)
				{
					IndexAuswahl.Add (i);
				}
			}
			// Requires at least one element with IsClickOk; with none, the candidate list is empty
			// and the lookup throws.
			return (int)IndexAuswahl [(LorroMex.Helper.FmRandom.rnd.Next (IndexAuswahl.Count))];
		}
	}
}
