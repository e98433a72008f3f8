/*
 * Collects APK file paths the user picks and shows one ApkInstallControl row per new path in the
 * scrolling panel. A worker thread builds each row, and setUI moves each row onto the UI thread to
 * add it. _htApkFilePath keeps the same path from being added twice. _apkList keeps the rows in
 * the order they were added and feeds the total count, the selected count, select-all and the
 * install button. Install passes the ApkInfo of each ticked row to an ApkInstallingForm and closes
 * this dialog.
 */
namespace PelveRex
{
	using PelveRex.userControl;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	public class ApkInstallForm : MelsaRia.RealComForm.RealComBaseForm
	{
		private MelsaRia.RealComControl.RealComCheckBox.RealComCheckBox cbSelectAll;
		private CloudRealPanel panel1;
		private Label label1;
		private Label label2;
		private Label label3;
		private MelsaRia.RealComControl.RealComButton.RealComButton btnCancel;
		private MelsaRia.RealComControl.RealComButton.RealComButton btnOk;
		private PictureBox pictureBox1;
		private Label lbSelectedNumTitle;
		private Label lbSumTitle;
		private CloudRealPanel plApks;
		private Label lbSelectedNum;
		private Label label4;
		private Label lbSum;
		private Label label6;
		private PictureBox btnAddApk;
		public Form1 _mainForm;
		/// <summary>
		/// Stays null until the first successful file pick, which is why the select-all and install
		/// handlers check it for null before use.
		/// </summary>
		public ArrayList _apkList;
		private IContainer components = null;
		private int _startY = 1;
		private int _scrollHeight = 0;
		/// <summary>
		/// Set on the first MouseMove and cleared on MouseLeave, so the hover image is assigned
		/// once per entry instead of on every move event.
		/// </summary>
		private bool _isMouseMoveAddFileBtn = false;
		private Image _imgAddFileBtnMove = null;
		private Image _imgAddFileBtnClk = null;
		private Image _imgAddFileBtnNormal = null;
		/// <summary>
		/// Maps each added file path to its row; created together with _apkList on the first pick.
		/// </summary>
		private Hashtable _htApkFilePath = null;

		/// <summary>
		/// form1 may be null; the add-file click then resets the button image and stops, so no
		/// files can be added.
		/// </summary>
		public ApkInstallForm(Form1 form1 = null)
		{
			this.InitializeComponent();
			this._mainForm = form1;
			base.SetCenterScreen();
			base.SetUnableMaxForm();
			base.IsResize = false;
			base.FormSystemBtnSet = MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.最小化按钮 | MelsaRia.RealComForm.RealComBaseForm.FormSystemBtn.关闭按钮;
			this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
			base.FormTitleForeClr = Common_s.FormTitleForeColor;
			this.plApks.HorizontalScroll.Visible = false;
			this.plApks.Scroll += new ScrollEventHandler(this.plApks_Scroll);
			this._imgAddFileBtnClk = CloudRealImage.getImage("\\image\\installApk\\btn_addFile_click.png");
			this._imgAddFileBtnMove = CloudRealImage.getImage("\\image\\installApk\\btn_addFile_move.png");
			this._imgAddFileBtnNormal = CloudRealImage.getImage("\\image\\installApk\\btn_addFile_normal.png");
			this.HandleDestroyed += new EventHandler(this.ApkInstallForm_HandleDestroyed);
		}

		private void plApks_Scroll(object sender, ScrollEventArgs e)
		{
			// Stores the panel's new vertical offset from the scroll event.
			this._scrollHeight = e.NewValue;
			Console.WriteLine("scroll.value = " + e.NewValue.ToString());
		}

		/// <summary>
		/// Releases the three add-file button images; each field is nulled so a later pass skips
		/// Dispose on it.
		/// </summary>
		private void ApkInstallForm_HandleDestroyed(object sender, EventArgs e)
		{
			if (this._imgAddFileBtnMove != null)
			{
				this._imgAddFileBtnMove.Dispose();
				this._imgAddFileBtnMove = null;
			}
			if (this._imgAddFileBtnClk != null)
			{
				this._imgAddFileBtnClk.Dispose();
				this._imgAddFileBtnClk = null;
			}
			if (this._imgAddFileBtnNormal != null)
			{
				this._imgAddFileBtnNormal.Dispose();
				this._imgAddFileBtnNormal = null;
			}
		}

		/// <summary>
		/// Unticking any row clears select-all. The selected count is rebuilt by scanning every
		/// row's ApkInfo.isChecked rather than adjusted by one; with three rows and two ticked, the
		/// label shows 2.
		/// </summary>
		private void ctrl_CheckedChangedEvent(object sender, bool isChecked)
		{
			ApkInstallControl control = sender as ApkInstallControl;
			if (control != null)
			{
				if (!isChecked && this.cbSelectAll.Checked)
				{
					this.cbSelectAll.Checked = false;
				}
				int num = 0;
				for (int i = 0; i < this._apkList.Count; i++)
				{
					ApkInstallControl control2 = this._apkList[i] as ApkInstallControl;
					if ((control2 != null) && control2.ApkInfo.isChecked)
					{
						num++;
					}
				}
				this.lbSelectedNum.Text = num.ToString();
			}
		}

		/// <summary>
		/// Runs on the worker thread. Blank paths and paths already in _htApkFilePath are skipped.
		/// Index Length-1 passes true to setUI, and a closing call with no row passes true again;
		/// with three files the calls are false, false, true, then true.
		/// </summary>
		private void InitApkInfoControl(string[] fileNames)
		{
			if (fileNames.Length != 0)
			{
				for (int i = 0; i < fileNames.Length; i++)
				{
					lock (this._htApkFilePath)
					{
						if (!string.IsNullOrWhiteSpace(fileNames[i]) && !this._htApkFilePath.ContainsKey(fileNames[i]))
						{
							ApkInstallControl ctrl = new ApkInstallControl(fileNames[i]);
							// The row is 20 pixels narrower than the panel; docking to the top then
							// stacks the rows.
							ctrl.Size = new Size(this.plApks.Width - 20, ctrl.Height);
							ctrl.Dock = DockStyle.Top;
							ctrl.CheckedChangedEvent += new ApkInstallControl.CheckedChangedDelegate(this.ctrl_CheckedChangedEvent);
							// The path is recorded before the row reaches the UI, so a repeat of the
							// path later in the same batch is skipped.
							this._htApkFilePath.Add(fileNames[i], ctrl);
							if (i < (fileNames.Length - 1))
							{
								this.setUI(ctrl, false);
							}
							else
							{
								this.setUI(ctrl, true);
							}
						}
					}
				}
				this.setUI(null, true);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager manager = new ComponentResourceManager(typeof(ApkInstallForm));
			this.btnCancel = new MelsaRia.RealComControl.RealComButton.RealComButton();
			this.btnOk = new MelsaRia.RealComControl.RealComButton.RealComButton();
			this.pictureBox1 = new PictureBox();
			this.lbSelectedNumTitle = new Label();
			this.lbSumTitle = new Label();
			this.lbSelectedNum = new Label();
			this.label4 = new Label();
			this.lbSum = new Label();
			this.label6 = new Label();
			this.btnAddApk = new PictureBox();
			this.plApks = new CloudRealPanel();
			this.panel1 = new CloudRealPanel();
			this.label3 = new Label();
			this.label2 = new Label();
			this.label1 = new Label();
			this.cbSelectAll = new MelsaRia.RealComControl.RealComCheckBox.RealComCheckBox();
			((ISupportInitialize) this.pictureBox1).BeginInit();
			((ISupportInitialize) this.btnAddApk).BeginInit();
			this.panel1.SuspendLayout();
			base.SuspendLayout();
			this.btnCancel.BackColor = Color.Transparent;
			this.btnCancel.BackImg = (Bitmap) manager.GetObject("btnCancel.BackImg");
			this.btnCancel.BacklightLTRB = new Rectangle(0, 0, 0, 0);
			this.btnCancel.ForeColor = SystemColors.ControlText;
			this.btnCancel.Location = new Point(0x1bb, 0x18f);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(0x4b, 0x17);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.MouseClick += new MouseEventHandler(this.btnCancel_MouseClick);
			this.btnOk.BackColor = Color.Transparent;
			this.btnOk.BackImg = (Bitmap) manager.GetObject("btnOk.BackImg");
			this.btnOk.BacklightLTRB = new Rectangle(0, 0, 0, 0);
			this.btnOk.Enabled = false;
			this.btnOk.ForeColor = SystemColors.ControlText;
			this.btnOk.Location = new Point(0x15b, 0x18f);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(0x4b, 0x17);
			this.btnOk.TabIndex = 9;
			this.btnOk.Text = "安装";
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.MouseClick += new MouseEventHandler(this.btnOk_MouseClick);
			this.pictureBox1.BackColor = Color.Transparent;
			this.pictureBox1.Image = (Image) manager.GetObject("pictureBox1.Image");
			this.pictureBox1.Location = new Point(12, 0x181);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(0x205, 1);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 10;
			this.pictureBox1.TabStop = false;
			this.lbSelectedNumTitle.AutoSize = true;
			this.lbSelectedNumTitle.BackColor = Color.Transparent;
			this.lbSelectedNumTitle.Location = new Point(0x16, 0x16f);
			this.lbSelectedNumTitle.Name = "lbSelectedNumTitle";
			this.lbSelectedNumTitle.Size = new Size(0x1d, 12);
			this.lbSelectedNumTitle.TabIndex = 11;
			this.lbSelectedNumTitle.Text = "已选";
			this.lbSumTitle.AutoSize = true;
			this.lbSumTitle.BackColor = Color.Transparent;
			this.lbSumTitle.Location = new Point(0x5b, 0x16f);
			this.lbSumTitle.Name = "lbSumTitle";
			this.lbSumTitle.Size = new Size(0x11, 12);
			this.lbSumTitle.TabIndex = 12;
			this.lbSumTitle.Text = "共";
			this.lbSelectedNum.AutoSize = true;
			this.lbSelectedNum.BackColor = Color.Transparent;
			this.lbSelectedNum.ForeColor = Color.FromArgb(0, 0x81, 190);
			this.lbSelectedNum.Location = new Point(50, 0x16f);
			this.lbSelectedNum.Name = "lbSelectedNum";
			this.lbSelectedNum.Size = new Size(11, 12);
			this.lbSelectedNum.TabIndex = 14;
			this.lbSelectedNum.Text = "0";
			this.lbSelectedNum.TextAlign = ContentAlignment.MiddleCenter;
			this.label4.AutoSize = true;
			this.label4.BackColor = Color.Transparent;
			this.label4.Location = new Point(70, 0x16f);
			this.label4.Name = "label4";
			this.label4.Size = new Size(0x17, 12);
			this.label4.TabIndex = 15;
			this.label4.Text = "个,";
			this.lbSum.AutoSize = true;
			this.lbSum.BackColor = Color.Transparent;
			this.lbSum.ForeColor = Color.FromArgb(0, 0x81, 190);
			this.lbSum.Location = new Point(0x6d, 0x16f);
			this.lbSum.Name = "lbSum";
			this.lbSum.Size = new Size(11, 12);
			this.lbSum.TabIndex = 0x10;
			this.lbSum.Text = "0";
			this.lbSum.TextAlign = ContentAlignment.MiddleCenter;
			this.label6.AutoSize = true;
			this.label6.BackColor = Color.Transparent;
			this.label6.Location = new Point(130, 0x16f);
			this.label6.Name = "label6";
			this.label6.Size = new Size(0x11, 12);
			this.label6.TabIndex = 0x10;
			this.label6.Text = "个";
			this.btnAddApk.BackColor = Color.Transparent;
			this.btnAddApk.Cursor = Cursors.Hand;
			this.btnAddApk.Image = (Image) manager.GetObject("btnAddApk.Image");
			this.btnAddApk.Location = new Point(0x15, 0x2b);
			this.btnAddApk.Name = "btnAddApk";
			this.btnAddApk.Size = new Size(0x54, 0x18);
			this.btnAddApk.TabIndex = 0x11;
			this.btnAddApk.TabStop = false;
			this.btnAddApk.MouseClick += new MouseEventHandler(this.btnAddApk_MouseClick);
			this.btnAddApk.MouseDown += new MouseEventHandler(this.btnAddApk_MouseDown);
			this.btnAddApk.MouseMove += new MouseEventHandler(this.btnAddApk_MouseMove);
			this.btnAddApk.MouseLeave += new EventHandler(this.btnAddApk_MouseLeave);
			this.plApks.AutoScroll = true;
			this.plApks.BackColor = Color.Transparent;
			this.plApks.Location = new Point(2, 0x67);
			this.plApks.Name = "plApks";
			this.plApks.Size = new Size(0x219, 0xfe);
			this.plApks.TabIndex = 13;
			this.panel1.BackColor = Color.Transparent;
			this.panel1.BackgroundImage = (Image) manager.GetObject("panel1.BackgroundImage");
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.cbSelectAll);
			this.panel1.Location = new Point(1, 0x49);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(0x21a, 30);
			this.panel1.TabIndex = 7;
			this.label3.AutoSize = true;
			this.label3.Location = new Point(0x1d5, 10);
			this.label3.Name = "label3";
			this.label3.Size = new Size(0x1d, 12);
			this.label3.TabIndex = 9;
			this.label3.Text = "大小";
			this.label2.AutoSize = true;
			this.label2.Location = new Point(0x17d, 11);
			this.label2.Name = "label2";
			this.label2.Size = new Size(0x1d, 12);
			this.label2.TabIndex = 8;
			this.label2.Text = "版本";
			this.label1.AutoSize = true;
			this.label1.Location = new Point(42, 10);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0x35, 12);
			this.label1.TabIndex = 7;
			this.label1.Text = "应用名称";
			this.cbSelectAll.BackColor = Color.Transparent;
			this.cbSelectAll.Checked = false;
			this.cbSelectAll.CheckState = MelsaRia.RealComControl.RealComCheckBox.RealComCheckBox.CheckStates.UnChecked;
			this.cbSelectAll.Enabled_ = false;
			this.cbSelectAll.IsEllipsisCharacter = false;
			this.cbSelectAll.Location = new Point(20, 8);
			this.cbSelectAll.MinimumSize = new Size(15, 15);
			this.cbSelectAll.Name = "cbSelectAll";
			this.cbSelectAll.Size = new Size(15, 15);
			this.cbSelectAll.TabIndex = 6;
			this.cbSelectAll.Texts = "";
			this.cbSelectAll.MouseClick += new MouseEventHandler(this.cbSelectAll_MouseClick);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(0x21d, 0x1b2);
			base.Controls.Add(this.btnAddApk);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.lbSum);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.lbSelectedNum);
			base.Controls.Add(this.plApks);
			base.Controls.Add(this.lbSumTitle);
			base.Controls.Add(this.lbSelectedNumTitle);
			base.Controls.Add(this.pictureBox1);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.panel1);
			base.Icon = (Icon) manager.GetObject("$this.Icon");
			base.Location = new Point(0, 0);
			base.Name = "ApkInstallForm";
			base.ShowICON = true;
			base.ShowText = true;
			this.Text = "安装应用";
			base.Controls.SetChildIndex(this.panel1, 0);
			base.Controls.SetChildIndex(this.btnCancel, 0);
			base.Controls.SetChildIndex(this.btnOk, 0);
			base.Controls.SetChildIndex(this.pictureBox1, 0);
			base.Controls.SetChildIndex(this.lbSelectedNumTitle, 0);
			base.Controls.SetChildIndex(this.lbSumTitle, 0);
			base.Controls.SetChildIndex(this.plApks, 0);
			base.Controls.SetChildIndex(this.lbSelectedNum, 0);
			base.Controls.SetChildIndex(this.label4, 0);
			base.Controls.SetChildIndex(this.lbSum, 0);
			base.Controls.SetChildIndex(this.label6, 0);
			base.Controls.SetChildIndex(this.btnAddApk, 0);
			((ISupportInitialize) this.pictureBox1).EndInit();
			((ISupportInitialize) this.btnAddApk).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void cbSelectAll_MouseClick(object sender, MouseEventArgs e)
		{
			// Copies the select-all box's current Checked value onto every row.
			if ((this._apkList != null) && (this._apkList.Count > 0))
			{
				for (int i = 0; i < this._apkList.Count; i++)
				{
					ApkInstallControl control = this._apkList[i] as ApkInstallControl;
					if (control != null)
					{
						control.setChecked(this.cbSelectAll.Checked);
					}
				}
			}
		}

		private void btnAddApk_MouseMove(object sender, MouseEventArgs e)
		{
			if (!this._isMouseMoveAddFileBtn)
			{
				this.btnAddApk.Image = this._imgAddFileBtnMove;
				this._isMouseMoveAddFileBtn = true;
			}
		}

		private void btnAddApk_MouseLeave(object sender, EventArgs e)
		{
			if (this._isMouseMoveAddFileBtn)
			{
				this.btnAddApk.Image = this._imgAddFileBtnNormal;
				this._isMouseMoveAddFileBtn = false;
			}
		}

		/// <summary>
		/// Only a left click acts. The phone must be connected through _mainForm.IsLocalConnect_,
		/// otherwise a tip dialog is shown. Several .apk files can be picked at once.
		/// </summary>
		private void btnAddApk_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			this.btnAddApk.Image = this._imgAddFileBtnNormal;
			if (this._mainForm == null)
			{
				return;
			}
			if (!this._mainForm.IsLocalConnect_)
			{
				new RealComExceptionTipForm("手机未连接，无法安装应用。请连接手机。").ShowDialog();
				return;
			}
			string startupPath = Application.StartupPath;
			OpenFileDialog dialog = new OpenFileDialog {
				Multiselect = true,
				Filter = "Android设备应用程序(*.apk)|*.apk"
			};
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				string[] fileNames = dialog.FileNames;
				if (fileNames.Length <= 0)
				{
					return;
				}
				if (this._apkList == null)
				{
					this._apkList = new ArrayList();
				}
				if (this._htApkFilePath == null)
				{
					this._htApkFilePath = new Hashtable();
				}
				this.cbSelectAll.Enabled_ = true;
				this.btnOk.Enabled = true;
				// Rows are built off the UI thread; IsBackground keeps this thread from holding
				// the process open.
				new Thread(() => this.InitApkInfoControl(fileNames)) { IsBackground = true }.Start();
			}
		}

		private void btnAddApk_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.btnAddApk.Image = this._imgAddFileBtnClk;
			}
		}

		private void btnCancel_MouseClick(object sender, MouseEventArgs e)
		{
			base.Close();
		}

		private void btnOk_MouseClick(object sender, MouseEventArgs e)
		{
			// If an ApkInstallingForm is already open, it is restored and focused instead of
			// opening a second one.
			Form form = Common_s.IsFormExistByFormName("ApkInstallingForm");
			if (form != null)
			{
				Common_s.ShowWindow_InStyle(form.Handle, 1);
				form.Activate();
			}
			else if ((this._apkList != null) && (this._apkList.Count != 0))
			{
				ArrayList applist = new ArrayList();
				for (int i = 0; i < this._apkList.Count; i++)
				{
					ApkInstallControl control = (ApkInstallControl) this._apkList[i];
					if (control.ApkInfo.isChecked)
					{
						applist.Add(control.ApkInfo);
					}
				}
				// Having rows but none ticked shows a tip and leaves this dialog open.
				if (applist.Count == 0)
				{
					new RealComExceptionTipForm("请勾选要安装的应用。").ShowDialog();
				}
				else
				{
					new ApkInstallingForm(applist, this._mainForm).Show();
					base.Close();
				}
			}
		}

		/// <summary>
		/// When called from the worker, Invoke runs this method again on the UI thread and blocks
		/// the worker until the row is added. The install button stays disabled while rows from the
		/// batch are still pending.
		/// </summary>
		private void setUI(ApkInstallControl ctrl, bool isFinished)
		{
			if (base.InvokeRequired)
			{
				try
				{
					base.Invoke(new setUIDelegate(this.setUI), new object[] { ctrl, isFinished });
				}
				catch (ObjectDisposedException)
				{
				}
				catch (InvalidOperationException)
				{
				}
			}
			else if (ctrl == null)
			{
				if (isFinished)
				{
					this.btnOk.Enabled = true;
				}
			}
			else if (ctrl != null)
			{
				this.plApks.Controls.Add(ctrl);
				this._apkList.Add(ctrl);
				this.lbSum.Text = this._apkList.Count.ToString();
				if (!isFinished)
				{
					this.btnOk.Enabled = false;
				}
				else
				{
					this.btnOk.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Has the same signature as setUI so that Invoke can call setUI back on the UI thread.
		/// </summary>
		private delegate void setUIDelegate(ApkInstallControl ctrl, bool isFinished);
	}
}
