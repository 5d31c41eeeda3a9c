/*
 * Builds the exercise tasks. Init stores the level and the file collection, and it must run before
 * NewTask, which otherwise returns without doing anything. Each NewTask call clears the layout
 * panel and disposes the previous template control. It then sizes the grid, picks a random file
 * and creates the elements from it, and places a new disabled template into the container.
 */
namespace DordeNo
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using GallaRen.Data;
    using GallaRen.Controls;
    using LorroMex;

    class Übung
    {
        public int CurrentLevel;
        public CsFileContainer FileContainer;
        private CsFileCollectionAdmin FileAdmin;
        private Control Vorlage;
        public CsMusterElementCollection ElemCollection;
        private Control VorlagenContainer;
        /// <summary>
        /// Passed unchanged to CreateElemente on every task and defaults to 70.
        /// </summary>
        public int ProzentEingebauteFehler = 70;

        public Übung(Control VorlagenContainer)
        {
            this.VorlagenContainer = VorlagenContainer;
            this.ElemCollection = new CsMusterElementCollection();
        }

        public void Init(int Level, CsFileCollectionAdmin FileAdmin)
        {
            this.CurrentLevel = Level;
            this.FileAdmin = FileAdmin;
        }

        public void NewTask(CsPanelLayoutManager LayoutPanel, int NumSpalten, int NumZeilen)
        {
            if (this.FileAdmin == null)
            {     
                return;                
            }

            // The panel is hidden and pending messages are processed before it is cleared, so the
            // rebuild happens while it is not shown.
            LayoutPanel.Visible = false;
            LayoutPanel.Update();
            Application.DoEvents();
            LayoutPanel.Clear();
            // Null on the first call, so there is nothing to remove yet.
            if (Vorlage != null)
            {
                Vorlage.Visible = false;
                VorlagenContainer.Controls.Remove(Vorlage);
                Vorlage.Dispose();
            }

            Size s = LayoutPanel.ComputeRowColumns(
                CsSymbolElement.GetElemSize(),
                NumSpalten,
                NumZeilen);

            LayoutPanel.NumColumns = s.Width;
            LayoutPanel.NumRows = s.Height;

            // For example, 5 columns and 4 rows give 20 elements.
            int ElemInVorlagenreihe = s.Width * s.Height;
            this.FileContainer = this.FileAdmin.GetRandomFile(false);

            Vorlage = CsSymbolElement.CreateElemente(
                LayoutPanel.Controls,
                ElemInVorlagenreihe,
                ProzentEingebauteFehler,
                FileContainer);
            // The collection now refers to the panel's newly filled controls.
            ElemCollection.Controls = LayoutPanel.Controls;
            VorlagenContainer.Controls.Add(Vorlage);
            Vorlage.Enabled = false;
            LayoutPanel.UpdateLayout(); 
            LayoutPanel.Visible = true;
        }
    }
}
