/*
 * Lets the user type a serial number into a masked box and checks it on every text change. Spaces
 * are stripped first. While the length check fails the panel stays neutral. Once it passes, an
 * offline check against LicenseToCheckWith and CheckProduct turns the panel red or green and fills
 * the hint label. CompletedStateChanged reports whether the current entry passed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Security;

namespace LorroMex.SerNum
{
    public class FmSerNumInputControl : UserControl
    {
        private IContainer components;
        private FmMaskedTextBox serNumTextBox;
        private Label labelError;
        private Panel panelSerNumTextBox;

        // Declare a delegate type for a change of the completed state:
        public delegate void CompletedStateChangedDelegate(Boolean isCompleted);

        // Declare an event of delegate type:
        public event CompletedStateChangedDelegate CompletedStateChanged;

        /// <summary>
        /// Virtual, so a derived control can react; it is also called from the constructor, before
        /// any outside handler can have subscribed.
        /// </summary>
        public virtual void OnCompletedStateChanged(Boolean isCompleted)
        {
            CompletedStateChanged?.Invoke(isCompleted);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LorroMexLicense LicenseToCheckWith { get; set; }

        /// <summary>
        /// Handed to the offline check as its last argument on every entry of valid length.
        /// </summary>
        [DefaultValue(true)]
        public bool CheckProduct { get; set; } = true;

        public FmSerNumInputControl()
        {
            InitializeComponent();
            this.serNumTextBox.BeepOnInvalidChar = true;
            this.serNumTextBox.ExchangeChar = this.SerNumtextBox_ExchangeChar;
            // Set after InitializeComponent, so it replaces the empty ValidChars assigned there.
            this.serNumTextBox.ValidChars = "0C7Q3UHBX4R9DL8PKZ2EAST5WF6MGYVN";
            OnCompletedStateChanged(false);
        }

        private char SerNumtextBox_ExchangeChar(char c)
        {
            // Maps a typed letter O to the digit zero; every other character passes unchanged.
            return c == 'O' ? '0' : c;
        }

        private void SerNumTextBox_TextChanged(object sender, EventArgs e)
        {
            var text = this.SerNumText;
            // If spaces are present they are removed by reassigning Text and nothing else happens
            // in this pass; the checks below run only on text without spaces.
            if (this.SerNumText.Contains(" "))
                this.serNumTextBox.Text = text.Replace(" ", "");
            else
            {
                // Clears the hint first, so an entry that is too short shows no leftover message.
                SetHint(null, false);
                if (!FmSerNumStringHelper.CheckLength(text))
                {
                    MarkNeutral();
                    OnCompletedStateChanged(false);
                }
                else
                {
                    string additionalHint = null;
                    // additionalHint starts null and may be filled by the check with a reason,
                    // which is shown ahead of the request to correct the input.
                    if (!FmSerNumOfflineCheck.Check(text, this.LicenseToCheckWith, ref additionalHint, this.CheckProduct))
                    {
                        SetHint(additionalHint + "\r\nBitte korrigieren Sie Ihre Eingabe", true);
                        OnCompletedStateChanged(false);
                        MarkError();
                    }
                    else
                    {
                        OnCompletedStateChanged(true);
                        // On success the hint shows the string form of the converted serial number
                        // object.
                        SetHint(FmSerNumConverter.StringToObject(text).ToString(), false);
                        MarkCorrect();
                    }
                }
            }
        }

        private void SetHint(string text, bool isError)
        {
            if (isError)
                this.labelError.ForeColor = Color.Red;
            else
                this.labelError.ForeColor = Color.SeaGreen;

            if (String.IsNullOrEmpty(text))
                this.labelError.Text = String.Empty;
            else
                this.labelError.Text = text;
        }

        private void MarkCorrect()
        {
            this.panelSerNumTextBox.BackColor = Color.LightGreen;
        }

        private void MarkError()
        {
            this.panelSerNumTextBox.BackColor = Color.OrangeRed;
        }

        private void MarkNeutral()
        {
            // Neutral means matching this control's own background rather than a fixed colour.
            this.panelSerNumTextBox.BackColor = this.BackColor;
        }

        /// <summary>
        /// Raw characters only, read from the mask provider: under Mono, Text still holds the
        /// literals while TextChanged is raised.
        /// </summary>
        public string SerNumText
        {
            get { return this.serNumTextBox.MaskedTextProvider.ToString(false, false); }
            set { this.serNumTextBox.Text = value; }
        }

        public string SerNumLongText
        {
            // Reads Text rather than the mask provider and passes it through InsertSeparators; the
            // setter strips a separated value before it goes through the mask.
            get { return FmSerNumStringHelper.InsertSeparators(this.serNumTextBox.Text); }
            set { this.serNumTextBox.Text = FmSerNumStringHelper.Strip(value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.serNumTextBox = new FmMaskedTextBox(this.components);
            this.labelError = new Label();
            this.panelSerNumTextBox = new Panel();
            this.panelSerNumTextBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // serNumTextBox
            // 
            this.serNumTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.serNumTextBox.Dock = DockStyle.Fill;
            this.serNumTextBox.Font = new Font("Courier New", 21.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.serNumTextBox.HidePromptOnLeave = true;
            this.serNumTextBox.Location = new Point(2, 2);
            this.serNumTextBox.Mask = "AAAA - AAAA - AAAA - AAAA - AAAA";
            this.serNumTextBox.Name = "serNumTextBox";
            this.serNumTextBox.PromptChar = ' ';
            this.serNumTextBox.Size = new Size(574, 40);
            this.serNumTextBox.TabIndex = 0;
            this.serNumTextBox.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            this.serNumTextBox.ToUpper = true;
            this.serNumTextBox.ValidChars = "";
            this.serNumTextBox.TextChanged += new EventHandler(this.SerNumTextBox_TextChanged);
            // 
            // labelError
            // 
            this.labelError.Dock = DockStyle.Fill;
            this.labelError.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelError.ForeColor = Color.Red;
            this.labelError.Location = new Point(0, 44);
            this.labelError.Name = "labelError";
            this.labelError.Padding = new Padding(0, 5, 0, 0);
            this.labelError.Size = new Size(578, 64);
            this.labelError.TabIndex = 1;
            this.labelError.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelSerNumTextBox
            // 
            this.panelSerNumTextBox.BackColor = SystemColors.Control;
            this.panelSerNumTextBox.Controls.Add(this.serNumTextBox);
            this.panelSerNumTextBox.Dock = DockStyle.Top;
            this.panelSerNumTextBox.Location = new Point(0, 0);
            this.panelSerNumTextBox.Name = "panelSerNumTextBox";
            this.panelSerNumTextBox.Padding = new Padding(2);
            this.panelSerNumTextBox.Size = new Size(578, 44);
            this.panelSerNumTextBox.TabIndex = 2;
            // 
            // FmSerNumInputControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.panelSerNumTextBox);
            this.Name = "FmSerNumInputControl";
            this.Size = new Size(578, 108);
            this.panelSerNumTextBox.ResumeLayout(false);
            this.panelSerNumTextBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
