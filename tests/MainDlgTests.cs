extern alias app;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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
			Type(dlg, dlg.textBox1, "клетки");
			Click(dlg, "bnNewRecord_Click");
			Type(dlg, dlg.textBox2, "срез");
			dlg.Close();

			dlg = Start(db);
			// Each record has only one box filled, so a null Text1 means the text is in Text2.
			Assert.Equal(new object[] { "клетки", "срез" }, View(dlg).Cast<DataRowView>().Select(r => r["Text1"] is DBNull ? r["Text2"] : r["Text1"]));
		}

		[Fact]
		public void TextTypedInABoxStaysInItsRecordWhenAnotherBecomesCurrent()
		{
			string db = NewDb("m.idb");
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "bnNewRecord_Click");
			Type(dlg, dlg.textBox3, "glomeruli");
			Click(dlg, "bnMoveFirst_Click");
			// The box is empty on the first record, so the text typed on the second record was not
			// carried over by the move.
			Assert.Equal("", dlg.textBox3.Text);
			dlg.Close();
			Assert.Equal(new object[] { DBNull.Value, "glomeruli" }, View(Start(db)).Cast<DataRowView>().Select(r => r["Text3"]));
		}

		[Fact]
		public void AMissingBaseOffersAnotherAndCancelQuits()
		{
			// Queued before Start because opening the missing base shows the choice at once;
			// Cancel then disposes the main window.
			Answer(DialogResult.Cancel);
			MainDlg dlg = Start(Path.Combine(Dir, "none.idb"));
			Assert.True(dlg.IsDisposed);
			Assert.Contains("Ошибка открытия базы", Shown.Single());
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
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "bnMoveFirst_Click");
			Assert.Equal(new Size(8, 6), dlg.picture2.Image.Size);
			Click(dlg, "bnMoveNext_Click");
			// Only the record shown keeps its pictures in memory.
			Assert.True(View(dlg)[0].Row.IsNull("Picture2"));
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
			// A stack base keeps its pictures in a folder named after the base file, which must
			// already hold a "0" subfolder.
			Directory.CreateDirectory(Path.Combine(Dir, "s", "0"));
			string scan = Path.Combine(Dir, "scan.bmp");
			using (Bitmap b = new Bitmap(4, 4))
				b.Save(scan);
			Environment.SetEnvironmentVariable("TWAIN_DOCUMENT", scan);
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "menuFileCapture1_Click");
			Click(dlg, "menuFileCapture1_Click");
			string stack = Path.Combine(Dir, "s", Id(dlg));
			// Two captures into picture 1 give files 0 and 1. The first line of stack.txt is
			// picture 1's index, the second is picture 2's, and -1 means none.
			Assert.Equal(new[] { "0.jpg", "1.jpg" }, Directory.GetFiles(Path.Combine(stack, "1")).Select(Path.GetFileName).OrderBy(n => n));
			Assert.Equal(new[] { "1", "-1" }, File.ReadAllLines(Path.Combine(stack, "stack.txt")));

			dlg.ActiveControl = Get<Button>(dlg, "bnPicture1");
			Click(dlg, "menuEditDelete_Click");
			Assert.Single(Directory.GetFiles(Path.Combine(stack, "1")));
			Assert.Equal(new[] { "0", "-1" }, File.ReadAllLines(Path.Combine(stack, "stack.txt")));
			dlg.ActiveControl = Get<Button>(dlg, "bnPicture2");
			Click(dlg, "menuEditDelete_Click");
			// Deleting from an empty picture 2 leaves stack.txt unchanged.
			Assert.Equal(new[] { "0", "-1" }, File.ReadAllLines(Path.Combine(stack, "stack.txt")));
		}

		[Fact]
		public void AStackOfElevenImagesIsShownAndDeletedInNumberOrder()
		{
			string db = NewDb("s.idb");
			Directory.CreateDirectory(Path.Combine(Dir, "s", "0"));
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			string stack = Path.Combine(Dir, "s", Id(dlg));
			Directory.CreateDirectory(Path.Combine(stack, "1"));
			for (int i = 0; i <= 10; i++)
				using (Bitmap b = new Bitmap(i + 1, 1))
					b.Save(Path.Combine(stack, "1", i + ".jpg"), ImageFormat.Jpeg);
			// The counter is one ahead of the files, as a failed save leaves it.
			File.WriteAllLines(Path.Combine(stack, "stack.txt"), new[] { "11", "-1" });
			dlg.Close();

			dlg = Start(db);
			Assert.Null(dlg.picture1.Image);
			// With the index at 11 and only files 0 to 10, nothing is shown, and Delete removes no
			// file but lowers the index to 10.
			dlg.ActiveControl = Get<Button>(dlg, "bnPicture1");
			Click(dlg, "menuEditDelete_Click");
			Assert.Equal(11, Directory.GetFiles(Path.Combine(stack, "1")).Length);
			Assert.Equal(new[] { "10", "-1" }, File.ReadAllLines(Path.Combine(stack, "stack.txt")));
			// File i is i + 1 pixels wide, so a width of 11 proves position 10 shows 10.jpg. Text
			// order would put 10.jpg right after 1.jpg.
			Get<HScrollBar>(dlg, "hScrollBar1").Value = 10;
			Assert.Equal(11, dlg.picture1.Image.Width);
			Click(dlg, "menuEditDelete_Click");
			Assert.False(File.Exists(Path.Combine(stack, "1", "10.jpg")));
			Assert.Equal(10, Directory.GetFiles(Path.Combine(stack, "1")).Length);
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
			dlg = Start(db);
			Assert.Single(View(dlg));
			Answer(DialogResult.Yes);
			Click(dlg, "bnDeleteRecord_Click");
			dlg.Close();
			Assert.Empty(View(Start(db)));
		}

		[Fact]
		public void AnEditOfARecordDeletedElsewhereStaysPendingWithItsError()
		{
			string db = NewDb("e.idb");
			MainDlg dlg = Start(db);
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "bnNewRecord_Click");
			MainDlg other = Start(db);
			// Yes answers the delete confirmation.
			Answer(DialogResult.Yes);
			Click(other, "bnDeleteRecord_Click");
			other.Close();
			// The other window has already deleted the second record and closed, so saving this
			// edit fails.
			Click(dlg, "bnMoveFirst_Click");
			Type(dlg, dlg.textBox1, "клетки");
			Click(dlg, "bnMoveNext_Click");
			// The row keeps its error and stays Modified, so the edit is not lost.
			DataRow row = View(dlg)[0].Row;
			Assert.True(row.HasErrors);
			Assert.Equal(DataRowState.Modified, row.RowState);
		}

		[Fact]
		public void TheCardToolBarAndStatusLineFitTheWindowAsItIsResized()
		{
			MainDlg dlg = Start(NewDb("w.idb"));
			foreach (int wider in new[] { 0, 100, -100 })
			{
				// Widths are tried unchanged, 100 wider, then back. Each time the three strips
				// must end exactly at the client edge with no horizontal scroll bar.
				dlg.Width += wider;
				Application.DoEvents();
				Assert.False(dlg.HorizontalScroll.Visible);
				foreach (string name in new[] { "paneCard", "toolBar1", "statusBar" })
					Assert.Equal(dlg.ClientSize.Width, Get<Control>(dlg, name).Right);
			}
		}

		[Fact]
		public void TheStatusLineShowsTheRecordLeftCurrentByADelete()
		{
			MainDlg dlg = Start(NewDb("l.idb"));
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "bnNewRecord_Click");
			Click(dlg, "menuViewTable_Click");
			Get<DataGrid>(dlg, "dataGrid").Select(1);
			Answer(DialogResult.Yes);
			Click(dlg, "bnDeleteRecord_Click");
			// Deleting the second of two rows leaves the first current, and the status line must
			// count one record.
			Assert.Equal("Запись 1 из 1", Get<StatusBarPanel>(dlg, "statusRight").Text);
		}

		[Fact]
		public void TheFilterFindsRecordsByText()
		{
			MainDlg dlg = Start(NewDb("f.idb"));
			Click(dlg, "bnNewRecord_Click");
			Type(dlg, dlg.textBox3, "ядро [1]");
			Click(dlg, "bnNewRecord_Click");
			// The brackets must match literally: only the first record contains "[1]".
			Get<TextBox>(dlg, "Filter").Text = "[1]";
			Assert.Single(View(dlg));
			Assert.Equal("Найдено: 1 из 2", Get<Label>(dlg, "labFound").Text);
		}

		/// <summary>Types into a box of the card, as a user who clicked into it.</summary>
		static void Type(MainDlg dlg, TextBox box, string text)
		{
			dlg.ActiveControl = box;
			box.Text = text;
		}

		static string Id(MainDlg dlg)
		{
			return dlg.Controls.Find("ID", true).Single().Text;
		}

		/// <summary>Types path into a file dialog's name box and presses its button.</summary>
		static void ChooseFile(Form f, string path, string button)
		{
			// The name box is a plain ComboBox whose text is not a file-type filter like "(*.".
			All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("(*.")).Text = path;
			Press(f, button);
		}

		[Fact]
		public void ANewStackBaseIsMadeFromTheMenu()
		{
			MainDlg dlg = Start(NewDb("a.idb"));
			string db = Path.Combine(Dir, "new.idb");
			Answer(f =>
			{
				// Registered inside the save dialog's handler, this answers the next form, the
				// base-type choice shown after Save.
				Answer(g =>
				{
					((ChooseDBType)g).chkStack.Checked = true;
					Press(g, "OK");
				});
				ChooseFile(f, db, "Save");
			});
			Click(dlg, "menuFileNew_Click");
			Assert.EndsWith("new.idb", dlg.Text);
			Assert.True(Directory.Exists(Path.Combine(Dir, "new", "0")));
			Assert.True(dlg.options.IsStack);
		}

		[Fact]
		public void ABaseThatCantBeWrittenOpensReadOnly()
		{
			MainDlg dlg = Start(NewDb("a.idb"));
			string db = NewDb("ro.idb");
			File.SetAttributes(db, FileAttributes.ReadOnly);
			Answer(f => ChooseFile(f, db, "Open"));
			Click(dlg, "menuFileOpen_Click");
			Assert.EndsWith("ro.idb [Только чтение]", dlg.Text);
			Click(dlg, "bnNewRecord_Click");
			// A read-only base accepts no new record.
			Assert.Empty(View(dlg));
		}

		[Fact]
		public void TheToolBarMovesThroughTheRecords()
		{
			string db = NewDb("n.idb");
			MainDlg dlg = Start(db);
			for (int i = 0; i < 3; i++)
				Click(dlg, "bnNewRecord_Click");
			Click(dlg, "bnMoveFirst_Click");
			Assert.Equal("1", Id(dlg));
			Click(dlg, "bnMoveNext_Click");
			Assert.Equal("2", Id(dlg));
			Click(dlg, "bnMoveLast_Click");
			Assert.Equal("3", Id(dlg));
			Click(dlg, "bnMovePrev_Click");
			Assert.Equal("2", Id(dlg));
		}

		[Fact]
		public void TheCaptionsAreChangedAndKept()
		{
			MainDlg dlg = Start(NewDb("c.idb"));
			Answer(f =>
			{
				All(f).OfType<TextBox>().First(t => t.Text == "Текст 1").Text = "Окраска";
				Press(f, "OK");
			});
			Click(dlg, "menuViewConfig_Click");
			Assert.Equal("Окраска", dlg.labelText1.Text);
			// A fresh Options reads the stored caption, so the change was saved, not only shown.
			Assert.Equal("Окраска", new Options().Text1);
		}

		[Fact]
		public void AVideoDeviceWithoutItsSettingsIsRefused()
		{
			MainDlg dlg = Start(NewDb("v.idb"));
			Click(dlg, "bnNewRecord_Click");
			Answer(f =>
			{
				((CaptureDeviceDlg)f).rbWDM.Checked = true;
				Press(f, "OK");
			});
			Click(dlg, "menuFileSource_Click");
			Assert.True(dlg.options.UseWDM);
			// OK closes the error box whose text is checked below.
			Answer(DialogResult.OK);
			Click(dlg, "menuFileCapture1_Click");
			Assert.Contains("Отсутствуют настройки калибровки в реестре.", Shown.Last());
		}

		[Fact]
		public void TheReportPrintsTheRecord()
		{
			MainDlg dlg = Start(NewDb("r.idb"));
			Click(dlg, "bnNewRecord_Click");
			Type(dlg, dlg.textBox2, "Stain 4711");
			// Only a PDF written after this moment counts, so files from earlier runs can't pass.
			DateTime since = DateTime.Now.AddSeconds(-1);
			Answer(f => Press(f, "Печать"));
			Call(dlg, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(dlg, "tbbReport")));
			string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			// The report is printed to PDF in a folder under HOME. The test polls for up to 30000
			// ms until a PDF containing the typed text appears.
			Pump(() => Directory.Exists(dir) && Directory.GetFiles(dir, "*.pdf").Any(pdf => File.GetLastWriteTime(pdf) >= since && PdfText(pdf).Contains("Stain 4711")), 30000);
		}

		static string PdfText(string pdf)
		{
			// With "-" as output, pdftotext writes the text to standard output.
			Process p = Process.Start(new ProcessStartInfo("pdftotext", "-q \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
			return p.StandardOutput.ReadToEnd();
		}

		[Fact]
		public void F1OpensTheHelpFile()
		{
			MainDlg dlg = Start(NewDb("h.idb"));
			string viewer = Path.Combine(Dir, "viewer"), seen = Path.Combine(Dir, "seen");
			File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + seen + "\n");
			Process.Start("chmod", "+x " + viewer).WaitForExit();
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
			Click(dlg, "menuHelpF1_Click");
			Pump(() => File.Exists(seen) && File.ReadAllText(seen).Contains("ImageBase.chm"));
		}

		[Fact]
		public void APictureIsDroppedAndDeleted()
		{
			MainDlg dlg = Start(NewDb("c.idb"));
			Click(dlg, "bnNewRecord_Click");
			string file = Path.Combine(Dir, "drop.png"), text = Path.Combine(Dir, "drop.txt");
			using (Bitmap b = new Bitmap(5, 3))
				b.Save(file);
			File.WriteAllText(text, "no picture");
			// A text file is refused with effect None. The picture below is accepted and then
			// loaded on drop.
			DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { text }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
			Call(dlg, "picture_DragEnter", dlg.picture1, drop);
			Assert.Equal(DragDropEffects.None, drop.Effect);
			drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
			Call(dlg, "picture_DragEnter", dlg.picture1, drop);
			Call(dlg, "picture_DragDrop", dlg.picture1, drop);
			Assert.Equal(new Size(5, 3), dlg.picture1.Image.Size);

			dlg.ActiveControl = Get<Button>(dlg, "bnPicture1");
			Click(dlg, "menuEditDelete_Click");
			Assert.Null(dlg.picture1.Image);
			// Deleting the picture also clears its date.
			Assert.Equal("", dlg.labelDate1.Text);
		}

		[Fact]
		public void TheGridKeysMoveAndTheCurrentRowIsHighlighted()
		{
			MainDlg dlg = Start(NewDb("g.idb"));
			for (int i = 0; i < 3; i++)
				Click(dlg, "bnNewRecord_Click");
			Click(dlg, "menuViewTable_Click");
			DataGrid grid = Get<DataGrid>(dlg, "dataGrid");
			dlg.bnGridControl.Focus();
			Pump(() => grid.VisibleRowCount == 3);
			// OnKeyDown is protected, so it is called through reflection. Home must move to row 0,
			// the first record.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg.bnGridControl, new object[] { new KeyEventArgs(Keys.Home) });
			Assert.Equal(0, grid.CurrentRowIndex);
			Assert.Equal("1", Id(dlg));
			using (Bitmap b = new Bitmap(grid.Width, grid.Height))
			{
				grid.DrawToBitmap(b, new Rectangle(Point.Empty, grid.Size));
				Rectangle cell = grid.GetCellBounds(0, 3);
				// Samples the middle of column 3 in row 0, 2 pixels below the top. It must be in
				// the highlight colour.
				Assert.Equal(SystemColors.Highlight.ToArgb(), b.GetPixel(cell.X + cell.Width / 2, cell.Y + 2).ToArgb());
			}
		}

		[Fact]
		public void TextIsCutAndPastedBetweenTheBoxes()
		{
			MainDlg dlg = Start(NewDb("t.idb"));
			Click(dlg, "bnNewRecord_Click");
			Type(dlg, dlg.textBox1, "ядро");
			dlg.textBox1.SelectAll();
			Click(dlg, "menuEditCut_Click");
			dlg.ActiveControl = dlg.textBox3;
			Click(dlg, "menuEditPaste_Click");
			Assert.Equal("", dlg.textBox1.Text);
			Assert.Equal("ядро", dlg.textBox3.Text);
			// With the caret at 0 and nothing selected, Delete removes the next character.
			dlg.textBox3.Select(0, 0);
			Click(dlg, "menuEditDelete_Click");
			Assert.Equal("дро", dlg.textBox3.Text);
		}

		[Fact]
		public void TheAboutBoxAndTheMissingAnalysisProgramAreShown()
		{
			MainDlg dlg = Start(NewDb("i.idb"));
			Answer(DialogResult.OK);
			Click(dlg, "menuHelpAbout_Click");
			Answer(DialogResult.OK);
			Call(dlg, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(dlg, "tbbtnIA")));
			// Each shown message is caption and text joined by '|'.
			Assert.Equal("О программе", Shown[0].Split('|')[0]);
			Assert.Contains("Файл ai.exe не найден", Shown[1]);
		}
	}
}
