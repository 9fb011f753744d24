using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// Text column that paints the current row in the highlight colours while the grid's key
	/// button has the focus. The grid itself never takes the focus, so it shows no current row
	/// of its own.
	/// </summary>
	public class ColorDataGridTextBoxColumn : DataGridTextBoxColumn
	{
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			DataGrid grid = this.DataGridTableStyle.DataGrid;
			MainDlg dlg = grid.FindForm() as MainDlg;
			if (dlg != null && dlg.bnGridControl.Focused && rowNum == grid.CurrentRowIndex)
			{
				backBrush = SystemBrushes.Highlight;
				foreBrush = SystemBrushes.HighlightText;
			}
			base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		/// <summary>
		/// The grid is only looked at: its cells open no edit box, which would take the focus
		/// from the key button.
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
		}
	}
}
