/*
 * Lets the user edit six field captions held in an Options object. ShowDialog(Options) copies the
 * current captions into the text boxes and shows the form. Only when it returns OK are the edited
 * texts copied back into that same Options object. Cancel or closing the window leaves the object
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// Edits the captions of the fields; OK writes them back to the options.
	/// </summary>
	public class CaptionsDlg : Form
	{
		private Label labelCode;
		private Label labelPicture1;
		private Label labelPicture2;
		private Label labelText1;
		private Label labelText2;
		private Label labelText3;
		private TextBox textCode;
		private TextBox textPicture1;
		private TextBox textPicture2;
		private TextBox textText1;
		private TextBox textText2;
		private TextBox textText3;
		private Button bnOK;
		private Button bnCancel;

		public CaptionsDlg()
		{
			InitializeComponent();
		}

		public DialogResult ShowDialog(Options options)
		{
			textCode.Text = options.Code;
			textPicture1.Text = options.Picture1;
			textPicture2.Text = options.Picture2;
			textText1.Text = options.Text1;
			textText2.Text = options.Text2;
			textText3.Text = options.Text3;
			DialogResult res = ShowDialog();
			// Cancel and Esc return Cancel, so the six setters run only after OK. Each of those
			// setters is a registry write.
			if (res == DialogResult.OK)
			{
				options.Code = textCode.Text;
				options.Picture1 = textPicture1.Text;
				options.Picture2 = textPicture2.Text;
				options.Text1 = textText1.Text;
				options.Text2 = textText2.Text;
				options.Text3 = textText3.Text;
			}
			return res;
		}

		private void InitializeComponent()
		{
			this.labelCode = new System.Windows.Forms.Label();
			this.labelPicture1 = new System.Windows.Forms.Label();
			this.labelPicture2 = new System.Windows.Forms.Label();
			this.labelText1 = new System.Windows.Forms.Label();
			this.labelText2 = new System.Windows.Forms.Label();
			this.labelText3 = new System.Windows.Forms.Label();
			this.textCode = new System.Windows.Forms.TextBox();
			this.textPicture1 = new System.Windows.Forms.TextBox();
			this.textPicture2 = new System.Windows.Forms.TextBox();
			this.textText1 = new System.Windows.Forms.TextBox();
			this.textText2 = new System.Windows.Forms.TextBox();
			this.textText3 = new System.Windows.Forms.TextBox();
			this.bnOK = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelCode
			// 
			this.labelCode.Location = new System.Drawing.Point(12, 15);
			this.labelCode.Name = "labelCode";
			this.labelCode.Size = new System.Drawing.Size(100, 16);
			this.labelCode.TabIndex = 0;
			this.labelCode.Text = "Код:";
			// 
			// textCode
			// 
			this.textCode.Location = new System.Drawing.Point(116, 12);
			this.textCode.Name = "textCode";
			this.textCode.Size = new System.Drawing.Size(220, 20);
			this.textCode.TabIndex = 1;
			// 
			// labelPicture1
			// 
			this.labelPicture1.Location = new System.Drawing.Point(12, 43);
			this.labelPicture1.Name = "labelPicture1";
			this.labelPicture1.Size = new System.Drawing.Size(100, 16);
			this.labelPicture1.TabIndex = 2;
			this.labelPicture1.Text = "Изображение 1:";
			// 
			// textPicture1
			// 
			this.textPicture1.Location = new System.Drawing.Point(116, 40);
			this.textPicture1.Name = "textPicture1";
			this.textPicture1.Size = new System.Drawing.Size(220, 20);
			this.textPicture1.TabIndex = 3;
			// 
			// labelPicture2
			// 
			this.labelPicture2.Location = new System.Drawing.Point(12, 71);
			this.labelPicture2.Name = "labelPicture2";
			this.labelPicture2.Size = new System.Drawing.Size(100, 16);
			this.labelPicture2.TabIndex = 4;
			this.labelPicture2.Text = "Изображение 2:";
			// 
			// textPicture2
			// 
			this.textPicture2.Location = new System.Drawing.Point(116, 68);
			this.textPicture2.Name = "textPicture2";
			this.textPicture2.Size = new System.Drawing.Size(220, 20);
			this.textPicture2.TabIndex = 5;
			// 
			// labelText1
			// 
			this.labelText1.Location = new System.Drawing.Point(12, 99);
			this.labelText1.Name = "labelText1";
			this.labelText1.Size = new System.Drawing.Size(100, 16);
			this.labelText1.TabIndex = 6;
			this.labelText1.Text = "Текст 1:";
			// 
			// textText1
			// 
			this.textText1.Location = new System.Drawing.Point(116, 96);
			this.textText1.Name = "textText1";
			this.textText1.Size = new System.Drawing.Size(220, 20);
			this.textText1.TabIndex = 7;
			// 
			// labelText2
			// 
			this.labelText2.Location = new System.Drawing.Point(12, 127);
			this.labelText2.Name = "labelText2";
			this.labelText2.Size = new System.Drawing.Size(100, 16);
			this.labelText2.TabIndex = 8;
			this.labelText2.Text = "Текст 2:";
			// 
			// textText2
			// 
			this.textText2.Location = new System.Drawing.Point(116, 124);
			this.textText2.Name = "textText2";
			this.textText2.Size = new System.Drawing.Size(220, 20);
			this.textText2.TabIndex = 9;
			// 
			// labelText3
			// 
			this.labelText3.Location = new System.Drawing.Point(12, 155);
			this.labelText3.Name = "labelText3";
			this.labelText3.Size = new System.Drawing.Size(100, 16);
			this.labelText3.TabIndex = 10;
			this.labelText3.Text = "Текст 3:";
			// 
			// textText3
			// 
			this.textText3.Location = new System.Drawing.Point(116, 152);
			this.textText3.Name = "textText3";
			this.textText3.Size = new System.Drawing.Size(220, 20);
			this.textText3.TabIndex = 11;
			// 
			// bnOK
			// 
			this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOK.Location = new System.Drawing.Point(160, 184);
			this.bnOK.Name = "bnOK";
			this.bnOK.Size = new System.Drawing.Size(84, 26);
			this.bnOK.TabIndex = 12;
			this.bnOK.Text = "OK";
			// 
			// bnCancel
			// 
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Location = new System.Drawing.Point(252, 184);
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.Size = new System.Drawing.Size(84, 26);
			this.bnCancel.TabIndex = 13;
			this.bnCancel.Text = "Отмена";
			// 
			// CaptionsDlg
			// 
			this.AcceptButton = this.bnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(348, 222);
			this.Controls.Add(this.labelCode);
			this.Controls.Add(this.textCode);
			this.Controls.Add(this.labelPicture1);
			this.Controls.Add(this.textPicture1);
			this.Controls.Add(this.labelPicture2);
			this.Controls.Add(this.textPicture2);
			this.Controls.Add(this.labelText1);
			this.Controls.Add(this.textText1);
			this.Controls.Add(this.labelText2);
			this.Controls.Add(this.textText2);
			this.Controls.Add(this.labelText3);
			this.Controls.Add(this.textText3);
			this.Controls.Add(this.bnOK);
			this.Controls.Add(this.bnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CaptionsDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Названия полей";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
