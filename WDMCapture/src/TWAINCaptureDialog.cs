/*
 * Runs one TWAIN acquisition inside a small modal window. Once the form is shown, OpenSource opens
 * the source manager and the default source, asks for file transfers and enables the source with
 * its own interface. A 100 ms timer then hands WM_TIMER messages to the source until it reports an
 * image ready or asks to be closed. TransferImages saves each pending image to a temporary BMP
 * file, loads it and raises OnNewImage with it. twainState records how far the session got, so
 * that FormClosing, reached by every Close, steps back exactly that far.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace WDMCapture {

	public class TWAINCaptureDialog : Form {
		const uint DG_CONTROL = 0x1;
		const uint DG_IMAGE = 0x2;
		const ushort DAT_CAPABILITY = 0x1;
		const ushort DAT_EVENT = 0x2;
		const ushort DAT_IDENTITY = 0x3;
		const ushort DAT_PARENT = 0x4;
		const ushort DAT_PENDINGXFERS = 0x5;
		const ushort DAT_SETUPFILEXFER = 0x7;
		const ushort DAT_STATUS = 0x8;
		const ushort DAT_USERINTERFACE = 0x9;
		const ushort DAT_IMAGEFILEXFER = 0x105;
		const ushort MSG_GET = 0x1;
		const ushort MSG_SET = 0x6;
		const ushort MSG_RESET = 0x7;
		const ushort MSG_XFERREADY = 0x101;
		const ushort MSG_CLOSEDSREQ = 0x102;
		const ushort MSG_OPENDSM = 0x301;
		const ushort MSG_CLOSEDSM = 0x302;
		const ushort MSG_OPENDS = 0x401;
		const ushort MSG_CLOSEDS = 0x402;
		const ushort MSG_DISABLEDS = 0x501;
		const ushort MSG_ENABLEDS = 0x502;
		const ushort MSG_PROCESSEVENT = 0x601;
		const ushort MSG_ENDXFER = 0x701;
		const ushort TWRC_SUCCESS = 0;
		const ushort TWRC_CANCEL = 3;
		const ushort TWRC_DSEVENT = 4;
		const ushort TWRC_XFERDONE = 6;
		const ushort ICAP_XFERMECH = 0x103;
		const ushort TWON_ONEVALUE = 5;
		const ushort TWTY_UINT16 = 4;
		const ushort TWSX_FILE = 1;
		const ushort TWFF_BMP = 2;
		const int WM_TIMER = 0x113;

		/// <summary>
		/// Pack = 2 follows the 2-byte packing of TWAIN structures, and each ByValTStr of 34 is a
		/// fixed ANSI buffer. As a class marshalled In and Out, it reaches DSM_Entry as a pointer,
		/// so the manager can write Id and the source's names back into it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
		class TW_IDENTITY {
			public uint Id;
			public ushort MajorNum, MinorNum, Language, Country;	// TW_VERSION
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string VersionInfo;
			public ushort ProtocolMajor, ProtocolMinor;
			public uint SupportedGroups;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string Manufacturer;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string ProductFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string ProductName;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		struct TW_CAPABILITY {
			public ushort Cap, ConType;
			public IntPtr hContainer;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		struct TW_ONEVALUE {
			public ushort ItemType;
			public uint Item;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		struct TW_USERINTERFACE {
			public ushort ShowUI, ModalUI;
			public IntPtr hParent;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		struct TW_EVENT {
			public IntPtr pEvent;
			public ushort TWMessage;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		struct TW_PENDINGXFERS {
			public ushort Count;
			public uint EOJ;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
		struct TW_SETUPFILEXFER {
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string FileName;
			public ushort Format;
			public short VRefNum;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		struct TW_STATUS {
			public ushort ConditionCode, Reserved;
		}

		/// <summary>
		/// Mirrors the Win32 MSG layout; timerEvents_Tick fills only hwnd and message.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct WINMSG {
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam, lParam;
			public int time, x, y;
		}

		/// <summary>
		/// Overloads of the single manager entry point, one for each type the last argument can
		/// have: structs go by reference, the identity class as a pointer, and IntPtr as a raw
		/// pointer.
		/// </summary>
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, ref IntPtr hwnd);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, [In, Out] TW_IDENTITY data);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, ref TW_CAPABILITY data);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, ref TW_USERINTERFACE data);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, ref TW_EVENT data);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, ref TW_PENDINGXFERS data);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, ref TW_SETUPFILEXFER data);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, ref TW_STATUS data);
		[DllImport("twain_32.dll")]
		static extern ushort DSM_Entry([In, Out] TW_IDENTITY origin, [In, Out] TW_IDENTITY dest, uint dg, ushort dat, ushort msg, IntPtr data);

		private TW_IDENTITY appId;
		private TW_IDENTITY srcId;
		private IntPtr parent;
		// TWAIN state of the session: 2 no manager open, 3 manager open, 4 source open, 5 source enabled.
		private int twainState = 2;

		private IContainer components = null;
		private Label lblWait;
		private Button btnCancel;
		private System.Windows.Forms.Timer timerEvents;

		/// <summary>
		/// Starting with an empty delegate lets TransferImages raise the event without a null
		/// check.
		/// </summary>
		EventHandler<CaptureEventArgs> onNewImage = delegate {};

		public event EventHandler<CaptureEventArgs> OnNewImage {
			add { lock(this) { onNewImage += value; } }
			remove { lock(this) { onNewImage -= value; } }
		}

		public TWAINCaptureDialog() {
			InitializeComponent();

			StartPosition = FormStartPosition.CenterScreen;
		}

		// Mono marks Shown as raised only after its handlers return, so a Close() inside them would keep
		// the next ShowDialog from raising Shown again: the session starts after Shown.
		private void TWAINCaptureDialog_Shown(object sender, EventArgs e) {
			BeginInvoke(new MethodInvoker(OpenSource));
		}

		// Opens the manager and the default source and enables it; the timer then waits for MSG_XFERREADY.
		private void OpenSource() {
			appId = new TW_IDENTITY();
			appId.MajorNum = 1;
			appId.VersionInfo = "1.0";
			appId.Language = 13;	// TWLG_USA
			appId.Country = 1;	// TWCY_USA
			appId.ProtocolMajor = 1;
			appId.ProtocolMinor = 9;
			appId.SupportedGroups = DG_CONTROL | DG_IMAGE;
			appId.Manufacturer = Application.CompanyName;
			appId.ProductFamily = "WDMCapture";
			appId.ProductName = Application.ProductName;
			// An empty identity: with a blank ProductName the manager opens the default source and
			// fills srcId in.
			srcId = new TW_IDENTITY();
			// Reading Handle creates the window handle if needed; the manager and the source's
			// interface take this window as parent.
			parent = Handle;

			ushort rc;
			try {
				// A missing twain_32.dll throws DllNotFoundException at this first call;
				// twainState is still 2, so FormClosing then makes no TWAIN calls.
				rc = DSM_Entry(appId, null, DG_CONTROL, DAT_PARENT, MSG_OPENDSM, ref parent);
			} catch(DllNotFoundException) {
				ShowError("Менеджер источников TWAIN не найден.");
				return;
			}
			if(rc != TWRC_SUCCESS) {
				// With a null destination, GetCondition asks the manager itself, not a source, for
				// the condition code.
				ShowError("Не удалось открыть менеджер источников TWAIN.", GetCondition(null));
				return;
			}
			twainState = 3;

			// Sent to the manager (null destination), which opens the source and fills srcId,
			// whose Id later calls use.
			if(DSM_Entry(appId, null, DG_CONTROL, DAT_IDENTITY, MSG_OPENDS, srcId) != TWRC_SUCCESS) {
				ShowError("Не удалось открыть источник TWAIN.", GetCondition(null));
				return;
			}
			twainState = 4;

			TW_ONEVALUE mech = new TW_ONEVALUE();
			mech.ItemType = TWTY_UINT16;
			mech.Item = TWSX_FILE;
			TW_CAPABILITY cap = new TW_CAPABILITY();
			cap.Cap = ICAP_XFERMECH;
			cap.ConType = TWON_ONEVALUE;
			// The TW_ONEVALUE container is copied into global memory and freed right after the
			// call, once the source has read it.
			cap.hContainer = Marshal.AllocHGlobal(Marshal.SizeOf(mech));
			Marshal.StructureToPtr(mech, cap.hContainer, false);
			// Sets ICAP_XFERMECH to file transfer, which TransferImages relies on through
			// DAT_SETUPFILEXFER.
			rc = DSM_Entry(appId, srcId, DG_CONTROL, DAT_CAPABILITY, MSG_SET, ref cap);
			Marshal.FreeHGlobal(cap.hContainer);

			if(rc == TWRC_SUCCESS) {
				TW_USERINTERFACE ui = new TW_USERINTERFACE();
				// ShowUI = 1 lets the source show its own dialog; ModalUI stays 0.
				ui.ShowUI = 1;
				ui.hParent = parent;
				rc = DSM_Entry(appId, srcId, DG_CONTROL, DAT_USERINTERFACE, MSG_ENABLEDS, ref ui);
			}
			// rc comes either from the failed capability call or from MSG_ENABLEDS; both leave
			// twainState at 4, so closing closes the source and the manager without a disable.
			if(rc != TWRC_SUCCESS) {
				ShowError("Источник TWAIN отказал в работе.", GetCondition(srcId));
				return;
			}
			twainState = 5;
			timerEvents.Start();
		}

		// Passes the tick's WM_TIMER to the source, which answers MSG_XFERREADY when an image is ready.
		private void timerEvents_Tick(object sender, EventArgs e) {
			WINMSG winMsg = new WINMSG();
			winMsg.hwnd = Handle;
			winMsg.message = WM_TIMER;
			TW_EVENT evt = new TW_EVENT();
			evt.pEvent = Marshal.AllocHGlobal(Marshal.SizeOf(winMsg));
			Marshal.StructureToPtr(winMsg, evt.pEvent, false);
			// TWRC_DSEVENT means the message belonged to the source, and evt.TWMessage then
			// carries its request; any other code is ignored until the next tick.
			ushort rc = DSM_Entry(appId, srcId, DG_CONTROL, DAT_EVENT, MSG_PROCESSEVENT, ref evt);
			Marshal.FreeHGlobal(evt.pEvent);
			if(rc != TWRC_DSEVENT)
				return;
			if(evt.TWMessage == MSG_XFERREADY) {
				timerEvents.Stop();
				TransferImages();
				// Close ends the session through FormClosing, which disables and closes the
				// source.
				Close();
			} else if(evt.TWMessage == MSG_CLOSEDSREQ) {
				timerEvents.Stop();
				Close();
			}
		}

		// Transfers every pending image through a temporary file and raises OnNewImage for each.
		private void TransferImages() {
			// MSG_ENDXFER and MSG_RESET write the number of images still waiting into Count, and
			// the loop repeats until it is 0. Example: with three images waiting, Count reads 2,
			// 1, then 0, giving three passes.
			TW_PENDINGXFERS pending = new TW_PENDINGXFERS();
			do {
				// GetTempFileName creates an empty file under a unique name, and the source writes
				// the BMP into it.
				string file = Path.GetTempFileName();
				TW_SETUPFILEXFER setup = new TW_SETUPFILEXFER();
				setup.FileName = file;
				setup.Format = TWFF_BMP;
				ushort rc = DSM_Entry(appId, srcId, DG_CONTROL, DAT_SETUPFILEXFER, MSG_SET, ref setup);
				if(rc == TWRC_SUCCESS)
					rc = DSM_Entry(appId, srcId, DG_IMAGE, DAT_IMAGEFILEXFER, MSG_GET, IntPtr.Zero);
				Image image = null;
				if(rc == TWRC_XFERDONE)
					image = LoadImage(file);
				// The file is deleted on every path, since LoadImage has already copied its
				// contents.
				File.Delete(file);
				// A cancel goes on like a success but with no image. Any other code ends all
				// pending transfers, and the condition is read before the reset so that it belongs
				// to the failed transfer.
				if(rc != TWRC_XFERDONE && rc != TWRC_CANCEL) {
					ushort condition = GetCondition(srcId);
					DSM_Entry(appId, srcId, DG_CONTROL, DAT_PENDINGXFERS, MSG_RESET, ref pending);
					ShowError("Ошибка при передаче изображения от источника TWAIN.", condition);
					return;
				}
				// Acknowledges this transfer; the source puts the number of images left into
				// pending.Count.
				DSM_Entry(appId, srcId, DG_CONTROL, DAT_PENDINGXFERS, MSG_ENDXFER, ref pending);
				// Handlers run on the UI thread inside the timer tick, and all of them get the
				// same Bitmap, to which this dialog keeps no reference.
				if(image != null)
					onNewImage(this, new CaptureEventArgs(image));
			} while(pending.Count != 0);
		}

		// GDI+ keeps the file it loads from open, so the image is copied into a new Bitmap.
		private static Image LoadImage(string file) {
			// Disposing the stream and the first Image on the way out leaves only the copy, which
			// is not tied to the file, so File.Delete can succeed.
			using(FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			using(Image image = Image.FromStream(stream))
				return new Bitmap(image);
		}

		private ushort GetCondition(TW_IDENTITY dest) {
			TW_STATUS status = new TW_STATUS();
			// The return code is ignored; if the call fails, ConditionCode stays 0.
			DSM_Entry(appId, dest, DG_CONTROL, DAT_STATUS, MSG_GET, ref status);
			return status.ConditionCode;
		}

		private void ShowError(string text, ushort condition) {
			ShowError(text + "\nКод состояния TWAIN: " + condition);
		}

		private void ShowError(string text) {
			MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			// Closing here runs FormClosing, which undoes the session from the state it reached.
			Close();
		}

		// Steps the session back from whatever state it reached: disable, close the source, close the manager.
		private void TWAINCaptureDialog_FormClosing(object sender, FormClosingEventArgs e) {
			// Stopped first so that no tick sends an event to a source being disabled or closed.
			timerEvents.Stop();
			if(twainState >= 5) {
				TW_USERINTERFACE ui = new TW_USERINTERFACE();
				// An empty TW_USERINTERFACE is enough to disable the source.
				DSM_Entry(appId, srcId, DG_CONTROL, DAT_USERINTERFACE, MSG_DISABLEDS, ref ui);
			}
			if(twainState >= 4)
				DSM_Entry(appId, null, DG_CONTROL, DAT_IDENTITY, MSG_CLOSEDS, srcId);
			if(twainState >= 3)
				DSM_Entry(appId, null, DG_CONTROL, DAT_PARENT, MSG_CLOSEDSM, ref parent);
			// Back at state 2, so a repeated FormClosing makes no further TWAIN calls.
			twainState = 2;
		}

		/// <summary>
		/// components owns the timer, so disposing it also disposes timerEvents.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the wait label and the Cancel button, sets the timer to 100 ms and wires the
		/// Tick, FormClosing and Shown handlers. Cancel, as CancelButton, closes the dialog and
		/// ends the session through FormClosing.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
			lblWait = new Label();
			btnCancel = new Button();
			timerEvents = new System.Windows.Forms.Timer(components);
			SuspendLayout();
			// lblWait
			lblWait.Location = new Point(12, 12);
			lblWait.Name = "lblWait";
			lblWait.Size = new Size(276, 34);
			lblWait.TabIndex = 0;
			lblWait.Text = "Получение изображения от источника TWAIN...";
			lblWait.TextAlign = ContentAlignment.MiddleCenter;
			// btnCancel
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(106, 54);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(88, 27);
			btnCancel.TabIndex = 1;
			btnCancel.Text = "Отмена";
			btnCancel.UseVisualStyleBackColor = true;
			// timerEvents
			timerEvents.Interval = 100;
			timerEvents.Tick += timerEvents_Tick;
			// TWAINCaptureDialog
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(300, 93);
			Controls.Add(btnCancel);
			Controls.Add(lblWait);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "TWAINCaptureDialog";
			ShowInTaskbar = false;
			Text = "Захват изображения (TWAIN)";
			FormClosing += TWAINCaptureDialog_FormClosing;
			Shown += TWAINCaptureDialog_Shown;
			ResumeLayout(false);
		}

	}

}
