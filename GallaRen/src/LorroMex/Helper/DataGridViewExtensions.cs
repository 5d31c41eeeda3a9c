using System;

using System.Windows.Forms;

namespace LorroMex.Helper
{
    public static class DataGridViewExtensions
    {
        public static int GetFirstVisibleColumn(this DataGridView grid)
        {
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                if (grid.Columns[i].Visible)
                    return i;
            }
            // Falls back to column 0 when no column is visible.
            return 0;
        }

        /// <summary>
        /// Markiert in dieser Tabelle die nachfolgende Zeile (falls eine vorhanden ist)
        /// </summary>
        public static void SelectNextRow(this DataGridView grid)
        {
            grid.CurrentCell = null;

            // Acts only when exactly one row is selected.
            if (grid.SelectedRows.Count != 1)
                return;
            var row = grid.SelectedRows[0];

            int i = row.Index;
            if (i >= grid.Rows.Count - 1) return;

            grid.SelectRow(row, false);
            grid.SelectRow(grid.Rows[i + 1], true);
        }

        /// <summary>
        /// Markiert in dieser Tabelle die vorhergehende Zeile (falls eine vorhanden ist)
        /// </summary>
        public static void SelectPrevRow(this DataGridView grid)
        {
            grid.CurrentCell = null;

            if (grid.SelectedRows.Count != 1)
                return;
            var row = grid.SelectedRows[0];

            int i = row.Index;
            if (i <= 0) return;

            grid.SelectRow(row, false);
            grid.SelectRow(grid.Rows[i - 1], true);
        }

        /// <summary>
        /// Markiert die Zeile, die an diesem Objekt gebunden ist
        /// </summary>
        /// <param name="dataBoundItem"></param>
        public static void SelectRow(this DataGridView grid, object dataBoundItem)
        {
            if (dataBoundItem == null) return;

            foreach (DataGridViewRow row in grid.Rows)
            {
                // Compares by reference and deselects every other row. If several rows are bound
                // to the same object, all of them end up selected, and the last one holds the
                // current cell.
                grid.SelectRow(row, (row.DataBoundItem == dataBoundItem));
            }
        }

        /// <summary>
        /// Selecting also makes the row's first visible cell current, which scrolls the row into
        /// view. Deselecting leaves CurrentCell unchanged.
        /// </summary>
        public static void SelectRow(this DataGridView grid, DataGridViewRow row, bool select)
        {
            // Ersten Wert als CurrentCell eintragen
            if (select)
                grid.CurrentCell = row.Cells[GetFirstVisibleColumn(grid)];
                
            row.Selected = select;
        }

    }
}
