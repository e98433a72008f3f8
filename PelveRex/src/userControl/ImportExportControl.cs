/*
 * Shows contact import or export progress as a count label and a bar sized to the share done.
 * freshOnPanel is the entry point: it writes the label through ThreadChangeCountLabel, which
 * re-invokes itself on the UI thread when called from another thread, then resizes the bar.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl
{
	public class ImportExportControl : UserControl
	{
		/// <summary>
		/// Matches ThreadChangeSize's signature so Invoke can call that method again on the UI
		/// thread.
		/// </summary>
		private delegate void callChangeSize(Control c, Size s, bool b);

		private delegate void callChangeCountLabel1(int type, int havaCount, int totleCount);

		public static int countC;

		private IContainer components = null;

		private Label countLabel;

		private ProgressUnderPanel progressUnderPanel1;

		private ProgressOnPanel progressOnPanel1;

		public ImportExportControl(Size size)
		{
			InitializeComponent();
		}
		public void freshOnPanel(int type, int haveCount, int totleCount)
		{
			// The bar's full width. Integer maths scales it, e.g. 50 of 200 gives 200*50/200 = 50,
			// and a zero total throws DivideByZeroException.
			int num = 200;
			ThreadChangeCountLabel(type, haveCount, totleCount);
			this.progressUnderPanel1.fresh(new Size(num * haveCount / totleCount, 20));
		}
		public void ThreadChangeSize(Control c, Size s, bool b)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new ImportExportControl.callChangeSize(this.ThreadChangeSize), new object[]
				{
					c,
					s,
					b
				});
			}
			else
			{
				c.Size = s;
			}
		}
		public void ThreadChangeCountLabel(int type, int havaCount, int totleCount)
		{
			// Invoke blocks until the re-entered call has run the else branch on the UI thread.
			if (base.InvokeRequired)
			{
				base.Invoke(new ImportExportControl.callChangeCountLabel1(this.ThreadChangeCountLabel), new object[]
				{
					type,
					havaCount,
					totleCount
				});
			}
			else
			{
				string text = "";
				// Any type other than 1 or 2 leaves the text empty, so the label shows only the
				// counts.
				if (type == 1)
				{
					text = "导入联系人";
				}
				if (type == 2)
				{
					text = "导出联系人";
				}
				this.countLabel.Text = string.Concat(new object[]
				{
					"正在",
					text,
					"：",
					havaCount,
					"/",
					totleCount
				});
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            this.countLabel = new System.Windows.Forms.Label();
            this.progressUnderPanel1 = new PelveRex.userControl.ProgressUnderPanel();
            this.progressOnPanel1 = new PelveRex.userControl.ProgressOnPanel();
            this.progressUnderPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // countLabel
            // 
            this.countLabel.AutoSize = true;
            this.countLabel.BackColor = System.Drawing.Color.White;
            this.countLabel.Location = new System.Drawing.Point(26, 49);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(0, 12);
            this.countLabel.TabIndex = 4;
            // 
            // progressUnderPanel1
            // 
            this.progressUnderPanel1.Controls.Add(this.progressOnPanel1);
            this.progressUnderPanel1.Location = new System.Drawing.Point(-13, 3);
            this.progressUnderPanel1.Name = "progressUnderPanel1";
            this.progressUnderPanel1.Size = new System.Drawing.Size(253, 40);
            this.progressUnderPanel1.TabIndex = 5;
            // 
            // progressOnPanel1
            // 
            this.progressOnPanel1.BackColor = System.Drawing.Color.Transparent;
            this.progressOnPanel1.Location = new System.Drawing.Point(10, 0);
            this.progressOnPanel1.MyBackColor = System.Drawing.Color.White;
            this.progressOnPanel1.Name = "progressOnPanel1";
            this.progressOnPanel1.Size = new System.Drawing.Size(228, 36);
            this.progressOnPanel1.TabIndex = 0;
            // 
            // ImportExportControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.progressUnderPanel1);
            this.Controls.Add(this.countLabel);
            this.Name = "ImportExportControl";
            this.Size = new System.Drawing.Size(248, 48);
            this.progressUnderPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
