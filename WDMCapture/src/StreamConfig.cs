namespace WDMCapture {

	/// <summary>
	/// Format of the capture pin: frame size, bits per pixel and frame time (100 ns units).
	/// </summary>
	class StreamConfig {
		public int Width { get; set; }
		public int Height { get; set; }
		public short BPP { get; set; }
		public long TimePerFrame { get; set; }
	}

}
