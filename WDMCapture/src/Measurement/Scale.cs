using System;
using System.Drawing;

namespace WDMCapture.Measurement {

	/// <summary>
	/// The measurement scale of a lens: how many of its divisions span the frame width.
	/// </summary>
	public class Scale {
		public static readonly Color DefaultColor = Color.Red;

		// Shared by the scales of all lenses.
		public static Color Color = DefaultColor;

		private float divisionPixels;

		/// <summary>
		/// The calibration: divisions across the frame width; 0 means not calibrated.
		/// </summary>
		public int DivisionsCount { get; set; }

		/// <summary>
		/// Forgets the pixel length of a division, so it is worked out again for the next frame.
		/// </summary>
		public void ResetPixels() {
			divisionPixels = 0;
		}

		/// <summary>
		/// Length of one division in pixels of a frame of the given width; 0 when not calibrated.
		/// </summary>
		internal float GetDivisionPixels(int frameWidth) {
			if(divisionPixels == 0 && DivisionsCount > 0)
				divisionPixels = (float)frameWidth / DivisionsCount;
			return divisionPixels;
		}
	}

}
