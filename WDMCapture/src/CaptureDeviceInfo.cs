namespace WDMCapture {

	/// <summary>
	/// A video capture device: its name, shown in lists, and its device path.
	/// </summary>
	public class CaptureDeviceInfo {
		private readonly string name;
		private readonly string path;

		public CaptureDeviceInfo(string name, string path) {
			this.name = name;
			this.path = path;
		}

		public string Path {
			get { return path; }
		}

		public override string ToString() {
			return name;
		}
	}

}
