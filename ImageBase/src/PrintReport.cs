/*
 * Check boxes choose which parts of the owner form's current record to print. The PrintPage
 * handler stacks the parts down the page by passing a running y through PrintPicture and
 * PrintField. Both of these draw through PrintString and return the new y. Print sets DialogResult
 * to OK; Cancel returns Cancel.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ImageBase
{
	/// <summary>
	/// Prints the chosen parts of the owner's current record on one page of the default printer:
	/// the heading, the pictures with their captions and dates, and the texts with their captions.
	/// With checkMText the texts are printed in full, wrapped to the page width; without it each
	/// text is printed in one line, cut off at the right margin.
	/// </summary>
	public class PrintReport : Form
	{
		public CheckBox checkHeadline;
		public TextBox textBox1;
		public CheckBox checkImg1;
		public CheckBox checkImg2;
		public CheckBox checkText1;
		public CheckBox checkText2;
		public CheckBox checkText3;
		public CheckBox checkMText;
		private Button bnPrint;
		private Button bnCancel;
		private PrintDocument printDocument;

		public PrintReport()
		{
			InitializeComponent();
		}

		private void bnPrint_Click(object sender, EventArgs e)
		{
			// StandardPrintController prints with no progress window of its own. Setting
			// DialogResult afterwards closes the form with OK once Print has returned.
			printDocument.PrintController = new StandardPrintController();
			printDocument.Print();
			DialogResult = DialogResult.OK;
		}

		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Captions, dates, pictures and texts are read from the owner's controls at print
			// time, not from data passed to this form.
			MainDlg dlg = Owner as MainDlg;
			Graphics g = e.Graphics;
			// Laid out in points: in the default unit (1/100 inch) Mono's printer graphics draw the
			// text at other places and sizes than the lines and pictures.
			g.PageUnit = GraphicsUnit.Point;
			// MarginBounds is in hundredths of an inch and a point is 1/72 inch, so each value is
			// multiplied by 0.72. A margin of 100 (one inch) becomes 72 points.
			RectangleF area = new RectangleF(e.MarginBounds.X * 0.72F, e.MarginBounds.Y * 0.72F, e.MarginBounds.Width * 0.72F, e.MarginBounds.Height * 0.72F);
			float y = area.Top;
			using (Font fontHead = new Font(FontFamily.GenericSansSerif, 14F, FontStyle.Bold))
			using (Font fontCaption = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Bold))
			using (Font font = new Font(FontFamily.GenericSansSerif, 10F))
			{
				if (checkHeadline.Checked)
					y = PrintString(g, textBox1.Text, fontHead, area, y, true) + 14;
				if (checkImg1.Checked)
					y = PrintPicture(g, dlg.labelPicture1.Text + "  " + dlg.labelDate1.Text, dlg.picture1.Image, fontCaption, area, y);
				if (checkImg2.Checked)
					y = PrintPicture(g, dlg.labelPicture2.Text + "  " + dlg.labelDate2.Text, dlg.picture2.Image, fontCaption, area, y);
				if (checkText1.Checked)
					y = PrintField(g, dlg.labelText1.Text, dlg.textBox1.Text, fontCaption, font, area, y);
				if (checkText2.Checked)
					y = PrintField(g, dlg.labelText2.Text, dlg.textBox2.Text, fontCaption, font, area, y);
				if (checkText3.Checked)
					y = PrintField(g, dlg.labelText3.Text, dlg.textBox3.Text, fontCaption, font, area, y);
			}
		}

		/// <summary>
		/// Draws the caption and below it the picture, fitted into the page width and a third of
		/// its height. Returns the top of the space left below.
		/// </summary>
		private float PrintPicture(Graphics g, string caption, Image image, Font font, RectangleF area, float y)
		{
			y = PrintString(g, caption, font, area, y, true);
			// A missing picture leaves only its caption and the gap below it.
			if (image != null)
			{
				// The smaller ratio wins, so the picture fits both limits without distortion. For
				// example, an 800×600 image in a 468×648 area gives min(0.585, 216/600 = 0.36) =
				// 0.36 and is drawn 288×216.
				float scale = Math.Min(area.Width / image.Width, area.Height / 3 / image.Height);
				g.DrawImage(image, area.Left, y, image.Width * scale, image.Height * scale);
				y += image.Height * scale;
			}
			return y + 14;
		}

		private float PrintField(Graphics g, string caption, string text, Font fontCaption, Font font, RectangleF area, float y)
		{
			y = PrintString(g, caption, fontCaption, area, y, true);
			if (!checkMText.Checked)
				text = text.Replace("\r\n", " ").Replace('\n', ' ');
			return PrintString(g, text, font, area, y, checkMText.Checked) + 14;
		}

		/// <summary>
		/// Draws the text at y across the page width, either wrapped in full or in one line cut
		/// off with an ellipsis. Returns the bottom of the drawn text.
		/// </summary>
		private float PrintString(Graphics g, string text, Font font, RectangleF area, float y, bool wrap)
		{
			using (StringFormat format = new StringFormat(wrap ? 0 : StringFormatFlags.NoWrap))
			{
				float height;
				if (wrap)
				{
					// The height is measured at the area width cut to an int, so the rectangle
					// below is tall enough for every wrapped line.
					height = g.MeasureString(text, font, (int)area.Width, format).Height;
				}
				else
				{
					format.Trimming = StringTrimming.EllipsisCharacter;
					// This is one line's height in the page unit, which is points here. Text
					// beyond the width ends in an ellipsis.
					height = font.GetHeight(g);
				}
				g.DrawString(text, font, Brushes.Black, new RectangleF(area.Left, y, area.Width, height), format);
				return y + height;
			}
		}

		private void InitializeComponent()
		{
			this.checkHeadline = new System.Windows.Forms.CheckBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.checkImg1 = new System.Windows.Forms.CheckBox();
			this.checkImg2 = new System.Windows.Forms.CheckBox();
			this.checkText1 = new System.Windows.Forms.CheckBox();
			this.checkText2 = new System.Windows.Forms.CheckBox();
			this.checkText3 = new System.Windows.Forms.CheckBox();
			this.checkMText = new System.Windows.Forms.CheckBox();
			this.bnPrint = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.SuspendLayout();
			// 
			// checkHeadline
			// 
			this.checkHeadline.Checked = true;
			this.checkHeadline.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkHeadline.Location = new System.Drawing.Point(12, 12);
			this.checkHeadline.Name = "checkHeadline";
			this.checkHeadline.Size = new System.Drawing.Size(96, 20);
			this.checkHeadline.TabIndex = 0;
			this.checkHeadline.Text = "Заголовок";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(112, 12);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(268, 20);
			this.textBox1.TabIndex = 1;
			// 
			// checkImg1
			// 
			this.checkImg1.Checked = true;
			this.checkImg1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkImg1.Location = new System.Drawing.Point(12, 42);
			this.checkImg1.Name = "checkImg1";
			this.checkImg1.Size = new System.Drawing.Size(368, 20);
			this.checkImg1.TabIndex = 2;
			this.checkImg1.Text = "Изображение 1";
			// 
			// checkImg2
			// 
			this.checkImg2.Checked = true;
			this.checkImg2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkImg2.Location = new System.Drawing.Point(12, 66);
			this.checkImg2.Name = "checkImg2";
			this.checkImg2.Size = new System.Drawing.Size(368, 20);
			this.checkImg2.TabIndex = 3;
			this.checkImg2.Text = "Изображение 2";
			// 
			// checkText1
			// 
			this.checkText1.Checked = true;
			this.checkText1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkText1.Location = new System.Drawing.Point(12, 90);
			this.checkText1.Name = "checkText1";
			this.checkText1.Size = new System.Drawing.Size(368, 20);
			this.checkText1.TabIndex = 4;
			this.checkText1.Text = "Текст 1";
			// 
			// checkText2
			// 
			this.checkText2.Checked = true;
			this.checkText2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkText2.Location = new System.Drawing.Point(12, 114);
			this.checkText2.Name = "checkText2";
			this.checkText2.Size = new System.Drawing.Size(368, 20);
			this.checkText2.TabIndex = 5;
			this.checkText2.Text = "Текст 2";
			// 
			// checkText3
			// 
			this.checkText3.Checked = true;
			this.checkText3.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkText3.Location = new System.Drawing.Point(12, 138);
			this.checkText3.Name = "checkText3";
			this.checkText3.Size = new System.Drawing.Size(368, 20);
			this.checkText3.TabIndex = 6;
			this.checkText3.Text = "Текст 3";
			// 
			// checkMText
			// 
			this.checkMText.Checked = true;
			this.checkMText.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkMText.Location = new System.Drawing.Point(12, 168);
			this.checkMText.Name = "checkMText";
			this.checkMText.Size = new System.Drawing.Size(368, 20);
			this.checkMText.TabIndex = 7;
			this.checkMText.Text = "Тексты полностью, с переносом строк";
			// 
			// bnPrint
			// 
			this.bnPrint.Location = new System.Drawing.Point(204, 200);
			this.bnPrint.Name = "bnPrint";
			this.bnPrint.Size = new System.Drawing.Size(84, 26);
			this.bnPrint.TabIndex = 8;
			this.bnPrint.Text = "Печать";
			this.bnPrint.Click += new System.EventHandler(this.bnPrint_Click);
			// 
			// bnCancel
			// 
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Location = new System.Drawing.Point(296, 200);
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.Size = new System.Drawing.Size(84, 26);
			this.bnCancel.TabIndex = 9;
			this.bnCancel.Text = "Отмена";
			// 
			// printDocument
			// 
			this.printDocument.DocumentName = "Отчёт";
			this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
			// 
			// PrintReport
			// 
			this.AcceptButton = this.bnPrint;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(392, 238);
			this.Controls.Add(this.checkHeadline);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.checkImg1);
			this.Controls.Add(this.checkImg2);
			this.Controls.Add(this.checkText1);
			this.Controls.Add(this.checkText2);
			this.Controls.Add(this.checkText3);
			this.Controls.Add(this.checkMText);
			this.Controls.Add(this.bnPrint);
			this.Controls.Add(this.bnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintReport";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Печать записи";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
