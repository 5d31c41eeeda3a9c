/*
 * A RichTextBox with two jobs: showing a typed answer against the expected one in two colors, and
 * printing rich text onto a PrintPage graphics. The static helpers load RTF into a hidden instance
 * and dispose it afterwards. In between, the text is either drawn run by run with GDI+ (Print) or
 * rendered by the control itself with EM_FORMATRANGE (FormatRange followed by FormatRangeDone).
 * The Win32 structs use sequential layout so they marshal into the layout these messages expect.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GallaRen.Controls
{
public class CsRichTextBox : RichTextBox
    {
    // WinAPI-Messages
    private const int WM_USER = 0x0400;
    /// <summary>
    /// These are the standard rich edit messages at these offsets from WM_USER.
    /// </summary>
    private const int EM_FORMATRANGE = WM_USER + 57;
    private const int EM_SETTARGETDEVICE = WM_USER + 72;

    #region Printing

    [StructLayout(LayoutKind.Sequential)]
    private struct CHARRANGE
        {
        public int cpMin;
        public int cpMax;
        }

    [StructLayout(LayoutKind.Sequential)]
    private struct FORMATRANGE
        {
        public IntPtr hdc;
        public IntPtr hdcTarget;
        public RECT rc;
        public RECT rcPage;
        public CHARRANGE chrg;
        }

    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
        {
        public int left;
        public int top;
        public int right;
        public int bottom;
        }

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Splits Input into alternating runs that either differ from or match Result at the same
    /// positions, and appends each run in WrongInputColor or CorrectInputColor. For Input "abxd"
    /// against "abcd": 'a' matches, so the first run is the matching "ab"; then 'x' differs and is
    /// red; then "d" matches. Characters of Input past the end of Result count as wrong.
    /// </summary>
    public void ShowResult(string Input, string Result)
        {
        string Output = "";
        int Pos = 0;
        Clear();
        do
            {
            int X;
            Output = "";
            for (X = Pos; X < Input.Length; X++)
                {
                if (X >= Result.Length || Input[X] != Result[X])
                    Output += Input[X];
                else
                    break;
                }
            if (Output.Length > 0)
                AppendText(Output, WrongInputColor);
            if (Output.Length == 0)
                {
                for (X = Pos; X < Input.Length; X++)
                    {
                    if (X < Result.Length && Input[X] == Result[X])
                        Output += Input[X];
                    else
                        break;
                    }
                if (Output.Length > 0)
                    AppendText(Output, CorrectInputColor);
                }
            // While Pos is inside Input, one of the two runs always has at least one character, so
            // the loop always makes progress. An empty Input runs the body once, appends nothing
            // and exits.
            Pos += Output.Length;
            }
        while (Pos < Input.Length);
        }

    public void AppendText(string Input, Color color)
        {
        ShowSelectionMargin = false;
        base.AppendText(Input);
        // Selecting the text just appended makes SelectionColor color only that run; the selection
        // stays on it afterwards.
        Select(Text.Length - Input.Length, Input.Length);
        SelectionColor = color;
        }

    /// <summary>
    /// Print the given rich text.
    /// </summary>
    /// <param name="RtfText">Rich text to print</param>
    /// <param name="e">PrintPageEventArgs from PrintPage event</param>
    public static int PrintRtfText(string RtfText, PrintPageEventArgs e, ref int YOffset, int LastChar)
        {
        // The hidden box only lays out the RTF. Print starts at character LastChar and returns the
        // index where the page filled, or -1.
        CsRichTextBox X = new CsRichTextBox();
        X.Visible = false;
        X.Rtf = RtfText;
        int Result = X.Print(LastChar, ref YOffset, e);
        X.Dispose();
        return Result;
        }

    /// <summary>
    /// Renders the whole RTF in a single EM_FORMATRANGE pass, starting at YOffset and going down to
    /// the bottom margin. Unlike PrintRtfText, it returns no continuation index and does not change
    /// YOffset.
    /// </summary>
    public static void PrintRtfText1(string RtfText, PrintPageEventArgs e, ref int YOffset, int LastChar)
        {
        CsRichTextBox X = new CsRichTextBox();
        X.Visible = false;
        X.Rtf = RtfText;
        X.FormatRange(false, e, YOffset, 0, RtfText.Length);
        // FormatRangeDone releases the control's cached formatting information before the hidden
        // box is disposed.
        X.FormatRangeDone();
        X.Dispose();
        }

    #region Old rtf print
    public int Print(int lastChar, ref int yPos, PrintPageEventArgs e)
        {
        // Now, print line-by-line (following carriage return)
        // With each line, print it character by character
        // in the event that we need to print it in different 
        // colors

        Graphics g = e.Graphics;

        int xStart = e.MarginBounds.Left;

        // The loop starts at lastChar, so a caller continues on the next page by passing the index
        // returned for the previous page.
        for (int charIndex = lastChar; charIndex < Text.Length; charIndex++)
            {

            // Selecting a single character is how its color and font are read; the selection moves
            // with every character.
            Select(charIndex, 1);
            char c = Text[charIndex];

            Color cColor = SelectionColor;
            Font selFont = SelectionFont;
            int height = (int)selFont.Height;

            // A newline moves down by the font height plus 3 pixels and returns to the left
            // margin. Once below the bottom margin, the newline's index is returned so the next
            // page restarts there. A space or a tab (char 9) is not drawn and only moves x right
            // by half the font height.
            if (c == '\n')
                {
                // new line
                yPos += height + 3;
                xStart = e.MarginBounds.Left;
                if (yPos > e.MarginBounds.Bottom)
                    {
                    return charIndex;
                    }
                }
            else
            if (c == ' ' || c == 9)
                {
                // tab or space
                xStart += selFont.Height / 2;
                }
            else
                {
                // printable character
                Regex r = new Regex(@"\w",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

                // Collect the whole word using (\w)
                Match match;
                string s = "";
                bool ende = false;
                match = r.Match(c.ToString());
                if (match.Success)
                    {
                    // is a word character
                    ende = true;
                    }
                else
                    {
                    s = c.ToString();
                    }
                StringBuilder help1 = new StringBuilder();
                help1.Append(s);
                // Consecutive word characters are gathered into one string. For "ab c" at index 0,
                // the loop collects "ab" and stops on the space at index 2. A non-word character
                // is drawn on its own.
                while (match.Success)
                    {
                    // is a word character
                    help1.Append(c);
                    charIndex++;
                    if (charIndex >= Text.Length)
                        break;
                    c = Text[charIndex];
                    match = r.Match(c.ToString());
                    }
                s = help1.ToString();
                // Stepping back lets the for loop's increment land on the character that ended the
                // word instead of skipping it. At the end of the text this leaves charIndex on the
                // last index, so the loop ends.
                if (ende)
                    charIndex--;

                Brush cc = new SolidBrush(cColor);
                // The whole run is drawn in the color and font of its first character.
                g.DrawString(s, selFont, cc, (float)xStart, (float)yPos);
                cc.Dispose();
                SizeF size = g.MeasureString(s, selFont);
                xStart += (int)size.Width - 4; // Measure String is not exact!!
                }

            }
        // -1 means all of the remaining text fitted on this page.
        return -1;
        }
    #endregion

    private int HundredthInchToTwips(int n)
        {
        // An inch has 1440 twips, so a hundredth of an inch is 14.4 twips: 100 becomes 1440, and
        // fractions are cut off.
        return (int)(n * 14.4);
        }

    public bool SetTargetDevice(System.Drawing.Graphics g, int lineLen)
        {
        IntPtr res;
        IntPtr hDC = g.GetHdc();
        IntPtr wParam = new IntPtr(HundredthInchToTwips(lineLen));
        // EM_SETTARGETDEVICE takes the device context in wParam and the line width in twips in
        // lParam. The local named wParam is therefore passed as the message's lParam.
        res = SendMessage(Handle, EM_SETTARGETDEVICE, hDC, wParam);
        g.ReleaseHdc(hDC);
        // A nonzero reply means success.
        return (res.ToInt32() == 0) ? false : true;
        }

    public int FormatRange(bool measureOnly, PrintPageEventArgs e, int YOffset, int charFrom, int charTo)
        {
        CHARRANGE XFormatRange;
        XFormatRange.cpMin = charFrom;
        XFormatRange.cpMax = charTo;

        RECT surface;
        // PrintPageEventArgs bounds are in hundredths of an inch, while EM_FORMATRANGE expects
        // twips. The top edge comes from YOffset so rendering can start below content already on
        // the page; the other three sides come from the margins.
        surface.top = HundredthInchToTwips(YOffset);
        surface.bottom = HundredthInchToTwips(e.MarginBounds.Bottom);
        surface.left = HundredthInchToTwips(e.MarginBounds.Left);
        surface.right = HundredthInchToTwips(e.MarginBounds.Right);

        RECT page;
        page.top = HundredthInchToTwips(e.PageBounds.Top);
        page.bottom = HundredthInchToTwips(e.PageBounds.Bottom);
        page.left = HundredthInchToTwips(e.PageBounds.Left);
        page.right = HundredthInchToTwips(e.PageBounds.Right);

        IntPtr hdc = e.Graphics.GetHdc();
        FORMATRANGE fmt;
        fmt.chrg = XFormatRange;
        fmt.hdc = hdc;
        // The same printer DC is used both for rendering and as the target that text is measured
        // against.
        fmt.hdcTarget = hdc;
        fmt.rc = surface;
        fmt.rcPage = page;

        // A wParam of 1 renders into the DC, while 0 only measures.
        IntPtr framesizePointer = new IntPtr(measureOnly ? 0 : 1);
        // The struct is copied into unmanaged memory for the message and freed afterwards. The HDC
        // is held from GetHdc until ReleaseHdc, so no Graphics drawing may take place between
        // those two calls.
        IntPtr lparam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmt));

        Marshal.StructureToPtr(fmt, lparam, false);
        IntPtr res = SendMessage(Handle, EM_FORMATRANGE, framesizePointer, lparam);

        Marshal.FreeCoTaskMem(lparam);
        e.Graphics.ReleaseHdc(hdc);

        // The reply is the index of the first character that did not fit, which can serve as
        // charFrom for the next page.
        return res.ToInt32();
        }

    public void FormatRangeDone()
        {
        // A null lParam makes the control free its cached formatting information.
        IntPtr lparam = new IntPtr(0);
        IntPtr wparam = new IntPtr(0);
        SendMessage(Handle, EM_FORMATRANGE, wparam, lparam);
        }

    #endregion
    /// <summary>
    /// Colors that ShowResult uses for matching and mismatching runs.
    /// </summary>
    public Color CorrectInputColor { get; set; } = Color.Green;
    public Color WrongInputColor { get; set; } = Color.Red;
    }
}
