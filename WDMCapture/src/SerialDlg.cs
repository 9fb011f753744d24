/*
 * Asks for a frame series through two public NumericUpDown fields that the caller reads after OK:
 * a frame count from 1 to 10000 and a rate from 1 to 3600 frames per hour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WDMCapture {

	/// <summary>
	/// Parameters of a frame series: how many frames and how many per hour.
	/// </summary>
	public class SerialDlg : Form {
		private Label lblFrames;
		private Label lblFreq;
		public NumericUpDown valueFrames;
		// Frames per hour; the capture interval is 3600000 ms divided by it, so it is never 0.
		public NumericUpDown valueFreq;
		private Button btnOK;
		private Button btnCancel;

		public SerialDlg() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			lblFrames = new Label();
			lblFreq = new Label();
			valueFrames = new NumericUpDown();
			valueFreq = new NumericUpDown();
			btnOK = new Button();
			btnCancel = new Button();
			((ISupportInitialize)valueFrames).BeginInit();
			((ISupportInitialize)valueFreq).BeginInit();
			SuspendLayout();
			// lblFrames
			lblFrames.AutoSize = true;
			lblFrames.Location = new Point(12, 16);
			lblFrames.Name = "lblFrames";
			lblFrames.Size = new Size(105, 13);
			lblFrames.TabIndex = 0;
			lblFrames.Text = "Количество кадров:";
			// valueFrames
			valueFrames.Location = new Point(140, 12);
			valueFrames.Maximum = new decimal(10000);
			valueFrames.Minimum = new decimal(1);
			valueFrames.Name = "valueFrames";
			valueFrames.Size = new Size(80, 20);
			valueFrames.TabIndex = 1;
			valueFrames.Value = new decimal(1);
			// lblFreq
			lblFreq.AutoSize = true;
			lblFreq.Location = new Point(12, 44);
			lblFreq.Name = "lblFreq";
			lblFreq.Size = new Size(80, 13);
			lblFreq.TabIndex = 2;
			lblFreq.Text = "Кадров в час:";
			// valueFreq
			valueFreq.Location = new Point(140, 40);
			valueFreq.Maximum = new decimal(3600);
			valueFreq.Minimum = new decimal(1);
			valueFreq.Name = "valueFreq";
			valueFreq.Size = new Size(80, 20);
			valueFreq.TabIndex = 3;
			valueFreq.Value = new decimal(1);
			// btnOK
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(64, 76);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 4;
			btnOK.Text = "ОК";
			btnOK.UseVisualStyleBackColor = true;
			// btnCancel
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(145, 76);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 5;
			btnCancel.Text = "Отмена";
			btnCancel.UseVisualStyleBackColor = true;
			// SerialDlg
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(232, 111);
			Controls.Add(lblFrames);
			Controls.Add(valueFrames);
			Controls.Add(lblFreq);
			Controls.Add(valueFreq);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SerialDlg";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Серия кадров";
			((ISupportInitialize)valueFrames).EndInit();
			((ISupportInitialize)valueFreq).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}

}
