using DirectShowLib;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using WDMCapture.Measurement;

namespace WDMCapture {

	/// <summary>
	/// Draws the measurement scale, a ruler across the middle of the frame, into each RGB24
	/// preview frame.
	/// </summary>
	public class OverlayPainter : ISampleGrabberCB {
		private int width;
		private int height;
		private int stride;
		private volatile Scale scale;

		/// <summary>
		/// Size of the preview the frames are scaled down to.
		/// </summary>
		public Size PreviewSize { get; set; }

		/// <param name="stride">Byte length of one frame row.</param>
		public void Initialize(int width, int height, int stride) {
			this.width = width;
			this.height = height;
			this.stride = stride;
		}

		/// <summary>
		/// The scale to draw; null draws nothing.
		/// </summary>
		public void SetScale(Scale scale) {
			this.scale = scale;
		}

		int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample) {
			// Frames are drawn only through BufferCB.
			Marshal.ReleaseComObject(pSample);
			return 0;
		}

		int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen) {
			Scale s = scale;
			// A buffer shorter than the frame set by Initialize is left alone.
			if(s == null || BufferLen < stride * height)
				return 0;
			float division = s.GetDivisionPixels(width);
			if(division == 0)
				return 0;

			// Lines are as thick as one preview pixel is wide in the frame, so they stay visible
			// when the preview is scaled down. Example: 1280 frame pixels on a 490 pixel preview
			// give 3.
			int thick = Math.Max(1, (width + PreviewSize.Width - 1) / PreviewSize.Width);
			Color color = Scale.Color;
			byte[] row = new byte[width * 3];
			for(int i = 0; i < row.Length; i += 3) {
				row[i] = color.B;
				row[i + 1] = color.G;
				row[i + 2] = color.R;
			}

			// Rows are stored bottom-up; the ruler is symmetric about the middle row, so it looks
			// the same either way up.
			int middle = height / 2;
			Fill(pBuffer, row, 0, middle - thick / 2, width, thick);
			// A tick on every division, twice as long on every fifth.
			for(int i = 0; i <= s.DivisionsCount; i++) {
				int x = Math.Max(0, Math.Min((int)(i * division) - thick / 2, width - thick));
				int half = (i % 5 == 0 ? 8 : 4) * thick;
				Fill(pBuffer, row, x, middle - half, thick, 2 * half);
			}
			return 0;
		}

		/// <summary>
		/// Fills a rectangle of the frame, clipped to its rows, with the colour from row.
		/// </summary>
		private void Fill(IntPtr buffer, byte[] row, int x, int y, int w, int h) {
			int top = Math.Max(0, y);
			int bottom = Math.Min(height, y + h);
			for(int r = top; r < bottom; r++)
				Marshal.Copy(row, 0, buffer + r * stride + x * 3, w * 3);
		}
	}

}
