/*
 * Runs a Windows Forms editor over a Jet database of records, each holding an ID, three texts, two
 * dates and two pictures, shown either as a grid or as a single card. Both views bind to dvTable
 * over the typed dataset. The grid fill leaves the picture columns out, and ReloadPictures fetches
 * the current row's blobs on demand; in stack mode it instead reads numbered JPEG files from
 * per-record folders that have a counter file. The bIsTableReady flag gates the binding-driven
 * path: UpdateIfNeeded saves before the current row moves, and code that fills, adds or deletes
 * rows holds the flag false so those events do nothing. Captured, pasted and dropped images all
 * pass through WDMCapture_NewPicture, where nCaptureTo picks the slot. Defining REALKEY keeps the
 * CheckKeyLock calls compiled in.
 */
#define REALKEY

using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;
using System.Linq;
using System.Threading;
using Microsoft.VisualBasic.Devices;
using Guardant;
using WDMCapture;
using GrdHandle = Guardant.Handle;
using FileSystem = Microsoft.VisualBasic.FileIO.FileSystem;

namespace ImageBase
{
	/// <summary>
	/// Summary description for MainDlg.
	/// </summary>
	public partial class MainDlg : Form
	{
		#region Fields

		/// <summary>
		/// False while the table is filled, rows are added or deleted, or UpdateIfNeeded is saving.
		/// UpdateIfNeeded and ReloadPictures return early while it is false, so binding events
		/// raised during those steps neither save nor load.
		/// </summary>
		private bool bIsTableReady;
		/// <summary>
		/// ID whose pictures are shown on the card. -1 means nothing has been loaded and 0 means an
		/// empty or unsaved state; either way ReloadPictures loads the next real row instead of
		/// skipping it.
		/// </summary>
		private int nLoadedID;
		/// <summary>
		/// Picture slot for the next captured, pasted or dropped image: 0 is the first picture and
		/// 1 is the second.
		/// </summary>
		private int nCaptureTo;
		/// <summary>
		/// Set when Filter gains focus, so that the mouse click which gave focus selects all the
		/// text once instead of placing the caret.
		/// </summary>
		private bool bJustEnteredFilter;
		/// <summary>
		/// Records the mode the database was opened in. The edit, capture, paste, delete and
		/// new-record handlers return early while it is set.
		/// </summary>
		private bool bReadOnlyMode;

		/// <summary>
		/// Supplies the database path, the field captions, the capture device choice and the stack
		/// folder and counter paths that the handlers read and write.
		/// </summary>
		public Options options;

		/// <summary>
		/// Both capture dialogs report images through OnNewImage to WDMCapture_NewPicture, and
		/// options.UseWDM decides which one opens.
		/// </summary>
		private VideoCaptureDialog captureDialog;
		private TWAINCaptureDialog twainDialog;

		private DataGrid dataGrid;
		private DataGridTableStyle dataGridTableStyle;
		public PictureBox picture1;
		public PictureBox picture2;


		private OleDbConnection conDB;
		/// <summary>
		/// daTable fills the grid without picture columns. daCard reads one full row by ID and
		/// writes every insert, update and delete.
		/// </summary>
		private OleDbDataAdapter daTable;
		private OleDbDataAdapter daCard;
		/// <summary>
		/// Sorted by ID with AllowNew false. The grid, text boxes, date labels and ID box all bind
		/// to it, so its current position is the current record.
		/// </summary>
		private DataView dvTable;
		private TextBox Filter;

		private MenuItem menuFile;
		private MenuItem menuItem4;
		private MenuItem menuItem8;
		private MenuItem menuEdit;
		private MenuItem menuRecords;
		private MenuItem menuItem20;
		private MenuItem menuView;
		private MenuItem menuViewCard;
		private MenuItem menuViewTable;
		private MenuItem menuItem26;
		private MenuItem menuHelp;
		private MenuItem menuItem30;
		private StatusBar statusBar;
		private OleDbCommand cmdSelectAllButPictures;
		private OleDbCommand cmdInsertCard;
		private OleDbCommand cmdDeleteCard;
		private ColorDataGridTextBoxColumn dataGridColumnStyle_ID;
		private ColorDataGridTextBoxColumn dataGridColumnStyle_Date1;
		private ColorDataGridTextBoxColumn dataGridColumnStyle_Date2;
		private ColorDataGridTextBoxColumn dataGridColumnStyle_Text1;
		private ColorDataGridTextBoxColumn dataGridColumnStyle_Text2;
		private ColorDataGridTextBoxColumn dataGridColumnStyle_Text3;
		private MainMenu menu;
		private MenuItem menuFileOpen;
		private Panel paneTable;
		private Panel paneCard;
		private OleDbCommand cmdSelectCard;
		private OleDbCommand cmdUpdateCard;
		private dsTable dsTable;
		private MenuItem menuHelpF1;
		private MenuItem menuHelpAbout;
		private MenuItem menuFileNew;
		private MenuItem menuFileCapture1;
		private MenuItem menuFileCapture2;
		private MenuItem menuFileSource;
		private MenuItem menuFileExit;
		public DataSet dsCaptions;
		private DataTable TableCaptions;
		private DataColumn Field;
		private DataColumn FieldName;
		private MenuItem menuViewConfig;
		private OpenFileDialog openFileDlg;
		/// <summary>
		/// Fires once after startup. timer_Tick disables it and then opens the database.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		public TextBox textBox2;
		public TextBox textBox1;
		private StatusBarPanel statusRight;
		public Label labelDate2;
		public Label labelDate1;
		private SaveFileDialog saveFileDlg;
		private MenuItem menuEditCut;
		private MenuItem menuEditCopy;
		private MenuItem menuEditPaste;
		private MenuItem menuEditDelete;
		private MenuItem menuMoveFirst;
		private MenuItem menuMovePrev;
		private MenuItem menuMoveNext;
		private MenuItem menuMoveLast;
		private MenuItem menuNewRecord;
		private MenuItem menuDeleteRecord;
		public TextBox textBox3;
		private ImageList imageList;
		private ToolBar toolBar1;
		private ToolBarButton tbbFirst;
		private ToolBarButton tbbPrev;
		private ToolBarButton tbbNext;
		private ToolBarButton tbbLast;
		private ToolBarButton tbbNewRecord;
		private ToolBarButton tbbDeleteRecord;
		private ToolBarButton tbbNew;
		private ToolBarButton tbbOpen;
		private ToolBarButton tbbCapture1;
		private ToolBarButton tbbCapture2;
		private ToolBarButton tbbCut;
		private ToolBarButton tbbCopy;
		private ToolBarButton tbbPaste;
		private ToolBarButton tbbCard;
		private ToolBarButton tbbList;
		private ToolBarButton tbbs1;
		private ToolBarButton tbbs2;
		private ToolBarButton tbbs3;
		private ToolBarButton tbbs4;
		private ToolBarButton tbbs5;
		private ToolBarButton tbbs6;
		public Label labelPicture1;
		public Label labelPicture2;
		public Label labelText1;
		public Label labelText2;
		public Label labelText3;
		/// <summary>
		/// Disabled buttons that sit behind the text boxes. Their Tag is set while the matching box
		/// has focus, and their Paint handlers then draw a focus frame.
		/// </summary>
		private Button bnText1;
		private Button bnText2;
		private Button bnText3;
		private ContextMenu ctxMenu;
		private MenuItem ctxMenuEditCut;
		private MenuItem ctxMenuEditCopy;
		private MenuItem ctxMenuEditPaste;
		private MenuItem ctxMenuEditDelete;
		/// <summary>
		/// Takes keyboard focus in table view, and its KeyDown handler turns arrow, page, Home and
		/// End keys into row moves.
		/// </summary>
		public DataGridControlButton bnGridControl;
		private ContextMenu ctxMenu2;
		private MenuItem ctxMenu2EditCopy;
		private TextBox ID;
		private Label labFound;
		private Panel panelPicture2;
		private Panel panelPicture1;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private Label labelCode;
		private Panel panelCode;
		private Panel panelText1;
		private TableLayoutPanel tableLayoutPanel3;
		private Panel panelText3;
		private Panel panelText2;
		private ToolBarButton tbbtnIA;
		private ToolBarButton tbbs7;
		private ToolBarButton tbbReport;
		/// <summary>
		/// Selects which stack image picture1 shows. It is visible only in stack mode, and
		/// UpdateScrlStack sets its Maximum from the counter file.
		/// </summary>
		private HScrollBar hScrollBar1;
		private HScrollBar hScrollBar2;
		/// <summary>
		/// Focusable frame behind picture1. The edit commands act on a picture only when this
		/// button or bnPicture2 is the active control.
		/// </summary>
		private Button bnPicture1;
		private Button bnPicture2;
		private IContainer components;
		/// <summary>
		/// Shared by both picture boxes. Its commands act on whichever frame button the picture
		/// MouseDown handlers focused.
		/// </summary>
		private ContextMenu ctxMenu3;
		private MenuItem ctxOpenStack;
		private MenuItem ctxMenu3EditCopy;
		private MenuItem ctxMenu3EditPaste;
		private MenuItem menuItem3;
		private MenuItem ctxMenu3EditDelete;
 
		#endregion Fields

		#region Methods

		/// <summary>
		/// The calls to this method are removed by the compiler unless REALKEY or DEMOKEY is
		/// defined. When compiled in, it throws if the hardware key is not found, and it is
		/// re-checked on saves and deletes.
		/// </summary>
		[Conditional("REALKEY")]
		[Conditional("DEMOKEY")]
		static void CheckKeyLock()
		{
			const UInt32 accessCode = 0x00000000;	// placeholder
			//Logon and set access codes
			Api32.GrdStartup(GrdFMR.FMR_Local);
			GrdHandle Handle = Api32.GrdCreateHandle(GrdCHM.CHM_SingleThread);
			Api32.GrdSetAccessCodes(Handle, 0, accessCode);
			Api32.GrdSetFindMode(Handle, GrdFMR.FMR_Local, GrdFM.FM_NProg | GrdFM.FM_Ver | GrdFM.FM_Type, 2, 0, 0, 1, 0, GrdDT.DT_Default, GrdFMM.FMM_Default, GrdFMI.FMI_USB);
			Api32.GrdLogin(Handle, GrdLM.LM_Default);
			// Only the result of GrdCheck decides the outcome. From the constructor the exception
			// reaches Main's catch; from other callers it propagates out of the event handler that
			// called them.
			if (Api32.GrdCheck(Handle) != GrdE.E_Success)
				throw new Exception("Не обнаружен электронный ключ,\nавторизующий работу с приложением.");
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// Exceptions that escape UI event handlers go to Application_ThreadException, not to
			// the catch below.
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			try
			{
				// The catch below covers exceptions thrown while the form is being constructed,
				// such as a failed key check, so the form is never shown in that case.
				Application.Run(new MainDlg());
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message + "\nВыполнение программы будет прекращено.", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Unhandled UI exceptions are shown, appended to errors.txt in the current directory, and
		/// then the application exits.
		/// </summary>
		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			System.Windows.Forms.MessageBox.Show(e.Exception.Message + "\nВыполнение программы будет прекращено", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

			using (StreamWriter sw = new StreamWriter("./errors.txt", true))
			{
				sw.Write(e.Exception.ToString());
				sw.WriteLine();
				sw.WriteLine(new String('-', 80));
			}
			Application.Exit();
		}

 		public MainDlg()
		{
			// The key is checked before any control is created, so a missing key ends startup
			// without building the window.
			CheckKeyLock();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			saveFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// The width stays the designer's, which MinimumSize holds it to anyway: Mono doesn't,
			// and scales the designer's layout up from a narrower form when it loads.
			this.Height = 600;
			// The card pane is placed exactly over the table pane, so switching views only shows
			// one pane and hides the other.
			paneCard.Location = paneTable.Location;
			paneCard.Size = paneTable.Size;

			captureDialog = new VideoCaptureDialog();
			twainDialog = new TWAINCaptureDialog();
			// Both capture sources share one handler. The menu handlers set nCaptureTo before a
			// dialog opens, because the image arrives later through this event.
			captureDialog.OnNewImage += new EventHandler<CaptureEventArgs>(WDMCapture_NewPicture);
			twainDialog.OnNewImage += new EventHandler<CaptureEventArgs>(WDMCapture_NewPicture);
			
			nCaptureTo = 0;
			bIsTableReady = false;
			nLoadedID = -1;
			bReadOnlyMode = false;
			options = new Options();
			SetFieldNames();
			// Every column change on the table passes through FieldChanging, which stores empty
			// strings as DBNull.
			dsTable.ImageBase.ColumnChanging += new DataColumnChangeEventHandler(FieldChanging);
			// The database is opened from timer_Tick rather than here, so any open error appears
			// over a form that is already visible.
			timer.Enabled = true;
			// Makes the first text box the initial focus target that RestoreFocus returns to when
			// the card is shown.
			RememberFocus(textBox1);
			UpdateScrlVisible();

			// Both picture boxes accept file drops. DragEnter filters the drop, and DragDrop
			// stores the image like a capture.
			picture1.AllowDrop = true;
			picture1.DragEnter += new DragEventHandler(picture_DragEnter);
			picture1.DragDrop += new DragEventHandler(picture_DragDrop);
			picture2.AllowDrop = true;
			picture2.DragEnter += new DragEventHandler(picture_DragEnter);
			picture2.DragDrop += new DragEventHandler(picture_DragDrop);
		}

		/// <summary>
		/// Accepts a drop only for a single file that opens as an image. Loading the image here is
		/// the test for that.
		/// </summary>
		private void picture_DragEnter(object sender, DragEventArgs e)
		{
			// The drop is refused unless every check below passes.
			e.Effect = DragDropEffects.None;
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Если данные являются именами файлов, то разрешаем перетаскивание
				string[] dropFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (dropFiles.Length != 1)
					return;	// Должен быть один файл

				try
				{
					// The file is opened and disposed at once. Image.FromFile throws for anything
					// GDI+ cannot read, and the catch then keeps the drop refused.
					using (Image image = Image.FromFile(dropFiles.Single()))
						;   //nothing else
				}
				catch
				{
					return;	// Не изображение
				}
				e.Effect = DragDropEffects.Copy;
			}
		}

		private void picture_DragDrop(object sender, DragEventArgs e)
		{
			// Получаем строки с именами брошенных файлов
			nCaptureTo = (picture1.Equals(sender)) ? 0 : 1;
			string[] dropFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
			string path = dropFiles.Single();	// Выводим только первый файл
			// The dropped file is turned into a Bitmap and handed on as if it had been captured,
			// so it takes the same stack or blob path.
			CaptureEventArgs ar = new CaptureEventArgs(new Bitmap(path));
			// A null sender means no new record is created; the image goes into the current
			// record.
			WDMCapture_NewPicture(null, ar);
		}
		
		/// <summary>
		/// Runs once, shortly after the form appears, so errors show over a visible window. It
		/// tries read-write first, then read-only, and then offers to create or open another file.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			// Disabled first so that the tick runs only once.
			timer.Enabled = false;
			// Startup begins in card view with the grid pane hidden.
			paneTable.Hide();
			try
			{
				// An OleDbException from the read-write attempt triggers a read-only retry. Other
				// exception types are not caught here and reach Application_ThreadException.
				TryToOpenDB(options.DB, false);
			}
			catch (OleDbException)
			{
				try
				{
					TryToOpenDB(options.DB, true);
				}
				catch (OleDbException ex)
				{
					NoDbDlg dlg = new NoDbDlg();
					// The dialog's results map as follows: Cancel closes the form, Yes creates a
					// new database, and any other result opens an existing file.
					DialogResult res = dlg.ShowDialog("Ошибка открытия базы " + options.DB + "\n" + ex.Message);
					if (res == DialogResult.Cancel)
						Close();
					else
						if (res == DialogResult.Yes)
						menuFileNew_Click(sender, e);
					else
						menuFileOpen_Click(sender, e);
				}
			}
		}

		/// <summary>
		/// Saves pending edits, then empties the dataset and closes the connection. On the first
		/// open bIsTableReady is still false, so UpdateIfNeeded saves nothing.
		/// </summary>
		private void CloseDB()
		{
			UpdateIfNeeded();
			dsTable.Clear();
			nLoadedID = -1;
			conDB.Close();
			Text = Application.ProductName;
		}

		/// <summary>
		/// Closes any open database and reopens DBName. Mode 13 is used for read-only and Mode 3
		/// for read-write. Read-only mode turns off editing in the view and the text boxes. Stack
		/// mode is detected by the presence of the stack folder for ID 0.
		/// </summary>
		private void TryToOpenDB(string DBName, bool bReadOnly)
		{
			CloseDB();
			// Mode 3 or Mode 13 is the only part of the string that varies between calls. A failed
			// open throws from conDB.Open below, which lets callers retry in read-only mode.
			conDB.ConnectionString = ("Provider=\"Microsoft.Jet.OLEDB.4.0\";Data Source=\"" +
				 DBName + "\";" + (bReadOnly ? "Mode=13;" : "Mode=3;") +
				 "Persist Security Info=False;Jet OLEDB:Database Locking Mode=0;Jet OLEDB:Engine Type=5;" +
				 "Jet OLEDB:SFP=False;Jet OLEDB:Compact Without Replica Repair=False;" +
				 "Jet OLEDB:Encrypt Database=False;Jet OLEDB:Create System Database=False;" +
				 "Jet OLEDB:Don't Copy Locale on Compact=False;" +
				 "Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;");
			Cursor.Current = Cursors.WaitCursor;
			conDB.Open();
			// Kept false during the fill so binding events do not save or load pictures mid-load.
			bIsTableReady = false;
			// options.DB changes only after Open succeeds, so a failed attempt leaves the previous
			// path in place for the error message.
			options.DB = DBName;
			daTable.Fill(dsTable);
			bIsTableReady = true;
			Text = String.Format("{0} - {1}{2}", Application.ProductName, Path.GetFileName(DBName), bReadOnly ? " [Только чтение]" : "");
			dvTable.AllowDelete = !bReadOnly;
			dvTable.AllowEdit = !bReadOnly;
			textBox1.ReadOnly = bReadOnly;
			textBox2.ReadOnly = bReadOnly;
			textBox3.ReadOnly = bReadOnly;
			bReadOnlyMode = bReadOnly;
			Cursor.Current = Cursors.Default;
			if (paneCard.Visible)
			{
				RestoreFocus();
			}
            // ID 0 never names a real record, so its stack folder serves as the marker for stack
            // mode. menuFileNew_Click creates or removes that folder.
            string path = options.GetStackDir(0);
            options.IsStack = Directory.Exists(path);
			UpdateScrlVisible();
            // Loads the current row's pictures now that the flag is true again, since the binding
            // events raised during Fill were ignored.
            ReloadPictures();
            return;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built setup. Other methods rely on these settings: the grid style is read-only,
		/// dvTable sorts by ID with AllowNew false, daCard keys updates and deletes on the row's
		/// original ID and continues past row errors, and the order of the toolbar buttons fixes
		/// the indexes used by toolBar1_ButtonClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDlg));
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.dvTable = new System.Data.DataView();
			this.dsTable = new ImageBase.dsTable();
			this.dataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.ctxMenu = new System.Windows.Forms.ContextMenu();
			this.ctxMenuEditCut = new System.Windows.Forms.MenuItem();
			this.ctxMenuEditCopy = new System.Windows.Forms.MenuItem();
			this.ctxMenuEditPaste = new System.Windows.Forms.MenuItem();
			this.ctxMenuEditDelete = new System.Windows.Forms.MenuItem();
			this.picture2 = new System.Windows.Forms.PictureBox();
			this.ctxMenu3 = new System.Windows.Forms.ContextMenu();
			this.ctxMenu3EditCopy = new System.Windows.Forms.MenuItem();
			this.ctxMenu3EditPaste = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.ctxOpenStack = new System.Windows.Forms.MenuItem();
			this.ctxMenu2 = new System.Windows.Forms.ContextMenu();
			this.ctxMenu2EditCopy = new System.Windows.Forms.MenuItem();
			this.picture1 = new System.Windows.Forms.PictureBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.labelDate2 = new System.Windows.Forms.Label();
			this.labelDate1 = new System.Windows.Forms.Label();
			this.conDB = new System.Data.OleDb.OleDbConnection();
			this.daTable = new System.Data.OleDb.OleDbDataAdapter();
			this.cmdSelectAllButPictures = new System.Data.OleDb.OleDbCommand();
			this.daCard = new System.Data.OleDb.OleDbDataAdapter();
			this.cmdDeleteCard = new System.Data.OleDb.OleDbCommand();
			this.cmdInsertCard = new System.Data.OleDb.OleDbCommand();
			this.cmdSelectCard = new System.Data.OleDb.OleDbCommand();
			this.cmdUpdateCard = new System.Data.OleDb.OleDbCommand();
			this.Filter = new System.Windows.Forms.TextBox();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.paneTable = new System.Windows.Forms.Panel();
			this.paneCard = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.panelCode = new System.Windows.Forms.Panel();
			this.labelCode = new System.Windows.Forms.Label();
			this.ID = new System.Windows.Forms.TextBox();
			this.panelPicture1 = new System.Windows.Forms.Panel();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.labelPicture1 = new System.Windows.Forms.Label();
			this.bnPicture1 = new System.Windows.Forms.Button();
			this.panelPicture2 = new System.Windows.Forms.Panel();
			this.hScrollBar2 = new System.Windows.Forms.HScrollBar();
			this.labelPicture2 = new System.Windows.Forms.Label();
			this.bnPicture2 = new System.Windows.Forms.Button();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.panelText3 = new System.Windows.Forms.Panel();
			this.labelText3 = new System.Windows.Forms.Label();
			this.bnText3 = new System.Windows.Forms.Button();
			this.panelText2 = new System.Windows.Forms.Panel();
			this.labelText2 = new System.Windows.Forms.Label();
			this.bnText2 = new System.Windows.Forms.Button();
			this.panelText1 = new System.Windows.Forms.Panel();
			this.labelText1 = new System.Windows.Forms.Label();
			this.bnText1 = new System.Windows.Forms.Button();
			this.menu = new System.Windows.Forms.MainMenu(this.components);
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileNew = new System.Windows.Forms.MenuItem();
			this.menuFileOpen = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuFileCapture1 = new System.Windows.Forms.MenuItem();
			this.menuFileCapture2 = new System.Windows.Forms.MenuItem();
			this.menuFileSource = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuFileExit = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuEditCut = new System.Windows.Forms.MenuItem();
			this.menuEditCopy = new System.Windows.Forms.MenuItem();
			this.menuEditPaste = new System.Windows.Forms.MenuItem();
			this.menuEditDelete = new System.Windows.Forms.MenuItem();
			this.menuRecords = new System.Windows.Forms.MenuItem();
			this.menuMoveFirst = new System.Windows.Forms.MenuItem();
			this.menuMovePrev = new System.Windows.Forms.MenuItem();
			this.menuMoveNext = new System.Windows.Forms.MenuItem();
			this.menuMoveLast = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuNewRecord = new System.Windows.Forms.MenuItem();
			this.menuDeleteRecord = new System.Windows.Forms.MenuItem();
			this.menuView = new System.Windows.Forms.MenuItem();
			this.menuViewCard = new System.Windows.Forms.MenuItem();
			this.menuViewTable = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuViewConfig = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuHelpF1 = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusRight = new System.Windows.Forms.StatusBarPanel();
			this.dsCaptions = new System.Data.DataSet();
			this.TableCaptions = new System.Data.DataTable();
			this.Field = new System.Data.DataColumn();
			this.FieldName = new System.Data.DataColumn();
			this.openFileDlg = new System.Windows.Forms.OpenFileDialog();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.saveFileDlg = new System.Windows.Forms.SaveFileDialog();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbbNew = new System.Windows.Forms.ToolBarButton();
			this.tbbOpen = new System.Windows.Forms.ToolBarButton();
			this.tbbs1 = new System.Windows.Forms.ToolBarButton();
			this.tbbCapture1 = new System.Windows.Forms.ToolBarButton();
			this.tbbCapture2 = new System.Windows.Forms.ToolBarButton();
			this.tbbs2 = new System.Windows.Forms.ToolBarButton();
			this.tbbCut = new System.Windows.Forms.ToolBarButton();
			this.tbbCopy = new System.Windows.Forms.ToolBarButton();
			this.tbbPaste = new System.Windows.Forms.ToolBarButton();
			this.tbbs3 = new System.Windows.Forms.ToolBarButton();
			this.tbbFirst = new System.Windows.Forms.ToolBarButton();
			this.tbbPrev = new System.Windows.Forms.ToolBarButton();
			this.tbbNext = new System.Windows.Forms.ToolBarButton();
			this.tbbLast = new System.Windows.Forms.ToolBarButton();
			this.tbbs4 = new System.Windows.Forms.ToolBarButton();
			this.tbbNewRecord = new System.Windows.Forms.ToolBarButton();
			this.tbbDeleteRecord = new System.Windows.Forms.ToolBarButton();
			this.tbbs5 = new System.Windows.Forms.ToolBarButton();
			this.tbbCard = new System.Windows.Forms.ToolBarButton();
			this.tbbList = new System.Windows.Forms.ToolBarButton();
			this.tbbReport = new System.Windows.Forms.ToolBarButton();
			this.tbbs6 = new System.Windows.Forms.ToolBarButton();
			this.tbbtnIA = new System.Windows.Forms.ToolBarButton();
			this.tbbs7 = new System.Windows.Forms.ToolBarButton();
			this.labFound = new System.Windows.Forms.Label();
			this.dataGridColumnStyle_ID = new ImageBase.ColorDataGridTextBoxColumn();
			this.dataGridColumnStyle_Date1 = new ImageBase.ColorDataGridTextBoxColumn();
			this.dataGridColumnStyle_Date2 = new ImageBase.ColorDataGridTextBoxColumn();
			this.dataGridColumnStyle_Text1 = new ImageBase.ColorDataGridTextBoxColumn();
			this.dataGridColumnStyle_Text2 = new ImageBase.ColorDataGridTextBoxColumn();
			this.dataGridColumnStyle_Text3 = new ImageBase.ColorDataGridTextBoxColumn();
			this.bnGridControl = new ImageBase.DataGridControlButton();
			this.ctxMenu3EditDelete = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picture2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picture1)).BeginInit();
			this.paneTable.SuspendLayout();
			this.paneCard.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panelCode.SuspendLayout();
			this.panelPicture1.SuspendLayout();
			this.panelPicture2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.panelText3.SuspendLayout();
			this.panelText2.SuspendLayout();
			this.panelText1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsCaptions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TableCaptions)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGrid.CaptionVisible = false;
			this.dataGrid.DataMember = "";
			this.dataGrid.DataSource = this.dvTable;
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(0, 0);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.PreferredColumnWidth = 124;
			this.dataGrid.PreferredRowHeight = 15;
			this.dataGrid.RowHeaderWidth = 16;
			this.dataGrid.Size = new System.Drawing.Size(648, 388);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle});
			this.dataGrid.TabStop = false;
			this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
			this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
			// 
			// dvTable
			// 
			this.dvTable.AllowNew = false;
			this.dvTable.Sort = "ID";
			this.dvTable.Table = this.dsTable.ImageBase;
			this.dvTable.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.dvTable_ListChanged);
			// 
			// dsTable
			// 
			this.dsTable.DataSetName = "dsTable";
			this.dsTable.Locale = new System.Globalization.CultureInfo("en-US");
			this.dsTable.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// dataGridTableStyle
			// 
			this.dataGridTableStyle.DataGrid = this.dataGrid;
			this.dataGridTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dataGridColumnStyle_ID,
            this.dataGridColumnStyle_Date1,
            this.dataGridColumnStyle_Date2,
            this.dataGridColumnStyle_Text1,
            this.dataGridColumnStyle_Text2,
            this.dataGridColumnStyle_Text3});
			this.dataGridTableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle.MappingName = "ImageBase";
			this.dataGridTableStyle.ReadOnly = true;
			this.dataGridTableStyle.RowHeaderWidth = 16;
			// 
			// textBox3
			// 
			this.textBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox3.ContextMenu = this.ctxMenu;
			this.textBox3.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvTable, "Text3", true));
			this.textBox3.Location = new System.Drawing.Point(6, 23);
			this.textBox3.Multiline = true;
			this.textBox3.Name = "textBox3";
			this.textBox3.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox3.Size = new System.Drawing.Size(446, 24);
			this.textBox3.TabIndex = 16;
			this.textBox3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBox3.Leave += new System.EventHandler(this.textBox3_Leave);
			this.textBox3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxAny_MouseDown);
			this.textBox3.Enter += new System.EventHandler(this.textBox3_Enter);
			// 
			// ctxMenu
			// 
			this.ctxMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxMenuEditCut,
            this.ctxMenuEditCopy,
            this.ctxMenuEditPaste,
            this.ctxMenuEditDelete});
			// 
			// ctxMenuEditCut
			// 
			this.ctxMenuEditCut.Index = 0;
			this.ctxMenuEditCut.Text = "Вырезать\tCtrl+X";
			this.ctxMenuEditCut.Click += new System.EventHandler(this.ctxMenuEditCut_Click);
			// 
			// ctxMenuEditCopy
			// 
			this.ctxMenuEditCopy.Index = 1;
			this.ctxMenuEditCopy.Text = "Копировать\tCtrl+C";
			this.ctxMenuEditCopy.Click += new System.EventHandler(this.ctxMenuEditCopy_Click);
			// 
			// ctxMenuEditPaste
			// 
			this.ctxMenuEditPaste.Index = 2;
			this.ctxMenuEditPaste.Text = "Вставить\tCtrl+V";
			this.ctxMenuEditPaste.Click += new System.EventHandler(this.ctxMenuEditPaste_Click);
			// 
			// ctxMenuEditDelete
			// 
			this.ctxMenuEditDelete.Index = 3;
			this.ctxMenuEditDelete.Text = "Удалить\tDel";
			this.ctxMenuEditDelete.Click += new System.EventHandler(this.ctxMenuEditDelete_Click);
			// 
			// picture2
			// 
			this.picture2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.picture2.BackColor = System.Drawing.SystemColors.Control;
			this.picture2.ContextMenu = this.ctxMenu3;
			this.picture2.Location = new System.Drawing.Point(13, 33);
			this.picture2.Name = "picture2";
			this.picture2.Size = new System.Drawing.Size(205, 101);
			this.picture2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picture2.TabIndex = 11;
			this.picture2.TabStop = false;
			this.picture2.DoubleClick += new System.EventHandler(this.menuFileCapture2_Click);
			this.picture2.Click += new System.EventHandler(this.picture2_Click);
			this.picture2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picture2_MouseDown);
			// 
			// ctxMenu3
			// 
			this.ctxMenu3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxMenu3EditCopy,
            this.ctxMenu3EditPaste,
            this.ctxMenu3EditDelete,
            this.menuItem3,
            this.ctxOpenStack});
			// 
			// ctxMenu3EditCopy
			// 
			this.ctxMenu3EditCopy.Index = 0;
			this.ctxMenu3EditCopy.Text = "Копировать\tCtrl+C";
			this.ctxMenu3EditCopy.Click += new System.EventHandler(this.menuEditCopy_Click);
			// 
			// ctxMenu3EditPaste
			// 
			this.ctxMenu3EditPaste.Index = 1;
			this.ctxMenu3EditPaste.Text = "Вставить\tCtrl+V";
			this.ctxMenu3EditPaste.Click += new System.EventHandler(this.menuEditPaste_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// ctxOpenStack
			// 
			this.ctxOpenStack.Index = 3;
			this.ctxOpenStack.Text = "Открыть папку стека";
			this.ctxOpenStack.Click += new System.EventHandler(this.ctxOpenStack_Click);
			// 
			// ctxMenu2
			// 
			this.ctxMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxMenu2EditCopy});
			// 
			// ctxMenu2EditCopy
			// 
			this.ctxMenu2EditCopy.Index = 0;
			this.ctxMenu2EditCopy.Text = "Копировать\tCtrl+C";
			this.ctxMenu2EditCopy.Click += new System.EventHandler(this.ctxMenu2EditCopy_Click);
			// 
			// picture1
			// 
			this.picture1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.picture1.BackColor = System.Drawing.SystemColors.Control;
			this.picture1.ContextMenu = this.ctxMenu3;
			this.picture1.Location = new System.Drawing.Point(13, 33);
			this.picture1.Name = "picture1";
			this.picture1.Size = new System.Drawing.Size(205, 101);
			this.picture1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picture1.TabIndex = 10;
			this.picture1.TabStop = false;
			this.picture1.DoubleClick += new System.EventHandler(this.menuFileCapture1_Click);
			this.picture1.Click += new System.EventHandler(this.picture1_Click);
			this.picture1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picture1_MouseDown);
			// 
			// textBox2
			// 
			this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox2.ContextMenu = this.ctxMenu;
			this.textBox2.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvTable, "Text2", true));
			this.textBox2.Location = new System.Drawing.Point(6, 23);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox2.Size = new System.Drawing.Size(446, 25);
			this.textBox2.TabIndex = 13;
			this.textBox2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBox2.Leave += new System.EventHandler(this.textBox2_Leave);
			this.textBox2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxAny_MouseDown);
			this.textBox2.Enter += new System.EventHandler(this.textBox2_Enter);
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox1.ContextMenu = this.ctxMenu;
			this.textBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvTable, "Text1", true));
			this.textBox1.Location = new System.Drawing.Point(6, 23);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(449, 25);
			this.textBox1.TabIndex = 10;
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			this.textBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxAny_MouseDown);
			this.textBox1.Enter += new System.EventHandler(this.textBox1_Enter);
			// 
			// labelDate2
			// 
			this.labelDate2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDate2.BackColor = System.Drawing.SystemColors.Control;
			this.labelDate2.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvTable, "Date2", true));
			this.labelDate2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelDate2.Location = new System.Drawing.Point(107, 16);
			this.labelDate2.Name = "labelDate2";
			this.labelDate2.Size = new System.Drawing.Size(110, 14);
			this.labelDate2.TabIndex = 7;
			this.labelDate2.Text = "д2";
			this.labelDate2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelDate2.UseMnemonic = false;
			this.labelDate2.Click += new System.EventHandler(this.labelDate2_Click);
			// 
			// labelDate1
			// 
			this.labelDate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDate1.BackColor = System.Drawing.SystemColors.Control;
			this.labelDate1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvTable, "Date1", true));
			this.labelDate1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelDate1.Location = new System.Drawing.Point(108, 16);
			this.labelDate1.Name = "labelDate1";
			this.labelDate1.Size = new System.Drawing.Size(110, 14);
			this.labelDate1.TabIndex = 4;
			this.labelDate1.Text = "д1";
			this.labelDate1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelDate1.UseMnemonic = false;
			this.labelDate1.Click += new System.EventHandler(this.labelDate1_Click);
			// 
			// conDB
			// 
			this.conDB.ConnectionString = resources.GetString("conDB.ConnectionString");
			this.conDB.InfoMessage += new System.Data.OleDb.OleDbInfoMessageEventHandler(this.conDB_InfoMessage);
			// 
			// daTable
			// 
			this.daTable.MissingMappingAction = System.Data.MissingMappingAction.Ignore;
			this.daTable.MissingSchemaAction = System.Data.MissingSchemaAction.Ignore;
			this.daTable.SelectCommand = this.cmdSelectAllButPictures;
			this.daTable.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "ImageBase", new System.Data.Common.DataColumnMapping[] {
                        new System.Data.Common.DataColumnMapping("ID", "ID"),
                        new System.Data.Common.DataColumnMapping("Text1", "Text1"),
                        new System.Data.Common.DataColumnMapping("Text2", "Text2"),
                        new System.Data.Common.DataColumnMapping("Text3", "Text3"),
                        new System.Data.Common.DataColumnMapping("Date1", "Date1"),
                        new System.Data.Common.DataColumnMapping("Date2", "Date2")})});
			// 
			// cmdSelectAllButPictures
			// 
			this.cmdSelectAllButPictures.CommandText = "SELECT ID, Text1, Text2, Text3, Date1, Date2 FROM ImageBase";
			this.cmdSelectAllButPictures.Connection = this.conDB;
			// 
			// daCard
			// 
			this.daCard.ContinueUpdateOnError = true;
			this.daCard.DeleteCommand = this.cmdDeleteCard;
			this.daCard.InsertCommand = this.cmdInsertCard;
			this.daCard.MissingMappingAction = System.Data.MissingMappingAction.Ignore;
			this.daCard.MissingSchemaAction = System.Data.MissingSchemaAction.Ignore;
			this.daCard.SelectCommand = this.cmdSelectCard;
			this.daCard.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "ImageBase", new System.Data.Common.DataColumnMapping[] {
                        new System.Data.Common.DataColumnMapping("ID", "ID"),
                        new System.Data.Common.DataColumnMapping("Text1", "Text1"),
                        new System.Data.Common.DataColumnMapping("Text2", "Text2"),
                        new System.Data.Common.DataColumnMapping("Text3", "Text3"),
                        new System.Data.Common.DataColumnMapping("Date1", "Date1"),
                        new System.Data.Common.DataColumnMapping("Date2", "Date2"),
                        new System.Data.Common.DataColumnMapping("Picture1", "Picture1"),
                        new System.Data.Common.DataColumnMapping("Picture2", "Picture2")})});
			this.daCard.UpdateCommand = this.cmdUpdateCard;
			this.daCard.FillError += new System.Data.FillErrorEventHandler(this.daCard_FillError);
			// 
			// cmdDeleteCard
			// 
			this.cmdDeleteCard.CommandText = "DELETE FROM ImageBase WHERE (ID = ?)";
			this.cmdDeleteCard.Connection = this.conDB;
			this.cmdDeleteCard.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("Original_ID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "ID", System.Data.DataRowVersion.Original, null)});
			this.cmdDeleteCard.UpdatedRowSource = System.Data.UpdateRowSource.None;
			// 
			// cmdInsertCard
			// 
			this.cmdInsertCard.CommandText = "INSERT INTO ImageBase(Text1, Text2, Text3, Date1, Date2, Picture1, Picture2) VALU" +
				"ES (?, ?, ?, ?, ?, ?, ?)";
			this.cmdInsertCard.Connection = this.conDB;
			this.cmdInsertCard.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("Text1", System.Data.OleDb.OleDbType.VarWChar, 1024, "Text1"),
            new System.Data.OleDb.OleDbParameter("Text2", System.Data.OleDb.OleDbType.VarWChar, 1024, "Text2"),
            new System.Data.OleDb.OleDbParameter("Text3", System.Data.OleDb.OleDbType.VarWChar, 1024, "Text3"),
            new System.Data.OleDb.OleDbParameter("Date1", System.Data.OleDb.OleDbType.Date, 0, "Date1"),
            new System.Data.OleDb.OleDbParameter("Date2", System.Data.OleDb.OleDbType.Date, 0, "Date2"),
            new System.Data.OleDb.OleDbParameter("Picture1", System.Data.OleDb.OleDbType.VarBinary, 0, "Picture1"),
            new System.Data.OleDb.OleDbParameter("Picture2", System.Data.OleDb.OleDbType.VarBinary, 0, "Picture2")});
			this.cmdInsertCard.UpdatedRowSource = System.Data.UpdateRowSource.None;
			// 
			// cmdSelectCard
			// 
			this.cmdSelectCard.CommandText = "SELECT ID, Text1, Text2, Text3, Date1, Date2, Picture1, Picture2 FROM ImageBase " +
				"WHERE (ID = ?)";
			this.cmdSelectCard.Connection = this.conDB;
			this.cmdSelectCard.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("ID", System.Data.OleDb.OleDbType.Integer)});
			// 
			// cmdUpdateCard
			// 
			this.cmdUpdateCard.CommandText = "UPDATE ImageBase SET Text1 = ?, Text2 = ?, Text3 = ?, Date1 = ?, Date2 = ?, Pictu" +
				"re1 = ?, Picture2 = ? WHERE (ID = ?)";
			this.cmdUpdateCard.Connection = this.conDB;
			this.cmdUpdateCard.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("Text1", System.Data.OleDb.OleDbType.VarWChar, 1024, "Text1"),
            new System.Data.OleDb.OleDbParameter("Text2", System.Data.OleDb.OleDbType.VarWChar, 1024, "Text2"),
            new System.Data.OleDb.OleDbParameter("Text3", System.Data.OleDb.OleDbType.VarWChar, 1024, "Text3"),
            new System.Data.OleDb.OleDbParameter("Date1", System.Data.OleDb.OleDbType.Date, 0, "Date1"),
            new System.Data.OleDb.OleDbParameter("Date2", System.Data.OleDb.OleDbType.Date, 0, "Date2"),
            new System.Data.OleDb.OleDbParameter("Picture1", System.Data.OleDb.OleDbType.VarBinary, 0, "Picture1"),
            new System.Data.OleDb.OleDbParameter("Picture2", System.Data.OleDb.OleDbType.VarBinary, 0, "Picture2"),
            new System.Data.OleDb.OleDbParameter("Original_ID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "ID", System.Data.DataRowVersion.Original, null)});
			this.cmdUpdateCard.UpdatedRowSource = System.Data.UpdateRowSource.None;
			// 
			// Filter
			// 
			this.Filter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Filter.ContextMenu = this.ctxMenu;
			this.Filter.Location = new System.Drawing.Point(436, 3);
			this.Filter.Name = "Filter";
			this.Filter.Size = new System.Drawing.Size(110, 20);
			this.Filter.TabIndex = 2;
			this.Filter.TextChanged += new System.EventHandler(this.Filter_TextChanged);
			this.Filter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.Filter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Filter_MouseDown);
			this.Filter.Enter += new System.EventHandler(this.Filter_Enter);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, "");
			this.imageList.Images.SetKeyName(7, "");
			this.imageList.Images.SetKeyName(8, "");
			this.imageList.Images.SetKeyName(9, "");
			this.imageList.Images.SetKeyName(10, "");
			this.imageList.Images.SetKeyName(11, "");
			this.imageList.Images.SetKeyName(12, "");
			this.imageList.Images.SetKeyName(13, "");
			this.imageList.Images.SetKeyName(14, "");
			this.imageList.Images.SetKeyName(15, "");
			this.imageList.Images.SetKeyName(16, "micro16x16.png");
			this.imageList.Images.SetKeyName(17, "print.png");
			// 
			// paneTable
			// 
			this.paneTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.paneTable.AutoScroll = true;
			this.paneTable.BackColor = System.Drawing.SystemColors.Control;
			this.paneTable.Controls.Add(this.dataGrid);
			this.paneTable.Controls.Add(this.bnGridControl);
			this.paneTable.Location = new System.Drawing.Point(0, 30);
			this.paneTable.Name = "paneTable";
			this.paneTable.Size = new System.Drawing.Size(648, 388);
			this.paneTable.TabIndex = 0;
			// 
			// paneCard
			// 
			this.paneCard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.paneCard.BackColor = System.Drawing.SystemColors.Control;
			this.paneCard.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.paneCard.Controls.Add(this.tableLayoutPanel1);
			this.paneCard.Location = new System.Drawing.Point(128, 30);
			this.paneCard.Name = "paneCard";
			this.paneCard.Size = new System.Drawing.Size(478, 388);
			this.paneCard.TabIndex = 3;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(476, 386);
			this.tableLayoutPanel1.TabIndex = 23;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Controls.Add(this.panelCode, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.panelPicture1, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.panelPicture2, 1, 1);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 2;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(470, 187);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// panelCode
			// 
			this.panelCode.Controls.Add(this.labelCode);
			this.panelCode.Controls.Add(this.ID);
			this.panelCode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCode.Location = new System.Drawing.Point(3, 3);
			this.panelCode.Name = "panelCode";
			this.panelCode.Size = new System.Drawing.Size(229, 14);
			this.panelCode.TabIndex = 24;
			// 
			// labelCode
			// 
			this.labelCode.AutoSize = true;
			this.labelCode.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelCode.Location = new System.Drawing.Point(3, 0);
			this.labelCode.Name = "labelCode";
			this.labelCode.Size = new System.Drawing.Size(15, 13);
			this.labelCode.TabIndex = 20;
			this.labelCode.Text = "#";
			this.labelCode.UseMnemonic = false;
			this.labelCode.SizeChanged += new System.EventHandler(this.labelCode_SizeChanged);
			// 
			// ID
			// 
			this.ID.BackColor = System.Drawing.SystemColors.Control;
			this.ID.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ID.ContextMenu = this.ctxMenu2;
			this.ID.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dvTable, "ID", true));
			this.ID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.ID.Location = new System.Drawing.Point(24, 0);
			this.ID.Name = "ID";
			this.ID.ReadOnly = true;
			this.ID.Size = new System.Drawing.Size(96, 13);
			this.ID.TabIndex = 21;
			this.ID.TabStop = false;
			this.ID.TextChanged += new System.EventHandler(this.ID_TextChanged);
			this.ID.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxAny_MouseDown);
			this.ID.Enter += new System.EventHandler(this.ID_Enter);
			// 
			// panelPicture1
			// 
			this.panelPicture1.Controls.Add(this.hScrollBar1);
			this.panelPicture1.Controls.Add(this.picture1);
			this.panelPicture1.Controls.Add(this.labelDate1);
			this.panelPicture1.Controls.Add(this.labelPicture1);
			this.panelPicture1.Controls.Add(this.bnPicture1);
			this.panelPicture1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPicture1.Location = new System.Drawing.Point(3, 23);
			this.panelPicture1.Name = "panelPicture1";
			this.panelPicture1.Size = new System.Drawing.Size(229, 161);
			this.panelPicture1.TabIndex = 24;
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.hScrollBar1.Enabled = false;
			this.hScrollBar1.LargeChange = 1;
			this.hScrollBar1.Location = new System.Drawing.Point(13, 137);
			this.hScrollBar1.Maximum = 10;
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Size = new System.Drawing.Size(205, 16);
			this.hScrollBar1.TabIndex = 11;
			this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar1_ValueChanged);
			// 
			// labelPicture1
			// 
			this.labelPicture1.BackColor = System.Drawing.SystemColors.Control;
			this.labelPicture1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelPicture1.Location = new System.Drawing.Point(10, 16);
			this.labelPicture1.Name = "labelPicture1";
			this.labelPicture1.Size = new System.Drawing.Size(114, 14);
			this.labelPicture1.TabIndex = 3;
			this.labelPicture1.Text = "и1";
			this.labelPicture1.UseMnemonic = false;
			this.labelPicture1.Click += new System.EventHandler(this.labelPicture1_Click);
			// 
			// bnPicture1
			// 
			this.bnPicture1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.bnPicture1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.bnPicture1.Location = new System.Drawing.Point(3, 3);
			this.bnPicture1.Name = "bnPicture1";
			this.bnPicture1.Size = new System.Drawing.Size(223, 154);
			this.bnPicture1.TabIndex = 2;
			this.bnPicture1.Paint += new System.Windows.Forms.PaintEventHandler(this.bnPicture12_Paint);
			this.bnPicture1.Leave += new System.EventHandler(this.bnPicture12_Leave);
			this.bnPicture1.Enter += new System.EventHandler(this.bnPicture12_Enter);
			// 
			// panelPicture2
			// 
			this.panelPicture2.Controls.Add(this.hScrollBar2);
			this.panelPicture2.Controls.Add(this.labelPicture2);
			this.panelPicture2.Controls.Add(this.labelDate2);
			this.panelPicture2.Controls.Add(this.picture2);
			this.panelPicture2.Controls.Add(this.bnPicture2);
			this.panelPicture2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPicture2.Location = new System.Drawing.Point(238, 23);
			this.panelPicture2.Name = "panelPicture2";
			this.panelPicture2.Size = new System.Drawing.Size(229, 161);
			this.panelPicture2.TabIndex = 22;
			// 
			// hScrollBar2
			// 
			this.hScrollBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.hScrollBar2.Enabled = false;
			this.hScrollBar2.LargeChange = 1;
			this.hScrollBar2.Location = new System.Drawing.Point(12, 137);
			this.hScrollBar2.Maximum = 10;
			this.hScrollBar2.Name = "hScrollBar2";
			this.hScrollBar2.Size = new System.Drawing.Size(205, 16);
			this.hScrollBar2.TabIndex = 12;
			this.hScrollBar2.ValueChanged += new System.EventHandler(this.hScrollBar2_ValueChanged);
			// 
			// labelPicture2
			// 
			this.labelPicture2.BackColor = System.Drawing.SystemColors.Control;
			this.labelPicture2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelPicture2.Location = new System.Drawing.Point(10, 16);
			this.labelPicture2.Name = "labelPicture2";
			this.labelPicture2.Size = new System.Drawing.Size(114, 14);
			this.labelPicture2.TabIndex = 6;
			this.labelPicture2.Text = "и2";
			this.labelPicture2.UseMnemonic = false;
			this.labelPicture2.Click += new System.EventHandler(this.labelPicture2_Click);
			// 
			// bnPicture2
			// 
			this.bnPicture2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.bnPicture2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.bnPicture2.Location = new System.Drawing.Point(3, 3);
			this.bnPicture2.Name = "bnPicture2";
			this.bnPicture2.Size = new System.Drawing.Size(223, 154);
			this.bnPicture2.TabIndex = 5;
			this.bnPicture2.Paint += new System.Windows.Forms.PaintEventHandler(this.bnPicture12_Paint);
			this.bnPicture2.Leave += new System.EventHandler(this.bnPicture12_Leave);
			this.bnPicture2.Enter += new System.EventHandler(this.bnPicture12_Enter);
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 1;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Controls.Add(this.panelText3, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.panelText2, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.panelText1, 0, 0);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 196);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 3;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(470, 187);
			this.tableLayoutPanel3.TabIndex = 1;
			// 
			// panelText3
			// 
			this.panelText3.Controls.Add(this.labelText3);
			this.panelText3.Controls.Add(this.textBox3);
			this.panelText3.Controls.Add(this.bnText3);
			this.panelText3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelText3.Location = new System.Drawing.Point(3, 127);
			this.panelText3.Name = "panelText3";
			this.panelText3.Size = new System.Drawing.Size(464, 57);
			this.panelText3.TabIndex = 24;
			// 
			// labelText3
			// 
			this.labelText3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelText3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelText3.Location = new System.Drawing.Point(3, 6);
			this.labelText3.Name = "labelText3";
			this.labelText3.Size = new System.Drawing.Size(449, 14);
			this.labelText3.TabIndex = 15;
			this.labelText3.Text = "т3";
			this.labelText3.UseMnemonic = false;
			this.labelText3.Click += new System.EventHandler(this.labelText3_Click);
			// 
			// bnText3
			// 
			this.bnText3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bnText3.Enabled = false;
			this.bnText3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.bnText3.Location = new System.Drawing.Point(0, 0);
			this.bnText3.Name = "bnText3";
			this.bnText3.Size = new System.Drawing.Size(464, 57);
			this.bnText3.TabIndex = 19;
			this.bnText3.TabStop = false;
			this.bnText3.Paint += new System.Windows.Forms.PaintEventHandler(this.bnText3_Paint);
			this.bnText3.Click += new System.EventHandler(this.bnText3_Click);
			// 
			// panelText2
			// 
			this.panelText2.Controls.Add(this.labelText2);
			this.panelText2.Controls.Add(this.textBox2);
			this.panelText2.Controls.Add(this.bnText2);
			this.panelText2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelText2.Location = new System.Drawing.Point(3, 65);
			this.panelText2.Name = "panelText2";
			this.panelText2.Size = new System.Drawing.Size(464, 56);
			this.panelText2.TabIndex = 24;
			// 
			// labelText2
			// 
			this.labelText2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelText2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelText2.Location = new System.Drawing.Point(3, 6);
			this.labelText2.Name = "labelText2";
			this.labelText2.Size = new System.Drawing.Size(449, 14);
			this.labelText2.TabIndex = 12;
			this.labelText2.Text = "т2";
			this.labelText2.UseMnemonic = false;
			this.labelText2.Click += new System.EventHandler(this.labelText2_Click);
			// 
			// bnText2
			// 
			this.bnText2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bnText2.Enabled = false;
			this.bnText2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.bnText2.Location = new System.Drawing.Point(0, 0);
			this.bnText2.Name = "bnText2";
			this.bnText2.Size = new System.Drawing.Size(464, 56);
			this.bnText2.TabIndex = 18;
			this.bnText2.TabStop = false;
			this.bnText2.Paint += new System.Windows.Forms.PaintEventHandler(this.bnText2_Paint);
			this.bnText2.Click += new System.EventHandler(this.bnText2_Click);
			// 
			// panelText1
			// 
			this.panelText1.Controls.Add(this.labelText1);
			this.panelText1.Controls.Add(this.textBox1);
			this.panelText1.Controls.Add(this.bnText1);
			this.panelText1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelText1.Location = new System.Drawing.Point(3, 3);
			this.panelText1.Name = "panelText1";
			this.panelText1.Size = new System.Drawing.Size(464, 56);
			this.panelText1.TabIndex = 24;
			// 
			// labelText1
			// 
			this.labelText1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelText1.BackColor = System.Drawing.SystemColors.Control;
			this.labelText1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelText1.Location = new System.Drawing.Point(3, 6);
			this.labelText1.Name = "labelText1";
			this.labelText1.Size = new System.Drawing.Size(449, 14);
			this.labelText1.TabIndex = 9;
			this.labelText1.Text = "т1";
			this.labelText1.UseMnemonic = false;
			this.labelText1.Click += new System.EventHandler(this.labelText1_Click);
			// 
			// bnText1
			// 
			this.bnText1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bnText1.Enabled = false;
			this.bnText1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.bnText1.Location = new System.Drawing.Point(0, 0);
			this.bnText1.Name = "bnText1";
			this.bnText1.Size = new System.Drawing.Size(464, 56);
			this.bnText1.TabIndex = 17;
			this.bnText1.TabStop = false;
			this.bnText1.UseVisualStyleBackColor = true;
			this.bnText1.Paint += new System.Windows.Forms.PaintEventHandler(this.bnText1_Paint);
			this.bnText1.Click += new System.EventHandler(this.bnText1_Click);
			// 
			// menu
			// 
			this.menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuRecords,
            this.menuView,
            this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuItem4,
            this.menuFileCapture1,
            this.menuFileCapture2,
            this.menuFileSource,
            this.menuItem8,
            this.menuFileExit});
			this.menuFile.Text = "Файл";
			// 
			// menuFileNew
			// 
			this.menuFileNew.Index = 0;
			this.menuFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuFileNew.Text = "Новая база данных...";
			this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
			// 
			// menuFileOpen
			// 
			this.menuFileOpen.Index = 1;
			this.menuFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuFileOpen.Text = "Открыть...";
			this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// menuFileCapture1
			// 
			this.menuFileCapture1.Index = 3;
			this.menuFileCapture1.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.menuFileCapture1.Text = "Захватить изображение 1...";
			this.menuFileCapture1.Click += new System.EventHandler(this.menuFileCapture1_Click);
			// 
			// menuFileCapture2
			// 
			this.menuFileCapture2.Index = 4;
			this.menuFileCapture2.Shortcut = System.Windows.Forms.Shortcut.CtrlF2;
			this.menuFileCapture2.Text = "Захватить изображение 2...";
			this.menuFileCapture2.Click += new System.EventHandler(this.menuFileCapture2_Click);
			// 
			// menuFileSource
			// 
			this.menuFileSource.Index = 5;
			this.menuFileSource.Text = "Выбор источника изображения...";
			this.menuFileSource.Click += new System.EventHandler(this.menuFileSource_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 6;
			this.menuItem8.Text = "-";
			// 
			// menuFileExit
			// 
			this.menuFileExit.Index = 7;
			this.menuFileExit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
			this.menuFileExit.Text = "Выход";
			this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 1;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEditCut,
            this.menuEditCopy,
            this.menuEditPaste,
            this.menuEditDelete});
			this.menuEdit.Text = "Правка";
			// 
			// menuEditCut
			// 
			this.menuEditCut.Index = 0;
			this.menuEditCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuEditCut.Text = "Вырезать";
			this.menuEditCut.Click += new System.EventHandler(this.menuEditCut_Click);
			// 
			// menuEditCopy
			// 
			this.menuEditCopy.Index = 1;
			this.menuEditCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuEditCopy.Text = "Копировать";
			this.menuEditCopy.Click += new System.EventHandler(this.menuEditCopy_Click);
			// 
			// menuEditPaste
			// 
			this.menuEditPaste.Index = 2;
			this.menuEditPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuEditPaste.Text = "Вставить";
			this.menuEditPaste.Click += new System.EventHandler(this.menuEditPaste_Click);
			// 
			// menuEditDelete
			// 
			this.menuEditDelete.Index = 3;
			this.menuEditDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.menuEditDelete.Text = "Удалить";
			this.menuEditDelete.Click += new System.EventHandler(this.menuEditDelete_Click);
			// 
			// menuRecords
			// 
			this.menuRecords.Index = 2;
			this.menuRecords.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuMoveFirst,
            this.menuMovePrev,
            this.menuMoveNext,
            this.menuMoveLast,
            this.menuItem20,
            this.menuNewRecord,
            this.menuDeleteRecord});
			this.menuRecords.Text = "Записи";
			// 
			// menuMoveFirst
			// 
			this.menuMoveFirst.Index = 0;
			this.menuMoveFirst.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuMoveFirst.Text = "Первая запись";
			this.menuMoveFirst.Click += new System.EventHandler(this.bnMoveFirst_Click);
			// 
			// menuMovePrev
			// 
			this.menuMovePrev.Index = 1;
			this.menuMovePrev.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.menuMovePrev.Text = "Предыдущая запись";
			this.menuMovePrev.Click += new System.EventHandler(this.bnMovePrev_Click);
			// 
			// menuMoveNext
			// 
			this.menuMoveNext.Index = 2;
			this.menuMoveNext.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.menuMoveNext.Text = "Следующая запись";
			this.menuMoveNext.Click += new System.EventHandler(this.bnMoveNext_Click);
			// 
			// menuMoveLast
			// 
			this.menuMoveLast.Index = 3;
			this.menuMoveLast.Shortcut = System.Windows.Forms.Shortcut.F8;
			this.menuMoveLast.Text = "Последняя запись";
			this.menuMoveLast.Click += new System.EventHandler(this.bnMoveLast_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 4;
			this.menuItem20.Text = "-";
			// 
			// menuNewRecord
			// 
			this.menuNewRecord.Index = 5;
			this.menuNewRecord.Text = "Добавить запись\tCtrl++";
			this.menuNewRecord.Click += new System.EventHandler(this.bnNewRecord_Click);
			// 
			// menuDeleteRecord
			// 
			this.menuDeleteRecord.Index = 6;
			this.menuDeleteRecord.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.menuDeleteRecord.Text = "Удалить запись";
			this.menuDeleteRecord.Click += new System.EventHandler(this.bnDeleteRecord_Click);
			// 
			// menuView
			// 
			this.menuView.Index = 3;
			this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuViewCard,
            this.menuViewTable,
            this.menuItem26,
            this.menuViewConfig});
			this.menuView.Text = "Вид";
			// 
			// menuViewCard
			// 
			this.menuViewCard.Index = 0;
			this.menuViewCard.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.menuViewCard.Text = "Карточка";
			this.menuViewCard.Click += new System.EventHandler(this.menuViewCard_Click);
			// 
			// menuViewTable
			// 
			this.menuViewTable.Index = 1;
			this.menuViewTable.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.menuViewTable.Text = "Таблица";
			this.menuViewTable.Click += new System.EventHandler(this.menuViewTable_Click);
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 2;
			this.menuItem26.Text = "-";
			// 
			// menuViewConfig
			// 
			this.menuViewConfig.Index = 3;
			this.menuViewConfig.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.menuViewConfig.Text = "Настройка";
			this.menuViewConfig.Click += new System.EventHandler(this.menuViewConfig_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 4;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuHelpF1,
            this.menuItem30,
            this.menuHelpAbout});
			this.menuHelp.Text = "Справка";
			// 
			// menuHelpF1
			// 
			this.menuHelpF1.Index = 0;
			this.menuHelpF1.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuHelpF1.Text = "Вызов справки";
			this.menuHelpF1.Click += new System.EventHandler(this.menuHelpF1_Click);
			// 
			// menuItem30
			// 
			this.menuItem30.Index = 1;
			this.menuItem30.Text = "-";
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 2;
			this.menuHelpAbout.Text = "О программе";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 424);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusRight});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(648, 18);
			this.statusBar.TabIndex = 3;
			// 
			// statusRight
			// 
			this.statusRight.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusRight.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusRight.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusRight.MinWidth = 20;
			this.statusRight.Name = "statusRight";
			this.statusRight.Width = 631;
			// 
			// dsCaptions
			// 
			this.dsCaptions.DataSetName = "dsCaptions";
			this.dsCaptions.Locale = new System.Globalization.CultureInfo("en-US");
			this.dsCaptions.Tables.AddRange(new System.Data.DataTable[] {
            this.TableCaptions});
			// 
			// TableCaptions
			// 
			this.TableCaptions.Columns.AddRange(new System.Data.DataColumn[] {
            this.Field,
            this.FieldName});
			this.TableCaptions.TableName = "TableCaptions";
			// 
			// Field
			// 
			this.Field.AllowDBNull = false;
			this.Field.Caption = "";
			this.Field.ColumnName = "Field";
			this.Field.DefaultValue = "";
			this.Field.MaxLength = 20;
			// 
			// FieldName
			// 
			this.FieldName.AllowDBNull = false;
			this.FieldName.Caption = "";
			this.FieldName.ColumnName = "FieldName";
			this.FieldName.DefaultValue = "";
			this.FieldName.MaxLength = 30;
			// 
			// openFileDlg
			// 
			this.openFileDlg.DefaultExt = "idb";
			this.openFileDlg.Filter = "Image Database (*.idb)|*.idb|All files (*.*)|*.*";
			this.openFileDlg.ShowReadOnly = true;
			this.openFileDlg.Title = "Открыть файл базы...";
			// 
			// timer
			// 
			this.timer.Interval = 200;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// saveFileDlg
			// 
			this.saveFileDlg.DefaultExt = "idb";
			this.saveFileDlg.Filter = "Image Database (*.idb)|*.idb|All files (*.*)|*.*";
			this.saveFileDlg.Title = "Сохранить как";
			// 
			// toolBar1
			// 
			this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.AutoSize = false;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbNew,
            this.tbbOpen,
            this.tbbs1,
            this.tbbCapture1,
            this.tbbCapture2,
            this.tbbs2,
            this.tbbCut,
            this.tbbCopy,
            this.tbbPaste,
            this.tbbs3,
            this.tbbFirst,
            this.tbbPrev,
            this.tbbNext,
            this.tbbLast,
            this.tbbs4,
            this.tbbNewRecord,
            this.tbbDeleteRecord,
            this.tbbs5,
            this.tbbCard,
            this.tbbList,
            this.tbbReport,
            this.tbbs6,
            this.tbbtnIA,
            this.tbbs7});
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(648, 24);
			this.toolBar1.TabIndex = 1;
			this.toolBar1.Wrappable = false;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// tbbNew
			// 
			this.tbbNew.ImageIndex = 6;
			this.tbbNew.Name = "tbbNew";
			// 
			// tbbOpen
			// 
			this.tbbOpen.ImageIndex = 7;
			this.tbbOpen.Name = "tbbOpen";
			// 
			// tbbs1
			// 
			this.tbbs1.Name = "tbbs1";
			this.tbbs1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbCapture1
			// 
			this.tbbCapture1.ImageIndex = 8;
			this.tbbCapture1.Name = "tbbCapture1";
			// 
			// tbbCapture2
			// 
			this.tbbCapture2.ImageIndex = 8;
			this.tbbCapture2.Name = "tbbCapture2";
			// 
			// tbbs2
			// 
			this.tbbs2.Name = "tbbs2";
			this.tbbs2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbCut
			// 
			this.tbbCut.ImageIndex = 9;
			this.tbbCut.Name = "tbbCut";
			// 
			// tbbCopy
			// 
			this.tbbCopy.ImageIndex = 10;
			this.tbbCopy.Name = "tbbCopy";
			// 
			// tbbPaste
			// 
			this.tbbPaste.ImageIndex = 11;
			this.tbbPaste.Name = "tbbPaste";
			// 
			// tbbs3
			// 
			this.tbbs3.Name = "tbbs3";
			this.tbbs3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbFirst
			// 
			this.tbbFirst.ImageIndex = 0;
			this.tbbFirst.Name = "tbbFirst";
			// 
			// tbbPrev
			// 
			this.tbbPrev.ImageIndex = 1;
			this.tbbPrev.Name = "tbbPrev";
			// 
			// tbbNext
			// 
			this.tbbNext.ImageIndex = 2;
			this.tbbNext.Name = "tbbNext";
			// 
			// tbbLast
			// 
			this.tbbLast.ImageIndex = 3;
			this.tbbLast.Name = "tbbLast";
			// 
			// tbbs4
			// 
			this.tbbs4.Name = "tbbs4";
			this.tbbs4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbNewRecord
			// 
			this.tbbNewRecord.ImageIndex = 4;
			this.tbbNewRecord.Name = "tbbNewRecord";
			// 
			// tbbDeleteRecord
			// 
			this.tbbDeleteRecord.ImageIndex = 5;
			this.tbbDeleteRecord.Name = "tbbDeleteRecord";
			// 
			// tbbs5
			// 
			this.tbbs5.Name = "tbbs5";
			this.tbbs5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbCard
			// 
			this.tbbCard.ImageIndex = 12;
			this.tbbCard.Name = "tbbCard";
			this.tbbCard.Pushed = true;
			this.tbbCard.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// tbbList
			// 
			this.tbbList.ImageIndex = 13;
			this.tbbList.Name = "tbbList";
			this.tbbList.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// tbbReport
			// 
			this.tbbReport.ImageIndex = 17;
			this.tbbReport.Name = "tbbReport";
			// 
			// tbbs6
			// 
			this.tbbs6.Name = "tbbs6";
			this.tbbs6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbtnIA
			// 
			this.tbbtnIA.ImageIndex = 16;
			this.tbbtnIA.Name = "tbbtnIA";
			// 
			// tbbs7
			// 
			this.tbbs7.Name = "tbbs7";
			this.tbbs7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// labFound
			// 
			this.labFound.Location = new System.Drawing.Point(552, 5);
			this.labFound.Name = "labFound";
			this.labFound.Size = new System.Drawing.Size(96, 18);
			this.labFound.TabIndex = 4;
			// 
			// dataGridColumnStyle_ID
			// 
			this.dataGridColumnStyle_ID.Format = "";
			this.dataGridColumnStyle_ID.FormatInfo = null;
			this.dataGridColumnStyle_ID.HeaderText = "#";
			this.dataGridColumnStyle_ID.MappingName = "ID";
			this.dataGridColumnStyle_ID.NullText = "";
			this.dataGridColumnStyle_ID.Width = 30;
			// 
			// dataGridColumnStyle_Date1
			// 
			this.dataGridColumnStyle_Date1.Format = "G";
			this.dataGridColumnStyle_Date1.FormatInfo = null;
			this.dataGridColumnStyle_Date1.HeaderText = "Дата 1";
			this.dataGridColumnStyle_Date1.MappingName = "Date1";
			this.dataGridColumnStyle_Date1.NullText = "";
			this.dataGridColumnStyle_Date1.Width = 124;
			// 
			// dataGridColumnStyle_Date2
			// 
			this.dataGridColumnStyle_Date2.Format = "G";
			this.dataGridColumnStyle_Date2.FormatInfo = null;
			this.dataGridColumnStyle_Date2.HeaderText = "Дата 2";
			this.dataGridColumnStyle_Date2.MappingName = "Date2";
			this.dataGridColumnStyle_Date2.NullText = "";
			this.dataGridColumnStyle_Date2.Width = 124;
			// 
			// dataGridColumnStyle_Text1
			// 
			this.dataGridColumnStyle_Text1.Format = "";
			this.dataGridColumnStyle_Text1.FormatInfo = null;
			this.dataGridColumnStyle_Text1.HeaderText = "Текст 1";
			this.dataGridColumnStyle_Text1.MappingName = "Text1";
			this.dataGridColumnStyle_Text1.NullText = "";
			this.dataGridColumnStyle_Text1.Width = 124;
			// 
			// dataGridColumnStyle_Text2
			// 
			this.dataGridColumnStyle_Text2.Format = "";
			this.dataGridColumnStyle_Text2.FormatInfo = null;
			this.dataGridColumnStyle_Text2.HeaderText = "Текст 2";
			this.dataGridColumnStyle_Text2.MappingName = "Text2";
			this.dataGridColumnStyle_Text2.NullText = "";
			this.dataGridColumnStyle_Text2.Width = 124;
			// 
			// dataGridColumnStyle_Text3
			// 
			this.dataGridColumnStyle_Text3.Format = "";
			this.dataGridColumnStyle_Text3.FormatInfo = null;
			this.dataGridColumnStyle_Text3.HeaderText = "Текст 3";
			this.dataGridColumnStyle_Text3.MappingName = "Text3";
			this.dataGridColumnStyle_Text3.NullText = "";
			this.dataGridColumnStyle_Text3.Width = 124;
			// 
			// bnGridControl
			// 
			this.bnGridControl.Location = new System.Drawing.Point(0, 0);
			this.bnGridControl.Name = "bnGridControl";
			this.bnGridControl.Size = new System.Drawing.Size(20, 20);
			this.bnGridControl.TabIndex = 0;
			this.bnGridControl.Leave += new System.EventHandler(this.bnGridControl_EnterLeave);
			this.bnGridControl.Enter += new System.EventHandler(this.bnGridControl_EnterLeave);
			this.bnGridControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bnGridControl_KeyDown);
			// 
			// ctxMenu3EditDelete
			// 
			this.ctxMenu3EditDelete.Index = 2;
			this.ctxMenu3EditDelete.Text = "Удалить";
			this.ctxMenu3EditDelete.Click += new System.EventHandler(this.ctxMenu3EditDelete_Click);
			// 
			// MainDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(648, 442);
			this.Controls.Add(this.paneCard);
			this.Controls.Add(this.labFound);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.Filter);
			this.Controls.Add(this.paneTable);
			this.Controls.Add(this.toolBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.menu;
			this.MinimumSize = new System.Drawing.Size(656, 480);
			this.Name = "MainDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Микро-Альбом база изображений";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainDlg_Closing);
			this.Resize += new System.EventHandler(this.MainDlg_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainDlg_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dvTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picture2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picture1)).EndInit();
			this.paneTable.ResumeLayout(false);
			this.paneCard.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.panelCode.ResumeLayout(false);
			this.panelCode.PerformLayout();
			this.panelPicture1.ResumeLayout(false);
			this.panelPicture2.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.panelText3.ResumeLayout(false);
			this.panelText3.PerformLayout();
			this.panelText2.ResumeLayout(false);
			this.panelText2.PerformLayout();
			this.panelText1.ResumeLayout(false);
			this.panelText1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsCaptions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TableCaptions)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void conDB_InfoMessage(object sender, OleDbInfoMessageEventArgs e)
		{

		}

		/// <summary>
		/// Writes pending edits back to the database. It sets bIsTableReady false for the duration,
		/// because saving can raise binding events such as ID_TextChanged that would call back in
		/// here. The finally block restores the flag even if Update throws. bTakeActiveText false
		/// leaves out the focused box, when the current row has already moved.
		/// </summary>
		private void UpdateIfNeeded(bool bTakeActiveText = true)
		{
			// The key is checked on every call, including calls that end up saving nothing.
			CheckKeyLock();
			// Returns during a load, add, delete or nested save, which are the times the flag is
			// held false.
			if (!bIsTableReady)
				return;
			// This value is always true here because of the early return. The finally block
			// restores it after the save.
			bool bOldTableReady = bIsTableReady;
			try
			{
				bIsTableReady = false;
				// Mono's EndCurrentEdit doesn't take the text from the controls: the box being edited
				// writes its own into the current row, before that row changes.
				if (bTakeActiveText && ActiveControl != null)
					foreach (Binding binding in ActiveControl.DataBindings)
						binding.WriteValue();
				// Commits the edit in progress on the bound controls, so text typed in a box is
				// part of the changes saved below.
				dataGrid.BindingContext[dataGrid.DataSource].EndCurrentEdit();
				// Inserts go out first on their own, so the identity fix-up below can still find
				// the new row under ID 0.
				if (dsTable.HasChanges(DataRowState.Added))
				{
					// GetChanges returns a separate copy, and the adapter accepts only that copy.
					// The row in dsTable therefore stays Added with ID 0 until the code below
					// fixes it.
					daCard.Update(dsTable.GetChanges(DataRowState.Added));
					// Added rows carry ID 0 until the database assigns one. After the insert,
					// @@IDENTITY on the same connection returns the new key, and that key replaces
					// the 0 in the row.
					dsTable.ImageBaseRow record = dsTable.ImageBase.FindByID(0);
					// Only the row keyed 0 is fixed up, and only when it carries no error.
					if (record != null && !record.HasErrors)
					{
						OleDbCommand GetId = new OleDbCommand(@"SELECT @@IDENTITY", conDB);
						record.ID = (int)GetId.ExecuteScalar();
						// Accepting here stops the second Update below from inserting the row
						// again.
						record.AcceptChanges();
						// The filter is reapplied so the row is evaluated against the filter with
						// its new ID.
						ApplyFilter(true);
					}
				}
				// The adapter accepts each row it saves; a row the database refuses keeps its
				// change and its error.
				if (dsTable.HasChanges())
					daCard.Update(dsTable);
			}
			finally
			{
				bIsTableReady = bOldTableReady;
			}
		}

		private void Filter_TextChanged(object sender, EventArgs e)
		{
			ApplyFilter(true);
		}

		/// <summary>
		/// Filters the table view by the search text across all text, ID and date columns. Dates
		/// and IDs are compared by their string form. An empty text, or bOn false, clears the
		/// filter.
		/// </summary>
		private void ApplyFilter(bool bOn)
		{
			if (bOn && Filter.Text != "")
			{
				try
				{
					// Escapes wildcards for the DataView LIKE syntax. "[" is first turned into
					// "[[\r" so the following "]" replacement cannot touch it, and "\r" then
					// becomes "]". Example: "a[b]" becomes "a[[]b[]]". The characters % and * are
					// bracketed, and a quote is doubled.
					string filter = Filter.Text
						.Replace("[", "[[\r")	// Кодируем символ [
						.Replace("]", "[]]")	// Кодируем символ ]
						.Replace("\r", "]")		// Кодируем символ [
						.Replace("%", "[%]")	// Кодируем символ %
						.Replace("*", "[*]")	// Кодируем символ *
						.Replace("'", "''");	// Кодируем символ '
					// The escaped term is wrapped in * wildcards, so a match can fall anywhere in
					// a column. For example, typing 12 keeps rows whose ID is 12 or 120, whose
					// date text contains 12, or whose texts contain 12.
					dvTable.RowFilter = "Text1 LIKE '*" + filter + "*'"
						+ " OR Text2 LIKE '*" + filter + "*'"
						+ " OR Text3 LIKE '*" + filter + "*'"
						+ " OR CONVERT(ID,'System.String') LIKE '*" + filter + "*'"
						+ " OR CONVERT(Date1,'System.String') LIKE '*" + filter + "*'"
						+ " OR CONVERT(Date2,'System.String') LIKE '*" + filter + "*'"
						+ "";
					return;
				}
				catch (SyntaxErrorException)
				{
				}
				catch (EvaluateException)
				{
				}
			}
			// Also reached when the expression fails to parse or evaluate, so an odd search shows
			// all rows instead of raising an error.
			dvTable.RowFilter = "";
		}

		private void bnMoveFirst_Click(object sender, EventArgs e)
		{
			// Saves before moving, so the edits belong to the row being left.
			UpdateIfNeeded();
			// Setting CurrentCell moves the bound position. When the ID changes, ID_TextChanged
			// then loads the new row.
			dataGrid.CurrentCell = new DataGridCell(0, dataGrid.CurrentCell.ColumnNumber);
		}

		private void bnMovePrev_Click(object sender, EventArgs e)
		{
			UpdateIfNeeded();
			// Row numbers are positions in the filtered, ID-sorted view, not record IDs.
			dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber - 1, dataGrid.CurrentCell.ColumnNumber);
		}

		private void bnMoveNext_Click(object sender, EventArgs e)
		{
			UpdateIfNeeded();
			dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber + 1, dataGrid.CurrentCell.ColumnNumber);
		}

		private void bnMoveLast_Click(object sender, EventArgs e)
		{
			UpdateIfNeeded();
			// Count - 1 is the last row that the current filter leaves visible.
			dataGrid.CurrentCell = new DataGridCell(dvTable.Count - 1, dataGrid.CurrentCell.ColumnNumber);
		}

		/// <summary>
		/// Creates a record. The row is inserted in the database first, to get its real identity,
		/// and then mirrored into the dataset. This way it never takes the ID-0 path in
		/// UpdateIfNeeded.
		/// </summary>
		private void bnNewRecord_Click(object sender, EventArgs e)
		{
			// Does nothing in read-only mode or before a database has been opened.
			if (bReadOnlyMode || conDB.State != ConnectionState.Open)
				return;
			UpdateIfNeeded();
			paneCard.Show();
			RestoreFocus();
			paneTable.Hide();
			tbbCard.Pushed = true;
			tbbList.Pushed = false;
			// The flag is held false while the row is added, so the binding events raised by
			// AddImageBaseRow do not save or load pictures partway through.
			bIsTableReady = false;
			Filter.Text = "";
			// The filter is cleared so the new, empty row is in the view and FindPosByID can find
			// it.
			ApplyFilter(false);
			// A row holding only a null Text1 is inserted directly, bypassing daCard, so the
			// database assigns its ID immediately.
			OleDbCommand cmdInsert = new OleDbCommand(@"INSERT INTO ImageBase (Text1) VALUES (null)", conDB);
			cmdInsert.ExecuteNonQuery();
			OleDbCommand GetId = new OleDbCommand(@"SELECT @@IDENTITY", conDB);
			// @@IDENTITY on the same connection returns the ID assigned by the insert just above.
			int nID = (int)GetId.ExecuteScalar();
			// Typed rows here take DateTime values. The dates are passed as MinValue and then
			// replaced by nulls below.
			dsTable.ImageBase.AddImageBaseRow(nID, null, null, null, DateTime.MinValue, DateTime.MinValue, null, null);
			int nPos = FindPosByID(nID);
			dsTable.ImageBaseRow newRow = (dsTable.ImageBaseRow)dvTable[nPos].Row;
			newRow.SetDate1Null();
			newRow.SetDate2Null();
			// Marks the row unchanged, since it already exists in the database and must not be
			// inserted again.
			newRow.AcceptChanges();
			// The move happens while the flag is false, so ID_TextChanged neither saves nor loads
			// pictures for it.
			dataGrid.CurrentCell = new DataGridCell(nPos, 0);
			bIsTableReady = true;
			// Forces ReloadPictures to treat the new row as not yet loaded.
			nLoadedID = -1;
			ReloadPictures();
		}

		/// <summary>
		/// Deletes the selected grid rows, or the current row when the card is shown or nothing is
		/// selected. Each record's stack folder is removed along with it. Failures while deleting
		/// folders are ignored so the row deletion still goes ahead.
		/// </summary>
		private void bnDeleteRecord_Click(object sender, EventArgs e)
		{
			// The key is checked before the read-only test, so it is verified even when nothing
			// ends up deleted.
			CheckKeyLock();
			// CurrentRowIndex is -1 when the view has no rows.
			if (bReadOnlyMode || dataGrid.CurrentRowIndex < 0)
				return;
			// Card view deletes only the current record.
			bool bOnePage = paneCard.Visible;
			if (bOnePage == false)
			{
				// Counts the selected rows across the whole view. When none are selected, the
				// current row is deleted instead, as on the card.
				int cNumberSelected = 0;
				for (int i = 0; i < dvTable.Count; i++)
					if (dataGrid.IsSelected(i))
						cNumberSelected++;
				if (cNumberSelected == 0)		// Ничего не выделено, едем полем карточки 
					bOnePage = true;
				else
				{
					if (MessageBox.Show(string.Format("Удалить записи ({0} шт.)?", cNumberSelected), System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.No)
						return;
					// IDs are collected before deleting, because each delete shifts the view
					// positions that IsSelected refers to.
					int[] ids = new int[cNumberSelected];
					int j = 0;
					for (int i = 0; i < dvTable.Count; i++)
						if (dataGrid.IsSelected(i))
							ids[j++] = ((dsTable.ImageBaseRow)dvTable[i].Row).ID;
					bIsTableReady = false;
					// Deletion through the view is enabled only around these calls. bIsTableReady
					// false keeps the position changes from triggering saves and picture loads.
					dvTable.AllowDelete = true;
					foreach (int id in ids)
					{
						try
						{
							string path = options.GetStackDir(id);
							if (Directory.Exists(path))
								Directory.Delete(path, true);
						}
						catch
						{
						};
						// FindPosByID finds each row again, because every earlier delete shifts
						// the view positions.
						dvTable[FindPosByID(id)].Delete();
					}
					// Delete only marks rows in dsTable. The deletions reach the database on the
					// next UpdateIfNeeded, through daCard's delete command.
					dvTable.AllowDelete = false;
					bIsTableReady = true;
					ReloadPictures();
				}
			}
			if (bOnePage)
			{
				if (MessageBox.Show("Удалить запись?", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.No)
					return;
                
                try
                {
                    // The row at the grid's current index is the record shown on the card.
                    dsTable.ImageBaseRow currentRow = (dsTable.ImageBaseRow)dvTable[dataGrid.CurrentRowIndex].Row;
                    string path = options.GetStackDir(currentRow.ID);
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);
                }
                catch
                {
                };

				bIsTableReady = false;
				dvTable.AllowDelete = true;
				// Deletes the same row whose stack folder was removed above.
				dvTable[dataGrid.CurrentRowIndex].Delete();
				dvTable.AllowDelete = false;
				bIsTableReady = true;
				ReloadPictures();
			}
		}

		/// <summary>
		/// Scans the view in its sorted order and returns -1 if the ID is absent or filtered out.
		/// For example, with view IDs 3, 5 and 9, id 5 gives position 1.
		/// </summary>
		private int FindPosByID(int id)
		{
			for (int i = 0; i < dvTable.Count; i++)
			{
				dsTable.ImageBaseRow row = (dsTable.ImageBaseRow)dvTable[i].Row;
				if (row.ID == id)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Raised when the bound current row changes. It saves the previous row, loads the new one,
		/// and moves both scroll bars to the newest stack image.
		/// </summary>
		private void ID_TextChanged(object sender, EventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");
			// The row has moved: the focused box may still show the previous row's text.
			UpdateIfNeeded(false);
			// Bar ranges are set from the new record's counter file before the pictures load, and
			// then both bars jump to the newest index.
			UpdateScrlStack();
			ReloadPictures();
			UpdateStatusTexts();
			// Setting Value raises ValueChanged, which loads that stack image, but only when the
			// value actually changes.
			hScrollBar1.Value = hScrollBar1.Maximum;
			hScrollBar2.Value = hScrollBar2.Maximum;

		}

		/// <summary>
		/// Loads the pictures of the current record into the card. It does nothing while the table
		/// is loading, in table view, or when that ID is already shown. ID 0 is an unsaved row and
		/// has no pictures.
		/// </summary>
		private void ReloadPictures()
		{
			// Mono leaves the last ID in the box when the view becomes empty; filling by it would
			// bring a deleted row back.
			if (ID.Text == "" || !bIsTableReady || dvTable.Count == 0)
				return;
			int newId = int.Parse(ID.Text);
			// In table view the load is skipped; menuViewCard_Click calls this method again when
			// the card appears.
			if (newId == nLoadedID || !paneCard.Visible)
				return;
			if (newId == 0)
			{
				picture1.Image = null;
				picture2.Image = null;
				nLoadedID = 0;
				return;
			}
			// Parameter 0 supplies the ID for the WHERE clause of cmdSelectCard.
			daCard.SelectCommand.Parameters[0].Value = newId;
			// Fills only the selected row, including its picture blobs. The table fill leaves
			// picture columns out to keep the grid light.
			daCard.Fill(dsTable);    // Загружаем из БД картинки 
			// Both boxes are cleared first, so a record without pictures shows empty boxes.
			picture1.Image = null;
			picture2.Image = null;

			if (!options.IsStack)
			{
				// Blobs of the previously loaded row are nulled and accepted below, so only one
				// record's pictures stay in memory. Accepting clears them without marking the row
				// changed.
				dsTable.ImageBaseRow oldRow = dsTable.ImageBase.FindByID(nLoadedID);
				// Reset before decoding. If a Bitmap throws, the next call will not treat newId as
				// already loaded.
				nLoadedID = 0;
				dsTable.ImageBaseRow newRow = dsTable.ImageBase.FindByID(newId);
				if (newRow != null)
				{
					if (!newRow.IsPicture1Null())
					{
						// The MemoryStream is left with the Bitmap, because GDI+ needs the source
						// stream open for the whole life of the image.
						MemoryStream so1 = new MemoryStream(newRow.Picture1);
						picture1.Image = new Bitmap(so1);
					}
					if (!newRow.IsPicture2Null())
					{
						MemoryStream so2 = new MemoryStream(newRow.Picture2);
						picture2.Image = new Bitmap(so2);
					}
					// Marks the filled row as matching the database, so loading the blobs is never
					// saved back as an edit.
					newRow.AcceptChanges();
				}
				nLoadedID = newId;
				// A row the database refused keeps its change, so only a saved row is freed.
				if (oldRow != null && oldRow.RowState == DataRowState.Unchanged)
				{
					if (!oldRow.IsPicture1Null())
						oldRow.SetPicture1Null();
					if (!oldRow.IsPicture2Null())
						oldRow.SetPicture2Null();
					oldRow.AcceptChanges();
				}
			}
			else
			{
				// In this branch nLoadedID is not updated, so every call for the same record reads
				// the files again.
				string path = options.GetStackDir(int.Parse(ID.Text));
				string txtPath = options.GetStackPath(int.Parse(ID.Text));
				if (File.Exists(txtPath))
				{
					string[] lineString = File.ReadAllLines(txtPath);
					// A counter line of -1 means that stack is empty.
					if (int.Parse(lineString[0]) >= 0)
					{
						// The bar's current Value chooses which file to show. ID_TextChanged later
						// moves both bars to the newest index.
						string firstImagePath = GetStackImagePath(path, 1, hScrollBar1.Value);
						if (File.Exists(firstImagePath))
							picture1.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(firstImagePath)));
					}
					if (int.Parse(lineString[1]) >= 0)
					{
						string secondImagePath = GetStackImagePath(path, 2, hScrollBar2.Value);
						if (File.Exists(secondImagePath))
							picture2.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(secondImagePath)));
					}
				}
			}
		}

        /// <summary>
        /// Returns the imageNum-th file of stack folder stackNum (1 or 2), in the numeric order of
        /// their names, as GetStackNewImagePath sorts them. Returns null when the folder or the
        /// index is missing, and callers check File.Exists before opening it.
        /// </summary>
        private string GetStackImagePath(string stackDir, int stackNum, int imageNum)
		{
			string stackPath = String.Format("{0}\\{1}", stackDir, stackNum);
			if (Directory.Exists(stackPath))
			{
				// Sorting by length and then by text gives numeric order for plain number names.
				// imageNum is an index into that order, not the number in the name. For example,
				// with files 0.jpg, 1.jpg and 3.jpg, index 2 is 3.jpg.
				string[] imagePaths = Directory.EnumerateFiles(stackPath).OrderBy(p => p.Length).ThenBy(p => p).ToArray();
				if (imageNum < imagePaths.Length)
					return imagePaths[imageNum];
			}
			return null;
		}
		
        /// <summary>
        /// Rows marked deleted stay in Rows until changes are accepted, so they are subtracted from
        /// the total.
        /// </summary>
        private void UpdateStatusTexts()
		{
			int nTotal = dsTable.ImageBase.Rows.Count;
			if (dsTable.HasChanges(DataRowState.Deleted))
				nTotal -= dsTable.ImageBase.GetChanges(DataRowState.Deleted).Rows.Count;
			// The found count appears only while a filter is set. For example, with 10 rows, one
			// of them marked deleted, and 4 rows passing the filter, it shows 4 of 9.
			labFound.Text = (dvTable.RowFilter == "" ? "" : "Найдено: " + 
				dvTable.Count + " из " + nTotal);
			// Position is zero-based, so 1 is added; the third row reads as record 3 of the view
			// count.
			statusRight.Text = (dvTable.RowFilter == "" ? "" :"Фильтр : ") + "Запись " + (BindingContext[dvTable].Position + 1) + " из " + dvTable.Count;
		}

		/// <summary>
		/// An empty view disables the card and clears the pictures. nLoadedID 0 makes the next real
		/// row load.
		/// </summary>
		private void dvTable_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Mono's DataGrid moves to the first row of a list that had none before it has made its
			// rows, and then stops following the position; bound again, it makes them first.
			if (BindingContext[dvTable].Position < 0 && dvTable.Count > 0)
			{
				dataGrid.DataSource = null;
				dataGrid.DataSource = dvTable;
			}
			UpdateStatusTexts();
			if (dvTable.Count == 0)
			{
				// The card is disabled while the view is empty, so nothing can edit a row that
				// does not exist.
				paneCard.Enabled = false;
				picture1.Image = null;
				picture2.Image = null;
				nLoadedID = 0;
				return;
			}
			paneCard.Enabled = true;
		}

        /// <summary>
        /// Both scroll bars and the open-stack menu item appear only in stack mode.
        /// </summary>
        private void UpdateScrlVisible()
        {
            hScrollBar1.Visible = options.IsStack;
            hScrollBar2.Visible = options.IsStack;
            ctxOpenStack.Visible = options.IsStack;
        }

        /// <summary>
        /// Syncs both scroll bars with the counter file. Maximum equals the highest image index,
        /// and with LargeChange 1 the Value can reach every index from 0 to Maximum. A stack at -1
        /// disables its bar.
        /// </summary>
        private void UpdateScrlStack()
        {
            // An empty ID box falls back to ID 0.
            int id = 0;
            if (!ID.Text.Equals(""))
                id = int.Parse(ID.Text);
            string path = options.GetStackPath(id);
            if (File.Exists(path))
            {
                string[] lineString = File.ReadAllLines(path);
                if (int.Parse(lineString[0]) >= 0)
                {
                    hScrollBar1.Enabled = true;
                    hScrollBar1.Maximum = int.Parse(lineString[0]);
                }
                else
                {
                    hScrollBar1.Enabled = false;
                    hScrollBar1.Maximum = 0;
                }
                if (int.Parse(lineString[1]) >= 0)
                {
                    hScrollBar2.Enabled = true;
                    hScrollBar2.Maximum = int.Parse(lineString[1]);
                }
                else
                {
                    hScrollBar2.Enabled = false;
                    hScrollBar2.Maximum = 0;
                }
            }
            else
            {
                // Without a counter file both bars are disabled, and each keeps its previous
                // Maximum.
                hScrollBar1.Enabled = false;
                hScrollBar2.Enabled = false;
            }
        }

        private void menuViewCard_Click(object sender, EventArgs e)
		{
			paneCard.BringToFront();
			paneCard.Show();
			// Focus stays in the filter box if it is there; otherwise it goes back to the last
			// card field.
			if (!this.Filter.Focused)
				RestoreFocus();
			paneTable.Hide();
			tbbCard.Pushed = true;
			tbbList.Pushed = false;
			// Pictures are not loaded while the card is hidden, so they load here when it appears.
			ReloadPictures();
		}

		private void menuViewTable_Click(object sender, EventArgs e)
		{
			paneTable.Show();
			// bnGridControl takes focus so that its KeyDown handler drives navigation in the grid.
			if (!this.Filter.Focused)
				this.bnGridControl.Focus();
			// Changing the width and changing it back forces the grid to lay itself out again
			// after being hidden.
			dataGrid.Width += 1;
			dataGrid.Width -= 1;
			paneCard.Hide();
			tbbCard.Pushed = false;
			tbbList.Pushed = true;
		}

		private void daCard_FillError(object sender, FillErrorEventArgs e)
		{
			// The error is shown, and the fill carries on with the remaining data.
			MessageBox.Show(string.Format("{0}, values: {1}", e.Errors, e.Values));
			e.Continue = true;
		}

		private void menuHelpF1_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, "ImageBase.chm");
		}

		private void menuFileSource_Click(object sender, EventArgs e)
		{
			using (CaptureDeviceDlg dlg = new CaptureDeviceDlg())
			{
				// Only WDM devices are listed. With none found, WDM is turned off, and the capture
				// commands then open the TWAIN dialog.
				CaptureDeviceInfo[] devices = VideoCaptureDialog.GetDevices();
				int nCount = devices.Length;
				if (nCount > 0)
				{
					for (int i = 0; i < nCount; i++)
					{
						dlg.listBox.Items.Add(devices[i]);
						// The device saved in options is preselected by its path. If it is not
						// found, the first device is selected.
						if (options.CapDevice.Equals(devices[i].Path))
							dlg.listBox.SelectedIndex = i;
					}
					if (dlg.listBox.SelectedIndex < 0)
						dlg.listBox.SelectedIndex = 0;
					dlg.rbWDM.Checked = options.UseWDM;
				}
				else
					options.UseWDM = false;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					options.UseWDM = dlg.rbWDM.Checked;
					// The device is saved only when the dialog returned OK and a list entry is
					// selected.
					if (dlg.listBox.SelectedIndex >= 0)
					{
						CaptureDeviceInfo info = dlg.listBox.SelectedItem as CaptureDeviceInfo;
						if (info != null)
							options.CapDevice = info.Path;
					}
				}
			}
		}

		private void menuFileCapture1_Click(object sender, EventArgs e)
		{
			if (bReadOnlyMode)
				return;
			// The slot is set before the dialog opens, because the dialog delivers its image later
			// through OnNewImage.
			nCaptureTo = 0;
			if (options.UseWDM)
				ShowCaptureDialog();
			else
				ShowTwainDialog();
		}

		private void menuFileCapture2_Click(object sender, EventArgs e)
		{
			if (bReadOnlyMode)
				return;
			nCaptureTo = 1;
			if (options.UseWDM)
				ShowCaptureDialog();
			else
				ShowTwainDialog();
		}

		private void ShowCaptureDialog()
		{
			// Capture needs calibration settings in the registry; without them no dialog is shown.
			if (VideoCaptureDialog.OpenAppRegKey() == null)
			{
				MessageBox.Show("Отсутствуют настройки калибровки в реестре.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// An unset or unknown device opens the source picker once, and the device is then
			// tried again.
			if (!captureDialog.SetCaptureDevicePath(options.CapDevice))
			{
				menuFileSource_Click(this, EventArgs.Empty);
				if (!captureDialog.SetCaptureDevicePath(options.CapDevice))
				{
					MessageBox.Show("Устройство видеозахвата ещё не выбрано", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
			captureDialog.ShowDialog();
		}

		private void ShowTwainDialog()
		{
			twainDialog.ShowDialog();
		}

		/// <summary>
		/// Stores a captured, pasted or dropped image into slot nCaptureTo of the current row. A
		/// CheckBox sender that is checked asks for a new record first. In stack mode the image is
		/// added to the files on disk, and the date is set only for the first image. Otherwise it
		/// is saved as a JPEG blob in the row.
		/// </summary>
		private void WDMCapture_NewPicture(object sender, WDMCapture.CaptureEventArgs args)
		{
			this.Refresh();
			using (MemoryStream stream = new MemoryStream())
			{
				try
				{
					Image i = args.Image;
					// Сохраним в поток
                    i.Save(stream, ImageFormat.Jpeg);
					// Возьмём массив байтов
					byte[] bigPicture = stream.ToArray();

					// A checked CheckBox sender creates a new record first, so the image goes into
					// that new record. Drops and pastes pass null and use the current record.
					CheckBox cb = sender as CheckBox;
					if (cb != null)
						if (cb.Checked)
							bnNewRecord_Click(null, null);
					// When the view has no current row, the image is not stored anywhere.
					if (dataGrid.CurrentRowIndex >= 0)
					{
                        if (options.IsStack)
                        {
                            DataRowView DRV = dvTable[dataGrid.CurrentRowIndex];
                            dsTable.ImageBaseRow dsIBRow = (dsTable.ImageBaseRow)DRV.Row;
                            int id = dsIBRow.ID;
                            // The file is written under the current row's ID. In stack mode the
                            // row's blob columns are not touched.
                            AddImageToStack(id, nCaptureTo, i);
                            UpdateScrlStack();
                            if (nCaptureTo == 0)
                            {
                                // An empty date label means the stack held no image yet, so the
                                // date and the box are set only for the first image. Later images
                                // are shown through the scroll bar below.
                                if (labelDate1.Text.Equals(""))
                                {
                                    dsIBRow.Date1 = System.DateTime.Now;
                                    labelDate1.Text = dsIBRow.Date1.ToString();
                                    picture1.Image = i;
                                }
                                // Moving the bar to the new Maximum raises ValueChanged, which
                                // shows the newest file whenever the value changes.
                                hScrollBar1.Value = hScrollBar1.Maximum;
                            }
                            else
                            {
                                if (labelDate2.Text.Equals(""))
                                {
                                    dsIBRow.Date2 = System.DateTime.Now;
                                    labelDate2.Text = dsIBRow.Date2.ToString();
                                    picture2.Image = i;
                                }
                                hScrollBar2.Value = hScrollBar2.Maximum;
                            }
                        }
                        else
                        {
                            DataRowView rowView = dvTable[dataGrid.CurrentRowIndex];
                            dsTable.ImageBaseRow newRow = (dsTable.ImageBaseRow)rowView.Row;
                            if (nCaptureTo == 0)
                            {
                                // Setting the blob and the date marks the row Modified.
                                // UpdateIfNeeded saves it on the next row move, filter entry or
                                // close.
                                newRow.Picture1 = bigPicture;
                                newRow.Date1 = System.DateTime.Now;
                                // The box shows the JPEG re-read from the stored bytes, so the
                                // view matches what is saved.
                                picture1.Image = new Bitmap(new MemoryStream(newRow.Picture1));
                                labelDate1.Text = newRow.Date1.ToString();
                            }
                            else
                            {
                                newRow.Picture2 = bigPicture;
                                newRow.Date2 = System.DateTime.Now;
                                picture2.Image = new Bitmap(new MemoryStream(newRow.Picture2));
                                labelDate2.Text = newRow.Date2.ToString();
                            }
                        }
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					if (stream != null)
						stream.Dispose();
				}
			}
		}
        
        /// <summary>
        /// Appends an image to one of the two picture stacks of record id. stackNum 0 writes to
        /// subfolder "1", stackNum 1 to subfolder "2". The counter file holds one line per stack
        /// with the highest image index, and -1 means the stack is empty. So the first image
        /// written gives "0" and a third gives "2".
        /// </summary>
        private void AddImageToStack(int id, int stackNum, Image image)
        {
            // Slot 0 goes to subfolder 1 and slot 1 to subfolder 2, each under the record's stack
            // folder.
            string subDir = stackNum == 0 ? "1\\" : "2\\";
            string dir = options.GetStackDir(id) + subDir;
            string txtPath = options.GetStackPath(id);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // Used when no counter file exists yet: both stacks start empty, and the increment
            // below is skipped so the first index is 0.
            string[] lineString = {"-1","-1"};
            int numberOfFiles = 0;

            if (File.Exists(txtPath))
            {
                 lineString = File.ReadAllLines(txtPath);
                 numberOfFiles = int.Parse(lineString[stackNum]) + 1;
            }
            // The counter is written before the JPEG is saved. If the save throws, the counter is
            // already one ahead of the files on disk.
            lineString[stackNum] = numberOfFiles.ToString();
            // The counter file holds both lines and is rewritten in full each time.
            File.WriteAllLines(txtPath, lineString);

            // The file name comes from the folder's contents, not from the counter, so after
            // deletions the name and the counter can differ.
            string name = GetStackNewImagePath(options.GetStackDir(id), stackNum + 1);

            // FileMode.Create overwrites any existing file with the same name.
            using (FileStream fs = new FileStream(name, FileMode.Create))
                image.Save(fs, ImageFormat.Jpeg);
        }

        /// <summary>
        /// Builds the file name for the next image in a stack folder. Names are plain numbers, and
        /// the next one is the largest plus one.
        /// </summary>
        private string GetStackNewImagePath(string stackDir, int stackNum)
        {
            // For example, files 0.jpg, 1.jpg and 3.jpg give 4.jpg, and an empty folder gives
            // 0.jpg.
            string stackPath = String.Format("{0}\\{1}", stackDir, stackNum);   //add number of the last + 1
            string[] imagePaths = Directory.EnumerateFiles(stackPath).ToArray();
            string newImageName = "0.jpg";
            if (imagePaths.Length != 0)
            {
                // Sorting by length first keeps numeric order for unpadded names, so "10.jpg"
                // ranks after "9.jpg" and the next name is "11.jpg". A plain string sort would
                // pick "9" as the last.
                string lastImagePath = imagePaths.OrderBy(p => p.Length).ThenBy(p => p).Last();
                string lastImageName = Path.GetFileNameWithoutExtension(lastImagePath) ?? "-1";
                // Throws if the folder holds a file whose name is not an integer.
                int newNumber = int.Parse(lastImageName);
                newImageName = String.Format("{0}.jpg", newNumber + 1);
            }

            return Path.Combine(stackPath,newImageName);
        }

        /// <summary>
        /// Removes the image at scroll position value from a stack. The counter is decremented
        /// first, so an empty stack that loses its last image returns to -1. The file goes to the
        /// Recycle Bin rather than being erased.
        /// </summary>
        private void DeleteImageFromStack(int id, int stackNum, int value)
        {
            // Without a counter file nothing is deleted.
            string txtPath = options.GetStackPath(id);
            if (!File.Exists(txtPath))
                return;
            string[] lineString = File.ReadAllLines(txtPath);
            // For example, a counter of 2 becomes 1, and 0 becomes -1, which marks the stack
            // empty. A counter of -1 gives -2 and returns without changes.
            int numberOfFiles = int.Parse(lineString[stackNum]) - 1;
            // An empty stack (-1) has no image to delete.
            if (numberOfFiles < -1)
                return;
            lineString[stackNum] = numberOfFiles.ToString();
            File.WriteAllLines(txtPath, lineString);

            // value is the scroll bar index, mapped to a file in the same order the display uses,
            // so the image on screen is the one removed.
            string toDelete = GetStackImagePath(options.GetStackDir(id),stackNum + 1,value);
            if (File.Exists(toDelete))
                FileSystem.DeleteFile(toDelete,Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
        }

		private void menuViewConfig_Click(object sender, EventArgs e)
		{
			using (CaptionsDlg dlg = new CaptionsDlg())
			{
				// Captions are reapplied only when the dialog returns OK.
				if (dlg.ShowDialog(options) == DialogResult.OK)
					SetFieldNames();
			}
		}

		private void SetFieldNames()
		{
			// A space is added so the ID box, which labelCode_SizeChanged places right after the
			// label, does not run into the caption.
			labelCode.Text = options.Code + " ";
			labelPicture1.Text = options.Picture1;
			labelPicture2.Text = options.Picture2;
			labelText1.Text = options.Text1;
			labelText2.Text = options.Text2;
			labelText3.Text = options.Text3;
			dataGridColumnStyle_ID.HeaderText = options.Code;
			dataGridColumnStyle_Text1.HeaderText = options.Text1;
			dataGridColumnStyle_Text2.HeaderText = options.Text2;
			dataGridColumnStyle_Text3.HeaderText = options.Text3;
			// The date column headers keep their designer text; only the code and text columns
			// follow options.
			dataGrid.Invalidate();
		}

		/// <summary>
		/// Creates a database by copying the empty template embedded in the assembly. Any stack
		/// folder at ID 0 is removed, and the folder is created again when stack mode is chosen.
		/// </summary>
		private void menuFileNew_Click(object sender, EventArgs e)
		{
			saveFileDlg.FileName = "db1.idb";
			if (saveFileDlg.ShowDialog() != DialogResult.OK)
				return;
			try
			{
                ChooseDBType dlg = new ChooseDBType();
                // The type is asked for before the file is written, so cancelling here leaves no
                // file behind.
                DialogResult res = dlg.ShowDialog(options.IsStack);
                if (res == DialogResult.Cancel)
                    return;

				System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
				// The template resource is read whole into memory and written out as the new file.
				Stream s = asm.GetManifestResourceStream("ImageBase.emptyDB.idb");
				byte[] data = new byte[s.Length];
				s.Read(data, 0, (int)s.Length);
				s.Close();
				// FileMode.Create overwrites an existing file that was chosen in the dialog.
				BinaryWriter bw = new BinaryWriter(File.Open(saveFileDlg.FileName, FileMode.Create));
				bw.Write(data);
				bw.Close();

				try
				{
					// A failure to open is reported, but the stack setup below still runs.
					TryToOpenDB(saveFileDlg.FileName, false);
				}
				catch (Exception ex)
				{
					MessageBox.Show("Не удаётся открыть созданный файл " + saveFileDlg.FileName + "\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
                // Overrides what TryToOpenDB detected. The ID-0 folder created or removed below
                // records the choice for later opens.
                options.IsStack = dlg.chkStack.Checked;
                UpdateScrlVisible();

                string path = options.GetStackDir(0);
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                if(options.IsStack)    
                    Directory.CreateDirectory(path);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при создании файла " + saveFileDlg.FileName + "\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void menuFileOpen_Click(object sender, EventArgs e)
		{
			if (openFileDlg.ShowDialog() != DialogResult.OK)
				return;
			try
			{
				try
				{
					// The dialog's read-only check box chooses the mode. If read-write fails, the
					// file is retried read-only.
					TryToOpenDB(openFileDlg.FileName, openFileDlg.ReadOnlyChecked);
				}
				catch (OleDbException)
				{
					TryToOpenDB(openFileDlg.FileName, true);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Не удаётся открыть файл " + openFileDlg.FileName + "\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void menuEditCopy_Click(object sender, System.EventArgs e)
		{
			// The exact type is compared with TextBox, so the text boxes, Filter and ID qualify.
			// The picture frame buttons copy their image instead.
			if (ActiveControl.GetType() == textBox1.GetType())
				((TextBox)ActiveControl).Copy();
			else if (ActiveControl == bnPicture1 || ActiveControl == bnPicture2)
				DoCopy(ActiveControl);
		}

		private void menuEditCut_Click(object sender, System.EventArgs e)
		{
			// On a picture, Cut copies the image and leaves the picture in place.
			if (ActiveControl.GetType() == textBox1.GetType())
				((TextBox)ActiveControl).Cut();
			else if (ActiveControl == bnPicture1 || ActiveControl == bnPicture2)
				DoCopy(ActiveControl);
		}

		private void menuEditPaste_Click(object sender, System.EventArgs e)
		{
			if (bReadOnlyMode)
				return;
			if (ActiveControl.GetType() == textBox1.GetType())
				((TextBox)ActiveControl).Paste();
			else if (ActiveControl == bnPicture1 || ActiveControl == bnPicture2)
				DoPaste(ActiveControl);
		}

		private void menuEditDelete_Click(object sender, System.EventArgs e)
		{
			if (bReadOnlyMode)
				return;
			if (ActiveControl.GetType() == textBox1.GetType())
			{
				TextBox tb = (TextBox)ActiveControl;
				// With nothing selected, the character after the caret is selected and removed,
				// like the Delete key.
				if (tb.SelectedText.Length == 0)
					tb.SelectionLength = 1;
				tb.SelectedText = "";
			}
			else if (ActiveControl == bnPicture1 || ActiveControl == bnPicture2)
				DoDelete(ActiveControl);
		}

        private void ctxMenu3EditDelete_Click(object sender, EventArgs e)
        {
            if (bReadOnlyMode)
                return;
            if (ActiveControl == bnPicture1 || ActiveControl == bnPicture2)
                DoDelete(ActiveControl);
        }
		private void DoCopy(object ctrl)
		{
			Image Img;
			DataObject obj = new DataObject();
			if (bnPicture1.Equals(ctrl))
			{
				if (picture1.Image == null)
					return;
				// A new Bitmap copy goes to the clipboard, independent of the image the box holds.
				Img = new Bitmap(picture1.Image);
			}
			else
			{
				if (picture2.Image == null)
					return;
				Img = new Bitmap(picture2.Image);
			}
			obj.SetData(DataFormats.Bitmap, Img);
			// Passing true keeps the data on the clipboard after the application exits.
			Clipboard.SetDataObject(obj, true);
		}

		private void DoPaste(object ctrl)
		{
			if (bReadOnlyMode)
				return;
			IDataObject objectBitmap = Clipboard.GetDataObject();
			// Any failure while reading or converting the clipboard image is caught by the empty
			// catch below, leaving the record unchanged with no message.
			try
			{
				byte[] bigPicture;
				// Either the DIB or the Bitmap format is accepted, and both are then read as
				// Bitmap with conversion allowed.
				if (objectBitmap.GetDataPresent(DataFormats.Dib) || objectBitmap.GetDataPresent(DataFormats.Bitmap))
				{
					using (MemoryStream stream = new MemoryStream())
					{
						Image i = (Image)objectBitmap.GetData(DataFormats.Bitmap, true);
						// Encoding to JPEG here gives a pasted image the same compression that
						// captures get.
						i.Save(stream, ImageFormat.Jpeg);
						bigPicture = stream.ToArray();
					}
				}
				else
					return;

				nCaptureTo = bnPicture1.Equals(ctrl) ? 0 : 1;
				Image imNewImage = new Bitmap(new MemoryStream(bigPicture));
				CaptureEventArgs ar = new CaptureEventArgs(imNewImage);
				// The null sender stores the image in the current record without creating a new
				// one.
				WDMCapture_NewPicture(null, ar);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Clears the focused picture and its date in the row, and also removes the shown image
		/// from that stack.
		/// </summary>
		private void DoDelete(object ctrl)
		{
			if (bReadOnlyMode)
				return;
			// Acts on the record at the grid's current index.
			dsTable.ImageBaseRow DBRow = (dsTable.ImageBaseRow)dvTable[dataGrid.CurrentRowIndex].Row;
			if (bnPicture1.Equals(ctrl))
			{
				DBRow.SetPicture1Null();
				DBRow.SetDate1Null();
				picture1.Image = null;
				labelDate1.Text = "";
                // Removal from the stack runs in both modes; without a counter file it does
                // nothing.
                DeleteImageFromStack(DBRow.ID, 0, hScrollBar1.Value);
			}
			else
			{
				DBRow.SetPicture2Null();
				DBRow.SetDate2Null();
				picture2.Image = null;
				labelDate2.Text = "";
                DeleteImageFromStack(DBRow.ID,1,hScrollBar2.Value);
			}
            UpdateScrlStack();
            ReloadPictures();
		}

		private void MainDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Pending edits are saved as the window closes, and the close is never cancelled here.
			UpdateIfNeeded();
		}

		private void menuFileExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void menuHelpAbout_Click(object sender, EventArgs e)
		{
			AboutDlg dlg = new AboutDlg();
			dlg.ShowDialog();
		}

		/// <summary>
		/// Cases are indexes into toolBar1.Buttons, separators included. Reordering the buttons
		/// requires updating these numbers.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// For example, index 15 is tbbNewRecord, because it follows the separator at index 14.
			switch (toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0: menuFileNew_Click(null, null); return;
				case 1: menuFileOpen_Click(null, null); return;
				case 3: menuFileCapture1_Click(null, null); return;
				case 4: menuFileCapture2_Click(null, null); return;
				case 6: menuEditCut_Click(null, null); return;
				case 7: menuEditCopy_Click(null, null); return;
				case 8: menuEditPaste_Click(null, null); return;
				case 10: bnMoveFirst_Click(null, null); return;
				case 11: bnMovePrev_Click(null, null); return;
				case 12: bnMoveNext_Click(null, null); return;
				case 13: bnMoveLast_Click(null, null); return;
				case 15: bnNewRecord_Click(null, null); return;
				case 16: bnDeleteRecord_Click(null, null); return;
				case 18: menuViewCard_Click(null, null); return;
				case 19: menuViewTable_Click(null, null); return;
				case 20:
					{
						// Check boxes for empty pictures and texts are cleared; every other box
						// keeps the dialog's own default.
						PrintReport pr = new PrintReport();
						pr.textBox1.Text = options.Code + " " + ID.Text;
						pr.checkImg1.Text = options.Picture1;
						pr.checkImg2.Text = options.Picture2;
						pr.checkText1.Text = options.Text1;
						pr.checkText2.Text = options.Text2;
						pr.checkText3.Text = options.Text3;
						if (picture1.Image == null)
							pr.checkImg1.Checked = false;
						if (picture2.Image == null)
							pr.checkImg2.Checked = false;
						if (textBox1.Text.Length == 0)
							pr.checkText1.Checked = false;
						if (textBox2.Text.Length == 0)
							pr.checkText2.Checked = false;
						if (textBox3.Text.Length == 0)
							pr.checkText3.Checked = false;
						pr.checkMText.Checked = false;
						pr.checkHeadline.Checked = true;
						pr.ShowDialog(this);
					}
					break;

				case 22:
					// ai.exe is looked for in the application's folder, not in the working
					// directory.
					if (!System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "ai.exe"))
					{
						MessageBox.Show("Файл ai.exe не найден", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					}
					Process.Start(AppDomain.CurrentDomain.BaseDirectory + "ai.exe");
					break;
			}
		}

		private void Filter_Enter(object sender, EventArgs e)
		{
			// The card's edits are saved before filtering can change the current row.
			UpdateIfNeeded();
			Filter.SelectAll();
			bJustEnteredFilter = true;
		}
		private void Filter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Filter.Focus();
			// Only the first click after entering selects all the text; later clicks place the
			// caret normally.
			if (!bJustEnteredFilter)
				return;
			bJustEnteredFilter = false;
			Filter.SelectAll();
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape undoes the last edit in the box.
			if (e.KeyCode == Keys.Escape)
				((TextBox)sender).Undo();
		}

		private void MainDlg_Resize(object sender, EventArgs e)
		{
			// The sizing grip is hidden while the window is maximized.
			statusBar.SizingGrip = (WindowState != FormWindowState.Maximized);
		}


		private void textBox1_Enter(object sender, EventArgs e)
		{
			// A non-null Tag tells the frame's Paint handler to draw the focus frame, and
			// Invalidate repaints the frame now.
			bnText1.Tag = bnText1;
			bnText1.Invalidate();
		}

		private void textBox1_Leave(object sender, EventArgs e)
		{
			bnText1.Tag = null;
			bnText1.Invalidate();
			// Recorded so that RestoreFocus can return to this box when the card is shown again.
			RememberFocus(sender);
		}

		private void RememberFocus(object o)
		{
			// The card pane's Tag holds the card control that last had focus.
			paneCard.Tag = o;
		}

		/// <summary>
		/// Focus is restored to the control recorded on its last Leave. A missing or null control
		/// is ignored.
		/// </summary>
		private void RestoreFocus()
		{
			try
			{
				((Control)paneCard.Tag).Focus();
			}
			catch
			{
			}
		}

		private void textBox2_Enter(object sender, EventArgs e)
		{
			bnText2.Tag = bnText2;
			bnText2.Invalidate();
		}

		private void textBox2_Leave(object sender, EventArgs e)
		{
			bnText2.Tag = null;
			bnText2.Invalidate();
			RememberFocus(sender);
		}

		private void textBox3_Enter(object sender, EventArgs e)
		{
			bnText3.Tag = bnText3;
			bnText3.Invalidate();
		}

		private void textBox3_Leave(object sender, EventArgs e)
		{
			bnText3.Tag = null;
			bnText3.Invalidate();
			RememberFocus(sender);
		}

		private void bnPicture12_Paint(object sender, PaintEventArgs e)
		{
			if (((Button)sender).Tag != null)
				PaintFocusedButton((Button)sender, e.Graphics);
		}

		private void bnText1_Paint(object sender, PaintEventArgs e)
		{
			if (((Button)sender).Tag != null)
				PaintFocusedButton((Button)sender, e.Graphics);

		}

		private void bnText2_Paint(object sender, PaintEventArgs e)
		{
			if (((Button)sender).Tag != null)
				PaintFocusedButton((Button)sender, e.Graphics);
		}

		private void bnText3_Paint(object sender, PaintEventArgs e)
		{
			if (((Button)sender).Tag != null)
				PaintFocusedButton((Button)sender, e.Graphics);
		}

		/// <summary>
		/// Draws a 3-pixel frame to mark which card field has focus, since the frame buttons
		/// themselves stay disabled or unfocused.
		/// </summary>
		private void PaintFocusedButton(Control bn, Graphics g)
		{
			// For example, a 223 by 154 button gets a frame starting at (1,1) and sized 220 by
			// 151, inside its edges.
			Rectangle r = new Rectangle(1, 1, bn.Size.Width - 3, bn.Size.Height - 3);
			using (SolidBrush brush = new SolidBrush(bn.BackColor))
				g.FillRectangle(brush, r);
			// ForeColor here belongs to the form, not to the button.
			using (Pen pen = new Pen(ForeColor, 3))
				g.DrawRectangle(pen, r);
		}

		/// <summary>
		/// Clicking a picture's label, date or image focuses its frame button, which makes that
		/// picture the target of the edit commands.
		/// </summary>
		private void labelPicture1_Click(object sender, EventArgs e)
		{
			bnPicture1.Focus();
		}

		private void labelDate1_Click(object sender, EventArgs e)
		{
			bnPicture1.Focus();
		}

		private void picture1_Click(object sender, EventArgs e)
		{
			bnPicture1.Focus();
		}

		private void labelPicture2_Click(object sender, EventArgs e)
		{
			bnPicture2.Focus();
		}

		private void labelDate2_Click(object sender, EventArgs e)
		{
			bnPicture2.Focus();
		}

		private void picture2_Click(object sender, EventArgs e)
		{
			bnPicture2.Focus();
		}

		private void bnText1_Click(object sender, EventArgs e)
		{
			textBox1.Focus();
		}

		private void labelText1_Click(object sender, EventArgs e)
		{
			textBox1.Focus();
		}

		private void bnText2_Click(object sender, EventArgs e)
		{
			textBox2.Focus();
		}

		private void labelText2_Click(object sender, EventArgs e)
		{
			textBox2.Focus();
		}

		private void bnText3_Click(object sender, EventArgs e)
		{
			textBox3.Focus();
		}

		private void labelText3_Click(object sender, EventArgs e)
		{
			textBox3.Focus();
		}

		/// <summary>
		/// Stores an empty string as DBNull, so cleared text fields save as null rather than "".
		/// </summary>
		private static void FieldChanging(object sender, DataColumnChangeEventArgs e)
		{
			// For example, clearing textBox2 proposes "" for Text2, and the column stores DBNull
			// instead.
			if (e.ProposedValue.GetType() == typeof(string) && e.ProposedValue.ToString() == "")
				e.ProposedValue = DBNull.Value;
		}

		/// <summary>
		/// The context menu items reuse the main Edit menu handlers, which act on ActiveControl.
		/// </summary>
		private void ctxMenuEditCut_Click(object sender, EventArgs e)
		{
			menuEditCut_Click(sender, e);
		}

		private void ctxMenuEditCopy_Click(object sender, EventArgs e)
		{
			menuEditCopy_Click(sender, e);
		}

		private void ctxMenu2EditCopy_Click(object sender, EventArgs e)
		{
			menuEditCopy_Click(sender, e);
		}

		private void ctxMenuEditPaste_Click(object sender, EventArgs e)
		{
			menuEditPaste_Click(sender, e);
		}

		private void ctxMenuEditDelete_Click(object sender, EventArgs e)
		{
			menuEditDelete_Click(sender, e);
		}

		/// <summary>
		/// Any mouse button focuses the control, so a right-click sets ActiveControl before its
		/// context menu acts on it.
		/// </summary>
		private void textBoxAny_MouseDown(object sender, MouseEventArgs e)
		{
			((Control)sender).Focus();
		}

		private void picture1_MouseDown(object sender, MouseEventArgs e)
		{
			// Focus moves to the frame before the context menu opens. Opening the stack folder is
			// allowed only while this stack has images.
			bnPicture1.Focus();
			ctxOpenStack.Enabled = hScrollBar1.Enabled;
		}

		private void picture2_MouseDown(object sender, MouseEventArgs e)
		{
			bnPicture2.Focus();
			ctxOpenStack.Enabled = hScrollBar2.Enabled;
		}

		private void dataGrid_MouseDown(object sender, MouseEventArgs e)
		{
			// A double left click on a row switches to the card. Clicks on headers or empty space
			// give Row -1 and are ignored.
			if (e.Button == MouseButtons.Left && e.Clicks >= 2)
			{
				DataGrid.HitTestInfo hti = dataGrid.HitTest(e.X, e.Y);
				if (hti.Row != -1)
					menuViewCard_Click(null, null);
			}
		}

		private void dataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Arrow keys go through the move handlers, so edits are saved before the row changes.
			if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Down)
				bnMoveNext_Click(null, null);
			else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Up)
				bnMovePrev_Click(null, null);
		}

		private void MainDlg_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so Ctrl with the numeric keypad plus adds a record from any
			// focused control.
			if ((e.Control) && e.KeyCode == Keys.Add)
				bnNewRecord_Click(null, null);
		}

		private void bnGridControl_KeyDown(object sender, KeyEventArgs e)
		{
			// Page keys set CurrentCell directly and move one row fewer than are visible; with 20
			// visible rows, the move is 19.
			if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Down)
				bnMoveNext_Click(null, null);
			else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Up)
				bnMovePrev_Click(null, null);
			else if (e.KeyCode == Keys.PageUp)
				dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber - (dataGrid.VisibleRowCount - 1), dataGrid.CurrentCell.ColumnNumber);
			else if (e.KeyCode == Keys.PageDown)
				dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber + (dataGrid.VisibleRowCount - 1), dataGrid.CurrentCell.ColumnNumber);
			else if (e.KeyCode == Keys.Home)
				bnMoveFirst_Click(null, null);
			else if (e.KeyCode == Keys.End)
				bnMoveLast_Click(null, null);
		}

		private void bnGridControl_EnterLeave(object sender, EventArgs e)
		{
			dataGrid.Invalidate();
		}

		private void bnPicture12_Leave(object sender, EventArgs e)
		{
			((Button)sender).Tag = null;
			RememberFocus(sender);
		}

		/// <summary>
		/// Only whether Tag is non-null matters to bnPicture12_Paint.
		/// </summary>
		private void bnPicture12_Enter(object sender, EventArgs e)
		{
			((Button)sender).Tag = sender;
		}

		/// <summary>
		/// Keeps the ID box right after the caption label, whose width follows the configured
		/// caption text.
		/// </summary>
		private void labelCode_SizeChanged(object sender, EventArgs e)
		{
			ID.Left = labelCode.Left + labelCode.Width;
			// For example, a label at Left 3 with Width 15 puts ID at 18, and a card 478 wide
			// gives ID a width of 456.
			ID.Width = paneCard.Width - ID.Left - 4;
		}

		private void ID_Enter(object sender, EventArgs e)
		{
			// Selects the whole ID, so a copy takes the complete number.
			ID.SelectAll();
		}

		private void ctxOpenStack_Click(object sender, EventArgs e)
		{
			string path = "";
			// The folder is chosen by which picture frame has focus, and the picture MouseDown
			// handlers focus that frame first.
			if (this.bnPicture1.Focused)
			{
				path = options.GetStackDir(((dsTable.ImageBaseRow)dvTable[dataGrid.CurrentRowIndex].Row).ID) + "\\1\\";
			}
			else if (this.bnPicture2.Focused)
			{
				path = options.GetStackDir(((dsTable.ImageBaseRow)dvTable[dataGrid.CurrentRowIndex].Row).ID) + "\\2\\";
			}
			try
			{
				// Starting a folder path opens it in the shell. With neither frame focused the
				// path is empty, and the resulting failure is ignored.
				Process.Start(path);
			}
			catch
			{
			}
			return;
		}

		private void hScrollBar1_ValueChanged(object sender, EventArgs e)
		{
            int id;
            // A non-numeric ID box, as in an empty view, stops the load.
            if (!int.TryParse(ID.Text, out id))
                return;
            string stackImagePath = GetStackImagePath(options.GetStackDir(id), 1, hScrollBar1.Value);
            // If the file is missing, the previous image stays on screen.
            if (File.Exists(stackImagePath))
                picture1.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(stackImagePath)));
		}

        private void hScrollBar2_ValueChanged(object sender, EventArgs e)
        {
            int id;
            if (!int.TryParse(ID.Text, out id))
                return;
            // Mirrors hScrollBar1_ValueChanged, using subfolder 2 and picture2.
            string stackImagePath = GetStackImagePath(options.GetStackDir(id), 2, hScrollBar2.Value);
            if (File.Exists(stackImagePath))
                picture2.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(stackImagePath)));
        }
		#endregion Methods
	}
}
