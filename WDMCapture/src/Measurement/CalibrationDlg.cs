/*
 * Shows a modal dialog that names a lens and the length of its division, and lets the user choose
 * from 1 to 10000 divisions across the frame width. The field is prefilled from the lens scale
 * when it is calibrated. After OK, the caller reads the choice from Calibration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WDMCapture.Measurement {

	/// <summary>
	/// Calibration of a lens: how many of its scale divisions span the frame width.
	/// </summary>
	public class CalibrationDlg : Form {
		private Label lblLens;
		private Label lblDivisions;
		private NumericUpDown valueDivisions;
		private Button btnOK;
		private Button btnCancel;

		public CalibrationDlg(LensItem lens) {
			InitializeComponent();

			lblLens.Text = "Объектив " + lens + ", " + lens.DivisionDescription;
			// An uncalibrated lens (0) starts from the minimum.
			if(lens.Scale.DivisionsCount > 0)
				valueDivisions.Value = lens.Scale.DivisionsCount;
		}

		/// <summary>
		/// Divisions across the frame width, as set by the user.
		/// </summary>
		public int Calibration {
			get { return (int)valueDivisions.Value; }
		}

		private void InitializeComponent() {
			lblLens = new Label();
			lblDivisions = new Label();
			valueDivisions = new NumericUpDown();
			btnOK = new Button();
			btnCancel = new Button();
			((ISupportInitialize)valueDivisions).BeginInit();
			SuspendLayout();
			// lblLens
			lblLens.AutoSize = true;
			lblLens.Location = new Point(12, 12);
			lblLens.Name = "lblLens";
			lblLens.Size = new Size(60, 13);
			lblLens.TabIndex = 0;
			lblLens.Text = "Объектив";
			// lblDivisions
			lblDivisions.AutoSize = true;
			lblDivisions.Location = new Point(12, 40);
			lblDivisions.Name = "lblDivisions";
			lblDivisions.Size = new Size(160, 13);
			lblDivisions.TabIndex = 1;
			lblDivisions.Text = "Делений на ширину кадра:";
			// valueDivisions
			valueDivisions.Location = new Point(180, 36);
			valueDivisions.Maximum = new decimal(10000);
			valueDivisions.Minimum = new decimal(1);
			valueDivisions.Name = "valueDivisions";
			valueDivisions.Size = new Size(80, 20);
			valueDivisions.TabIndex = 2;
			valueDivisions.Value = new decimal(1);
			// btnOK
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(104, 72);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 3;
			btnOK.Text = "ОК";
			btnOK.UseVisualStyleBackColor = true;
			// btnCancel
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(185, 72);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 4;
			btnCancel.Text = "Отмена";
			btnCancel.UseVisualStyleBackColor = true;
			// CalibrationDlg
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(272, 107);
			Controls.Add(lblLens);
			Controls.Add(lblDivisions);
			Controls.Add(valueDivisions);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CalibrationDlg";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Калибровка";
			((ISupportInitialize)valueDivisions).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}

}
