using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using LorroMex.Helper;
#region Prüfung
namespace LorroMex
{
	/// <summary>
	/// Dient nur zum Prüfen, prüft also nur ob der Code compiliert
	/// </summary>
	public class Prüfung
	{
		private readonly List<string[]> Items = new List<string[]>();
		public Prüfung()
		{

		}
	}
}
#endregion
#region Einkäufe.cs
namespace LorroMex
{
	/// <summary>
	/// Stellt die Lebensmittel für einen Einkauf zusammen
	/// </summary>
	public class Einkäufe
	{
		private readonly List<string[]> Items = new List<string[]>();

		#region Konstruktor
		public Einkäufe(string directory)
		{
			ReadEinkaufsDatei(directory);
		}
		#endregion

		#region ReadEinkaufsDatei()
		private void ReadEinkaufsDatei(string directory)
		{
			string file = Path.Combine(directory, "Lebensmittel.txt");
			try
			{
				StreamReader file2 = null;
				// Only opening the file goes through RepeatOnIoException; the line reading below
				// is not repeated.
				FileIO.RepeatOnIoException(
					new Callback(
						delegate()
						{
							file2 = new StreamReader(file, Encoding.UTF7);
						}
					)
				);
				string s;
				while ((s = file2.ReadLine()) != null)
				{
					// Commas and semicolons both separate words, and one line becomes one article.
					string[] items = s.Split(new []{',', ';'});
					List<string> items2 = new List<string>();
					foreach (string item in items)
					{
						string s1 = item.Trim();

						if (string.IsNullOrEmpty(s1)) continue;

						items2.Add(s1);
					}

					if (items2.Count == 0) continue;

					Items.Add(items2.ToArray());
				}

				file2.Close();

			}
			catch (Exception e)
			{
				// Any failure while opening or reading is rethrown with the original as inner
				// exception.
				throw new Exception("Fehler bein Einlesen der Einkaufsartikel!", e);
			}

		}
		#endregion

		#region GetArticles()
		/// <summary>
		/// Stellt die einzelnen Artikel zusammen
		/// </summary>
		/// <param name="number">Anzahl der Artikel</param>
		/// <returns>Liste der Artikel mit jeweils 1...3 Wörtern je Artikel</returns>
		public List<string[]> GetArticles(int number)
		{
			int maxLen = GetMaxTextLen(number);

			return List.GetRandom(
				Items.FindAll(
					delegate(String[] s)
						{
							// Only the first word is measured against the limit. Every stored
							// entry has at least one word, because lines without words are skipped
							// while reading.
							return s[0].Length <= maxLen;
						}
				),
				number
			);
		}

		/// <summary>
		/// Gibt die maximale Textlänge nach Zahl der Artikel, Längenbegrenzung auf das A4 Papier
		/// </summary>
		private int GetMaxTextLen(int numArtikel)
		{
			// Up to 4 articles allow 5 characters, 5 to 10 articles allow one more than the count
			// (7 articles: 8), and above 10 the limit is 100.
			if (numArtikel <= 4)
			{
				return 5;
			}
			else if (numArtikel <= 5)
			{
				return 6;
			}
			else if (numArtikel <= 6)
			{
				return 7;
			}
			else if (numArtikel <= 7)
			{
				return 8;
			}
			else if (numArtikel <= 8)
			{
				return 9;
			}
			else if (numArtikel <= 9)
			{
				return 10;
			}
			else if (numArtikel <= 10)
			{
				return 11;
			}

			return 100;
		}
		#endregion

	}
}
#endregion
