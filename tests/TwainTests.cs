using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WDMCapture;
using Xunit;

namespace ImageBase.Tests {

	// TWAINCaptureDialog against the TWAIN stand-in (stubs/twain), whose document is the file TWAIN_DOCUMENT names.
	public class TwainTests {
		static readonly Color Mark = Color.FromArgb(10, 200, 30);

		static string WriteDocument() {
			string path = Path.Combine(Path.GetTempPath(), "twain-doc-" + Guid.NewGuid().ToString("N") + ".bmp");
			using(Bitmap bmp = new Bitmap(7, 5, PixelFormat.Format24bppRgb)) {
				using(Graphics g = Graphics.FromImage(bmp))
					g.Clear(Color.White);
				bmp.SetPixel(3, 2, Mark);
				using(FileStream fs = File.Create(path))
					bmp.Save(fs, ImageFormat.Bmp);
			}
			return path;
		}

		// Shows the dialog with document on the glass, answers message boxes (their text goes to boxes)
		// and returns the images raised by OnNewImage.
		static List<Image> Capture(TWAINCaptureDialog dlg, string document, List<string> boxes) {
			Environment.SetEnvironmentVariable("TWAIN_DOCUMENT", document);
			List<Image> images = new List<Image>();
			EventHandler<CaptureEventArgs> handler = (s, e) => images.Add(e.Image);
			dlg.OnNewImage += handler;
			int ticks = 0;
			using(Timer timer = new Timer()) {
				timer.Interval = 100;
				timer.Tick += (s, e) => {
					foreach(Form f in Application.OpenForms.Cast<Form>().ToList())
						if(f.GetType().Name == "MessageBoxForm") {
							FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
							boxes.Add((string)text.GetValue(f));
							f.DialogResult = DialogResult.OK;
						}
					if(++ticks == 100)
						dlg.Close();
				};
				timer.Start();
				dlg.ShowDialog();
			}
			dlg.OnNewImage -= handler;
			Environment.SetEnvironmentVariable("TWAIN_DOCUMENT", null);
			Assert.True(ticks < 100, "the dialog did not close itself");
			return images;
		}

		static void AssertDocument(List<Image> images) {
			Image image = Assert.Single(images);
			Assert.Equal(new Size(7, 5), image.Size);
			Assert.Equal(Mark.ToArgb(), ((Bitmap)image).GetPixel(3, 2).ToArgb());
		}

		[Fact]
		public void Capture_RaisesTheScannedDocumentOnce() {
			string doc = WriteDocument();
			try {
				List<string> boxes = new List<string>();
				AssertDocument(Capture(new TWAINCaptureDialog(), doc, boxes));
				Assert.Empty(boxes);
			} finally {
				File.Delete(doc);
			}
		}

		[Fact]
		public void SourceFailure_ShowsConditionAndRaisesNothing_DialogWorksAgain() {
			string doc = WriteDocument();
			try {
				TWAINCaptureDialog dlg = new TWAINCaptureDialog();
				List<string> boxes = new List<string>();
				// No document: the source refuses to enable (TWCC_NOMEDIA).
				Assert.Empty(Capture(dlg, null, boxes));
				// A document that can't be read: the transfer fails (TWCC_FILENOTFOUND).
				Assert.Empty(Capture(dlg, doc + ".missing", boxes));
				Assert.Equal(2, boxes.Count);
				Assert.Contains("29", boxes[0]);
				Assert.Contains("18", boxes[1]);
				// The session was closed after each failure, so the same dialog captures again.
				AssertDocument(Capture(dlg, doc, boxes));
				Assert.Equal(2, boxes.Count);
			} finally {
				File.Delete(doc);
			}
		}
	}

}
