/*
 * A modal WinForms dialog that shows a live DirectShow preview of a chosen video input device and
 * passes captured frames to subscribers of OnNewImage. On Shown it loads window, series and
 * measurement settings from the registry, then CaptureVideo builds the filter graph, binds the
 * device, restores or records its output format, and BuildGraph connects two sample grabbers. The
 * preview branch runs through an overlay grabber, whose painter draws the measurement scale, into
 * the video renderer; the capture branch ends in a second grabber whose callback object supplies
 * still images. Graph events arrive as a private window message in WndProc, and a video size
 * change re-initialises both callbacks. Single shots or timer-driven series raise the event, and
 * closing stops the timer, releases the COM objects and saves the settings.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using DirectShowLib;
using Microsoft.Win32;
using WDMCapture.Measurement;

namespace WDMCapture {

	public class VideoCaptureDialog : Form {
		/// <summary>
		/// Private message WM_APP (0x8000) + 1, registered with SetNotifyWindow so the graph posts
		/// it to this form whenever events are queued; WndProc compares against it.
		/// </summary>
		const int WM_GRAPHNOTIFY = 0x8000 + 1;
		/// <summary>
		/// Subkey under the current user's hive that holds the device path, the saved stream
		/// format, window geometry, series parameters and measurement settings.
		/// </summary>
		const string AppRegKeyName = @"Software\LORVAFEN\WDMCapture\1.0";

		/// <summary>
		/// True while the video window is in full-screen mode; FullScreen toggles it and the space
		/// key handler clears it.
		/// </summary>
		private bool isFull;
		private IVideoWindow videoWindow = null;
		private IMediaControl mediaControl = null;
		private IMediaEventEx mediaEventEx = null;
		private IGraphBuilder graphBuilder = null;
		private ICaptureGraphBuilder2 captureGraphBuilder = null;
		/// <summary>
		/// Set by SetCaptureDevicePath when the chosen device differs from the one stored before;
		/// it makes CaptureVideo skip restoring the saved format.
		/// </summary>
		private bool isChangeDev = false;
		private ISampleGrabber sampleGrabber = null;
		private IBaseFilter sourceFilter = null;
		/// <summary>
		/// Callback object on the capture-branch grabber; created once and kept across graph
		/// rebuilds, with only its dimensions updated.
		/// </summary>
		private ImageGrabber grabber;
		private DsROTEntry rot = null;
		private DsDevice captureDevice = null;
		/// <summary>
		/// Width, height, bit depth and frame time of the source's output pin, filled by
		/// LoadStreamFormat or SaveStreamFormat; ResizeVideoWindow reads its aspect ratio.
		/// </summary>
		private StreamConfig streamConfig = null;

		/// <summary>
		/// Number of frames in a series.
		/// </summary>
		private int serialFrames;
		/// <summary>
		/// Series rate in frames per hour; TimerStart turns it into a timer interval.
		/// </summary>
		private int serialFreq;
		/// <summary>
		/// Frames taken so far in the running series.
		/// </summary>
		private int timerTiks;

		/// <summary>
		/// Second sample grabber placed on the preview branch; its callback, overlayPainter, draws
		/// the scale into preview frames.
		/// </summary>
		private ISampleGrabber overlayFilter;
		private OverlayPainter overlayPainter;

		private IContainer components = null;
		private PictureBox pictureBox1;
		private Button btnCapture;
		private Button btnFormat;
		private Button btnSettings;
		private Button btnCancel;
		private CheckBox chkCreateNewRecord;
		private CheckBox chkCloseAfterCapture;
		private CheckBox chkSerial;
		private System.Windows.Forms.Timer timer1;
		private ProgressBar progressBar;
		private Label lblDuring;
		private System.Windows.Forms.Timer timerClick;
		private Button btnCalibration;
		private CheckBox chkMeasurement;
		private Label lblLens;
		private ComboBox cmbLens;
		private Label lblScaleDivision;
		private Button btnChangeScaleColor;
		private Label lblScaleColor;
		private Panel panScaleColor;
		private ColorDialog colorDialog;

		/// <summary>
		/// Used by DisplayPropertyPage to show a COM object's property pages in a modal frame owned
		/// by this form.
		/// </summary>
		[DllImport("olepro32.dll")]
		private static extern int OleCreatePropertyFrame(IntPtr hwndOwner, 
				int x, 
				int y, 
				[MarshalAs(UnmanagedType.LPWStr)] string lpszCaption,
				int cObjects,
				[MarshalAs(UnmanagedType.Interface, ArraySubType=UnmanagedType.IUnknown)] ref object ppUnk,
				int cPages,
				IntPtr lpPageClsID,
				int lcid,
				int dwReserved,
				IntPtr lpvReserved
				);

		/// <summary>
		/// Starts as an empty delegate so it can be invoked without a null check even when nobody
		/// has subscribed.
		/// </summary>
		EventHandler<CaptureEventArgs> onNewImage = delegate {};

		/// <summary>
		/// Add and remove run under a lock on this form, so concurrent subscriptions cannot lose
		/// each other's delegate combination.
		/// </summary>
		public event EventHandler<CaptureEventArgs> OnNewImage {
			add { lock(this) { onNewImage += value; } }
			remove { lock(this) { onNewImage -= value; } }
		}

		public VideoCaptureDialog() {
			InitializeComponent();

			StartPosition = FormStartPosition.CenterScreen;

			isFull = false;
		}

		/// <summary>
		/// Opens the application key for writing; the callers use the result directly inside using
		/// blocks.
		/// </summary>
		public static RegistryKey OpenAppRegKey() {
			return Registry.CurrentUser.OpenSubKey(AppRegKeyName, true);
		}

		/// <summary>
		/// Passes the current preview box size to the overlay painter; SetupOverlayFilter wires
		/// this up once the painter exists.
		/// </summary>
		void PictureBox1OnSizeChanged(object sender, EventArgs e) {
			overlayPainter.PreviewSize = pictureBox1.Size;
		}

		public bool IsNewRecord {
			get { return chkCreateNewRecord.Checked; }
		}

		/// <summary>
		/// Snapshot of the installed video input devices as name/path pairs; the path is the value
		/// SetCaptureDevicePath accepts.
		/// </summary>
		public static CaptureDeviceInfo[] GetDevices() {
			DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
			CaptureDeviceInfo[] res = new CaptureDeviceInfo[devices.Length];
			int i = 0;
			foreach(DsDevice dev in devices)
				res[i++] = new CaptureDeviceInfo(dev.Name, dev.DevicePath);
			return res;
		}

		/// <summary>
		/// Returns false, leaving captureDevice and the registry unchanged, when no installed
		/// device has this path. On a match it stores the path under "CapDevice" and flags
		/// isChangeDev if it differs from the previous value. It must run before the dialog is
		/// shown, because FindCaptureDevice throws while captureDevice is null.
		/// </summary>
		public bool SetCaptureDevicePath(string path) {
			DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
			string oldPath;
			using(RegistryKey appKey = OpenAppRegKey()) {
				oldPath = (string)appKey.GetValue("CapDevice");
				foreach(DsDevice dev in devices)
					if(dev.DevicePath.Equals(path)) {
						isChangeDev = !path.Equals(oldPath);
						captureDevice = dev;
						appKey.SetValue("CapDevice", path);
						return true;
					}
			}
			return false;
		}

		#region Initial Setup

		/// <summary>
		/// Creates the graph and the capture builder; media control, video window and event
		/// interfaces are all casts of the same graph object. Registering the notify window needs
		/// the form handle to exist.
		/// </summary>
		void GetInterfaces() {
			graphBuilder = (IGraphBuilder)new FilterGraph();
			captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
			mediaControl = (IMediaControl)graphBuilder;
			videoWindow = (IVideoWindow)graphBuilder;
			mediaEventEx = (IMediaEventEx)graphBuilder;
			int hr = mediaEventEx.SetNotifyWindow(Handle, WM_GRAPHNOTIFY, IntPtr.Zero);
			DsError.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// Teardown order matters: the graph is stopped and notifications and the video window are
		/// detached from this form before any interface is released.
		/// </summary>
		void ReleaseInterfaces() {
			if(mediaControl != null)
				mediaControl.Stop();
			if(mediaEventEx != null)
				mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
			if(videoWindow != null) {
				videoWindow.put_Visible(OABool.False);
				videoWindow.put_Owner(IntPtr.Zero);
			}
			if(rot != null) {
				rot.Dispose();
				rot = null;
			}
			if(mediaControl != null)
				Marshal.ReleaseComObject(mediaControl);
			mediaControl = null;
			if(mediaEventEx != null)
				Marshal.ReleaseComObject(mediaEventEx);
			mediaEventEx = null;
			if(videoWindow != null)
				Marshal.ReleaseComObject(videoWindow);
			videoWindow = null;
			if(graphBuilder != null)
				Marshal.ReleaseComObject(graphBuilder);
			graphBuilder = null;
			if(captureGraphBuilder != null)
				Marshal.ReleaseComObject(captureGraphBuilder);
			captureGraphBuilder = null;
			if(sourceFilter != null)
				do {} while(Marshal.ReleaseComObject(sourceFilter) > 0);
			sourceFilter = null;
			if(sampleGrabber != null) {
				// Callbacks are cleared before release so the graph stops calling into grabber and
				// overlayPainter.
				sampleGrabber.SetCallback(null, 1);
				Marshal.ReleaseComObject(sampleGrabber);
			}
			sampleGrabber = null;
			if(overlayFilter != null) {
				overlayFilter.SetCallback(null, 1);
				Marshal.ReleaseComObject(overlayFilter);
			}
			overlayFilter = null;
		}

		/// <summary>
		/// Binds the chosen device's moniker to a filter object; it throws when no device has been
		/// set.
		/// </summary>
		IBaseFilter FindCaptureDevice() {
			if(captureDevice == null)
				throw new Exception("Устройство видеозахвата не найдено");
			
			object capObj;
			Guid gbf = typeof(IBaseFilter).GUID;
			captureDevice.Mon.BindToObject(null, null, ref gbf, out capObj);
			return (IBaseFilter)capObj;
		}

		/// <summary>
		/// Embeds the renderer window as a clipped child of pictureBox1, fits it, shows it, and
		/// drains its input messages to pictureBox1 so the mouse and key handlers still fire over
		/// the video.
		/// </summary>
		public void SetupVideoWindow() {
			int hr = videoWindow.put_Owner(pictureBox1.Handle);
			DsError.ThrowExceptionForHR(hr);

			hr = videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren);
			DsError.ThrowExceptionForHR(hr);

			ResizeVideoWindow();

			hr = videoWindow.put_Visible(OABool.True);
			DsError.ThrowExceptionForHR(hr);

			hr = videoWindow.put_MessageDrain(pictureBox1.Handle);
			DsError.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// Flips isFull first, then applies the new state to the video window.
		/// </summary>
		void FullScreen() {
			isFull = !isFull;
			if(isFull) {
				int hr = videoWindow.put_FullScreenMode(OABool.True);
				DsError.ThrowExceptionForHR(hr);
			} else {
				int hr = videoWindow.put_FullScreenMode(OABool.False);
				DsError.ThrowExceptionForHR(hr);
			}
		}

		/// <summary>
		/// Letterbox fit of the video into the preview box. For example, with a 490x420 client
		/// (ratio about 1.167) and 640x480 video (about 1.333), arC &lt; arV, so koef = 490/640 ≈
		/// 0.766, the video becomes 490x367, x = 0 and y = (420-367)/2 = 26.
		/// </summary>
		void ResizeVideoWindow() {
			if(videoWindow == null)
				return;
			Size r = pictureBox1.ClientSize;
			Size c = new Size(streamConfig.Width, streamConfig.Height);
			float arC = (float)r.Width/r.Height;
			float arV = (float)c.Width/c.Height;
			// For equal ratios both scale factors are the same; the nudge only makes the
			// height-based branch be taken.
			if(arC == arV)
				arC += 0.001f;
			float koef = arC>arV?(float)r.Height/c.Height:(float)r.Width/c.Width;
			c.Width = (int)(c.Width * koef);
			c.Height = (int)(c.Height * koef);
			int x = arC>arV?(r.Width - c.Width)/2:0;
			int y = arC>arV?0:(r.Height - c.Height)/2;
			videoWindow.SetWindowPosition(x, y, c.Width, c.Height);
		}

		/// <summary>
		/// Order: interfaces, attach the graph to the builder, add the source, set the pin format
		/// before anything connects to it, register the graph, then build and run.
		/// </summary>
		public void CaptureVideo() {
			GetInterfaces();

			int hr = captureGraphBuilder.SetFiltergraph(graphBuilder);
			DsError.ThrowExceptionForHR(hr);

			sourceFilter = FindCaptureDevice();
			hr = graphBuilder.AddFilter(sourceFilter, "Video Capture");
			DsError.ThrowExceptionForHR(hr);

			IPin pPin = DsFindPin.ByDirection(sourceFilter, PinDirection.Output, 0);
			// The saved format is restored only when the device did not change; any failure to
			// read or apply it falls through to SaveStreamFormat, which records the pin's current
			// format instead.
			try {
				if(!isChangeDev)
					streamConfig = LoadStreamFormat(pPin);
				else
					streamConfig = null;
			} catch(Exception) {
				streamConfig = null;
			}
			if(streamConfig == null)
				SaveStreamFormat(pPin, out streamConfig);
			Marshal.ReleaseComObject(pPin);

			// Registers the graph in the Running Object Table; the entry is removed in
			// ReleaseInterfaces.
			rot = new DsROTEntry(graphBuilder);

			BuildGraph();
		}

		/// <summary>
		/// The preview pin goes through the overlay grabber to a renderer chosen by the builder
		/// (null sink); the capture pin ends in sampleGrabber. The window and both callbacks are
		/// set up after the pins connect, because they read the negotiated formats, and before Run.
		/// </summary>
		private void BuildGraph() {
			sampleGrabber = CreateSampleGrabber("Sample Grabber");
			overlayFilter = CreateSampleGrabber("Overlay Filter");

			int hr = captureGraphBuilder.RenderStream(PinCategory.Preview, MediaType.Video, sourceFilter, overlayFilter as IBaseFilter, null);
			DsError.ThrowExceptionForHR(hr);

			hr = captureGraphBuilder.RenderStream(PinCategory.Capture, MediaType.Video, sourceFilter, null, sampleGrabber as IBaseFilter);
			DsError.ThrowExceptionForHR(hr);

			SetupVideoWindow();
			SetupImageGrabber();
			SetupOverlayFilter();

			hr = mediaControl.Run();
			DsError.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// Adds a new grabber under the given name and restricts it to video, RGB24, VideoInfo, so
		/// connections to it negotiate 24-bit RGB frames. The temporary media type is freed once it
		/// has been applied.
		/// </summary>
		ISampleGrabber CreateSampleGrabber(string name) {
			ISampleGrabber res = new SampleGrabber() as ISampleGrabber;
			if(res == null)
				throw new Exception("Ошибка при получении интерфейса ISampleGrabber");

			int hr = graphBuilder.AddFilter(res as IBaseFilter, name);
			DsError.ThrowExceptionForHR(hr);
			AMMediaType media = new AMMediaType();
			media.majorType = MediaType.Video;
			media.subType = MediaSubType.RGB24;
			media.formatType = FormatType.VideoInfo;
			DsError.ThrowExceptionForHR(res.SetMediaType(media));
			DsUtils.FreeAMMediaType(media);
			return res;
		}

		/// <summary>
		/// Collects all filters first and removes them afterwards, since changing the graph while
		/// enumerating invalidates the enumerator. Every filter except the source is removed and
		/// released to zero, so only the source remains for BuildGraph to reuse.
		/// </summary>
		public void RemoveFiltersExceptSource() {
			IEnumFilters enumFilters;
			ArrayList filters = new ArrayList();

			int hr = graphBuilder.EnumFilters(out enumFilters);
			DsError.ThrowExceptionForHR(hr);

			IBaseFilter[] iBaseFilter = new IBaseFilter[1];
			while(enumFilters.Next(iBaseFilter.Length, iBaseFilter, IntPtr.Zero) == 0)
				filters.Add(iBaseFilter[0]);
			foreach(IBaseFilter filter in filters)
				if(filter != sourceFilter) {
					hr = graphBuilder.RemoveFilter(filter);
					DsError.ThrowExceptionForHR(hr);
					do {} while(Marshal.ReleaseComObject(filter) > 0);
				}

			Marshal.ReleaseComObject(enumFilters);
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Prefers the object's property pages; otherwise it tries a VfW compressor configuration
		/// dialog, and otherwise it shows a warning. The CLSID array from GetPages is freed after
		/// the modal frame closes.
		/// </summary>
		private void DisplayPropertyPage(object dev) {
			ISpecifyPropertyPages sp = dev as ISpecifyPropertyPages;
			
			if(sp == null) {
				IAMVfwCompressDialogs comp = dev as IAMVfwCompressDialogs;
				if(comp != null) {
					int hr = comp.ShowDialog(VfwCompressDialogs.Config, IntPtr.Zero);
					DsError.ThrowExceptionForHR(hr);
				} else
					MessageBox.Show("Item has no property page", "No Property Page", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			DsCAUUID uuid;
			int hr2 = sp.GetPages(out uuid);
			DsError.ThrowExceptionForHR(hr2);

			object comObject = dev;
			hr2 = OleCreatePropertyFrame(this.Handle, 100, 100, null, 1, 
				ref comObject, uuid.cElems, uuid.pElems, 0, 0, IntPtr.Zero);
			DsError.ThrowExceptionForHR(hr2);

			Marshal.ReleaseComObject(comObject);
			Marshal.FreeCoTaskMem(uuid.pElems);
		}

		/// <summary>
		/// The callback is detached while reconfiguring. Stride is width times bytes per pixel: 640
		/// pixels at 24 bits gives 640*3 = 1920 bytes. The second argument 1 selects the buffer
		/// callback mode of ISampleGrabber.
		/// </summary>
		private void SetupImageGrabber() {
			int hr = sampleGrabber.SetCallback(null, 1);
			DsError.ThrowExceptionForHR(hr);

			VideoInfoHeader h = GetVideoInfoHeader(sampleGrabber);

			int width = h.BmiHeader.Width;
			int height = h.BmiHeader.Height;
			int stride = width * (h.BmiHeader.BitCount / 8);

			if(grabber == null) 
				grabber = new ImageGrabber(stride, width, height);
			else {
				grabber.ImageWidth = width;
				grabber.ImageHeight = height;
				grabber.Stride = stride;
			}

			hr = sampleGrabber.SetCallback(grabber, 1);
			DsError.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// The painter is created lazily, and its SizeChanged hook is attached only on that first
		/// creation, followed by an immediate size push. The scale is attached only when
		/// measurement is on and a lens is selected, with its pixel cache reset first.
		/// </summary>
		private void SetupOverlayFilter() {
			int hr = overlayFilter.SetCallback(null, 1);
			DsError.ThrowExceptionForHR(hr);

			VideoInfoHeader h = GetVideoInfoHeader(sampleGrabber);

			int width = h.BmiHeader.Width;
			int height = h.BmiHeader.Height;
			int stride = width * (h.BmiHeader.BitCount / 8);

			if(overlayPainter == null) {
				overlayPainter = new OverlayPainter();
				pictureBox1.SizeChanged += PictureBox1OnSizeChanged;
				PictureBox1OnSizeChanged(this, EventArgs.Empty);
			}

			overlayPainter.Initialize(width, height, stride);
			if(SelectedLens != null && chkMeasurement.Checked) {
				SelectedLens.Scale.ResetPixels();
				overlayPainter.SetScale(SelectedLens.Scale);
			}

			hr = overlayFilter.SetCallback(overlayPainter, 1);
			DsError.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// Copies the format block of the connected media type into a managed header and frees the
		/// media type; the pin must be connected or GetConnectedMediaType fails.
		/// </summary>
		private VideoInfoHeader GetVideoInfoHeader(ISampleGrabber grabber) {
			AMMediaType media = new AMMediaType();
			int hr = grabber.GetConnectedMediaType(media);
			DsError.ThrowExceptionForHR(hr);

			VideoInfoHeader res = 
				(VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
			DsUtils.FreeAMMediaType(media);
			return res;
		}

		/// <summary>
		/// Every message is also forwarded to the owned video window through NotifyOwnerMessage, as
		/// an owned renderer window expects from its owner.
		/// </summary>
		protected override void WndProc(ref Message m) {
			if(m.Msg == WM_GRAPHNOTIFY)
				HandleGraphEvent();
			if(videoWindow != null)
				videoWindow.NotifyOwnerMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
			base.WndProc (ref m);
		}

		/// <summary>
		/// With a zero timeout, GetEvent returns non-zero once the queue is empty, which ends the
		/// loop. Event parameters are freed before handling; only a video size change is acted on,
		/// by rebuilding both callbacks for the new dimensions.
		/// </summary>
		public void HandleGraphEvent() {
			if(mediaEventEx == null)
				return;
			while(mediaEventEx.GetEvent(out EventCode evCode, out var evParam1, out var evParam2, 0) == 0) {
				int hr = mediaEventEx.FreeEventParams(evCode, evParam1, evParam2);
				DsError.ThrowExceptionForHR(hr);
				switch(evCode) {
				    case EventCode.VideoSizeChanged:
						SetupImageGrabber();
						SetupOverlayFilter();
						break;
				}
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Writes the geometry, series parameters, scale colour as ARGB, lens index and measurement
		/// flag that LoadSettings reads back.
		/// </summary>
		private void SaveSettings() {
			using(RegistryKey appKey = OpenAppRegKey()) {
				appKey.SetValue("wndPosX", Location.X, RegistryValueKind.DWord);
				appKey.SetValue("wndPosY", Location.Y, RegistryValueKind.DWord);
				appKey.SetValue("wndWidth", Width, RegistryValueKind.DWord);
				appKey.SetValue("wndHeight", Height, RegistryValueKind.DWord);
				appKey.SetValue("chkSerial", chkSerial.Checked, RegistryValueKind.DWord);
				appKey.SetValue("serialFrames", serialFrames, RegistryValueKind.DWord);
				appKey.SetValue("serialFreq", serialFreq, RegistryValueKind.DWord);
				appKey.SetValue("scaleColor", ScaleColor.ToArgb(), RegistryValueKind.DWord);
				appKey.SetValue("lens", cmbLens.SelectedIndex, RegistryValueKind.DWord);
				appKey.SetValue("measure", chkMeasurement.Checked, RegistryValueKind.DWord);
			}
		}

		/// <summary>
		/// Geometry and series values are read inside a try; the series defaults are 1 frame at 600
		/// per hour (a 6000 ms interval), and stored zeros are ignored. Setting SelectedIndex
		/// (default 3) raises OnCmbLensSelectedIndexChanged. The final explicit call syncs the
		/// measurement controls even when Checked did not change.
		/// </summary>
		private void LoadSettings() {
			using(RegistryKey appKey = OpenAppRegKey()) {
				try {
					int x = (int)appKey.GetValue("wndPosX", Location.X);
					int y = (int)appKey.GetValue("wndPosY", Location.Y);
					Location = new Point(x, y);
					int w = (int)appKey.GetValue("wndWidth", Width);
					int h = (int)appKey.GetValue("wndHeight", Height);
					Size = new Size(w, h);
					// Параметры серии снимков
					chkSerial.Checked = ((int)appKey.GetValue("chkSerial", 0))==1;
					serialFrames = 1;
					serialFreq = 600;
					int inFrames = (int)appKey.GetValue("serialFrames", serialFrames);
					int inFreq = (int)appKey.GetValue("serialFreq", serialFreq);
					if(inFrames != 0)
						serialFrames = inFrames;
					if(inFreq != 0)
						serialFreq = inFreq;
					// Конец
				} catch {
					Location = this.Location;
				}
				ScaleColor = Color.FromArgb( (int)appKey.GetValue("scaleColor", WDMCapture.Measurement.Scale.DefaultColor.ToArgb()) );
				LensItem.LoadAllFromRegistry(appKey);
				cmbLens.Items.Clear();
				cmbLens.Items.AddRange(LensItem.Items.ToArray());
				cmbLens.SelectedIndex = (int)appKey.GetValue("lens", 3);
				chkMeasurement.Checked = ((int)appKey.GetValue("measure", 0))==1;
				OnMeasurementCheckedChanged(null, null);
			}
		}

		private void pictureBox1_Resize(object sender, EventArgs e) {
			ResizeVideoWindow();
		}

		/// <summary>
		/// Stops a running series before the graph is released, then persists settings.
		/// </summary>
		private void VideoCaptureDialog_FormClosing(object sender, FormClosingEventArgs e) {
			TimerStop();
			ReleaseInterfaces();
			SaveSettings();
		}

		/// <summary>
		/// Settings are loaded before the graph is built, so SetupOverlayFilter sees the
		/// measurement state and the lens. The wait cursor is restored even if CaptureVideo throws.
		/// </summary>
		private void VideoCaptureDialog_Shown(object sender, EventArgs e) {
			LoadSettings();

			Cursor tempCursor = Cursor.Current;  // store current cursor
			Cursor.Current = Cursors.WaitCursor;
			try {
				CaptureVideo();
			} finally {
				Cursor.Current = tempCursor;
			}
		}

		/// <summary>
		/// Freq is frames per hour, so the interval is 3600000/Freq ms; 600 gives 6000 ms. The
		/// first frame is taken at once by calling the tick handler directly, and the button
		/// caption serves as the running flag. A one-frame series finishes here without starting
		/// the timer.
		/// </summary>
		private void TimerStart(int Freq) {
			timerTiks = 0;
			timer1.Interval = (60*60*1000)/Freq;
			btnCapture.Text = "Стоп";
			btnFormat.Enabled = false;
			btnSettings.Enabled = false;
			chkCloseAfterCapture.Enabled = false;
			chkCreateNewRecord.Enabled = false;
			chkSerial.Enabled = false;
			progressBar.Maximum = serialFrames;
			progressBar.Value = 0;
			progressBar.Visible = true;
			During();
			lblDuring.Visible = true;
			timer1_Tick(null, null);
			// A failed first frame has stopped the series already.
			if(!btnCapture.Text.Equals("Стоп"))
				return;
			if(timerTiks < serialFrames)
				timer1.Start();
			else {
				TimerStop();
				MessageBox.Show("Захват серии кадров успешно закончен", Application.ProductName, 
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				if(chkCloseAfterCapture.Checked)
					Close();
			}
		}

		/// <summary>
		/// Returns the controls to the idle state; the caption "Захватить" marks that no series is
		/// running.
		/// </summary>
		private void TimerStop() {
			btnCapture.Text = "Захватить";
			btnFormat.Enabled = true;
			btnSettings.Enabled = true;
			chkCloseAfterCapture.Enabled = true;
			chkCreateNewRecord.Enabled = true;
			chkSerial.Enabled = true;
			progressBar.Visible = false;
			lblDuring.Visible = false;
			timer1.Stop();
		}

		/// <summary>
		/// While a series runs, the caption is "Стоп" and a click stops it. For a series, the
		/// dialog is prefilled and the frequency is clamped to the dialog maximum; a single shot
		/// raises the event with chkCreateNewRecord as sender. Any exception stops the series and
		/// shows a warning.
		/// </summary>
		private void btnCapture_Click(object sender, EventArgs e) {
			if(!btnCapture.Text.Equals("Стоп"))
				try {
					if(chkSerial.Checked) {
						using(SerialDlg dlg = new SerialDlg()) {
							// Параметры серии снимков
							dlg.valueFrames.Value = serialFrames;
							if(dlg.valueFreq.Maximum >= serialFreq)
								dlg.valueFreq.Value = serialFreq;
							else
								dlg.valueFreq.Value = dlg.valueFreq.Maximum;
							// Конец
							if(dlg.ShowDialog(this) == DialogResult.OK) {
								// Параметры серии снимков
								serialFrames = (int)dlg.valueFrames.Value;
								serialFreq = (int)dlg.valueFreq.Value;
								// Конец
								TimerStart(serialFreq);
							} else return;
						}
					} else {
						Image image = grabber.GetImage();
						CaptureEventArgs args = new CaptureEventArgs(image);
						onNewImage(chkCreateNewRecord, args);
						if(chkCloseAfterCapture.Checked) Close();
					}
				} catch {
					TimerStop();
					MessageBox.Show("Ошибка при попытке захвата изображения.\nВыберите подходящие настройки для устройства.\n(Кнопка \"Формат\")", 
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			else TimerStop();
		}

		private void btnSettings_Click(object sender, EventArgs e) {
			DisplayPropertyPage(sourceFilter);
		}

		/// <summary>
		/// Reads the pin's current format, records it in streamConfig and as an 18-byte "format"
		/// value (4+4+2+8, in this order), then applies it back with SetFormat. The media type is
		/// freed even on failure.
		/// </summary>
		static void SaveStreamFormat(IPin pPin, out StreamConfig streamCfg) {
			AMMediaType media;
			IAMStreamConfig videoStreamConfig = pPin as IAMStreamConfig;
			if(videoStreamConfig == null)
				throw new Exception("Ошибка при получении интерфейса IAMStreamConfig");

			int hr = videoStreamConfig.GetFormat(out media);
			DsError.ThrowExceptionForHR(hr);

			try {
				VideoInfoHeader v = new VideoInfoHeader();
				Marshal.PtrToStructure(media.formatPtr, v);
				streamCfg = new StreamConfig() {
					Width = v.BmiHeader.Width,
					Height = v.BmiHeader.Height,
					BPP = v.BmiHeader.BitCount,
					TimePerFrame = v.AvgTimePerFrame
				};

				using(MemoryStream ms = new MemoryStream()) {
					using(BinaryWriter writer = new BinaryWriter(ms)) {
						writer.Write(v.BmiHeader.Width);
						writer.Write(v.BmiHeader.Height);
						writer.Write(v.BmiHeader.BitCount);
						writer.Write(v.AvgTimePerFrame);
					}
					byte[] bytes = ms.ToArray();
					using(RegistryKey appKey = OpenAppRegKey())
						appKey.SetValue("format", bytes, RegistryValueKind.Binary);
				}

				Marshal.StructureToPtr(v, media.formatPtr, false);
				hr = videoStreamConfig.SetFormat(media);
				DsError.ThrowExceptionForHR(hr);
			} finally {
				DsUtils.FreeAMMediaType(media);
			}
		}

		/// <summary>
		/// Returns null, leaving the pin unchanged, when no saved value exists or its size is not
		/// 18 bytes. Otherwise it overwrites width, height, bit depth and frame time in the pin's
		/// current format and applies it; a SetFormat failure throws to CaptureVideo, which falls
		/// back to SaveStreamFormat.
		/// </summary>
		static StreamConfig LoadStreamFormat(IPin pPin) {
			AMMediaType media;
			StreamConfig streamCfg;
			IAMStreamConfig videoStreamConfig = pPin as IAMStreamConfig;
			if(videoStreamConfig == null)
				throw new Exception("Ошибка при получении интерфейса IAMStreamConfig");

			int hr = videoStreamConfig.GetFormat(out media);
			DsError.ThrowExceptionForHR(hr);

			try {

				VideoInfoHeader v = new VideoInfoHeader();
				Marshal.PtrToStructure(media.formatPtr, v);

				byte[] bytes;
				using(RegistryKey appKey = OpenAppRegKey())
					bytes = (byte[])appKey.GetValue("format", null);
				if(bytes == null || bytes.Length != sizeof(int) + sizeof(int) + sizeof(short) + sizeof(long))
					return null;
				using(MemoryStream ms = new MemoryStream(bytes))
				using(BinaryReader reader = new BinaryReader(ms)) {
					int width = reader.ReadInt32();
					int height = reader.ReadInt32();
					short bpp = reader.ReadInt16();
					long timePerFrame = reader.ReadInt64();
					streamCfg = new StreamConfig() {
						Width = width,
						Height = height,
						BPP = bpp,
						TimePerFrame = timePerFrame
					};
				}
				if(streamCfg != null) {
					v.BmiHeader.Width = streamCfg.Width;
					v.BmiHeader.Height = streamCfg.Height;
					v.BmiHeader.BitCount = streamCfg.BPP;
					v.AvgTimePerFrame = streamCfg.TimePerFrame;
					Marshal.StructureToPtr(v, media.formatPtr, false);
					hr = videoStreamConfig.SetFormat(media);
					DsError.ThrowExceptionForHR(hr);
				}
			} finally {
				DsUtils.FreeAMMediaType(media);
			}

			return streamCfg;
		}

		/// <summary>
		/// The graph is stopped and the downstream filters removed, so the pin is unconnected while
		/// the user picks a format. The choice is then saved and the graph rebuilt from the same
		/// source filter.
		/// </summary>
		private void btnFormat_Click(object sender, EventArgs e) {
			IPin pPin = DsFindPin.ByDirection(sourceFilter, PinDirection.Output, 0);
			mediaControl.Stop();
			RemoveFiltersExceptSource();
			DisplayPropertyPage(pPin);
			SaveStreamFormat(pPin, out streamConfig);
			Marshal.ReleaseComObject(pPin);

			BuildGraph();
			mediaControl.Run();
		}

		/// <summary>
		/// Remaining time is the interval times the frames still to take. For example, 6000 ms with
		/// 10 frames left gives 60 s, shown as "0 ч. 1 м. 0 с. ".
		/// </summary>
		private void During() {
			int Seconds = timer1.Interval * (serialFrames - timerTiks) / 1000;
			int Minutes = (Seconds / 60) % 60;
			int Hours = Seconds / (60 * 60);
			Seconds %= 60;
			lblDuring.Text = Hours + " ч. " + Minutes + " м. " + Seconds + " с. ";
		}

		/// <summary>
		/// Takes one frame per tick until the count is reached; the tick after the last frame stops
		/// the series and reports success.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e) {
			try {
				if(timerTiks < serialFrames) {
					Image image = grabber.GetImage();
					CaptureEventArgs args = new CaptureEventArgs(image);
					onNewImage(chkCreateNewRecord, args);
					timerTiks++;
					During();
					progressBar.Value = timerTiks;
				} else {
					TimerStop();
					MessageBox.Show("Захват серии кадров успешно закончен", Application.ProductName, 
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					if(chkCloseAfterCapture.Checked)
						Close();
				}
			} catch {
				TimerStop();
				MessageBox.Show("Ошибка при попытке захвата изображения.\nВыберите подходящие настройки для устройства.\n(Кнопка \"Формат\")", 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Double-click detection: the first press arms timerClick (300 ms), and a second press
		/// before it fires toggles full screen.
		/// </summary>
		private void pictureBox1_MouseDown(object sender, MouseEventArgs e) {

			if(timerClick.Enabled) {
				FullScreen();
				timerClick.Enabled = false;
			} else
				timerClick.Enabled = true;
		}

		private void timerClick_Tick(object sender, EventArgs e) {
			timerClick.Enabled = false;
		}

		/// <summary>
		/// Space leaves full screen and then acts like the capture button, starting or stopping a
		/// capture.
		/// </summary>
		private void pictureBox1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			if(e.KeyCode == Keys.Space) {
				videoWindow.put_FullScreenMode(OABool.False);
				isFull = false;
				btnCapture_Click(null, null);
			}
		}

		#endregion

		/// <summary>
		/// Null when the combo box has no selection.
		/// </summary>
		private LensItem SelectedLens { get { return (LensItem)cmbLens.SelectedItem; } }

		/// <summary>
		/// The overlay scale is detached while the dialog is open. On OK, the new division count is
		/// stored, the pixels are reset and all lenses are saved. The scale is reattached whatever
		/// the result.
		/// </summary>
		void OnCalibrationClick(object sender, EventArgs e) {
			if(overlayPainter != null)
				overlayPainter.SetScale(null);
			using(CalibrationDlg dlg = new CalibrationDlg(SelectedLens)) {
				if(dlg.ShowDialog(this) == DialogResult.OK) {
					SelectedLens.Scale.DivisionsCount = dlg.Calibration;
					SelectedLens.Scale.ResetPixels();
					using(RegistryKey appKey = OpenAppRegKey())
						LensItem.SaveAllToRegistry(appKey);
				}
			}
			if(overlayPainter != null)
				overlayPainter.SetScale(SelectedLens.Scale);
		}

		/// <summary>
		/// Enables or disables the measurement controls. Enabling with no lens selected picks the
		/// default lens; otherwise the current lens is re-applied directly. Disabling removes the
		/// scale from the overlay.
		/// </summary>
		void OnMeasurementCheckedChanged(object sender, EventArgs e) {
			bool enabled = chkMeasurement.Checked;
			lblLens.Enabled = enabled;
			cmbLens.Enabled = enabled;
			lblScaleDivision.Enabled = enabled;
			btnCalibration.Enabled = enabled;
			lblScaleColor.Enabled = enabled;
			panScaleColor.Enabled = enabled;
			btnChangeScaleColor.Enabled = enabled;
			if(enabled)
				if(cmbLens.SelectedItem == null)
					cmbLens.SelectedItem = LensItem.Default;
				else
					OnCmbLensSelectedIndexChanged(null, null);
			if(enabled == false && overlayPainter != null)
				overlayPainter.SetScale(null);
		}

		/// <summary>
		/// Updates the division label and overlay for the selected lens; a lens with 0 divisions
		/// opens calibration immediately.
		/// </summary>
		void OnCmbLensSelectedIndexChanged(object sender, EventArgs e) {
			lblScaleDivision.Text = SelectedLens.DivisionDescription;
			SelectedLens.Scale.ResetPixels();
			if(overlayPainter != null)
				overlayPainter.SetScale(SelectedLens.Scale);
			if(SelectedLens.Scale.DivisionsCount == 0)
				OnCalibrationClick(this, EventArgs.Empty);
		}

		void OnChangeScaleColorClick(object sender, EventArgs e) {
			colorDialog.Color = ScaleColor;
			if(colorDialog.ShowDialog(this) == DialogResult.OK)
				ScaleColor = colorDialog.Color;
		}

		/// <summary>
		/// The colour lives in the static Scale.Color, so it is shared by every scale; the setter
		/// also paints the swatch panel.
		/// </summary>
		Color ScaleColor {
			get { return WDMCapture.Measurement.Scale.Color; }
			set { WDMCapture.Measurement.Scale.Color = panScaleColor.BackColor = value; }
		}

		/// <summary>
		/// Only designer components are disposed here; the graph's COM objects are released in
		/// FormClosing.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: the preview box fills the left side and the other controls are anchored right.
		/// btnCancel is the CancelButton, so Esc closes the dialog with Cancel, and both timers are
		/// owned by components.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
			pictureBox1 = new PictureBox();
			btnCapture = new Button();
			btnFormat = new Button();
			btnSettings = new Button();
			btnCancel = new Button();
			chkCreateNewRecord = new CheckBox();
			chkCloseAfterCapture = new CheckBox();
			chkSerial = new CheckBox();
			timer1 = new System.Windows.Forms.Timer(components);
			progressBar = new ProgressBar();
			lblDuring = new Label();
			timerClick = new System.Windows.Forms.Timer(components);
			btnCalibration = new Button();
			chkMeasurement = new CheckBox();
			lblLens = new Label();
			cmbLens = new ComboBox();
			lblScaleDivision = new Label();
			btnChangeScaleColor = new Button();
			lblScaleColor = new Label();
			panScaleColor = new Panel();
			colorDialog = new ColorDialog();
			((ISupportInitialize)pictureBox1).BeginInit();
			SuspendLayout();
			// pictureBox1
			pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pictureBox1.BackColor = Color.White;
			pictureBox1.BorderStyle = BorderStyle.FixedSingle;
			pictureBox1.Location = new Point(12, 12);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(490, 420);
			pictureBox1.TabIndex = 0;
			pictureBox1.TabStop = false;
			pictureBox1.MouseDown += pictureBox1_MouseDown;
			pictureBox1.PreviewKeyDown += pictureBox1_PreviewKeyDown;
			pictureBox1.Resize += pictureBox1_Resize;
			// btnCapture
			btnCapture.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnCapture.Location = new Point(516, 12);
			btnCapture.Name = "btnCapture";
			btnCapture.Size = new Size(111, 27);
			btnCapture.TabIndex = 1;
			btnCapture.Text = "Захватить";
			btnCapture.UseVisualStyleBackColor = true;
			btnCapture.Click += btnCapture_Click;
			// btnFormat
			btnFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnFormat.Location = new Point(516, 231);
			btnFormat.Name = "btnFormat";
			btnFormat.Size = new Size(111, 27);
			btnFormat.TabIndex = 2;
			btnFormat.Text = "Формат";
			btnFormat.UseVisualStyleBackColor = true;
			btnFormat.Click += btnFormat_Click;
			// btnSettings
			btnSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnSettings.Location = new Point(516, 264);
			btnSettings.Name = "btnSettings";
			btnSettings.Size = new Size(111, 27);
			btnSettings.TabIndex = 3;
			btnSettings.Text = "Параметры";
			btnSettings.UseVisualStyleBackColor = true;
			btnSettings.Click += btnSettings_Click;
			// btnCancel
			btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(516, 297);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(111, 27);
			btnCancel.TabIndex = 4;
			btnCancel.Text = "Отмена";
			btnCancel.UseVisualStyleBackColor = true;
			// chkCreateNewRecord
			chkCreateNewRecord.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			chkCreateNewRecord.Location = new Point(516, 330);
			chkCreateNewRecord.Name = "chkCreateNewRecord";
			chkCreateNewRecord.Size = new Size(111, 44);
			chkCreateNewRecord.TabIndex = 5;
			chkCreateNewRecord.Text = "Создать новую запись";
			chkCreateNewRecord.UseVisualStyleBackColor = true;
			// chkCloseAfterCapture
			chkCloseAfterCapture.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			chkCloseAfterCapture.Location = new Point(516, 364);
			chkCloseAfterCapture.Name = "chkCloseAfterCapture";
			chkCloseAfterCapture.Size = new Size(111, 39);
			chkCloseAfterCapture.TabIndex = 6;
			chkCloseAfterCapture.Text = "Закрыть окно после захвата";
			chkCloseAfterCapture.UseVisualStyleBackColor = true;
			// chkSerial
			chkSerial.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			chkSerial.Location = new Point(516, 45);
			chkSerial.Name = "chkSerial";
			chkSerial.Size = new Size(111, 17);
			chkSerial.TabIndex = 6;
			chkSerial.Text = "Серия кадров";
			chkSerial.UseVisualStyleBackColor = true;
			// timer1
			timer1.Tick += timer1_Tick;
			// progressBar
			progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			progressBar.Location = new Point(516, 409);
			progressBar.Name = "progressBar";
			progressBar.Size = new Size(111, 18);
			progressBar.TabIndex = 7;
			progressBar.Visible = false;
			// lblDuring
			lblDuring.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblDuring.Location = new Point(520, 397);
			lblDuring.Name = "lblDuring";
			lblDuring.Size = new Size(107, 16);
			lblDuring.TabIndex = 8;
			lblDuring.TextAlign = ContentAlignment.TopCenter;
			lblDuring.Visible = false;
			// timerClick
			timerClick.Interval = 300;
			timerClick.Tick += timerClick_Tick;
			// btnCalibration
			btnCalibration.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnCalibration.Location = new Point(516, 140);
			btnCalibration.Name = "btnCalibration";
			btnCalibration.Size = new Size(111, 27);
			btnCalibration.TabIndex = 9;
			btnCalibration.Text = "Калибровка";
			btnCalibration.UseVisualStyleBackColor = true;
			btnCalibration.Click += OnCalibrationClick;
			// chkMeasurement
			chkMeasurement.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			chkMeasurement.Location = new Point(516, 68);
			chkMeasurement.Name = "chkMeasurement";
			chkMeasurement.Size = new Size(111, 17);
			chkMeasurement.TabIndex = 10;
			chkMeasurement.Text = "Измерение";
			chkMeasurement.UseVisualStyleBackColor = true;
			chkMeasurement.CheckedChanged += OnMeasurementCheckedChanged;
			// lblLens
			lblLens.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblLens.AutoSize = true;
			lblLens.Location = new Point(513, 100);
			lblLens.Name = "lblLens";
			lblLens.Size = new Size(60, 13);
			lblLens.TabIndex = 11;
			lblLens.Text = "Объектив:";
			// cmbLens
			cmbLens.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmbLens.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbLens.FormattingEnabled = true;
			cmbLens.Location = new Point(574, 97);
			cmbLens.Name = "cmbLens";
			cmbLens.Size = new Size(53, 21);
			cmbLens.TabIndex = 12;
			cmbLens.SelectedIndexChanged += OnCmbLensSelectedIndexChanged;
			// lblScaleDivision
			lblScaleDivision.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblScaleDivision.Location = new Point(513, 124);
			lblScaleDivision.Name = "lblScaleDivision";
			lblScaleDivision.Size = new Size(114, 13);
			lblScaleDivision.TabIndex = 13;
			lblScaleDivision.Text = "1 деление=";
			lblScaleDivision.TextAlign = ContentAlignment.MiddleLeft;
			// btnChangeScaleColor
			btnChangeScaleColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnChangeScaleColor.Location = new Point(545, 186);
			btnChangeScaleColor.Name = "btnChangeScaleColor";
			btnChangeScaleColor.Size = new Size(82, 23);
			btnChangeScaleColor.TabIndex = 19;
			btnChangeScaleColor.Text = "Изменить";
			btnChangeScaleColor.UseVisualStyleBackColor = true;
			btnChangeScaleColor.Click += OnChangeScaleColorClick;
			// lblScaleColor
			lblScaleColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblScaleColor.AutoSize = true;
			lblScaleColor.Location = new Point(513, 170);
			lblScaleColor.Name = "lblScaleColor";
			lblScaleColor.Size = new Size(72, 13);
			lblScaleColor.TabIndex = 18;
			lblScaleColor.Text = "Цвет шкалы:";
			// panScaleColor
			panScaleColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			panScaleColor.BorderStyle = BorderStyle.FixedSingle;
			panScaleColor.Location = new Point(516, 186);
			panScaleColor.Name = "panScaleColor";
			panScaleColor.Size = new Size(23, 23);
			panScaleColor.TabIndex = 17;
			// colorDialog
			colorDialog.SolidColorOnly = true;
			// VideoCaptureDialog
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Control;
			CancelButton = btnCancel;
			ClientSize = new Size(639, 446);
			Controls.Add(panScaleColor);
			Controls.Add(btnChangeScaleColor);
			Controls.Add(lblScaleDivision);
			Controls.Add(cmbLens);
			Controls.Add(lblLens);
			Controls.Add(chkMeasurement);
			Controls.Add(progressBar);
			Controls.Add(btnCalibration);
			Controls.Add(lblDuring);
			Controls.Add(chkSerial);
			Controls.Add(chkCloseAfterCapture);
			Controls.Add(chkCreateNewRecord);
			Controls.Add(btnCancel);
			Controls.Add(btnSettings);
			Controls.Add(btnFormat);
			Controls.Add(btnCapture);
			Controls.Add(pictureBox1);
			Controls.Add(lblScaleColor);
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(464, 339);
			Name = "VideoCaptureDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "Захват изображения";
			FormClosing += VideoCaptureDialog_FormClosing;
			Shown += VideoCaptureDialog_Shown;
			((ISupportInitialize)pictureBox1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

	}

}
