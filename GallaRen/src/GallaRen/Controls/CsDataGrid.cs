/*
 * A DataGrid that asks for confirmation before Delete removes rows. It can build a table style
 * from the grid's own appearance and gives access to the bound DataTable and to the selected rows.
 * When focus leaves, it re-binds DataSource so that a pending cell edit is ended.
 * HandleFocusEvents links the parts: it is cleared while the delete confirmation is open, so the
 * focus loss caused by the message box does not trigger the re-binding.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    public class CsDataGrid : DataGrid
    {
        /// <summary>
        /// False only while the delete confirmation dialog is open; OnLeave and OnLostFocus do
        /// nothing in that state.
        /// </summary>
        private bool HandleFocusEvents;

        public CsDataGrid()
            : base()
        {
            HandleFocusEvents = true;
        }

        //**********************************************************
        protected int GetColumnWidth(int textLength, bool isNumeric)
        {
            // The width is estimated from wide sample characters. Numeric text uses '8' plus one
            // extra digit, non-numeric text uses 'm'. For example, textLength 5 with isNumeric
            // measures "888888" in the grid's Font.
            string newText;
            Graphics g = CreateGraphics();
            if (isNumeric)
                newText = new string('8', textLength + 1);
            else
                newText = new string('m', textLength);
            return (int)g.MeasureString(newText, Font).Width;
        }
        //**********************************************************
        public DataGridTableStyle CreateTableStyle()
        {
            // The new style only copies the grid's settings; it is not added to TableStyles or
            // mapped to a table here.
            DataGridTableStyle res = new DataGridTableStyle();
            CopyTableStyleSettingsFromGrid(res);
            return res;
        }
        //**********************************************************
        protected void CopyTableStyleSettingsFromGrid(DataGridTableStyle TableStyle)
        {
            // Copies the grid-level appearance and behaviour settings one by one, so a new table
            // style looks like the grid itself.
            TableStyle.AllowSorting = AllowSorting;
            TableStyle.AlternatingBackColor = AlternatingBackColor;
            TableStyle.BackColor = BackColor;
            TableStyle.ColumnHeadersVisible = ColumnHeadersVisible;
            TableStyle.ForeColor = ForeColor;
            TableStyle.GridLineColor = GridLineColor;
            TableStyle.GridLineStyle = GridLineStyle;
            TableStyle.HeaderBackColor = HeaderBackColor;
            TableStyle.HeaderFont = HeaderFont;
            TableStyle.HeaderForeColor = HeaderForeColor;
            TableStyle.PreferredColumnWidth = PreferredColumnWidth;
            TableStyle.PreferredRowHeight = PreferredRowHeight;
            TableStyle.ReadOnly = ReadOnly;
            TableStyle.RowHeadersVisible = RowHeadersVisible;
            TableStyle.RowHeaderWidth = RowHeaderWidth;
            TableStyle.SelectionBackColor = SelectionBackColor;
            TableStyle.SelectionForeColor = SelectionForeColor;
        }
        //**********************************************************
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only Delete is intercepted, and only on an editable grid that itself has focus.
            // While a cell's edit control has focus, Focused is false for the grid and the key
            // passes through.
            if (keyData == Keys.Delete && !ReadOnly && Focused)
            {
                // Cleared before the dialog opens, because the message box takes focus away from
                // the grid and would otherwise start LeaveEditMode through OnLostFocus.
                HandleFocusEvents = false;
                if (MessageBox.Show("Wirklich löschen?\n\nDie Daten können nicht wiederhergestellt werden!",
                        "Löschen",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    HandleFocusEvents = true;
                    // On OK, the base class handles Delete normally, which removes the selected
                    // rows.
                    return base.ProcessCmdKey(ref msg, keyData);
                }
                HandleFocusEvents = true;
                // Returning true on Cancel marks the key as handled, so the base class never sees
                // the Delete.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        //**********************************************************
        public DataTable GetDataTable()
        {
            // A DataTable, or a subclass of it, is accepted directly. A DataView is accepted only
            // as that exact type, because of the GetType comparison. A null source or any other
            // source throws.
            object tmpDataSource = DataSource;
            if (tmpDataSource == null)
            {
                throw (new Exception("Für das Grid existiert noch keine DataTable!"));
            }
            if (tmpDataSource is DataTable)
            {
                return (DataTable)tmpDataSource;
            }
            else if (tmpDataSource.GetType() == typeof(DataView))
            {
                DataView dv = (DataView)tmpDataSource;
                return dv.Table;
            }
            else
            {
                throw (new Exception("Scrolling unterstützt nur DataView und DataTable als " +
                                     "\nDatenquelle für ein DataGrid und kein " + tmpDataSource.GetType() + " !"));
            }
        }
        //**********************************************************
        public ArrayList GetSelectedRows()
        {
            try
            {
                DataTable tmpDataTable = GetDataTable();

                ArrayList Res = new ArrayList();

                if (tmpDataTable.Rows.Count == 0)
                {
                    return Res;
                }
                // The bound DataView is used when there is one, so its sort and filter match the
                // row order on screen; otherwise the table's DefaultView is used.
                DataView tmpView = DataSource is DataView ? (DataView)DataSource : tmpDataTable.DefaultView;
                for (int i = 0; i < tmpView.Count; i++)
                {
                    if (IsSelected(i))
                    {
                        // Grid row i is read through the bound view, so its sort and
                        // filter decide which row is meant.
                        Res.Add(tmpView[i].Row);
                    }
                }
                // With nothing selected, the row of the current cell is used instead. The bounds
                // check skips a current cell that lies past the last view row: with 3 rows and
                // CurrentCell on row 3, nothing is added.
                if (Res.Count == 0 && CurrentCell.RowNumber < tmpView.Count)
                {
                    Res.Add(tmpView[CurrentCell.RowNumber].Row);
                }
                return Res;
            }
            catch (Exception ex)
            {
                // Any failure, including an unsupported DataSource in GetDataTable, is rethrown
                // wrapped with the original exception as inner exception.
                throw (new Exception("Fehler beim Ermitteln der selektierten Zeilen", ex));
            }
        }
        //**********************************************************
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Nothing else happens on Leave; the re-binding work is done in OnLostFocus.
            if (!HandleFocusEvents)
            {
                return;
            }
        }
        //**********************************************************
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (!HandleFocusEvents)
            {
                return;
            }
            // Only the source types that GetDataTable accepts pass on, so the GetSelectedRows call
            // in LeaveEditMode does not throw for another type.
            if (DataSource == null || !(DataSource is DataTable || DataSource.GetType() == typeof(DataView)))
            {
                return;
            }

            // With no active form or no active control, edit mode is left at once. The check below
            // still runs and can call LeaveEditMode a second time.
            if (Form.ActiveForm == null || Form.ActiveForm.ActiveControl == null)
            {
                LeaveEditMode();
            }
            // If one of the grid's child controls, such as the cell edit box, has focus, focus has
            // stayed inside the grid and editing goes on.
            foreach (Control c in Controls)
            {
                if (c.Focused)
                {
                    return;
                }
            }
            LeaveEditMode();
        }
        //**********************************************************
        public void LeaveEditMode()
        {
            // The re-binding below runs only when zero or one row is selected.
            ArrayList Rows = GetSelectedRows();
            if (Rows.Count > 1)
            {
                return;
            }
            object data = DataSource;
            // Setting DataSource to null and back makes the grid drop and rebuild its binding,
            // which ends the edit of the current cell.
            DataSource = null;
            DataSource = data;
        }

    }
}
