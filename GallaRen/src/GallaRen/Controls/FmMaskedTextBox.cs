/*
 * A MaskedTextBox that filters typed letters and whitespace before the mask sees them. A key is
 * first uppercased if ToUpper is set, then passed through the ExchangeChar mapping, then checked
 * against ValidChars, which raises InvalidChar and can beep. Ctrl+V replaces the whole text with
 * the clipboard. A click that lands past the entered text moves the caret back to just after the
 * last entered character.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    /// Description for FmMaskedTextBox
    /// </summary>
    public class FmMaskedTextBox : MaskedTextBox
    {
        #region Delegates
        /// <summary>
        /// Receives the rejected character after any uppercasing and exchange.
        /// </summary>
        public delegate void InvalidCharDelegate(char c);
        /// <summary>
        /// Returns the character to use instead, or '\0' to drop the key.
        /// </summary>
        public delegate char ExchangeCharDelegate(char c);
        #endregion

        #region Events
        public event InvalidCharDelegate InvalidChar = null;
        #endregion

        #region ExchangeChar
        /// <summary>
        /// A public delegate field, not an event, so only one mapping is active and assigning it
        /// replaces the previous one.
        /// </summary>
        public ExchangeCharDelegate ExchangeChar;
        #endregion

        #region Members
        private string validChars;
        /// <summary>
        /// Null, empty or blank means no restriction. Only letters and whitespace are checked
        /// against it; digits and punctuation go straight to the mask.
        /// </summary>
        [Description("Die erlaubten Eingabezeichen")]
        [DefaultValue(null)]
        public string ValidChars
        {
            get { return validChars; }
            set { validChars = value; }
        }

        private bool beepOnInvalidChar = true;
        [Description("Bei unerlaubten Zeichen (nicht in ValidChars) einen Ton ausgeben?")]
        [DefaultValue(true)]
        public bool BeepOnInvalidChar
        {
            get { return beepOnInvalidChar; }
            set { beepOnInvalidChar = value; }
        }

        private bool toUpper;
        [Description("Die Zeichen bei der Eingabe in Großbuchstaben umwandeln?")]
        [DefaultValue(false)]
        public bool ToUpper
        {
            get { return toUpper; }
            set { toUpper = value; }
        }
        #endregion

        /// <summary>
        /// Raising the event happens in this public virtual method, so a subclass can override the
        /// reaction to a rejected character.
        /// </summary>
        public virtual void OnInvalidChar(char c)
        {
            if (InvalidChar != null)
            {
                InvalidChar(c);
            }
        }


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FmMaskedTextBox()
        {
            // This call is required by the WinForm Designer.
            InitializeComponent();
        }

        public FmMaskedTextBox(System.ComponentModel.IContainer container)
        {
            //
            // Erforderlich für die Unterstützung des Windows.Forms-Komponenten-Designers
            //
            container.Add(this);
            InitializeComponent();
        }

        private void SetCaretBehindLastInsertedChar()
        {
            // Example: mask "00-00" after typing "12" gives "12-__" with prompt and literals and
            // "12" without them. The last char '2' is found at index 1, so a click at 4 moves the
            // caret to 2.
            int CaretPos = GetPositionOfLastInsertedChar();
            // Only clicks past that position move the caret. For an empty box the position is -1,
            // so any click puts the caret at 0.
            if (SelectionStart > CaretPos)
                SelectionStart = CaretPos + 1;
        }

        private int GetPositionOfLastInsertedChar()
        {
            MaskFormat oldFormat = TextMaskFormat;
            // TextMaskFormat is switched briefly to read both forms of Text and then set back to
            // the caller's format.
            TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            string TextWithMask = Text;
            TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            string TextWithoutMask = Text;
            TextMaskFormat = oldFormat;
            if (String.IsNullOrEmpty(TextWithoutMask))
                return -1;
            char LastChar = TextWithoutMask[TextWithoutMask.Length - 1];
            // The search runs from the end and takes the last place holding the same character,
            // which can also be a literal or prompt character equal to it.
            for (int i = TextWithMask.Length - 1; i >= 0; i--)
                if (TextWithMask[i] == LastChar)
                    return i;
            return -1;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // 22 is the control character a Ctrl+V key press produces in KeyPress.
            int CTRLV = 22;
            // The comparison is exact, so only Ctrl alone counts; Ctrl+Shift+V does not match.
            if (ModifierKeys == Keys.Control && e.KeyChar == CTRLV)
            {
                // The clipboard text replaces the whole Text instead of being inserted at the
                // caret, and it skips the uppercase, exchange and ValidChars steps below.
                Text = Clipboard.GetText();
                e.Handled = true;
            }
            else
            {


                // Uppercasing comes first, so ExchangeChar and the ValidChars check both see the
                // uppercased letter.
                if (toUpper && Char.IsLetter(e.KeyChar))
                {
                    e.KeyChar =
                        Char.ToUpper(e.KeyChar);
                }
                if ((Char.IsLetter(e.KeyChar) || Char.IsWhiteSpace(e.KeyChar)) && ExchangeChar != null)
                {
                    e.KeyChar = ExchangeChar(e.KeyChar);
                    if (e.KeyChar == '\0')
                    {
                        // Marking the key handled keeps the mask from inserting anything.
                        e.Handled = true;
                        return;
                    }
                }
                // The check uses the character after exchange, so a mapping can turn a disallowed
                // key into an allowed one.
                if ((Char.IsLetter(e.KeyChar) || Char.IsWhiteSpace(e.KeyChar))
                    && !string.IsNullOrEmpty(ValidChars?.Trim()) && !validChars.Contains(e.KeyChar.ToString()))
                {
                    e.Handled = true;
                    OnInvalidChar(e.KeyChar);
                    // Console.Beep at 300 Hz for 100 ms plays synchronously, so the UI thread
                    // waits for it.
                    if (this.BeepOnInvalidChar) Console.Beep(300, 100);
                    return;
                }

                // Keys that pass all filters go on to the mask's own processing.
                base.OnKeyPress(e);
            }
        }

        /// <summary>
        /// Hooked to Click in InitializeComponent.
        /// </summary>
        private void FmMaskedTextBox_Click(object sender, EventArgs e)
        {
            SetCaretBehindLastInsertedChar();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Click += new System.EventHandler(this.FmMaskedTextBox_Click);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
