using System;
using System.Collections;
using LorroMex.Helper;

namespace DordeNo
{
	/// <summary>
	/// Grid of NumCols x NumRows nodes numbered row by row from 0; the left edge is column 0 and
	/// the goal is the last column.
	/// </summary>
	public class NodesMatrix
	{		
		private int NumRows;
		private int NumCols;
		Hashtable NeighborHash = new Hashtable();  
		
		public NodesMatrix(int NumCols, int NumRows)
		{
			this.NumCols = NumCols;
			this.NumRows = NumRows;
		}
		
		/*	gibt den Knoten-Index einer bestimmten zeile/spalte zurück*/
		public int GetNode (int Col, int Row)
		{
			// Example with NumCols 5: column 2, row 3 gives 5*3+2 = 17.
			return (NumCols * Row + Col);
		}			
		
		protected bool IsValidNode(int Node)
		{
			if (Node < 0 || Node >= NumRows * NumCols) return false;
			return true;
		}
		
		protected int GetRow(int Node)
		{
			return (Node / NumCols);
		}
		
		protected int GetCol(int Node)
		{
			// Same as Node % NumCols; for 17 with NumCols 5 this gives 17 - 15 = 2.
			return (Node - (Node / NumCols) * (NumCols));
		}
		
		protected int GetLeftNode(int Node)
		{					
			int Left = Node - 1;			
			// The row check stops a step from column 0 wrapping to the end of the row above.
			if (IsValidNode(Left) && (GetRow(Node) == GetRow(Left)))
				return Left;
			return -1;
		}
		
		protected int GetRightNode(int Node)
		{			
			int Right = Node + 1;			
			if (IsValidNode(Right) && (GetRow(Node) == GetRow(Right)))
				return Right;
			return -1;
		}
		
		protected int GetUpperNode(int Node)
		{			
			int Upper = Node - NumCols;
			// A valid index one row away always has the same column, so only the range check can
			// fail here.
			if (IsValidNode(Upper) && (GetCol(Node) == GetCol(Upper)))
				return Upper;
			return -1;
		}
		
		protected int GetLowerNode(int Node)
		{			
			int Lower = Node + NumCols;
			if (IsValidNode(Lower) && (GetCol(Node) == GetCol(Lower)))
				return Lower;
			return -1;
		}
		
		/* fügt ein Knoten in die List ein, aber nur wenn dieser Knoten nicht im Pfad vorkommt */
		protected bool AddNode(ArrayList List, int Node, ArrayList ForbiddenNodes)
		{
			// Negative nodes are the -1 the Get...Node methods return for a missing neighbor and
			// are never added.
			if (Node >= 0)							
			{
				if (ForbiddenNodes != null && NodeInPath(Node,ForbiddenNodes))
					return false;
				List.Add(Node);
				return true;				
			}
			return false;						
		}	
		
		//prüft ob ein Knoten (Node) im Pfad (Path) vorkommt
		public bool NodeInPath(int Node, ArrayList Path)
		{
			for (int i = Path.Count - 1; i >= 0; i--) {
				if (Node == (int)Path[i])
					return true;
			}
			return false;
		}	

		/*gibt alle Nachbarknoten zurück, die vom Knoten  Node aus erreichbar sind*/
		protected ArrayList GetNeighbors(int Node)
		{				
			return (ArrayList) NeighborHash[Node];
		}
		
		protected bool IsNeighbor(int Node1, int Node2)
		{
			ArrayList List = GetNeighbors(Node1);
			return NodeInPath(Node2, List);
		}		
		
		private void CreateNeighbors()
		{
			// Neighbors are built once and cached; a grid size change after that would need a new
			// NodesMatrix.
			if (NeighborHash.Count == NumRows * NumCols) { //Nachbar wurden schon erstellt, werden also nicht neu erstellt
				return;
			}
				
			for (int i = 0; i < NumRows * NumCols; i++) 
			{				
				ArrayList Neighbors = new ArrayList();
				AddNode(Neighbors, GetUpperNode(i), null);
				AddNode(Neighbors, GetLeftNode(i), null);
				AddNode(Neighbors, GetRightNode(i), null);
				AddNode(Neighbors, GetLowerNode(i), null);
								
				NeighborHash[i] = Neighbors;
			}
		}
		
		
		/* 	gibt einen zufälligen gültigen Pfad zurück (z.B. für die Score-Berechnung) - Eingestellt ist immer die gewünschte Länge des Pfades
		 * 	Es wird nicht darauf geachtet, ob der Pfad das Ziel erreicht, aber die Pfadlänge wird immer eingehalten. 
		 */
		public ArrayList GetRandomPath(int Länge)
		{
			ArrayList Pfade= null;
			if (Länge > 1 && NumCols > 1 && (Länge < NumCols || Länge > NumRows * (NumCols - 1) + 1))
				throw new ArgumentOutOfRangeException("Länge");
			// Starts one path at column 0 of every row and retries from scratch if every path dies
			// before reaching the length.
			do { 																//Stelle einen Vorrat an möglichen Pfaden bis zur Länge Pfadlänge zu. Von diesem Vorrat werden immer wieder Pfade entnommen
				Pfade = new ArrayList();
				for (int i = 0; i < NumRows; i++)  
				{
					ArrayList neuerPfad = new ArrayList();
					neuerPfad.Add(GetNode(0,i));								//Den ersten beliebigen Knoten im Pfad auswählen. Da der Pfad rein zufällig ist, stehen alle Knoten in der 1. Spalte zur Verfügung
					Pfade.Add(neuerPfad);
				}	
				GetValidPath(Pfade, Länge);										//Pfad auffüllen, bis gewünschte Pfadlänge erreicht ist
			} while (Pfade.Count == 0);											//Falls der Pfadvorrat leer sein sollte, wird einfach ein neuer Pfad für die 1. Spalte erstellt.						
			return (ArrayList) Pfade[FmRandom.rnd.Next(Pfade.Count)];	        //gibt einen zufällig ausgewählten Pfad zurück
		}
		
		
		/* 	überprüft ob eine gewisse Anzahl an Knoten im Ziel ist und wenn nicht, werden Knoten dazugefügt, bis die Pfade die gewünschte Länge erreicht haben */
		public void GetValidPath(ArrayList Pfade, int MaxLen)
		{														
			// The start node already counts toward the length, so MaxLen-1 steps are added; a
			// MaxLen of 1 or less adds nothing.
			for (int i = 0; i < (MaxLen - 1) ; i++)						  //es soll ein zufälliger Pfad mit der gewünschten Länge erzeugt werden. Dazu ist es nötig, die Länge der obersten 1. Ebene abzuziehen
			{
				ExpandWithNeighbors(Pfade, MaxLen);
			}
		}
		
		/* fügt alle Pfade auf Pfade um einen Knoten bis zur Länge MaxLen hinzu. Kommt der Pfad nicht mehr zuweiter, wird  er von der Liste gelöscht.
		 * Pfade werden nicht weiter verlängert, wenn sie das Ziel schon erreicht haben */
		protected bool ExpandWithNeighbors(ArrayList Pfade, int MaxLen)
		{
			if (Pfade.Count == 0)
				return false;
			ArrayList Erweiterungen = new ArrayList();
			ArrayList AusRennendePfade = new ArrayList();
			ArrayList a,b;
			ArrayList NeuerPfad;
			// Checked on the first path only, assuming all paths share one length; on the last
			// step only goal-column nodes are allowed, before it goal nodes are refused.
			bool PfadInZiel = (((ArrayList) Pfade[0]).Count + 1 == MaxLen);
			int Status = 0;
			int NewNode = -1;
			
			bool tmp;
			
			int Count = Pfade.Count;
			CreateNeighbors();																//Erstelle die Nachbarn für einen Knoten, falls noch nicht geschen
			
			/* Die HashTable übernimmt jetzt das kreieren der Nachbarn und die Suche, welche Nachbarn noch nicht im Pfad sind
			 * Das Feststellen, ob der Pfad das Ziel erreicht hat, bleibt unberührt. 
			 */ 
			for (int PfadNum = 0; PfadNum < Count; PfadNum++)								//gehe die Pfade mit verschiedenen Ressourcen durch und bearbeite sie...
			{
				a = (ArrayList) Pfade[PfadNum];
				Status = 0;
				// Each path extends from its last node and never revisits a node already in it.
				b = GetNeighbors((int)a[a.Count - 1]);	//Nachbarn von letztem Knoten des Pfad a's
				foreach (int x in b)      				//Foreach-Schleife für alle Nachbarn (oben, links, rechts, unten)
				{
					tmp = KnotenImZiel(x);										       		//prüft, ob x Knoten im Ziel ist
					if (NodeInPath(x, a)||(!PfadInZiel&&tmp)||(PfadInZiel && !tmp))    			//Nachbar muss in linker UND rechter Bedingung einzeln erfüllt sein
						continue;													//prüft ob der Knoten im aktuellen Pfad vorkommt, wenn nicht darf angehängt werden. Auch wird nur Nachbar angehängt, wenn Pfade das Ziel noch nicht erreicht haben
												
						// The first allowed neighbor extends the path itself; every other one has
						// a 50 % chance of forking a copy of the path.
						if (Status == 0) {
							NewNode = x;
							Status = 1;
						}
						else {
							// The fork copies a before the first neighbor is appended to it at the
							// end of the loop.
							if (FmRandom.rnd.Next(100) < 50) continue;
							NeuerPfad = new ArrayList(a);
							NeuerPfad.Add(x);
							Erweiterungen.Add(NeuerPfad);
							Status = 2;
						}
				} // foreach
														
				// NewNode is not reset per path, so a path with no allowed neighbor still gets the
				// node chosen for the previous path.
				if (NewNode >= 0) a.Add(NewNode);
				// Status 0 means no neighbor was allowed and the path is dropped.
				if (Status == 0) {
					AusRennendePfade.Add(a);
				}
			}   // for PfadNum

			// add expending path to full path list
			Pfade.AddRange(Erweiterungen);
			// remove running out paths from path list
			foreach (ArrayList c in AusRennendePfade) {
				Pfade.Remove(c);
			}
			
			return true;
		}
		
		private bool KnotenImZiel(int Node)
		{
			if (GetCol(Node) == NumCols - 1)
				return true;
			return false;
		}
		
		
		public bool PfadAmZiel(ArrayList Pfad)
		{
			if (Pfad.Count == 0)
				return false;
			int Node = (int)Pfad[Pfad.Count-1];
			if (GetCol(Node) == NumCols - 1)
				return true;
			return false;
		}		
		
		public void PrintMatrix(ArrayList Pfad)
		{
			int Index = 0;
			for (int i = 0; i < NumRows*NumCols; i++)
			{				
				string status = " .";
				if (Pfad  != null)
				{
					for (Index = 0; Index < Pfad.Count; Index++)
					{
						if ((int)Pfad[Index] == i)
						{
							status = Index.ToString("d2");
						}
					}
				}
				
				Console.Write(status + " ");
				if ((i + 1) % NumCols == 0 && i != 0)
				{
					Console.WriteLine("\n");
				}
			}
			Console.WriteLine("\n\n");
		}
	}
}
