using System;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// Button hidden behind the grid that takes the focus and the keys for it. The navigation
	/// keys reach its KeyDown instead of moving the focus to the next control.
	/// </summary>
	public class DataGridControlButton : Button
	{
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}
	}
}
