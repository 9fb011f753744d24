/*
 * Tests the video capture side: the overlay painter that draws the lens scale ruler into raw RGB24
 * frames, lens calibrations saved to and loaded from the current user's registry, and the capture,
 * calibration and series dialogs. Frames pass through the painter's sample grabber callback in
 * unmanaged memory and are then checked byte by byte. The lens list and the scale color are static
 * and shared by every test, so each test first sets the divisions it relies on.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;
using Microsoft.Win32;
using WDMCapture;
using WDMCapture.Measurement;
using Xunit;

public class WdmCaptureTests {
	// A 100x50 RGB24 frame through the painter; returns its bytes.
	static byte[] Paint(OverlayPainter p, int len = 15000) {
		// The buffer is zeroed first, so any nonzero byte afterwards was written by the painter.
		IntPtr buf = Marshal.AllocHGlobal(len);
		try {
			Marshal.Copy(new byte[len], 0, buf, len);
			((ISampleGrabberCB)p).BufferCB(0, buf, len);
			byte[] res = new byte[len];
			Marshal.Copy(buf, res, 0, len);
			return res;
		} finally {
			Marshal.FreeHGlobal(buf);
		}
	}

	static OverlayPainter Painter(int divisions, int previewWidth = 100) {
		// Drawn looks for this color as the bytes 30, 20, 10, because RGB24 pixels store blue
		// first.
		Scale.Color = Color.FromArgb(10, 20, 30);
		LensItem.Default.Scale.DivisionsCount = divisions;
		LensItem.Default.Scale.ResetPixels();
		OverlayPainter p = new OverlayPainter { PreviewSize = new Size(previewWidth, 50) };
		// The frame is 100 by 50 pixels with 300 bytes per row, three per pixel, so a full frame
		// takes 15000 bytes.
		p.Initialize(100, 50, 300);
		p.SetScale(LensItem.Default.Scale);
		return p;
	}

	static bool Drawn(byte[] f, int x, int y, int stride = 300) {
		// Example: pixel (20, 21) with stride 300 starts at byte 21 * 300 + 60 = 6360.
		int i = y * stride + x * 3;
		return f[i] == 30 && f[i + 1] == 20 && f[i + 2] == 10;
	}

	[Fact]
	public void OverlayDrawsRulerInScaleColorAndNothingWithoutScale() {
		OverlayPainter p = Painter(10);
		byte[] f = Paint(p);
		// Ten divisions over 100 pixels put a tick every 10 pixels.
		Assert.True(Drawn(f, 55, 25));			// the line across the middle, in B,G,R order
		Assert.True(Drawn(f, 20, 21));			// tick of division 2
		Assert.True(Drawn(f, 50, 18));			// every fifth tick is longer
		Assert.False(Drawn(f, 20, 18));
		// Pixel (15, 15) lies between two ticks and away from the line, so it stays black.
		Assert.Equal(0, f[15 * 300 + 15 * 3]);
		p.SetScale(null);
		Assert.True(Paint(p).All(b => b == 0));
	}

	[Fact]
	public void RulerLinesAreOnePreviewPixelThick() {
		byte[] f = Paint(Painter(10, 25));		// 100 frame pixels shown on 25: 4 rows
		// A line one preview pixel thick covers frame rows 23 to 26 around the middle row.
		Assert.True(Enumerable.Range(23, 4).All(y => Drawn(f, 15, y)));
		Assert.False(Drawn(f, 15, 22));
		Assert.False(Drawn(f, 15, 27));
	}

	[Fact]
	public void DivisionsAreWorkedOutAgainForNewFrameAfterResetPixels() {
		OverlayPainter p = Painter(10);
		// The new frame is 50 by 50 pixels at 150 bytes per row, which is 7500 bytes. ResetPixels
		// makes the scale work out its pixel spacing again for this frame.
		p.Initialize(50, 50, 150);
		LensItem.Default.Scale.ResetPixels();
		byte[] f = Paint(p, 7500);
		Assert.True(Drawn(f, 5, 22, 150));		// 10 divisions on 50 pixels
		Assert.False(Drawn(f, 7, 22, 150));
	}

	[Fact]
	public void UncalibratedLensOrShortBufferDrawsNothing() {
		Assert.True(Paint(Painter(0)).All(b => b == 0));
		// This buffer is one byte short of the 15000 that the frame needs.
		Assert.True(Paint(Painter(10), 14999).All(b => b == 0));
	}

	[Fact]
	public void CalibrationsComeBackFromRegistryAndMissingOnesGetDefaults() {
		const string path = @"Software\WdmCaptureTests";
		try {
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(path + @"\saved"))
			using(RegistryKey empty = Registry.CurrentUser.CreateSubKey(path + @"\empty")) {
				for(int i = 0; i < LensItem.Items.Count; i++)
					LensItem.Items[i].Scale.DivisionsCount = 11 + i;
				LensItem.SaveAllToRegistry(key);
				// Loading from a key with no saved values must still leave every lens with more
				// than zero divisions.
				LensItem.LoadAllFromRegistry(empty);
				Assert.All(LensItem.Items, l => Assert.True(l.Scale.DivisionsCount > 0));
				LensItem.LoadAllFromRegistry(key);
				Assert.Equal(Enumerable.Range(11, LensItem.Items.Count), LensItem.Items.Select(l => l.Scale.DivisionsCount));
			}
		} finally {
			// Passing false keeps the cleanup from throwing when the key is already gone.
			Registry.CurrentUser.DeleteSubKeyTree(path, false);
		}
	}

	[Fact]
	public void CaptureDialogShowsDivisionOfSelectedLens() {
		LensItem.Default.Scale.DivisionsCount = 10;
		using(VideoCaptureDialog dlg = new VideoCaptureDialog()) {
			Func<string, object> field = n => typeof(VideoCaptureDialog).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
			ComboBox cmb = (ComboBox)field("cmbLens");
			cmb.Items.AddRange(LensItem.Items.ToArray());
			// Index 3 holds the default lens, which is listed as x40.
			cmb.SelectedIndex = 3;
			Assert.Same(LensItem.Default, cmb.SelectedItem);
			Assert.Equal("x40", cmb.Text);
			Assert.StartsWith("1 деление=2", ((Label)field("lblScaleDivision")).Text);
		}
	}

	[Fact]
	public void UncalibratedLensIsCalibratedWhenTheDialogIsShownBeforeItsGraph() {
		using(RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\LORVAFEN\WDMCapture\1.0"))
			key.SetValue("lens_x40", 0, RegistryValueKind.DWord);
		try {
			using(ImageBase.Tests.AppTest ui = new ImageBase.Tests.AppTest())
			using(VideoCaptureDialog dlg = new VideoCaptureDialog()) {
				// The answer puts 30 in the calibration dialog's only numeric box and accepts it.
				ui.Answer(f => {
					ImageBase.Tests.AppTest.All(f).OfType<NumericUpDown>().Single().Value = 30;
					f.DialogResult = DialogResult.OK;
				});
				// Without DirectShow the graph that follows can't be built.
				Assert.Throws<NotSupportedException>(() => dlg.Show());
				// The value 30 was stored before building the graph failed.
				using(RegistryKey key = VideoCaptureDialog.OpenAppRegKey())
					Assert.Equal(30, key.GetValue("lens_x40"));
			}
		} finally {
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\LORVAFEN", false);
		}
	}

	[Fact]
	public void CalibrationDialogStartsFromLensCalibrationAndReturnsUsersValue() {
		LensItem.Default.Scale.DivisionsCount = 40;
		using(CalibrationDlg dlg = new CalibrationDlg(LensItem.Default)) {
			Assert.Equal(40, dlg.Calibration);
			dlg.Controls.OfType<NumericUpDown>().Single().Value = 55;
			Assert.Equal(55, dlg.Calibration);
		}
		LensItem.Default.Scale.DivisionsCount = 0;
		// A lens with zero divisions starts the dialog at 1.
		using(CalibrationDlg dlg = new CalibrationDlg(LensItem.Default))
			Assert.Equal(1, dlg.Calibration);
	}

	[Fact]
	public void SeriesFrequencyCannotBeZero() {
		using(SerialDlg dlg = new SerialDlg())
			Assert.Throws<ArgumentOutOfRangeException>(() => dlg.valueFreq.Value = 0);
	}
}
