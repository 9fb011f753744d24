extern alias app;
using System;
using System.Linq;
using System.Windows.Forms;
using app::ImageBase;
using Xunit;

public class FormsTests
{
	// Clicks the button with this text on the open form that shows it, once that form is visible.
	static void ClickLater(string text)
	{
		var timer = new System.Windows.Forms.Timer { Interval = 100 };
		timer.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				foreach (Button b in f.Controls.OfType<Button>())
					if (f.Visible && b.Text == text)
					{
						timer.Dispose();
						b.PerformClick();
						return;
					}
		};
		timer.Start();
	}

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
			ClickLater(button);
			Assert.Equal(expected, dlg.ShowDialog("Ошибка открытия базы x.idb"));
			Assert.Contains(dlg.Controls.OfType<Label>(), l => l.Text == "Ошибка открытия базы x.idb");
		}
	}

	[Fact]
	public void ChooseDBTypeStartsFromIsStackAndReturnsButton()
	{
		using (var dlg = new ChooseDBType())
		{
			ClickLater("OK");
			Assert.Equal(DialogResult.OK, dlg.ShowDialog(true));
			Assert.True(dlg.chkStack.Checked);
			ClickLater("Отмена");
			Assert.Equal(DialogResult.Cancel, dlg.ShowDialog(false));
			Assert.False(dlg.chkStack.Checked);
		}
	}
}
