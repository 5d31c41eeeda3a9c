#pragma warning disable 1591

namespace DordeNo.Wortkombination {
    partial class Wortkombination {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelPostfix1;
        private System.Windows.Forms.Label labelPostfix3;
        private System.Windows.Forms.Label labelPostfix2;
        private System.Windows.Forms.Label labelRichtig;
        private DordeNo.Wortkombination.CombiList List;
        int NumTips = 0;

        private System.Windows.Forms.Timer timerTippPossible;
        private GallaRen.Controls.CsHelpTimer timerNoReaction;
        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if ( components != null ) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        ///  Erforderliche Methode für die Designerunterstützung.
        ///  Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof(Wortkombination) );
            this.buttonEnd = new GallaRen.Controls.CsStdButton(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelPostfix1 = new System.Windows.Forms.Label();
            this.labelPostfix2 = new System.Windows.Forms.Label();
            this.labelPostfix3 = new System.Windows.Forms.Label();
            this.textBoxSolution = new System.Windows.Forms.TextBox();
            this.buttonHelp = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonTest = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonTip = new GallaRen.Controls.CsStdButton(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonNew = new GallaRen.Controls.CsStdButton(this.components);
            this.labelRichtig = new System.Windows.Forms.Label();
            this.timerTipp = new System.Windows.Forms.Timer(this.components);
            this.timerTippPossible = new System.Windows.Forms.Timer(this.components);
            this.timerNoReaction = new GallaRen.Controls.CsHelpTimer(this.components);
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.Font = (( System.Drawing.Font )(resources.GetObject( "Header.Font" )));
            this.Header.LabelText = "Wortanfang suchen";
            this.Header.Name = "Header";
            this.Header.Size = (( System.Drawing.Size )(resources.GetObject( "Header.Size" )));
            // 
            // Footer
            // 
            this.Footer.Location = (( System.Drawing.Point )(resources.GetObject( "Footer.Location" )));
            this.Footer.Name = "Footer";
            this.Footer.Size = (( System.Drawing.Size )(resources.GetObject( "Footer.Size" )));
            // 
            // LevelSelection
            // 
            this.LevelSelection.Location = (( System.Drawing.Point )(resources.GetObject( "LevelSelection.Location" )));
            this.LevelSelection.Name = "LevelSelection";
            // 
            // timerHelp
            // 
            this.TimerHelp.Interval = 30000;
            this.TimerHelp.Tick += new System.EventHandler( this.timerHelp_Tick );
            // 
            // timerStart
            // 
            this.TimerStart.Interval = 15000;
            // 
            // buttonEnd
            // 
            this.buttonEnd.AccessibleDescription = resources.GetString( "buttonEnd.AccessibleDescription" );
            this.buttonEnd.AccessibleName = resources.GetString( "buttonEnd.AccessibleName" );
            this.buttonEnd.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "buttonEnd.Anchor" )));
            this.buttonEnd.BackColor = System.Drawing.Color.Transparent;
            this.buttonEnd.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "buttonEnd.BackgroundImage" )));
            this.buttonEnd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonEnd.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "buttonEnd.Dock" )));
            this.buttonEnd.Enabled = (( bool )(resources.GetObject( "buttonEnd.Enabled" )));
            this.buttonEnd.FlatStyle = (( System.Windows.Forms.FlatStyle )(resources.GetObject( "buttonEnd.FlatStyle" )));
            this.buttonEnd.Font = (( System.Drawing.Font )(resources.GetObject( "buttonEnd.Font" )));
            this.buttonEnd.Image = (( System.Drawing.Image )(resources.GetObject( "buttonEnd.Image" )));
            this.buttonEnd.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonEnd.ImageAlign" )));
            this.buttonEnd.ImageIndex = (( int )(resources.GetObject( "buttonEnd.ImageIndex" )));
            this.buttonEnd.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "buttonEnd.ImeMode" )));
            this.buttonEnd.Location = (( System.Drawing.Point )(resources.GetObject( "buttonEnd.Location" )));
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "buttonEnd.RightToLeft" )));
            this.buttonEnd.Size = (( System.Drawing.Size )(resources.GetObject( "buttonEnd.Size" )));
            this.buttonEnd.TabIndex = (( int )(resources.GetObject( "buttonEnd.TabIndex" )));
            this.buttonEnd.Text = resources.GetString( "buttonEnd.Text" );
            this.buttonEnd.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonEnd.TextAlign" )));
            this.toolTip1.SetToolTip( this.buttonEnd, resources.GetString( "buttonEnd.ToolTip" ) );
            this.buttonEnd.Visible = (( bool )(resources.GetObject( "buttonEnd.Visible" )));
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = resources.GetString( "pictureBox1.AccessibleDescription" );
            this.pictureBox1.AccessibleName = resources.GetString( "pictureBox1.AccessibleName" );
            this.pictureBox1.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "pictureBox1.Anchor" )));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "pictureBox1.BackgroundImage" )));
            this.pictureBox1.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "pictureBox1.Dock" )));
            this.pictureBox1.Enabled = (( bool )(resources.GetObject( "pictureBox1.Enabled" )));
            this.pictureBox1.Font = (( System.Drawing.Font )(resources.GetObject( "pictureBox1.Font" )));
            this.pictureBox1.Image = (( System.Drawing.Image )(resources.GetObject( "pictureBox1.Image" )));
            this.pictureBox1.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "pictureBox1.ImeMode" )));
            this.pictureBox1.Location = (( System.Drawing.Point )(resources.GetObject( "pictureBox1.Location" )));
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "pictureBox1.RightToLeft" )));
            this.pictureBox1.Size = (( System.Drawing.Size )(resources.GetObject( "pictureBox1.Size" )));
            this.pictureBox1.SizeMode = (( System.Windows.Forms.PictureBoxSizeMode )(resources.GetObject( "pictureBox1.SizeMode" )));
            this.pictureBox1.TabIndex = (( int )(resources.GetObject( "pictureBox1.TabIndex" )));
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Text = resources.GetString( "pictureBox1.Text" );
            this.toolTip1.SetToolTip( this.pictureBox1, resources.GetString( "pictureBox1.ToolTip" ) );
            this.pictureBox1.Visible = (( bool )(resources.GetObject( "pictureBox1.Visible" )));
            // 
            // labelPostfix1
            // 
            this.labelPostfix1.AccessibleDescription = resources.GetString( "labelPostfix1.AccessibleDescription" );
            this.labelPostfix1.AccessibleName = resources.GetString( "labelPostfix1.AccessibleName" );
            this.labelPostfix1.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "labelPostfix1.Anchor" )));
            this.labelPostfix1.AutoSize = (( bool )(resources.GetObject( "labelPostfix1.AutoSize" )));
            this.labelPostfix1.BackColor = System.Drawing.Color.Transparent;
            this.labelPostfix1.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "labelPostfix1.Dock" )));
            this.labelPostfix1.Enabled = (( bool )(resources.GetObject( "labelPostfix1.Enabled" )));
            this.labelPostfix1.Font = (( System.Drawing.Font )(resources.GetObject( "labelPostfix1.Font" )));
            this.labelPostfix1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelPostfix1.Image = (( System.Drawing.Image )(resources.GetObject( "labelPostfix1.Image" )));
            this.labelPostfix1.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelPostfix1.ImageAlign" )));
            this.labelPostfix1.ImageIndex = (( int )(resources.GetObject( "labelPostfix1.ImageIndex" )));
            this.labelPostfix1.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "labelPostfix1.ImeMode" )));
            this.labelPostfix1.Location = (( System.Drawing.Point )(resources.GetObject( "labelPostfix1.Location" )));
            this.labelPostfix1.Name = "labelPostfix1";
            this.labelPostfix1.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "labelPostfix1.RightToLeft" )));
            this.labelPostfix1.Size = (( System.Drawing.Size )(resources.GetObject( "labelPostfix1.Size" )));
            this.labelPostfix1.TabIndex = (( int )(resources.GetObject( "labelPostfix1.TabIndex" )));
            this.labelPostfix1.Text = resources.GetString( "labelPostfix1.Text" );
            this.labelPostfix1.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelPostfix1.TextAlign" )));
            this.toolTip1.SetToolTip( this.labelPostfix1, resources.GetString( "labelPostfix1.ToolTip" ) );
            this.labelPostfix1.Visible = (( bool )(resources.GetObject( "labelPostfix1.Visible" )));
            // 
            // labelPostfix2
            // 
            this.labelPostfix2.AccessibleDescription = resources.GetString( "labelPostfix2.AccessibleDescription" );
            this.labelPostfix2.AccessibleName = resources.GetString( "labelPostfix2.AccessibleName" );
            this.labelPostfix2.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "labelPostfix2.Anchor" )));
            this.labelPostfix2.AutoSize = (( bool )(resources.GetObject( "labelPostfix2.AutoSize" )));
            this.labelPostfix2.BackColor = System.Drawing.Color.Transparent;
            this.labelPostfix2.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "labelPostfix2.Dock" )));
            this.labelPostfix2.Enabled = (( bool )(resources.GetObject( "labelPostfix2.Enabled" )));
            this.labelPostfix2.Font = (( System.Drawing.Font )(resources.GetObject( "labelPostfix2.Font" )));
            this.labelPostfix2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelPostfix2.Image = (( System.Drawing.Image )(resources.GetObject( "labelPostfix2.Image" )));
            this.labelPostfix2.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelPostfix2.ImageAlign" )));
            this.labelPostfix2.ImageIndex = (( int )(resources.GetObject( "labelPostfix2.ImageIndex" )));
            this.labelPostfix2.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "labelPostfix2.ImeMode" )));
            this.labelPostfix2.Location = (( System.Drawing.Point )(resources.GetObject( "labelPostfix2.Location" )));
            this.labelPostfix2.Name = "labelPostfix2";
            this.labelPostfix2.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "labelPostfix2.RightToLeft" )));
            this.labelPostfix2.Size = (( System.Drawing.Size )(resources.GetObject( "labelPostfix2.Size" )));
            this.labelPostfix2.TabIndex = (( int )(resources.GetObject( "labelPostfix2.TabIndex" )));
            this.labelPostfix2.Text = resources.GetString( "labelPostfix2.Text" );
            this.labelPostfix2.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelPostfix2.TextAlign" )));
            this.toolTip1.SetToolTip( this.labelPostfix2, resources.GetString( "labelPostfix2.ToolTip" ) );
            this.labelPostfix2.Visible = (( bool )(resources.GetObject( "labelPostfix2.Visible" )));
            // 
            // labelPostfix3
            // 
            this.labelPostfix3.AccessibleDescription = resources.GetString( "labelPostfix3.AccessibleDescription" );
            this.labelPostfix3.AccessibleName = resources.GetString( "labelPostfix3.AccessibleName" );
            this.labelPostfix3.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "labelPostfix3.Anchor" )));
            this.labelPostfix3.AutoSize = (( bool )(resources.GetObject( "labelPostfix3.AutoSize" )));
            this.labelPostfix3.BackColor = System.Drawing.Color.Transparent;
            this.labelPostfix3.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "labelPostfix3.Dock" )));
            this.labelPostfix3.Enabled = (( bool )(resources.GetObject( "labelPostfix3.Enabled" )));
            this.labelPostfix3.Font = (( System.Drawing.Font )(resources.GetObject( "labelPostfix3.Font" )));
            this.labelPostfix3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelPostfix3.Image = (( System.Drawing.Image )(resources.GetObject( "labelPostfix3.Image" )));
            this.labelPostfix3.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelPostfix3.ImageAlign" )));
            this.labelPostfix3.ImageIndex = (( int )(resources.GetObject( "labelPostfix3.ImageIndex" )));
            this.labelPostfix3.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "labelPostfix3.ImeMode" )));
            this.labelPostfix3.Location = (( System.Drawing.Point )(resources.GetObject( "labelPostfix3.Location" )));
            this.labelPostfix3.Name = "labelPostfix3";
            this.labelPostfix3.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "labelPostfix3.RightToLeft" )));
            this.labelPostfix3.Size = (( System.Drawing.Size )(resources.GetObject( "labelPostfix3.Size" )));
            this.labelPostfix3.TabIndex = (( int )(resources.GetObject( "labelPostfix3.TabIndex" )));
            this.labelPostfix3.Text = resources.GetString( "labelPostfix3.Text" );
            this.labelPostfix3.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelPostfix3.TextAlign" )));
            this.toolTip1.SetToolTip( this.labelPostfix3, resources.GetString( "labelPostfix3.ToolTip" ) );
            this.labelPostfix3.Visible = (( bool )(resources.GetObject( "labelPostfix3.Visible" )));
            // 
            // textBoxSolution
            // 
            this.textBoxSolution.AccessibleDescription = resources.GetString( "textBoxSolution.AccessibleDescription" );
            this.textBoxSolution.AccessibleName = resources.GetString( "textBoxSolution.AccessibleName" );
            this.textBoxSolution.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "textBoxSolution.Anchor" )));
            this.textBoxSolution.AutoSize = (( bool )(resources.GetObject( "textBoxSolution.AutoSize" )));
            this.textBoxSolution.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "textBoxSolution.BackgroundImage" )));
            this.textBoxSolution.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSolution.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "textBoxSolution.Dock" )));
            this.textBoxSolution.Enabled = (( bool )(resources.GetObject( "textBoxSolution.Enabled" )));
            this.textBoxSolution.Font = (( System.Drawing.Font )(resources.GetObject( "textBoxSolution.Font" )));
            this.textBoxSolution.ForeColor = System.Drawing.Color.MidnightBlue;
            this.textBoxSolution.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "textBoxSolution.ImeMode" )));
            this.textBoxSolution.Location = (( System.Drawing.Point )(resources.GetObject( "textBoxSolution.Location" )));
            this.textBoxSolution.MaxLength = (( int )(resources.GetObject( "textBoxSolution.MaxLength" )));
            this.textBoxSolution.Multiline = (( bool )(resources.GetObject( "textBoxSolution.Multiline" )));
            this.textBoxSolution.Name = "textBoxSolution";
            this.textBoxSolution.PasswordChar = (( char )(resources.GetObject( "textBoxSolution.PasswordChar" )));
            this.textBoxSolution.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "textBoxSolution.RightToLeft" )));
            this.textBoxSolution.ScrollBars = (( System.Windows.Forms.ScrollBars )(resources.GetObject( "textBoxSolution.ScrollBars" )));
            this.textBoxSolution.Size = (( System.Drawing.Size )(resources.GetObject( "textBoxSolution.Size" )));
            this.textBoxSolution.TabIndex = (( int )(resources.GetObject( "textBoxSolution.TabIndex" )));
            this.textBoxSolution.Text = resources.GetString( "textBoxSolution.Text" );
            this.textBoxSolution.TextAlign = (( System.Windows.Forms.HorizontalAlignment )(resources.GetObject( "textBoxSolution.TextAlign" )));
            this.toolTip1.SetToolTip( this.textBoxSolution, resources.GetString( "textBoxSolution.ToolTip" ) );
            this.textBoxSolution.Visible = (( bool )(resources.GetObject( "textBoxSolution.Visible" )));
            this.textBoxSolution.WordWrap = (( bool )(resources.GetObject( "textBoxSolution.WordWrap" )));
            this.textBoxSolution.TextChanged += new System.EventHandler(this.textBoxSolution_TextChanged);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleDescription = resources.GetString( "buttonHelp.AccessibleDescription" );
            this.buttonHelp.AccessibleName = resources.GetString( "buttonHelp.AccessibleName" );
            this.buttonHelp.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "buttonHelp.Anchor" )));
            this.buttonHelp.BackColor = System.Drawing.Color.Transparent;
            this.buttonHelp.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "buttonHelp.BackgroundImage" )));
            this.buttonHelp.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "buttonHelp.Dock" )));
            this.buttonHelp.Enabled = (( bool )(resources.GetObject( "buttonHelp.Enabled" )));
            this.buttonHelp.FlatStyle = (( System.Windows.Forms.FlatStyle )(resources.GetObject( "buttonHelp.FlatStyle" )));
            this.buttonHelp.Font = (( System.Drawing.Font )(resources.GetObject( "buttonHelp.Font" )));
            this.buttonHelp.Image = (( System.Drawing.Image )(resources.GetObject( "buttonHelp.Image" )));
            this.buttonHelp.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonHelp.ImageAlign" )));
            this.buttonHelp.ImageIndex = (( int )(resources.GetObject( "buttonHelp.ImageIndex" )));
            this.buttonHelp.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "buttonHelp.ImeMode" )));
            this.buttonHelp.Location = (( System.Drawing.Point )(resources.GetObject( "buttonHelp.Location" )));
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "buttonHelp.RightToLeft" )));
            this.buttonHelp.Size = (( System.Drawing.Size )(resources.GetObject( "buttonHelp.Size" )));
            this.buttonHelp.TabIndex = (( int )(resources.GetObject( "buttonHelp.TabIndex" )));
            this.buttonHelp.Text = resources.GetString( "buttonHelp.Text" );
            this.buttonHelp.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonHelp.TextAlign" )));
            this.toolTip1.SetToolTip( this.buttonHelp, resources.GetString( "buttonHelp.ToolTip" ) );
            this.buttonHelp.Visible = (( bool )(resources.GetObject( "buttonHelp.Visible" )));
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonTest
            // 
            this.buttonTest.AccessibleDescription = resources.GetString( "buttonTest.AccessibleDescription" );
            this.buttonTest.AccessibleName = resources.GetString( "buttonTest.AccessibleName" );
            this.buttonTest.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "buttonTest.Anchor" )));
            this.buttonTest.BackColor = System.Drawing.Color.Transparent;
            this.buttonTest.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "buttonTest.BackgroundImage" )));
            this.buttonTest.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "buttonTest.Dock" )));
            this.buttonTest.Enabled = (( bool )(resources.GetObject( "buttonTest.Enabled" )));
            this.buttonTest.FlatStyle = (( System.Windows.Forms.FlatStyle )(resources.GetObject( "buttonTest.FlatStyle" )));
            this.buttonTest.Font = (( System.Drawing.Font )(resources.GetObject( "buttonTest.Font" )));
            this.buttonTest.Image = (( System.Drawing.Image )(resources.GetObject( "buttonTest.Image" )));
            this.buttonTest.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonTest.ImageAlign" )));
            this.buttonTest.ImageIndex = (( int )(resources.GetObject( "buttonTest.ImageIndex" )));
            this.buttonTest.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "buttonTest.ImeMode" )));
            this.buttonTest.Location = (( System.Drawing.Point )(resources.GetObject( "buttonTest.Location" )));
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "buttonTest.RightToLeft" )));
            this.buttonTest.Size = (( System.Drawing.Size )(resources.GetObject( "buttonTest.Size" )));
            this.buttonTest.TabIndex = (( int )(resources.GetObject( "buttonTest.TabIndex" )));
            this.buttonTest.Text = resources.GetString( "buttonTest.Text" );
            this.buttonTest.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonTest.TextAlign" )));
            this.toolTip1.SetToolTip( this.buttonTest, resources.GetString( "buttonTest.ToolTip" ) );
            this.buttonTest.Visible = (( bool )(resources.GetObject( "buttonTest.Visible" )));
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // buttonTip
            // 
            this.buttonTip.AccessibleDescription = resources.GetString( "buttonTip.AccessibleDescription" );
            this.buttonTip.AccessibleName = resources.GetString( "buttonTip.AccessibleName" );
            this.buttonTip.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "buttonTip.Anchor" )));
            this.buttonTip.BackColor = System.Drawing.Color.Transparent;
            this.buttonTip.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "buttonTip.BackgroundImage" )));
            this.buttonTip.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "buttonTip.Dock" )));
            this.buttonTip.Enabled = (( bool )(resources.GetObject( "buttonTip.Enabled" )));
            this.buttonTip.FlatStyle = (( System.Windows.Forms.FlatStyle )(resources.GetObject( "buttonTip.FlatStyle" )));
            this.buttonTip.Font = (( System.Drawing.Font )(resources.GetObject( "buttonTip.Font" )));
            this.buttonTip.Image = (( System.Drawing.Image )(resources.GetObject( "buttonTip.Image" )));
            this.buttonTip.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonTip.ImageAlign" )));
            this.buttonTip.ImageIndex = (( int )(resources.GetObject( "buttonTip.ImageIndex" )));
            this.buttonTip.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "buttonTip.ImeMode" )));
            this.buttonTip.Location = (( System.Drawing.Point )(resources.GetObject( "buttonTip.Location" )));
            this.buttonTip.Name = "buttonTip";
            this.buttonTip.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "buttonTip.RightToLeft" )));
            this.buttonTip.Size = (( System.Drawing.Size )(resources.GetObject( "buttonTip.Size" )));
            this.buttonTip.TabIndex = (( int )(resources.GetObject( "buttonTip.TabIndex" )));
            this.buttonTip.Text = resources.GetString( "buttonTip.Text" );
            this.buttonTip.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonTip.TextAlign" )));
            this.toolTip1.SetToolTip( this.buttonTip, resources.GetString( "buttonTip.ToolTip" ) );
            this.buttonTip.Visible = (( bool )(resources.GetObject( "buttonTip.Visible" )));
            this.buttonTip.Click += new System.EventHandler(this.buttonTip_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.AccessibleDescription = resources.GetString( "buttonNew.AccessibleDescription" );
            this.buttonNew.AccessibleName = resources.GetString( "buttonNew.AccessibleName" );
            this.buttonNew.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "buttonNew.Anchor" )));
            this.buttonNew.BackColor = System.Drawing.Color.Transparent;
            this.buttonNew.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "buttonNew.BackgroundImage" )));
            this.buttonNew.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "buttonNew.Dock" )));
            this.buttonNew.Enabled = (( bool )(resources.GetObject( "buttonNew.Enabled" )));
            this.buttonNew.FlatStyle = (( System.Windows.Forms.FlatStyle )(resources.GetObject( "buttonNew.FlatStyle" )));
            this.buttonNew.Font = (( System.Drawing.Font )(resources.GetObject( "buttonNew.Font" )));
            this.buttonNew.Image = (( System.Drawing.Image )(resources.GetObject( "buttonNew.Image" )));
            this.buttonNew.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonNew.ImageAlign" )));
            this.buttonNew.ImageIndex = (( int )(resources.GetObject( "buttonNew.ImageIndex" )));
            this.buttonNew.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "buttonNew.ImeMode" )));
            this.buttonNew.Location = (( System.Drawing.Point )(resources.GetObject( "buttonNew.Location" )));
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "buttonNew.RightToLeft" )));
            this.buttonNew.Size = (( System.Drawing.Size )(resources.GetObject( "buttonNew.Size" )));
            this.buttonNew.TabIndex = (( int )(resources.GetObject( "buttonNew.TabIndex" )));
            this.buttonNew.Text = resources.GetString( "buttonNew.Text" );
            this.buttonNew.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "buttonNew.TextAlign" )));
            this.toolTip1.SetToolTip( this.buttonNew, resources.GetString( "buttonNew.ToolTip" ) );
            this.buttonNew.Visible = (( bool )(resources.GetObject( "buttonNew.Visible" )));
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // labelRichtig
            // 
            this.labelRichtig.AccessibleDescription = resources.GetString( "labelRichtig.AccessibleDescription" );
            this.labelRichtig.AccessibleName = resources.GetString( "labelRichtig.AccessibleName" );
            this.labelRichtig.Anchor = (( System.Windows.Forms.AnchorStyles )(resources.GetObject( "labelRichtig.Anchor" )));
            this.labelRichtig.AutoSize = (( bool )(resources.GetObject( "labelRichtig.AutoSize" )));
            this.labelRichtig.BackColor = System.Drawing.Color.Transparent;
            this.labelRichtig.Dock = (( System.Windows.Forms.DockStyle )(resources.GetObject( "labelRichtig.Dock" )));
            this.labelRichtig.Enabled = (( bool )(resources.GetObject( "labelRichtig.Enabled" )));
            this.labelRichtig.Font = (( System.Drawing.Font )(resources.GetObject( "labelRichtig.Font" )));
            this.labelRichtig.Image = (( System.Drawing.Image )(resources.GetObject( "labelRichtig.Image" )));
            this.labelRichtig.ImageAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelRichtig.ImageAlign" )));
            this.labelRichtig.ImageIndex = (( int )(resources.GetObject( "labelRichtig.ImageIndex" )));
            this.labelRichtig.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "labelRichtig.ImeMode" )));
            this.labelRichtig.Location = (( System.Drawing.Point )(resources.GetObject( "labelRichtig.Location" )));
            this.labelRichtig.Name = "labelRichtig";
            this.labelRichtig.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "labelRichtig.RightToLeft" )));
            this.labelRichtig.Size = (( System.Drawing.Size )(resources.GetObject( "labelRichtig.Size" )));
            this.labelRichtig.TabIndex = (( int )(resources.GetObject( "labelRichtig.TabIndex" )));
            this.labelRichtig.Text = resources.GetString( "labelRichtig.Text" );
            this.labelRichtig.TextAlign = (( System.Drawing.ContentAlignment )(resources.GetObject( "labelRichtig.TextAlign" )));
            this.toolTip1.SetToolTip( this.labelRichtig, resources.GetString( "labelRichtig.ToolTip" ) );
            this.labelRichtig.Visible = (( bool )(resources.GetObject( "labelRichtig.Visible" )));
            // 
            // timerTipp
            // 
            this.timerTipp.Interval = 30000;
            this.timerTipp.Tick += new System.EventHandler(this.timerTipp_Tick);
            // 
            // timerTippPossible
            // 
            this.timerTippPossible.Interval = 120000;
            this.timerTippPossible.Tick += new System.EventHandler(this.timerTippPossible_Tick);
            // 
            // timerNoReaction
            // 
            this.timerNoReaction.Interval = 20000;
            this.timerNoReaction.Tick += new System.EventHandler(this.timerNoReaction_Tick);
            // 
            // Wortkombination
            // 
            this.AcceptButton = this.buttonNew;
            this.AccessibleDescription = resources.GetString( "$this.AccessibleDescription" );
            this.AccessibleName = resources.GetString( "$this.AccessibleName" );
            this.AutoScaleBaseSize = (( System.Drawing.Size )(resources.GetObject( "$this.AutoScaleBaseSize" )));
            this.AutoScroll = (( bool )(resources.GetObject( "$this.AutoScroll" )));
            this.AutoScrollMargin = (( System.Drawing.Size )(resources.GetObject( "$this.AutoScrollMargin" )));
            this.AutoScrollMinSize = (( System.Drawing.Size )(resources.GetObject( "$this.AutoScrollMinSize" )));
            this.BackgroundImage = (( System.Drawing.Image )(resources.GetObject( "$this.BackgroundImage" )));
            this.BackgroundImageControl = this.pictureBox1;
            this.ClientSize = (( System.Drawing.Size )(resources.GetObject( "$this.ClientSize" )));
            this.Controls.Add(this.labelRichtig);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.buttonTip);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.textBoxSolution);
            this.Controls.Add(this.labelPostfix3);
            this.Controls.Add(this.labelPostfix2);
            this.Controls.Add(this.labelPostfix1);
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.pictureBox1);
            this.Enabled = (( bool )(resources.GetObject( "$this.Enabled" )));
            this.Font = (( System.Drawing.Font )(resources.GetObject( "$this.Font" )));
            this.Icon = (( System.Drawing.Icon )(resources.GetObject( "$this.Icon" )));
            this.ImeMode = (( System.Windows.Forms.ImeMode )(resources.GetObject( "$this.ImeMode" )));
            this.Location = (( System.Drawing.Point )(resources.GetObject( "$this.Location" )));
            this.MaximumSize = (( System.Drawing.Size )(resources.GetObject( "$this.MaximumSize" )));
            this.MinimumSize = (( System.Drawing.Size )(resources.GetObject( "$this.MinimumSize" )));
            this.Name = "Wortkombination";
            this.RightToLeft = (( System.Windows.Forms.RightToLeft )(resources.GetObject( "$this.RightToLeft" )));
            this.ShowLevelSelection = true;
            this.StartPosition = (( System.Windows.Forms.FormStartPosition )(resources.GetObject( "$this.StartPosition" )));
            this.Text = resources.GetString( "$this.Text" );
            this.toolTip1.SetToolTip( this, resources.GetString( "$this.ToolTip" ) );
            this.Controls.SetChildIndex( this.Header, 0 );
            this.Controls.SetChildIndex( this.pictureBox1, 0 );
            this.Controls.SetChildIndex( this.buttonEnd, 0 );
            this.Controls.SetChildIndex( this.labelPostfix1, 0 );
            this.Controls.SetChildIndex( this.labelPostfix2, 0 );
            this.Controls.SetChildIndex( this.labelPostfix3, 0 );
            this.Controls.SetChildIndex( this.textBoxSolution, 0 );
            this.Controls.SetChildIndex( this.buttonHelp, 0 );
            this.Controls.SetChildIndex( this.buttonTest, 0 );
            this.Controls.SetChildIndex( this.buttonTip, 0 );
            this.Controls.SetChildIndex( this.buttonNew, 0 );
            this.Controls.SetChildIndex( this.labelRichtig, 0 );
            this.Controls.SetChildIndex( this.Footer, 0 );
            this.Controls.SetChildIndex( this.LevelSelection, 0 );
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox textBoxSolution;
        private GallaRen.Controls.CsStdButton buttonEnd;
        private GallaRen.Controls.CsStdButton buttonTest;
        private GallaRen.Controls.CsStdButton buttonTip;
        private System.Windows.Forms.ToolTip toolTip1;
        private GallaRen.Controls.CsStdButton buttonHelp;
        private System.Windows.Forms.Timer timerTipp;
        private GallaRen.Controls.CsStdButton buttonNew;
    }
}
#pragma warning restore 1591
