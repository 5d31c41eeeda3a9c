/*
 * Builds a printable report as one RTF string and prints it onto a page. Callers append in order:
 * AddHeader for the title, the period and the table header row, then AddLine once per result row,
 * then AddTableEnd. Print hands the accumulated text to CsRichTextBox.PrintRtfText1, and Clear
 * empties it for the next report. Each template carries placeholder tags that string.Replace swaps
 * for the caller's values before the text is appended.
 */
using System.Drawing.Printing;
using System;

namespace GallaRen.Controls
{
public class CsHighscoreReport
    {
    /// <summary>
    /// These tags must appear exactly as written in the templates below; if a tag is missing,
    /// Replace leaves the template as it is and the value is dropped without any error.
    /// </summary>
    private string TagTitel = "<Titel>";
    private string TagZeitraum = "<Zeitraum>";
    private string TagNr = "<nr>";
    private string TagDatum = "<Datum>";
    private string TagAnwender = "<Anwender>";
    private string TagErgebnis = "<Ergebnis>";

    private string Überschrift = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031\deflangfe1031{\fonttbl{\f0\fswiss\fprq2\fcharset0 Arial;}{\f1\fswiss\fprq2\fcharset0 Microsoft Sans Serif;}}{\colortbl ;\red0\green0\black255;}\viewkind4\uc1\pard\nowidctlpar\qc\fs16 LorroMex - Auswertungen\par\par\pard\nowidctlpar\qc\b\f0\fs44 <Titel>\f1\fs17\par\pard\nowidctlpar\b0\par\par\pard\nowidctlpar\qc\fs32Zeitraum: <Zeitraum>\par\fs17\par\fs24\par\par\pard\nowidctlpar\fs17\par\cf1\b\par\par";

    /// <summary>
    /// The \cellx values are the right cell edges in twips. They must match the ones in
    /// TabellenZeile so the header and the rows line up in four columns; the first column's heading
    /// is empty.
    /// </summary>
    private string TabellenKopf = @"\viewkind4\uc1\trowd\trgaph70\trleft-70\trbrdrt\brdrs\brdrw10 \trbrdrl\brdrs\brdrw10 \trbrdrb\brdrs\brdrw10 \trbrdrr\brdrs\brdrw10 \clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx426\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx1843\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx6839\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx9142\pard\intbl\f0\fs20\cell\b Datum\cell Anwender\cell Ergebnis\cell\b0\f1\fs24\row\pard\f2\fs20";

    private string TabellenZeile = @"\viewkind4\uc1\trowd\trgaph70\trleft-70\trbrdrt\brdrs\brdrw10 \trbrdrl\brdrs\brdrw10 \trbrdrb\brdrs\brdrw10 \trbrdrr\brdrs\brdrw10 \clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx426\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx1843\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx6839\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs \cellx9142\pard\intbl\f0\fs20\ <nr>\cell <Datum>\cell <Anwender>\cell <Ergebnis>\cell\f1\fs24\row";

    private string TabellenEnde = @"\pard\f2\fs20\par";

    /// <summary>
    /// The report text grows only through the Add methods and is reset only by Clear.
    /// </summary>
    private string RtfText = "";

    public void AddHeader(string Titel, DateTime StartDate)
        {
        string Kopf = Überschrift;
        Kopf = Kopf.Replace(TagTitel, Titel);
        // A start date before 1 January 1999 prints as "alles bis" plus today's date. A later date
        // prints as a range from the start date to today. Both dates use the current culture's
        // short date format.
        if (StartDate < new DateTime(1999, 1, 1))
            {
            Kopf = Kopf.Replace(TagZeitraum, "alles bis " + DateTime.Now.ToShortDateString());
            }
        else
            {
            Kopf = Kopf.Replace(TagZeitraum, StartDate.ToShortDateString() + " - "
                + DateTime.Now.ToShortDateString());
            }
        // The table header row follows the heading directly, so rows from AddLine can be appended
        // right after it.
        Kopf += TabellenKopf;
        RtfText += Kopf;
        }

    public void AddTableEnd()
        {
        RtfText += TabellenEnde;
        }

    public void AddLine(string Nr, string Datum, string Anwender, string Ergebnis)
        {
        // Each call works on a fresh copy of the row template, so the tags are still there for the
        // next row.
        string TZ = TabellenZeile;
        TZ = TZ.Replace(TagNr, Nr);
        TZ = TZ.Replace(TagDatum, Datum);
        TZ = TZ.Replace(TagAnwender, Anwender);
        TZ = TZ.Replace(TagErgebnis, Ergebnis);
        RtfText += TZ;
        }

    public void Print(PrintPageEventArgs e)
        {
        // The y offset starts at the top margin, so the report begins at the top of the printable
        // area.
        int LastChar = e.MarginBounds.Top;
        CsRichTextBox.PrintRtfText1(RtfText, e, ref LastChar, 0);
        }

    public void Clear()
        {
        RtfText = "";
        }
    }
}
