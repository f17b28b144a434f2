using System;
using System.Drawing;
using System.Windows.Forms;

namespace SuperSpellCheckerLibrary
{
    /// <summary>
    /// Shows the area being checked as busy while the dictionary loads: the DataGridView's cell
    /// at columnIndex, rowIndex, or else the whole control.
    /// </summary>
    public class CustomPainter
    {
        private static readonly Color busyColor = Color.LightGray;
        private Control control;
        private int rowIndex;
        private int columnIndex;
        private Color savedColor;
        private Cursor savedCursor;

        public CustomPainter(Control c, int rowIndex, int columnIndex)
        {
            this.control = c;
            this.rowIndex = rowIndex;
            this.columnIndex = columnIndex;
        }

        public void PaintBusy(bool busy)
        {
            DataGridView dataGrid = control as DataGridView;
            DataGridViewCellStyle style = dataGrid != null && rowIndex >= 0 ? dataGrid[columnIndex, rowIndex].Style : null;
            if (busy)
            {
                savedCursor = control.Cursor;
                savedColor = style != null ? style.BackColor : control.BackColor;
                control.Cursor = Cursors.WaitCursor;
            }
            else
            {
                control.Cursor = savedCursor;
            }
            Color color = busy ? busyColor : savedColor;
            if (style != null) style.BackColor = color;
            else control.BackColor = color;
            // Painted at once, since loading the dictionary blocks the window.
            control.Refresh();
        }
    }
}
