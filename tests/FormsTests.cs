extern alias app;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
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

	// Needs cupsd running with the cups-pdf printer as the default (see NOTES.md).
	[Fact]
	public void PrintReportPrintsHeadingToDefaultPrinterAndCloses()
	{
		DateTime start = DateTime.Now.AddSeconds(-1);
		using (var owner = new Form())
		using (var pr = new PrintReport())
		{
			pr.textBox1.Text = "Heading 4711";
			foreach (CheckBox c in new[] { pr.checkImg1, pr.checkImg2, pr.checkText1, pr.checkText2, pr.checkText3 })
				c.Checked = false;
			owner.Show();
			ClickLater("Печать");
			pr.ShowDialog(owner);
			Assert.False(pr.Visible);
		}
		Assert.NotNull(WaitForPdf(start, "Heading 4711"));
	}

	// cups-pdf writes to $HOME/PDF, under the same name for each untitled job.
	static string WaitForPdf(DateTime since, string text)
	{
		string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
		for (int i = 0; i < 60; i++)
		{
			Thread.Sleep(500);
			if (Directory.Exists(dir))
				foreach (string pdf in Directory.GetFiles(dir, "*.pdf").Where(f => File.GetLastWriteTime(f) >= since))
				{
					var p = Process.Start(new ProcessStartInfo("pdftotext", "-q \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
					if (p.StandardOutput.ReadToEnd().Contains(text))
						return pdf;
				}
		}
		return null;
	}
}
