using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using Xunit;

namespace LorroMex.Tests
{
    /// <summary>
    /// Wortanfang suchen, Zitate, Kopfrechnen: je eine Runde durch die Handler der Form, danach
    /// wird das gespeicherte Ergebnis gelesen.
    /// </summary>
    [Collection("Data")]
    public class GameTests2 : BehindLicenceCheck
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public GameTests2() : base("games2")
        {
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        static void Handler(object form, string name)
        {
            form.GetType().GetMethod(name, Any).Invoke(form, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        static T Open<T>() where T : Form, new()
        {
            T form = new T();
            form.Show();
            Application.DoEvents();
            return form;
        }

        static int Count(EsGames game)
        {
            CsPlayDataCollectionBase results = CsApplicationData.GetGamePlayResults(game);
            return results == null ? 0 : results.Count;
        }

        static CsPlayDataBase LastResult(EsGames game)
        {
            CsPlayDataCollectionBase results = CsApplicationData.GetGamePlayResults(game);
            return (CsPlayDataBase)results[results.Count - 1];
        }

        /// <summary>
        /// A wrong beginning, also one with two slips, is refused, the tip unlocks when its timer
        /// fires, and the beginning typed in lower case is accepted and ends the round with the
        /// solve time saved.
        /// </summary>
        [Fact]
        public void Wortanfang_WrongThenTolerantBeginning_SavesSolveTime()
        {
            var form = Open<DordeNo.Wortkombination.Wortkombination>();
            try
            {
                int before = Count(EsGames.Wortanfang);
                Handler(form, "buttonNew_Click");
                var list = Field<DordeNo.Wortkombination.CombiList>(form, "List");
                var text = Field<TextBox>(form, "textBoxSolution");
                Assert.Equal(list.Postfix1, Field<Label>(form, "labelPostfix1").Text);
                Assert.False(Field<CsStdButton>(form, "buttonTip").Enabled);

                text.Text = "Qxz";
                Handler(form, "buttonTest_Click");
                Assert.True(text.Enabled);
                Assert.Equal(before, Count(EsGames.Wortanfang));

                // Two wrong letters, each followed by a right one, are more than the one slip allowed.
                char[] twoSlips = list.Prefix.ToLower().ToCharArray();
                twoSlips[0] = twoSlips[2] = 'x';
                text.Text = new string(twoSlips);
                Handler(form, "buttonTest_Click");
                Assert.True(text.Enabled);
                Assert.Equal(before, Count(EsGames.Wortanfang));

                Handler(form, "timerTipp_Tick");
                Assert.True(Field<CsStdButton>(form, "buttonTip").Enabled);

                text.Text = list.Prefix.ToLower();
                Application.DoEvents();

                Assert.Equal(list.Prefix, text.Text);
                Assert.False(text.Enabled);
                Assert.Equal(before + 1, Count(EsGames.Wortanfang));
                var result = (CsPlayResultTime)LastResult(EsGames.Wortanfang);
                Assert.True(result.Successful);
                Assert.True(list.Solved);
            }
            finally { form.Close(); }
        }

        /// <summary>
        /// On a fresh user file Start finds the text files (rows added by Abgleich), shows one
        /// with its level's effect, and Normal after more than 3 s saves the reading time.
        /// </summary>
        [Fact]
        public void Zitate_StartOnFreshUserFile_ShowsTextAndSavesReadingTime()
        {
            var form = Open<DordeNo.Textlesung.Textlesung>();
            try
            {
                int before = Count(EsGames.Zitate);
                var label = Field<DordeNo.Textlesung.CsTextLabel>(form, "labelText");
                label.SetTextEffect(1);     // an effect before any text was read
                Handler(form, "buttonStart_Click");
                var texte = Field<DordeNo.Textlesung.TextFileList>(form, "Texte");
                Assert.True(texte.Table.Rows.Count >= 2);
                if (texte.TextType == 1)
                {
                    Assert.Equal(DordeNo.Textlesung.DrawEffect.NoSpace, label.SpecialDrawMode);
                    Assert.DoesNotContain(" ", label.Text);
                }
                else
                {
                    Assert.Equal(DordeNo.Textlesung.DrawEffect.Backwards, label.SpecialDrawMode);
                    Assert.NotEqual(label.OutText, label.Text);
                }
                // The text file is closed after reading, and NoSpace leaves no NUL characters behind the text.
                using (new FileStream(texte.TextFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                label.SpecialDrawMode = DordeNo.Textlesung.DrawEffect.NoSpace;
                Assert.DoesNotContain("\0", label.Text);

                System.Threading.Thread.Sleep(3200);
                Handler(form, "buttonNormal_Click");

                Assert.Equal(DordeNo.Textlesung.DrawEffect.None, label.SpecialDrawMode);
                Assert.Equal(before + 1, Count(EsGames.Zitate));
                var result = (CsPlayResultTime)LastResult(EsGames.Zitate);
                Assert.True(result.Successful);
                Assert.True(result.Time >= 3);
                Assert.True(texte.Solved);
            }
            finally { form.Close(); }
        }

        /// <summary>A reading of 3 seconds or less is dropped: Normal right after Start saves nothing.</summary>
        [Fact]
        public void Zitate_NormalRightAfterStart_SavesNothing()
        {
            var form = Open<DordeNo.Textlesung.Textlesung>();
            try
            {
                int before = Count(EsGames.Zitate);
                Handler(form, "buttonStart_Click");
                Handler(form, "buttonNormal_Click");

                Assert.Equal(before, Count(EsGames.Zitate));
                Assert.False(Field<DordeNo.Textlesung.TextFileList>(form, "Texte").Clock.Running);
            }
            finally { form.Close(); }
        }

        /// <summary>
        /// Plays one round of three numbers up to 20 and types the sum plus <paramref name="fehler"/>;
        /// returns the text of the numbers shown after a wrong sum (null if none was shown).
        /// </summary>
        static string KopfrechnenRunde(DordeNo.KopfrechnenVorlesen form, int fehler)
        {
            string shown = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f is DordeNo.ErgebnisAbfrageForm)
                    {
                        Field<TextBox>(f, "textBoxErgebnis").Text = (Field<int>(form, "Summe") + fehler).ToString();
                        Handler(f, "buttonOk_Click");
                    }
                    else if (f is DordeNo.ErgebnisAnzeigeForm)
                    {
                        shown = Field<Label>(f, "labelZahlen").Text;
                        Handler(f, "buttonOk_Click");
                    }
                }
            };
            var level = Field<CsGameLevel>(form, "GameLevel");
            level.CurrentLevel = level.GetLevelParameter(0);
            var bereich = Field<CsGameLevel>(form, "GameLevelWertebereich");
            bereich.CurrentLevel = bereich.GetLevelParameter(1);

            Handler(form, "buttonStart_Click");
            Handler(form, "buttonWeiter_Click");
            timer.Start();
            Handler(form, "buttonWeiter_Click");
            timer.Dispose();
            return shown;
        }

        /// <summary>
        /// Three numbers are read in the chosen range; a wrong sum shows the numbers read and saves
        /// an unsuccessful result without points.
        /// </summary>
        [Fact]
        public void Kopfrechnen_WrongSum_ShowsNumbersReadAndSavesFailure()
        {
            var form = Open<DordeNo.KopfrechnenVorlesen>();
            try
            {
                int before = Count(EsGames.Kopfrechnen);
                string shown = KopfrechnenRunde(form, 1);

                var zahlen = Field<ArrayList>(form, "VorgeleseneZahlen").Cast<int>().ToList();
                Assert.Equal(3, zahlen.Count);
                Assert.All(zahlen, z => Assert.InRange(z, 1, 20));
                Assert.Equal(string.Join(" + ", zahlen) + " = " + zahlen.Sum(), shown);
                Assert.Equal(before + 1, Count(EsGames.Kopfrechnen));
                var result = (CsPlayResultPoints)LastResult(EsGames.Kopfrechnen);
                Assert.False(result.Successful);
                Assert.Equal(0, result.Points);
                Assert.Equal(0, result.Level);
            }
            finally { form.Close(); }
        }

        /// <summary>
        /// The right sum scores the sum plus 2 per number and shows the result panel; opened again
        /// (as the menu opens a new form), the game starts a round in the default number range.
        /// </summary>
        [Fact]
        public void Kopfrechnen_RightSum_SavesSumPlusTwoPerNumberAndNextOpeningStarts()
        {
            var form = Open<DordeNo.KopfrechnenVorlesen>();
            try
            {
                int before = Count(EsGames.Kopfrechnen);
                Assert.Null(KopfrechnenRunde(form, 0));

                int summe = Field<int>(form, "Summe");
                Assert.Equal(before + 1, Count(EsGames.Kopfrechnen));
                var result = (CsPlayResultPoints)LastResult(EsGames.Kopfrechnen);
                Assert.True(result.Successful);
                Assert.Equal(summe + 3 * 2, result.Points);
                Assert.True(Field<Panel>(form, "panelErgebnis").Visible);
            }
            finally { form.Close(); }

            form = Open<DordeNo.KopfrechnenVorlesen>();
            try
            {
                Handler(form, "buttonStart_Click");
                Assert.InRange(Assert.Single(Field<ArrayList>(form, "VorgeleseneZahlen").Cast<int>()), 1, 10);
            }
            finally { form.Close(); }
        }
    }
}
