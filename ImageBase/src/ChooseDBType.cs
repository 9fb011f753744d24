/*
 * Asks whether a new database holds image stacks. ShowDialog(bool) presets the public chkStack
 * before showing the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// Asks for the type of a new database: a plain one or a stack one (chkStack checked).
	/// </summary>
	public class ChooseDBType : Form
	{
		private Label labelType;
		public CheckBox chkStack;
		private Button bnOK;
		private Button bnCancel;

		public ChooseDBType()
		{
			InitializeComponent();
		}

		public DialogResult ShowDialog(bool isStack)
		{
			// The box opens with the value passed in and, after OK or Cancel, holds whatever the
			// user left in it.
			chkStack.Checked = isStack;
			return ShowDialog();
		}

		private void InitializeComponent()
		{
			this.labelType = new System.Windows.Forms.Label();
			this.chkStack = new System.Windows.Forms.CheckBox();
			this.bnOK = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelType
			// 
			this.labelType.Location = new System.Drawing.Point(12, 12);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(276, 16);
			this.labelType.TabIndex = 0;
			this.labelType.Text = "Тип новой базы данных:";
			// 
			// chkStack
			// 
			this.chkStack.Location = new System.Drawing.Point(12, 36);
			this.chkStack.Name = "chkStack";
			this.chkStack.Size = new System.Drawing.Size(276, 20);
			this.chkStack.TabIndex = 1;
			this.chkStack.Text = "База со стеками изображений";
			// 
			// bnOK
			// 
			this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOK.Location = new System.Drawing.Point(112, 70);
			this.bnOK.Name = "bnOK";
			this.bnOK.Size = new System.Drawing.Size(84, 26);
			this.bnOK.TabIndex = 2;
			this.bnOK.Text = "OK";
			// 
			// bnCancel
			// 
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Location = new System.Drawing.Point(204, 70);
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.Size = new System.Drawing.Size(84, 26);
			this.bnCancel.TabIndex = 3;
			this.bnCancel.Text = "Отмена";
			// 
			// ChooseDBType
			// 
			this.AcceptButton = this.bnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(300, 108);
			this.Controls.Add(this.labelType);
			this.Controls.Add(this.chkStack);
			this.Controls.Add(this.bnOK);
			this.Controls.Add(this.bnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChooseDBType";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Новая база данных";
			this.ResumeLayout(false);
		}
	}
}
