/*
 * Shows a message with three choices, each returned as a DialogResult: Yes for a new database, No
 * for another file, Cancel to exit. Enter picks No.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// Shown when the database can't be opened: Yes creates a new database, No opens another
	/// file, Cancel exits.
	/// </summary>
	public class NoDbDlg : Form
	{
		private Label labelMessage;
		private Button bnNew;
		private Button bnOpen;
		private Button bnExit;

		public NoDbDlg()
		{
			InitializeComponent();
		}

		public DialogResult ShowDialog(string message)
		{
			// Set before showing. The label has UseMnemonic off, so an '&' in the text prints as
			// itself.
			labelMessage.Text = message;
			return ShowDialog();
		}

		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.bnNew = new System.Windows.Forms.Button();
			this.bnOpen = new System.Windows.Forms.Button();
			this.bnExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(396, 80);
			this.labelMessage.TabIndex = 0;
			this.labelMessage.UseMnemonic = false;
			// 
			// bnNew
			// 
			this.bnNew.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.bnNew.Location = new System.Drawing.Point(12, 104);
			this.bnNew.Name = "bnNew";
			this.bnNew.Size = new System.Drawing.Size(140, 26);
			this.bnNew.TabIndex = 1;
			this.bnNew.Text = "Создать новую базу";
			// 
			// bnOpen
			// 
			this.bnOpen.DialogResult = System.Windows.Forms.DialogResult.No;
			this.bnOpen.Location = new System.Drawing.Point(160, 104);
			this.bnOpen.Name = "bnOpen";
			this.bnOpen.Size = new System.Drawing.Size(140, 26);
			this.bnOpen.TabIndex = 2;
			this.bnOpen.Text = "Открыть другую";
			// 
			// bnExit
			// 
			this.bnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnExit.Location = new System.Drawing.Point(308, 104);
			this.bnExit.Name = "bnExit";
			this.bnExit.Size = new System.Drawing.Size(100, 26);
			this.bnExit.TabIndex = 3;
			this.bnExit.Text = "Выход";
			// 
			// NoDbDlg
			// 
			this.AcceptButton = this.bnOpen;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnExit;
			this.ClientSize = new System.Drawing.Size(420, 142);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.bnNew);
			this.Controls.Add(this.bnOpen);
			this.Controls.Add(this.bnExit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoDbDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "База данных не открыта";
			this.ResumeLayout(false);
		}
	}
}
