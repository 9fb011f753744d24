extern alias app;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using app::ImageBase;
using Xunit;

namespace ImageBase.Tests
{
	public class MainDlgTests : AppTest
	{
		[Fact]
		public void WithoutTheKeyTheProgramStopsAtTheStart()
		{
			KeyLock(false);
			Exception e = Assert.Throws<Exception>(() => new MainDlg());
			Assert.StartsWith("Не обнаружен электронный ключ", e.Message);
		}

		static DataView View(MainDlg dlg)
		{
			return Get<DataView>(dlg, "dvTable");
		}

		[Fact]
		public void RecordsAreAddedEditedAndKeptInTheBase()
		{
			string db = NewDb("a.idb");
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			dlg.textBox1.Text = "клетки";
			Click(dlg, "bnNewRecord_Click");
			dlg.textBox2.Text = "срез";
			dlg.Close();

			dlg = Start(db);
			Assert.Equal(new object[] { "клетки", "срез" }, View(dlg).Cast<DataRowView>().Select(r => r["Text1"] is DBNull ? r["Text2"] : r["Text1"]));
		}

		[Fact]
		public void AMissingBaseOffersAnotherAndCancelQuits()
		{
			Answer(DialogResult.Cancel);
			MainDlg dlg = Start(Path.Combine(Dir, "none.idb"));
			Assert.True(dlg.IsDisposed);
			Assert.Contains("Ошибка открытия базы", Shown.Single());
		}

		[Fact]
		public void ABaseThatCantBeWrittenOpensReadOnly()
		{
			string db = NewDb("ro.idb");
			File.SetAttributes(db, FileAttributes.ReadOnly);
			MainDlg dlg = Start(db);
			Assert.EndsWith("[Только чтение]", dlg.Text);
			Click(dlg, "bnNewRecord_Click");
			Assert.Empty(View(dlg));
		}

		[Fact]
		public void APictureCapturedByTheScannerIsStoredInTheRecord()
		{
			string db = NewDb("p.idb");
			string scan = Path.Combine(Dir, "scan.bmp");
			using (Bitmap b = new Bitmap(8, 6))
			{
				b.SetPixel(1, 1, Color.Red);
				b.Save(scan);
			}
			Environment.SetEnvironmentVariable("TWAIN_DOCUMENT", scan);
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "menuFileCapture2_Click");
			Assert.NotEqual("", dlg.labelDate2.Text);
			dlg.Close();

			dlg = Start(db);
			Click(dlg, "menuViewCard_Click");
			Assert.Equal(new Size(8, 6), dlg.picture2.Image.Size);
			Assert.Null(dlg.picture1.Image);
		}

		[Fact]
		public void AStackBaseKeepsEveryCaptureInTheRecordsFolder()
		{
			string db = NewDb("s.idb");
			Directory.CreateDirectory(Path.Combine(Dir, "s", "0"));
			string scan = Path.Combine(Dir, "scan.bmp");
			using (Bitmap b = new Bitmap(4, 4))
				b.Save(scan);
			Environment.SetEnvironmentVariable("TWAIN_DOCUMENT", scan);
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "menuFileCapture1_Click");
			Click(dlg, "menuFileCapture1_Click");
			string id = dlg.Controls.Find("ID", true).Single().Text;
			string stack = Path.Combine(Dir, "s", id);
			Assert.Equal(new[] { "0.jpg", "1.jpg" }, Directory.GetFiles(Path.Combine(stack, "1")).Select(Path.GetFileName).OrderBy(n => n));
			Assert.Equal(new[] { "1", "-1" }, File.ReadAllLines(Path.Combine(stack, "stack.txt")));
		}

		[Fact]
		public void DeletedRecordsLeaveTheBase()
		{
			string db = NewDb("d.idb");
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "bnNewRecord_Click");
			Answer(DialogResult.Yes);
			Click(dlg, "bnDeleteRecord_Click");
			dlg.Close();
			Assert.Single(View(Start(db)));
		}

		[Fact]
		public void TheFilterFindsRecordsByText()
		{
			MainDlg dlg = Start(NewDb("f.idb"));
			Click(dlg, "bnNewRecord_Click");
			dlg.textBox3.Text = "ядро [1]";
			Click(dlg, "bnNewRecord_Click");
			Get<TextBox>(dlg, "Filter").Text = "[1]";
			Assert.Single(View(dlg));
			Assert.Equal("Найдено: 1 из 2", Get<Label>(dlg, "labFound").Text);
		}
	}
}
