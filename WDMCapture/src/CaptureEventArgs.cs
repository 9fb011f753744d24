/*
 * Carries one captured Image to the handlers of an OnNewImage event.
 */
using System;
using System.Drawing;

namespace WDMCapture {

	public class CaptureEventArgs : EventArgs {
		private readonly Image image;

		public CaptureEventArgs(Image image) {
			this.image = image;
		}

		public Image Image {
			get { return image; }
		}
	}

}
