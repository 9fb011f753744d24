extern alias app;
using System;
using System.Linq;
using System.Windows.Forms;
using app::ImageBase;
using Xunit;

namespace ImageBase.Tests
{
	public class FormsTests : AppTest
	{
		/// <summary>
		/// Exposes the protected IsInputKey so the test can ask the button directly which keys it
		/// keeps instead of passing on.
		/// </summary>
		class KeyButton : DataGridControlButton
		{
			public bool Input(Keys k) { return IsInputKey(k); }
		}

		[Fact]
		public void GridButtonTakesNavigationKeys()
		{
			var b = new KeyButton();
			foreach (Keys k in new[] { Keys.Left, Keys.Right, Keys.Up, Keys.Down, Keys.PageUp, Keys.PageDown, Keys.Home, Keys.End })
				Assert.True(b.Input(k), k.ToString());
			Assert.False(b.Input(Keys.Tab));
		}

		[Theory]
		[InlineData("Создать новую базу", DialogResult.Yes)]
		[InlineData("Открыть другую", DialogResult.No)]
		[InlineData("Выход", DialogResult.Cancel)]
		public void NoDbDlgShowsMessageAndReturnsChosenButton(string button, DialogResult expected)
		{
			using (var dlg = new NoDbDlg())
			{
				// ShowDialog blocks until the form closes, so the button press must be queued
				// before it is called.
				Answer(f => Press(f, button));
				Assert.Equal(expected, dlg.ShowDialog("Ошибка открытия базы x.idb"));
				Assert.Contains(dlg.Controls.OfType<Label>(), l => l.Text == "Ошибка открытия базы x.idb");
			}
		}

		[Fact]
		public void ChooseDBTypeStartsFromIsStackAndReturnsButton()
		{
			using (var dlg = new ChooseDBType())
			{
				Answer(f => Press(f, "OK"));
				Assert.Equal(DialogResult.OK, dlg.ShowDialog(true));
				Assert.True(dlg.chkStack.Checked);
				Answer(f => Press(f, "Отмена"));
				Assert.Equal(DialogResult.Cancel, dlg.ShowDialog(false));
				Assert.False(dlg.chkStack.Checked);
			}
		}
	}
}
