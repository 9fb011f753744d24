/*
 * Offers a choice between a WDM video device from the list and TWAIN, with TWAIN checked at start.
 * rbWDM and listBox are public; the other controls are private.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// Chooses the image source: a WDM video device from the list (rbWDM checked) or TWAIN.
	/// </summary>
	public class CaptureDeviceDlg : Form
	{
		public RadioButton rbWDM;
		private RadioButton rbTWAIN;
		private Label labelDevices;
		public ListBox listBox;
		private Button bnOK;
		private Button bnCancel;

		public CaptureDeviceDlg()
		{
			InitializeComponent();
		}

		private void rbWDM_CheckedChanged(object sender, EventArgs e)
		{
			// Keeps rbTWAIN the opposite of rbWDM, so exactly one of the two is checked after each
			// change.
			rbTWAIN.Checked = !rbWDM.Checked;
		}

		private void InitializeComponent()
		{
			this.rbWDM = new System.Windows.Forms.RadioButton();
			this.rbTWAIN = new System.Windows.Forms.RadioButton();
			this.labelDevices = new System.Windows.Forms.Label();
			this.listBox = new System.Windows.Forms.ListBox();
			this.bnOK = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rbWDM
			// 
			this.rbWDM.Location = new System.Drawing.Point(12, 12);
			this.rbWDM.Name = "rbWDM";
			this.rbWDM.Size = new System.Drawing.Size(180, 20);
			this.rbWDM.TabIndex = 0;
			this.rbWDM.Text = "Видеоустройство (WDM)";
			this.rbWDM.CheckedChanged += new System.EventHandler(this.rbWDM_CheckedChanged);
			// 
			// rbTWAIN
			// 
			this.rbTWAIN.Checked = true;
			this.rbTWAIN.Location = new System.Drawing.Point(200, 12);
			this.rbTWAIN.Name = "rbTWAIN";
			this.rbTWAIN.Size = new System.Drawing.Size(180, 20);
			this.rbTWAIN.TabIndex = 1;
			this.rbTWAIN.TabStop = true;
			this.rbTWAIN.Text = "Сканер/камера (TWAIN)";
			// 
			// labelDevices
			// 
			this.labelDevices.Location = new System.Drawing.Point(12, 42);
			this.labelDevices.Name = "labelDevices";
			this.labelDevices.Size = new System.Drawing.Size(368, 16);
			this.labelDevices.TabIndex = 2;
			this.labelDevices.Text = "Видеоустройства:";
			// 
			// listBox
			// 
			this.listBox.IntegralHeight = false;
			this.listBox.Location = new System.Drawing.Point(12, 60);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(368, 110);
			this.listBox.TabIndex = 3;
			// 
			// bnOK
			// 
			this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOK.Location = new System.Drawing.Point(204, 182);
			this.bnOK.Name = "bnOK";
			this.bnOK.Size = new System.Drawing.Size(84, 26);
			this.bnOK.TabIndex = 4;
			this.bnOK.Text = "OK";
			// 
			// bnCancel
			// 
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Location = new System.Drawing.Point(296, 182);
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.Size = new System.Drawing.Size(84, 26);
			this.bnCancel.TabIndex = 5;
			this.bnCancel.Text = "Отмена";
			// 
			// CaptureDeviceDlg
			// 
			this.AcceptButton = this.bnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(392, 220);
			this.Controls.Add(this.rbWDM);
			this.Controls.Add(this.rbTWAIN);
			this.Controls.Add(this.labelDevices);
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.bnOK);
			this.Controls.Add(this.bnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CaptureDeviceDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Источник изображения";
			this.ResumeLayout(false);
		}
	}
}
