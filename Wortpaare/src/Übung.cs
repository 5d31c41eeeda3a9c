using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex;



namespace DordeNo
{
    class Übung
    {
        public CsMusterElementCollection ElemCollection;
        /// <summary>
        /// Share of pairs, in percent, that get built-in differences; 50 gives about half.
        /// </summary>
        public int ProzentEingebauteFehler = 50;
        public Übung()
        {
            ElemCollection = new CsMusterElementCollection();
        }

        /// <summary>
        /// Erzeugt ein neues Übungsbeispiel im LayoutPanel (genauer gesagt wird der Inhalt des LayoutPanel's zurückgesetzt und eine neues Beispiel aufgebaut)
        /// </summary>
        public void NewTask(CsPanelLayoutManager LayoutPanel, int Länge, int NumSpalten, int NumZeilen)
        {
            // The panel is hidden between the two DoEvents calls so that clearing and refilling it
            // is not drawn step by step.
            Application.DoEvents();
            LayoutPanel.Visible = false;
            Application.DoEvents();

            //alte Controls löschen
            LayoutPanel.Clear();

            //neue Controls erzeugen
            Size dimRowCol = LayoutPanel.ComputeRowColumns(CsTextvergleichElement.GetElemSize(), NumSpalten, NumZeilen);
            // Element count follows the computed grid, e.g. 4 columns by 5 rows gives 20 pairs.
            int ElemMax = dimRowCol.Width * dimRowCol.Height;

            LayoutPanel.NumColumns = dimRowCol.Width;
            LayoutPanel.NumRows = dimRowCol.Height;


            //Referenzen auf neue Controls setzen

            // 1) alle Elemente im LayoutPanel
            List<Control> Elems = CsTextvergleichElement.CreateElemente(Länge, ElemMax, ProzentEingebauteFehler);
            // Elements must be in the panel before ElemCollection takes over its Controls.
            LayoutPanel.Controls.AddRange(Elems.ToArray());

            // 2) Referenz auf alle Elemente des LayoutPanel's
            ElemCollection.Controls = LayoutPanel.Controls;

            //neue Gliederung der Controls innerhalb des LayoutPanel's
            LayoutPanel.UpdateLayout(Elems);

            // Shown again only after UpdateLayout has placed every element.
            LayoutPanel.Visible = true;

        }




    }
}
