/*
 * A text box with three additions. Return either moves focus to the next control or shows the
 * CsTabInfo hint. Typed text is checked on every edit update and rolled back to the last accepted
 * text when it breaks the numeric or no-space rule. Some key messages are copied to the control
 * set in KeyboardSendControl. The check is driven from WndProc, and the key handling from
 * ProcessCmdKey and PreProcessMessage.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System;
using System.Runtime.InteropServices;
using LorroMex.Helper;

namespace GallaRen.Controls
{
public class CsTextBox : TextBox
    {
    /// <summary>
    /// Windows message shenanigans
    /// </summary>
    [DllImport("user32", CharSet = CharSet.Auto)]
    private extern static int SendMessage(int hWnd, int Msg, int wParam, int lparam);

    public Control KeyboardSendControl { get; set; }

    [Description("Message Ausgeben, wenn RETURN anstelle von TAB eingegeben wurde")]
    public bool ShowMessageOnReturn { get; set; } = true;

    [Description("Bescheibt die erlaubten Daten")]
    public InputTypeEnum InputType { get; set; } = InputTypeEnum.All;

    [Description("Soll bei der Eingabe von RETURN auf ds nächste Eingabefeld gesprungen werden?")]
    [DefaultValue(false)]
    public bool UseReturnAsTab { get; set; } = false;

    // Sind Leerzeichen erlaubt?
    [Description("Sind Leerzeichen erlaubt?")]
    [DefaultValue(true)]
    public bool IsSpaceAllowed { get; set; } = true;

    /// <summary>
    /// Handle the reflected EN_UPDATE notification
    /// </summary>
    /// <param name="msg"></param>
    protected override void WndProc(ref Message msg)
        {
        // This matches WM_COMMAND (0x111) with EN_UPDATE (0x400) in the high word of wParam.
        // Masking with 0xFFF also matches the reflected form that Windows Forms sends back to the
        // control at 0x2000 plus the message.
        if (((msg.Msg & 0xFFF) == 0x111) && (msg.WParam.ToInt32() >> 16) == 0x400)
            {
            OnUpdate();
            }

        base.WndProc(ref msg);
        }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
        // UseReturnAsTab is checked first, so with both options on, Return moves focus and no hint
        // appears.
        if (keyData == Keys.Return && UseReturnAsTab)
            {
            this.FindForm().SelectNextControl(this, true, true, true, true);
            return true;
            }
        else
        if (keyData == Keys.Return && ShowMessageOnReturn)
            {
            CsTabInfo.Show();
            return true;
            }
        else
            return base.ProcessCmdKey(ref msg, keyData);
        }

    public override bool PreProcessMessage(ref Message msg)
        {
        // For performance, since this message gets called a lot...
        if (KeyboardSendControl == null)
            return base.PreProcessMessage(ref msg);

        // Need to forward key messages to the "keyboard"
        if (msg.Msg == 0x100
            || msg.Msg == 0x0102
            || msg.Msg == 0x0106
            || msg.Msg == 0x0101
            )
            {
            // Only key down, key up, character and system character messages are considered. Of
            // these, the ones forwarded are Return (0x0D), Escape (0x1B), anything typed with Alt
            // held (bit 29 of lParam), and the extended-key (bit 24) Up, Down, Page Down, Page Up,
            // Home and End. For character messages, wParam holds the character, and carriage
            // return and escape have the same codes there.
            if (
                msg.WParam.ToInt32() == 0x0D
                || msg.WParam.ToInt32() == 0x1B
                || (msg.LParam.ToInt32() & 0x20000000) != 0
                || ((msg.LParam.ToInt32() & 0x01000000) != 0
                    && (msg.WParam.ToInt32() == 0x26 || msg.WParam.ToInt32() == 0x28 || msg.WParam.ToInt32() == 0x22 || msg.WParam.ToInt32() == 0x21 ||
                      msg.WParam.ToInt32() == 0x24 || msg.WParam.ToInt32() == 0x23))
               )
                {
                SendMessage(KeyboardSendControl.Handle.ToInt32(),
                    msg.Msg,
                    msg.WParam.ToInt32(),
                    msg.LParam.ToInt32()
                    );
                // Focus returns to this box after the message has been forwarded.
                this.Focus();
                // Up, Down, Home and End are consumed here. Page Up, Page Down, Return, Escape and
                // Alt combinations also go on to normal processing.
                if (msg.WParam.ToInt32() == 0x26
                    || msg.WParam.ToInt32() == 0x28
                    || msg.WParam.ToInt32() == 0x24
                    || msg.WParam.ToInt32() == 0x23
                      )
                    {
                    // no more processing, to avoid windows beepin'
                    return true;
                    }
                }
            }
        return base.PreProcessMessage(ref msg);
        }

    /// <summary>
    /// Holds the last text that passed the checks, and is restored when a check fails.
    /// </summary>
    private string LastInputStr = string.Empty;

    private void OnUpdate()
        {
        bool EingabeFehler = false;
        // An empty box is accepted without any check.
        if (this.TextLength == 0)
            return;
        if (InputType == InputTypeEnum.Numeric)
            {
            for (int i = 0; i < TextLength; i++)
                {
                // Char.IsDigit accepts any Unicode decimal digit, not only 0–9. For "12a", the
                // check fails at index 2 and the text goes back to "12" with the caret at the end.
                if (Char.IsDigit(this.Text[i]) == false)
                    {
                    EingabeFehler = true;
                    break;
                    }
                }
            }
        // The space rule applies whatever InputType is.
        if (!IsSpaceAllowed)
            {
            if ((Text.IndexOf(' ')) >= 0)
                {
                EingabeFehler = true;
                }
            }
        if (EingabeFehler)
            {
            this.Text = LastInputStr;
            SetCursorToEnd();
            }
        LastInputStr = string.Copy(Text);
        }

    private void SetCursorToEnd()
        {
        this.SelectionStart = this.TextLength;
        this.SelectionLength = 0;
        }
    }

}
