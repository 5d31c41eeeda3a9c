using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Data;
using LorroMex;
using Xunit;

namespace LorroMex.Tests
{
    /// <summary>
    /// Wortpaare suchen, Würfel zählen, Symbole suchen, Pfadfinder: je eine Runde durch die Form,
    /// danach wird das gespeicherte Ergebnis gelesen.
    /// </summary>
    [Collection("Data")]
    public class GameTests3 : BehindLicenceCheck
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public GameTests3() : base("games3")
        {
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, Any).GetValue(o);
        }

        static void Handler(Form form, string name)
        {
            form.GetType().GetMethod(name, Any).Invoke(form, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Klick, wie ihn ein Anwender auslöst.</summary>
        static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
        }

        static T Open<T>() where T : Form, new()
        {
            T form = new T();
            form.Show();
            Application.DoEvents();
            return form;
        }

        static void Close(Form form)
        {
            form.Close();
            form.Dispose();
        }


        /// <summary>
        /// Marks every equal pair and one pair with a difference: all found, one error, so the
        /// level (rise only without errors) stays.
        /// </summary>
        [Fact]
        public void Wortpaare_RoundWithOneWrongMark_SavesPointsAndKeepsLevel()
        {
            var form = Open<DordeNo.Wortpaare>();
            try
            {
                var level = (CsGameLevel)Field(form, "GameLevel");
                level.CurrentLevel = level.GetLevelParameter(1);
                Handler(form, "buttonStart_Click");

                var elems = ((CsMusterElementCollection)Field(Field(form, "Übung"), "ElemCollection")).Controls.Cast<Control>().ToList();
                foreach (Control c in elems.Where(c => ((IsMusterElement)c).IsClickOk))
                    Click(c);
                Click(elems.First(c => !((IsMusterElement)c).IsClickOk));
                Handler(form, "buttonFertig_Click");

                var result = Assert.IsType<CsPlayResultPoints>(Assert.Single(SavedResults(EsGames.Wortpaare)));
                Assert.True(result.Successful);
                Assert.Equal(1, result.Level);
                Assert.True(result.Points > 0);
                Assert.Equal(1, level.CurrentLevel.Level);
            }
            finally { Close(form); }
        }

        /// <summary>
        /// Opened again by the same user (no user change), the game resumes the level of the last
        /// result instead of computing from errors it has not counted yet.
        /// </summary>
        [Fact]
        public void Wortpaare_ReopenedBySameUser_ResumesLastLevel()
        {
            CsPlayResultPoints last = new CsPlayResultPoints(userId);
            last.Level = 2;
            last.Points = 100;
            CsApplicationData.GetGamePlayResults(EsGames.Wortpaare).Add(last);
            Close(Open<DordeNo.Wortpaare>());

            var form = Open<DordeNo.Wortpaare>();
            try
            {
                Assert.Equal(2, ((CsGameLevel)Field(form, "GameLevel")).CurrentLevel.Level);
            }
            finally { Close(form); }
        }

        /// <summary>A wrong count is refused and nothing is saved; the right one saves the result.</summary>
        [Fact]
        public void WuerfelZaehlen_WrongThenRightCount_SavesOneUnsuccessfulResult()
        {
            var form = Open<DordeNo.WuerfelZaehlen>();
            try
            {
                Handler(form, "buttonStart_Click");
                int augen = (int)Field(Field(form, "Aufgabe"), "result");
                var eingabe = (TextBox)Field(form, "textBoxAnzahl");

                eingabe.Text = (augen + 1).ToString();
                Handler(form, "buttonPrüfen_Click");
                Assert.Empty(CsApplicationData.GetGamePlayResults(EsGames.WuerfelZaehlen));

                eingabe.Text = augen.ToString();
                Handler(form, "buttonPrüfen_Click");
                var result = Assert.IsType<CsPlayResultTime>(Assert.Single(SavedResults(EsGames.WuerfelZaehlen)));
                Assert.False(result.Successful);
                Assert.False(eingabe.Enabled);
            }
            finally { Close(form); }
        }

        /// <summary>
        /// Finds every symbol equal to the template without a wrong click: saved as successful and
        /// the level rises.
        /// </summary>
        [Fact]
        public void SymboleSuchen_AllFoundWithoutError_SavesAndRaisesLevel()
        {
            var form = Open<DordeNo.SymboleSuchen>();
            try
            {
                var level = (CsGameLevel)Field(form, "GameLevel");
                level.CurrentLevel = level.GetLevelParameter(0);
                Handler(form, "buttonStart_Click");

                var elems = ((CsMusterElementCollection)Field(Field(form, "Übung"), "ElemCollection")).Controls.Cast<Control>().ToList();
                Assert.Contains(elems, c => !((IsMusterElement)c).IsClickOk);
                foreach (Control c in elems.Where(c => ((IsMusterElement)c).IsClickOk))
                    Click(c.Controls[0]);
                Handler(form, "buttonFertig_Click");

                var result = Assert.IsType<CsPlayResultPoints>(Assert.Single(SavedResults(EsGames.SymboleSuchen)));
                Assert.True(result.Successful);
                Assert.Equal(0, result.Level);
                Assert.Equal(1, level.CurrentLevel.Level);
            }
            finally { Close(form); }
        }

        /// <summary>
        /// "Fertig" without a click: the symbols not found count as errors, so the failure is saved
        /// and the level does not rise.
        /// </summary>
        [Fact]
        public void SymboleSuchen_FertigWithoutClick_SavesFailureAndKeepsLevel()
        {
            var form = Open<DordeNo.SymboleSuchen>();
            try
            {
                var level = (CsGameLevel)Field(form, "GameLevel");
                level.CurrentLevel = level.GetLevelParameter(0);
                Handler(form, "buttonStart_Click");
                Handler(form, "buttonFertig_Click");

                Assert.False(Assert.Single(SavedResults(EsGames.SymboleSuchen)).Successful);
                Assert.Equal(0, level.CurrentLevel.Level);
            }
            finally { Close(form); }
        }

        /// <summary>
        /// Learns the path, clicks one wrong field and then the path: the error is counted and
        /// the solved task saves its points.
        /// </summary>
        [Fact]
        public void PfadFinder_PathWithOneWrongField_CountsErrorAndSavesPoints()
        {
            var form = Open<DordeNo.PfadFinder>();
            try
            {
                Handler(form, "buttonStart_Click");
                var layout = (DordeNo.PfadFinderLayoutControl)Field(form, "LayoutPanel");
                ArrayList path = layout.DefaultPath;
                Handler(form, "buttonLos_Click");

                Click(layout.Controls[Enumerable.Range(0, layout.Controls.Count).First(i => i != (int)path[0])]);
                foreach (int node in path)
                    Click(layout.Controls[node]);

                Assert.Equal(1, layout.NumErrors);
                var result = Assert.IsType<CsPlayResultPoints>(Assert.Single(SavedResults(EsGames.PfadFinder)));
                Assert.True(result.Points > 0);
                Assert.Equal("ErgebnisAnzeigen", Field(form, "gameState").ToString());
            }
            finally { Close(form); }
        }
    }
}
