using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace WDMCapture.Measurement {

	/// <summary>
	/// A microscope objective with the real length of one scale division and its calibrated scale.
	/// </summary>
	public class LensItem {
		// Uncalibrated lenses start from this many divisions across the frame, so the scale can be
		// drawn until the user calibrates it.
		const int DefaultDivisionsCount = 100;

		private static readonly List<LensItem> items = new List<LensItem> {
			new LensItem("x4", 25),
			new LensItem("x10", 10),
			new LensItem("x20", 5),
			new LensItem("x40", 2.5),
			new LensItem("x100", 1)
		};

		private readonly string name;
		private readonly double divisionLength;
		private readonly Scale scale = new Scale();

		/// <param name="divisionLength">Length of one division, in micrometres.</param>
		private LensItem(string name, double divisionLength) {
			this.name = name;
			this.divisionLength = divisionLength;
		}

		public static List<LensItem> Items {
			get { return items; }
		}

		public static LensItem Default {
			get { return items[3]; }
		}

		public Scale Scale {
			get { return scale; }
		}

		public string DivisionDescription {
			get { return "1 деление=" + divisionLength + " мкм"; }
		}

		public override string ToString() {
			return name;
		}

		private string RegValueName {
			get { return "lens_" + name; }
		}

		public static void LoadAllFromRegistry(RegistryKey key) {
			foreach(LensItem lens in items)
				lens.scale.DivisionsCount = (int)key.GetValue(lens.RegValueName, DefaultDivisionsCount);
		}

		public static void SaveAllToRegistry(RegistryKey key) {
			foreach(LensItem lens in items)
				key.SetValue(lens.RegValueName, lens.scale.DivisionsCount, RegistryValueKind.DWord);
		}
	}

}
