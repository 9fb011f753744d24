/*
 * Shows the application's product name and version in an about box that one OK button closes, from
 * either Enter or Esc.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// About box: the product name and version.
	/// </summary>
	public class AboutDlg : Form
	{
		private Label labelProduct;
		private Label labelVersion;
		private Button bnOK;

		public AboutDlg()
		{
			InitializeComponent();
			// Set after InitializeComponent, because the labels are created there and are null
			// before it runs.
			labelProduct.Text = Application.ProductName;
			labelVersion.Text = "Версия " + Application.ProductVersion;
		}

		private void InitializeComponent()
		{
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.bnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProduct
			// 
			this.labelProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
			this.labelProduct.Location = new System.Drawing.Point(12, 16);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(256, 20);
			this.labelProduct.TabIndex = 0;
			this.labelProduct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(12, 44);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(256, 16);
			this.labelVersion.TabIndex = 1;
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// bnOK
			// 
			this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOK.Location = new System.Drawing.Point(98, 74);
			this.bnOK.Name = "bnOK";
			this.bnOK.Size = new System.Drawing.Size(84, 26);
			this.bnOK.TabIndex = 2;
			this.bnOK.Text = "OK";
			// 
			// AboutDlg
			// 
			this.AcceptButton = this.bnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnOK;
			this.ClientSize = new System.Drawing.Size(280, 112);
			this.Controls.Add(this.labelProduct);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.bnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "О программе";
			this.ResumeLayout(false);
		}
	}
}
