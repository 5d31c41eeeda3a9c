using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Data;
   
namespace GallaRen.Controls
{
    /// <summary>
    /// Stellt ein UserControl dar, das Basiselement der Levelauswahl ist.
    /// </summary>
    public class CsLevelSelection : UserControl
    {
        /// <summary>
        /// Gibt an, ob eine Rückmeldung bei Änderung des Level erfolgen soll.
        /// </summary>
        private static bool playLevelChangeFeedback = true;

        /// <summary>
        /// Gibt an, ob eine Änderung des Level visualisiert werden soll.
        /// </summary>
        private bool shouldVisualizeLevelChange = true;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ComboBox comboBoxLevel;
        private System.Windows.Forms.Label labelLevel;

        #region ---------- PUBLIC PROPERTIES

        /// <summary>
        /// Stellt den Schalter dar, ob eine Rückmeldung bei Änderung des Level erfolgen soll
        /// oder nicht.
        /// </summary>
        public static bool PlayLevelChangeFeedback
        {
            get
            {
                // Static, so this switch applies to every instance at once.
                return playLevelChangeFeedback;
            }
            set
            {
                playLevelChangeFeedback = value;
            }
        }

        /// <summary>
        /// Gibt die Combobox der Level zurück.
        /// </summary>
        public ComboBox LevelComboBox
        {
            get
            {
                return comboBoxLevel;
            }
        }

        /// <summary>
        /// Gibt an, ob die Combobox verändert werden kann. Ist dies NICHT der Fall, so
        /// wird die Combobox nur durch ein Label angezeigt. 
        /// </summary>
        [Browsable(false)]
        public bool Editable
        {
            set
            {
                // Exactly one of label and combo is visible at a time; the label mirrors the combo
                // text, so both show the same level.
                labelLevel.Visible = !value;
                comboBoxLevel.Visible = value;

                // Disabling the hidden combo also stops keyboard input from changing the level in
                // read-only mode.
                comboBoxLevel.Enabled = value;
            }
        }

        /// <summary>
        /// Gibt an, ob das AutoLevel deaktiviert ist.
        /// </summary>
        [Browsable(false)]
        public bool IsAutoLevelDeactivated
        {
            set
            {
                // Anzeige des fest eingestellten Level
                if (value)
                {
                    // The red shows only in the strip the children leave uncovered, since the
                    // label has its own white background.
                    BackColor = Color.Red;
                }
                // Anzeige des automatisch erkannten Level
                else
                {
                    BackColor = Color.White; 
                }     
            }
        }

        /// <summary>
        /// Gibt an, ob eine Änderung des Level visualisiert werden soll.
        /// </summary>
        [DefaultValue(true)]
        [Description("Soll eine Änderung des Levels farblich hervorgehoben werden?")]
        public bool ShouldVisualizeLevelChange
        {
            get
            {
                return shouldVisualizeLevelChange;
            }
            set
            {
                shouldVisualizeLevelChange = value;
            }
        }

        #endregion

        /// <summary>
        /// Konstruktor: CsLevelSelection.
        /// </summary>
        public CsLevelSelection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ressourcen nach der Verwendung bereinigen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxLevel = new System.Windows.Forms.ComboBox();
            this.labelLevel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxLevel
            // 
            this.comboBoxLevel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.comboBoxLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLevel.Location = new System.Drawing.Point(0, 0);
            this.comboBoxLevel.MaxDropDownItems = 20;
            this.comboBoxLevel.Name = "comboBoxLevel";
            this.comboBoxLevel.Size = new System.Drawing.Size(248, 24);
            this.comboBoxLevel.TabIndex = 0;
            this.comboBoxLevel.TabStop = false;
            this.comboBoxLevel.SelectedIndexChanged += new System.EventHandler(this.comboBoxLevel_SelectedIndexChanged);
            this.comboBoxLevel.SizeChanged += new System.EventHandler(this.comboBoxLevel_SizeChanged);
            this.comboBoxLevel.TextChanged += new System.EventHandler(this.comboBoxLevel_TextChanged);
            // 
            // labelLevel
            // 
            this.labelLevel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelLevel.BackColor = System.Drawing.Color.White;
            this.labelLevel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelLevel.Location = new System.Drawing.Point(0, 0);
            this.labelLevel.Name = "labelLevel";
            this.labelLevel.Size = new System.Drawing.Size(248, 24);
            this.labelLevel.TabIndex = 1;
            this.labelLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CsLevelSelection
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.comboBoxLevel);
            this.Controls.Add(this.labelLevel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "CsLevelSelection";
            this.Size = new System.Drawing.Size(248, 32);
            this.SizeChanged += new System.EventHandler(this.CsLevelSelection_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion
        
        private void comboBoxLevel_TextChanged(object sender, System.EventArgs e)
        {
            labelLevel.Text = comboBoxLevel.Text; 
        }

        private void CsLevelSelection_SizeChanged(object sender, System.EventArgs e)
        {
            int height = comboBoxLevel.Height;
            int heightSelf = height + 2;

            // Setting Height raises SizeChanged again, so layout happens on that second pass once
            // Height equals the combo height plus 2.
            if (!(Height == heightSelf))
            {
                Height = heightSelf;
            }
            else
            {
                // With a combo height of 24, the control is 26 high and both children sit at top
                // (26 - 24) / 2 = 1, leaving a one-pixel strip above and below.
                int top = (ClientRectangle.Height - height) / 2;
                labelLevel.Height = height;
                comboBoxLevel.Width = Width;
                labelLevel.Width = Width;
                comboBoxLevel.Top = top;
                labelLevel.Top = top;
                comboBoxLevel.Left = 0;
                labelLevel.Left = 0;
            }
        }
        
        /// <summary>
        /// The combo's height follows its font, so the control re-fits its own height here and lets
        /// its SizeChanged handler place the children.
        /// </summary>
        private void comboBoxLevel_SizeChanged(object sender, System.EventArgs e)
        {
            int height = comboBoxLevel.Height;
            int heightSelf = height + 2;

            if (!(Height == heightSelf))
            {
                Height = heightSelf;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The combo's final height depends on its font, so the label is matched to it once the
            // control is loaded.
            labelLevel.Height = comboBoxLevel.Height;
        }
        
        private void comboBoxLevel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A null selection, for example after an empty list is bound, clears the label.
            labelLevel.Text = comboBoxLevel.SelectedItem != null ? comboBoxLevel.SelectedItem.ToString() : string.Empty;
        }

        #region ---------- Event Handler ----------
        /// <summary>
        /// Event Handler, der die Kollektion der Levels aktualisiert.
        /// </summary>
        /// <param name="levels">Liste der verfügbaren Levels.</param>
        private void levelObject_LevelCollectionChanged(List<CsLevelParameter> levels)
        {
            // Rebinding replaces all items and can change the selection, which updates the label
            // through SelectedIndexChanged.
            LevelComboBox.DataSource = levels;
        }

        /// <summary>
        /// Event Handler, der die Auswahl bei einem Levelwechsel aktualisiert.
        /// </summary>
        /// <param name="levelParameter">Das neue aktuelle Level.</param>
        private void levelObject_CurrentLevelChanged(CsLevelParameter levelParameter)
        {
            // Read the old level before SelectedItem is reassigned below, because that assignment
            // changes what this returns.
            int currentLevel = GetCurrentLevelValue();
            int newLevel = levelParameter.Level;
            bool levelUp = currentLevel < newLevel;

            // With nothing selected the old level counts as 0, so a first level of 0 is not
            // treated as a change.
            if (shouldVisualizeLevelChange && (currentLevel != newLevel))
            {
                VisualizeLevelChange(levelUp);
            }

            // Auswahl der aktuellen Row aktualisieren
            LevelComboBox.SelectedItem = levelParameter;
        }
        #endregion

        /// <summary>
        /// Visualisiert einen Levelwechsel.
        /// </summary>
        /// <param name="levelUp">true, wenn Level aufgestiegen, false, wenn Level gefallen.</param>
        public void VisualizeLevelChange(bool levelUp)
        {
        }

        /// <summary>
        /// Gibt das zugewiesene Level zurück, oder 0, falls das Control noch nicht initialisiert ist.
        /// </summary>
        /// <returns>Aktuelles Level.</returns>
        private int GetCurrentLevelValue()
        {
            CsLevelParameter levelParameter = LevelComboBox.SelectedItem as CsLevelParameter;

            if (levelParameter != null)
            {
                return levelParameter.Level;
            }
            else
            {
                return 0;
            }
        }
    }
}
