/*
 * Shows a connected device's contact, SMS and call-log counts, its memory and storage-card
 * capacities as bars and text, and its model, IMEI and USB id. Clicks on its buttons and picture
 * boxes become calls to delegates the host assigns. Values arrive through the value constructor or
 * SetValues and are kept in public fields: pbContactSum_Paint draws the counts from them, and Init
 * builds three ProgressBarStatic bars from them when the control loads. SetValues uses those
 * bars, so it must run only after Load has called Init. When the external card total is zero or
 * less, setExternCardCtrlVisible hides that section and moves the lower rows up by 85 pixels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.ComponentModel;
using System.Windows.Forms.Design;
using MelsaRia.RealComControl.RealComButton;

namespace PelveRex.userControl
{
    public class MobileDataInfoControl : UserControl
    {
        /// <summary>
        /// Each callback is held as a plain delegate field rather than an event, so setting a
        /// property replaces any earlier handler instead of adding one. A null handler makes the
        /// matching click do nothing.
        /// </summary>
        public EventHandler BackupBtnClickHandler
        {
            get
            {
                return this.backupBtnClickHandler;
            }
            set
            {
                this.backupBtnClickHandler = value;
            }
        }

        public EventHandler RestoreBtnClickHandler
        {
            get
            {
                return this.restoreBtnClickHandler;
            }
            set
            {
                this.restoreBtnClickHandler = value;
            }
        }

        public EventHandler ManageStorageCardFilesHandler
        {
            get
            {
                return this.manageStorageCardFilesHandler;
            }
            set
            {
                this.manageStorageCardFilesHandler = value;
            }
        }

        public EventHandler ManageExternCardFIlesHandler
        {
            get
            {
                return this.manageExternCardFIlesHandler;
            }
            set
            {
                this.manageExternCardFIlesHandler = value;
            }
        }

        public EventHandler ManageMobileDataHandler
        {
            get
            {
                return this.manageMobileDataHandler;
            }
            set
            {
                this.manageMobileDataHandler = value;
            }
        }

        public EventHandler InstallApkEventHandler
        {
            get
            {
                return this.installApkEventHandler;
            }
            set
            {
                this.installApkEventHandler = value;
            }
        }

        public EventHandler SelectDeviceEventHandler
        {
            get
            {
                return this.selectDeviceEventHandler;
            }
            set
            {
                this.selectDeviceEventHandler = value;
            }
        }

        /// <summary>
        /// Counts drawn by pbContactSum_Paint. Writing these fields directly does not repaint, so a
        /// new value appears only after the next Invalidate.
        /// </summary>
        public int contactSum = 0;
        public int smsSum = 0;
        public int callLogSum = 0;

        /// <summary>
        /// Capacities in megabytes: SetCapacityText prints values up to 1024 with an MB suffix. The
        /// remaining space is never stored; it is always computed as sum minus used.
        /// </summary>
        public long mobileMemorySpaceSum = 0;
        public long mobileMemorySpaceUsed = 0;
        public long cardStorageSpaceSum = 0;
        public long cardStorageSpaceUsed = 0;
        public long externCardStorageSpaceSum = 0;
        public long externCardStorageSapceUsed = 0;

        private Image btnMouseMoveImage = null;
        private Image btnNormalImage = null;

        /// <summary>
        /// Created and added to Controls in Init, so they stay null until the Load event has run.
        /// </summary>
        private ProgressBarStatic rpbsMobile = null;
        private ProgressBarStatic rpbsCard = null;
        private ProgressBarStatic rpbsExternCard = null;

        /// <summary>
        /// Hover flags that limit MouseMove to one image and tooltip change each time the pointer
        /// enters a card box, rather than one on every move event. MouseLeave clears them.
        /// </summary>
        private bool _isMouseMoveSDCardPb = false;
        private bool _isMouseMoveExternSDCardPb = false;
        private ToolTip _sdcardPbTooltip = null; 
        private ToolTip _externSdcardPbTooltip = null;

        private Image _imgMouseMoveSDCardBtn = null;
        private Image _imgClkSDCardBtn = null;
        private Image _imgSDCardBtn = null; 

        /// <summary>
        /// pbContactSum_Click sets this to a MainFormType value just before calling
        /// manageMobileDataHandler, so that handler can read which list was clicked. A click on any
        /// other box leaves the previous value.
        /// </summary>
        public byte clickMainFormType = 0;

        private EventHandler backupBtnClickHandler = null;
        private EventHandler restoreBtnClickHandler = null;
        private EventHandler manageStorageCardFilesHandler = null;
        private EventHandler manageExternCardFIlesHandler = null;
        private EventHandler manageMobileDataHandler = null;
        private EventHandler installApkEventHandler = null; 
        private EventHandler selectDeviceEventHandler = null; 

        /// <summary>
        /// All counts and capacities stay zero here and the external card section stays visible
        /// until SetValues hides it.
        /// </summary>
        public MobileDataInfoControl()
        {
            InitializeComponent();

            // The control paints itself into an off-screen buffer to avoid flicker. UpdateStyles
            // applies the new style bits at once.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MobileDataInfoControl(int contactSumValue, int smsSumValue, int callLogSumValue,
            long mobileMemorySpaceSumValue, long mobileMemorySpaceUsedValue,
            long cardStorageSpaceSumValue, long cardStorageSpaceUsedValue,
           long externCardStorageSpaceSumValue, long externCardStorageSpaceUsedValue)
        {
            InitializeComponent();

            contactSum = contactSumValue;
            smsSum = smsSumValue;
            callLogSum = callLogSumValue;

            mobileMemorySpaceSum = mobileMemorySpaceSumValue;
            mobileMemorySpaceUsed = mobileMemorySpaceUsedValue;
            cardStorageSpaceSum = cardStorageSpaceSumValue;
            cardStorageSpaceUsed = cardStorageSpaceUsedValue;
            externCardStorageSpaceSum = externCardStorageSpaceSumValue;
            externCardStorageSapceUsed = externCardStorageSpaceUsedValue;

            // This runs before Load, while rpbsExternCard is still null, so
            // setExternCardCtrlVisible's null check skips the bar and hides only the designer
            // controls.
            if (externCardStorageSpaceSum <= 0)
            {
                setExternCardCtrlVisible(false);
            }

            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        #region 事件
        private void MobileDataInfoControl_Load(object sender, EventArgs e)
        {
            // The bars are built here and not in the constructor, so they exist only after the
            // control first loads; SetValues depends on that.
            Init();
            // Disposal of the images loaded below and in Init is tied to handle destruction.
            HandleDestroyed += new EventHandler(MobileDataInfoControl_HandleDestroyed);

            _imgMouseMoveSDCardBtn = CloudRealImage.getImage("\\image\\mobileDataManage\\SDcard_move.png");
            _imgClkSDCardBtn = CloudRealImage.getImage("\\image\\mobileDataManage\\SDcard_click.png");
            _imgSDCardBtn = CloudRealImage.getImage("\\image\\mobileDataManage\\SDcard.png"); 

            // The tooltip appears 500 ms after hovering and stays 4 s. ShowAlways lets it show
            // even when the parent form is not active.
            _sdcardPbTooltip = new ToolTip();
            _sdcardPbTooltip.AutoPopDelay = 4000;
            _sdcardPbTooltip.InitialDelay = 500;
            _sdcardPbTooltip.ReshowDelay = 20;
            _sdcardPbTooltip.ShowAlways = true;
            _sdcardPbTooltip.SetToolTip(pbSDCard, "管理SDCard文件");

            _externSdcardPbTooltip = new ToolTip();
            _externSdcardPbTooltip.AutoPopDelay = 4000;
            _externSdcardPbTooltip.InitialDelay = 500;
            _externSdcardPbTooltip.ReshowDelay = 20;
            _externSdcardPbTooltip.ShowAlways = true;
            _externSdcardPbTooltip.SetToolTip(pbExternCard, "管理外置SDCard文件");
        }

        /// <summary>
        /// Disposes every image this control loaded. Each field is set to null afterwards, so a
        /// second handle destruction skips images already disposed.
        /// </summary>
        private void MobileDataInfoControl_HandleDestroyed(object sender, EventArgs e)
        {
            if (btnMouseMoveImage != null)
            {
                btnMouseMoveImage.Dispose();
                btnMouseMoveImage = null;
            }

            if (btnNormalImage != null)
            {
                btnNormalImage.Dispose();
                btnNormalImage = null;
            }

            if (_imgMouseMoveSDCardBtn != null)
            {
                _imgMouseMoveSDCardBtn.Dispose();
                _imgMouseMoveSDCardBtn = null;
            }

            if (_imgClkSDCardBtn != null)
            {
                _imgClkSDCardBtn.Dispose();
                _imgClkSDCardBtn = null;
            }

            if (_imgSDCardBtn != null)
            {
                _imgSDCardBtn.Dispose();
                _imgSDCardBtn = null;
            }
        }
        #endregion

        /// <summary>
        /// Each bar sits 3 px right of its caption label and 18 px below it. For label4 at (13,
        /// 252) with height 12, the bar goes at (16, 282), 12 px tall. With the designer width of
        /// 536 it is 536 − 27 = 509 px wide.
        /// </summary>
        private void Init()
        {
            rpbsMobile = new ProgressBarStatic(mobileMemorySpaceSum, mobileMemorySpaceUsed);
            rpbsMobile.Location = new Point(label4.Location.X + 3, label4.Location.Y + label4.Height + 18);
            rpbsMobile.Size = new Size(Width - 27, 12);
            this.Controls.Add(rpbsMobile);

            rpbsCard = new ProgressBarStatic(cardStorageSpaceSum, cardStorageSpaceUsed);
            rpbsCard.Location = new Point(label5.Location.X + 3, label5.Location.Y + label5.Height + 18);
            rpbsCard.Size = new Size(Width - 27, 12);
            this.Controls.Add(rpbsCard);

            rpbsExternCard = new ProgressBarStatic(externCardStorageSpaceSum, externCardStorageSapceUsed);
            rpbsExternCard.Location = new Point(label16.Location.X + 3, label16.Location.Y + label16.Height + 18);
            rpbsExternCard.Size = new Size(Width - 27, 12);
            // Matches the external card section if it was already collapsed before Load.
            rpbsExternCard.Visible = label3.Location.Y >= 450;
            this.Controls.Add(rpbsExternCard);

            // Each storage area gets three labels: type 0 for the total, 1 for used, 2 for
            // remaining (sum − used).
            SetCapacityText(mobileMemorySpaceSum, lbMobileMemorySum, 0);
            SetCapacityText(mobileMemorySpaceUsed, lbMobileMemoryUsed, 1);
            SetCapacityText(mobileMemorySpaceSum - mobileMemorySpaceUsed, lbMobileMemoryRemain, 2);

            SetCapacityText(cardStorageSpaceSum, lbCardSpaceSum, 0);
            SetCapacityText(cardStorageSpaceUsed, lbCardSpaceUsed, 1);
            SetCapacityText(cardStorageSpaceSum - cardStorageSpaceUsed, lbCardSpaceRemain, 2);

            SetCapacityText(externCardStorageSpaceSum, lbExternCardSum, 0);
            SetCapacityText(externCardStorageSapceUsed, lbExternCardSpaceUsed, 1);
            SetCapacityText(externCardStorageSpaceSum - externCardStorageSapceUsed, lbExternCardSpaceRemain, 2);

            btnMouseMoveImage = CloudRealImage.getImage("image\\mainform\\btn_click.png");
            btnNormalImage = CloudRealImage.getImage("image\\mainform\\btn_normal.png");
        }

        /// <summary>
        /// 显示总容量
        /// </summary>
        /// <param name="type">0 共  1 已使用 2剩余</param>
        private void SetCapacityText(long mb, Label lb, byte type)
        {
            // A negative value or a null label returns early and leaves the label's previous text.
            // For example, if used exceeds the total, the remaining value is negative and that
            // label is not updated.
            if (mb < 0 || lb == null)
            {
                return;
            }

            float capacity = (float)mb;
            string unit = "MB";
            // The cut-off is strictly above 1024, so exactly 1024 prints as 1024MB. 1500 becomes
            // 1500 / 1024 = 1.46484375 GB, and rounding then gives 1.46.
            if (mb > 1024)
            {
                capacity = (float)((float)mb / 1024f);
                unit = "GB";
            }
            // Rounds to two decimals through a string round trip of the float.
            capacity = (float)Math.Round(Double.Parse(capacity.ToString()), 2);

            string pre = "";
            if (type == 0)
            {
                pre = "共";
            } else if (type == 1)
            {
                pre = "已使用";
            } else if (type == 2)
            {
                pre = "剩余";
            }
            // Prefix, number and unit are joined with no spaces; 2048 with type 0 shows the total
            // prefix followed by 2GB.
            lb.Text = pre + capacity.ToString() + unit;
        }

        /// <summary>
        /// 绘制联系人、短信、通话记录数值
        /// </summary>
        private void pbContactSum_Paint(object sender, PaintEventArgs e)
        {
            // Shared Paint handler for pbContactSum, pbSmsSum and pbCallLogSum. It picks the count
            // and caption by comparing the sender with each box, then draws over the box's image.
            Graphics g = e.Graphics;

            PictureBox pb = null;
            if (sender is PictureBox)
            {
                pb = sender as PictureBox;
            }

            if (pb == null)
            {
                return;
            }

            Font font = new Font("宋体", 9.0f);
            SolidBrush brush = new SolidBrush(Color.FromArgb(84, 164, 213));
            SolidBrush titleBrush = new SolidBrush(Color.Black);
            // For the designer's 115×30 boxes, the count is drawn at (18, 8) and the caption at
            // (44, 8): 30/2 − 7 = 8 and 115/2 − 13 = 44.
            Point point = new Point(18, pb.Height / 2 - 7);
            Point titlePoint = new Point(pb.Width / 2 - 13, point.Y);
            // If the sender matches none of the three boxes, the contact count is drawn with an
            // empty caption.
            int _sum = contactSum;
            string _str = "";

            if (pb.Equals(pbContactSum))
            {
                _sum = contactSum;
                _str = "联系人";
            }
            else if (pb.Equals(pbSmsSum))
            {
                _sum = smsSum;
                _str = "短信";
            }
            else if (pb.Equals(pbCallLogSum))
            {
                _sum = callLogSum;
                _str = "通话记录";
            }

            // The number is drawn in blue and the caption in black, on the same baseline.
            g.DrawString(_sum.ToString(), font, brush, point);
            g.DrawString(_str, font, titleBrush, titlePoint);

            font.Dispose();
            brush.Dispose();
            titleBrush.Dispose();
        }

        private void pbBackup_MouseMove(object sender, MouseEventArgs e)
        {
            (sender as PictureBox).Image = btnMouseMoveImage;   
        }

        private void pbBackup_MouseLeave(object sender, EventArgs e)
        {
            (sender as PictureBox).Image = btnNormalImage;
        }

        private void pbBackup_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (backupBtnClickHandler != null)
            {
                backupBtnClickHandler(sender, e);
            }
        }

        /// <summary>
        /// 恢复点击事件
        /// </summary>
        private void pbRestore_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            
            if (restoreBtnClickHandler != null)
            {
                RestoreBtnClickHandler(sender, e);
            }
        }

        /// <summary>
        /// 管理手机SD文件
        /// </summary>
        private void llbManageFiles_LinkClicked(object sender, MouseEventArgs e)
        {
            // Wired to pbSDCard.MouseClick; only the left button acts.
            if (e.Button != MouseButtons.Left)
                return;

            // Puts the normal image back in place of the pressed image that pbSDCard_MouseDown
            // set. The hover flag stays true, so the hover image returns only after the pointer
            // leaves and comes back.
            pbSDCard.Image = _imgSDCardBtn;

            if (manageStorageCardFilesHandler != null)
            {
                manageStorageCardFilesHandler(sender, e);
            }
        }

        /// <summary>
        /// 联系人、短信、通话记录点击事件
        /// </summary>
        private void pbContactSum_Click(object sender, MouseEventArgs e)
        {
            // Shared MouseClick handler for the three count boxes and for pictureBox11,
            // pictureBox12 and pictureBox13, which sit beside them. Each pair maps to the same
            // MainFormType value.
            if (e.Button != MouseButtons.Left)
                return;

            // clickMainFormType is updated only when a handler is assigned. Otherwise the click is
            // ignored and the field keeps its old value.
            if (manageMobileDataHandler != null)
            {
                if ((sender as PictureBox).Equals(pbContactSum) ||
                    (sender as PictureBox).Equals(pictureBox11))
                {
                    clickMainFormType = (byte)MainFormType.CONTACT_TYPE;
                }
                else if ((sender as PictureBox).Equals(pbSmsSum) ||
                    (sender as PictureBox).Equals(pictureBox12))
                {
                    clickMainFormType = (byte)MainFormType.SMS_TYPE;
                }
                else if ((sender as PictureBox).Equals(pbCallLogSum) ||
                    (sender as PictureBox).Equals(pictureBox13))
                {
                    clickMainFormType = (byte)MainFormType.CALLLOG_TYPE;
                }

                // The type is set before the call, so the handler reads the value for this click.
                manageMobileDataHandler(sender, e);
            }
        }

        #region 对外接口
        /// <summary>
        /// Needs Load to have run first: rpbsMobile, rpbsCard and rpbsExternCard are used without a
        /// null check and are null before Init.
        /// </summary>
        public void SetValues(int contactSumValue, int smsSumValue, int callLogSumValue,
            long mobileSpaceSumValue, long mobileSpaceUsedValue, long cardSpaceSumValue,
            long cardSpaceUsedValue, string deviceModel, string imei, string deviceUsbId,
            long externCardStorageSpaceSumValue, long externCardStorageSpaceUsedValue)
        {
            // Negative inputs are clamped to zero before being stored, so the fields never hold
            // negatives after this call. The remaining values can still be negative when used
            // exceeds the total.
            if (contactSumValue < 0) { contactSumValue = 0; }
            if (smsSumValue < 0) { smsSumValue = 0; }
            if (callLogSumValue < 0) { callLogSumValue = 0; }

            if (mobileSpaceSumValue < 0) { mobileSpaceSumValue = 0; }
            if (mobileSpaceUsedValue < 0) { mobileSpaceUsedValue = 0; }
            if (cardSpaceSumValue < 0) { cardSpaceSumValue = 0; }
            if (cardSpaceUsedValue < 0) { cardSpaceUsedValue = 0; }
            if (externCardStorageSpaceSumValue < 0) { externCardStorageSpaceSumValue = 0; }
            if (externCardStorageSpaceUsedValue < 0) { externCardStorageSpaceUsedValue = 0; }

            contactSum = contactSumValue;
            smsSum = smsSumValue;
            callLogSum = callLogSumValue;

            mobileMemorySpaceSum = mobileSpaceSumValue;
            mobileMemorySpaceUsed = mobileSpaceUsedValue;
            cardStorageSpaceSum = cardSpaceSumValue;
            cardStorageSpaceUsed = cardSpaceUsedValue;
            externCardStorageSpaceSum = externCardStorageSpaceSumValue;
            externCardStorageSapceUsed = externCardStorageSpaceUsedValue;

            // Repaints the control with the new counts.
            this.Invalidate();

            // Each bar gets its new values and is invalidated on its own so it redraws.
            rpbsMobile.SetValues(mobileMemorySpaceSum, mobileMemorySpaceUsed);
            rpbsCard.SetValues(cardStorageSpaceSum, cardStorageSpaceUsed);
            rpbsExternCard.SetValues(externCardStorageSpaceSum, externCardStorageSapceUsed);

            rpbsMobile.Invalidate(); rpbsCard.Invalidate(); rpbsExternCard.Invalidate();

            SetCapacityText(mobileMemorySpaceSum, lbMobileMemorySum, 0);
            SetCapacityText(mobileMemorySpaceUsed, lbMobileMemoryUsed, 1);
            SetCapacityText(mobileMemorySpaceSum - mobileMemorySpaceUsed, lbMobileMemoryRemain, 2);

            SetCapacityText(cardStorageSpaceSum, lbCardSpaceSum, 0);
            SetCapacityText(cardStorageSpaceUsed, lbCardSpaceUsed, 1);
            SetCapacityText(cardStorageSpaceSum - cardStorageSpaceUsed, lbCardSpaceRemain, 2);

            SetCapacityText(externCardStorageSpaceSum, lbExternCardSum, 0);
            SetCapacityText(externCardStorageSapceUsed, lbExternCardSpaceUsed, 1);
            SetCapacityText(externCardStorageSpaceSum - externCardStorageSapceUsed, lbExternCardSpaceRemain, 2);

            // A total of zero or less hides the external card section and moves the lower rows up.
            // A positive total does not show it again; that takes a separate call to
            // setExternCardCtrlVisible(true).
            if (externCardStorageSpaceSum <= 0)
            {
                setExternCardCtrlVisible(false);
            }

            // The device strings are shown as given. These labels use AutoEllipsis, and a null
            // sets an empty text.
            lbDeviceModel.Text = deviceModel;
            lbIMEI.Text = imei;
            lbDeviceUSBId.Text = deviceUsbId;
        }

        /// <summary>
        /// Updates a single count, for example after one list has been reloaded. Negative values
        /// become zero.
        /// </summary>
        public void SetContactSmsCallLogSum(int value, byte type)
        {
            if (value < 0)
            {
                value = 0;
            }

            // SMS_TYPE and CALLLOG_TYPE pick their own field. Any other type value, including an
            // unknown one, updates contactSum.
            if (type == (byte)MainFormType.SMS_TYPE)
            {
                smsSum = value;
            }
            else if (type == (byte)MainFormType.CALLLOG_TYPE)
            {
                callLogSum = value;
            }
            else
            {
                contactSum = value;
            }

            this.Invalidate();
        }

        public void SetLoadingImgHide(bool smsLoadingImgVisible, bool callLogLoadingImgVisible)
        {
        }
        #endregion

        /// <summary>
        /// Wired to btnBack.MouseClick. Only a left click passes the host's handler the button and
        /// the mouse arguments.
        /// </summary>
        private void btnBackup_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (backupBtnClickHandler != null)
            {
                backupBtnClickHandler(sender, e);
            }
        }

        /// <summary>
        /// Wired to btnRestore.MouseClick. Like backup, it ignores any button other than left.
        /// </summary>
        private void btnRestore_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (restoreBtnClickHandler != null)
            {
                RestoreBtnClickHandler(sender, e);
            }
        }

        // 安装在线APK
        private void btnInstallApk_Click(object sender, EventArgs e)
        {
            // Wired to Click rather than MouseClick, so no mouse-button filter applies here or in
            // btnSelectDevice_Click.
            if (installApkEventHandler != null)
            {
                installApkEventHandler(sender, e);
            }
        }

        // 重新选择设备
        private void btnSelectDevice_Click(object sender, EventArgs e)
        {
            if (selectDeviceEventHandler != null)
            {
                selectDeviceEventHandler(sender, e);
            }
        }

        private void pbSDCard_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs only on the first move after the pointer enters. It re-registers the tooltip
            // text, which MouseLeave hid, and shows the hover image.
            if (!_isMouseMoveSDCardPb)
            {
                _sdcardPbTooltip.SetToolTip(pbSDCard, "管理SDCard文件");

                pbSDCard.Image = _imgMouseMoveSDCardBtn;
                _isMouseMoveSDCardPb = true;
            }
        }

        private void pbSDCard_MouseLeave(object sender, EventArgs e)
        {
            if (_isMouseMoveSDCardPb)
            {
                // Hides any tooltip still showing and puts back the normal image.
                _sdcardPbTooltip.Hide(pbSDCard);
                pbSDCard.Image = _imgSDCardBtn;
                _isMouseMoveSDCardPb = false;
            }
        }

        /// <summary>
        /// Shows the pressed image on a left press. The MouseClick handler that follows resets it
        /// to the normal image.
        /// </summary>
        private void pbSDCard_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            pbSDCard.Image = _imgClkSDCardBtn; 
        }

        /// <summary>
        /// Shows or hides the external card label, capacity texts, manage box and bar (the bar only
        /// once Init has created it). It then shifts the rows below by 85 px.
        /// </summary>
        public void setExternCardCtrlVisible(bool visible)
        {
            label16.Visible = visible;
            lbExternCardSum.Visible = visible;
            lbExternCardSpaceUsed.Visible = visible;
            lbExternCardSpaceRemain.Visible = visible;
            pbExternCard.Visible = visible;
            if (rpbsExternCard != null)
            {
                rpbsExternCard.Visible = visible;
            }

            // label3's Y tells which layout is current, which keeps repeated calls from shifting
            // twice. The designer Y is 504: hiding moves it to 504 − 85 = 419 and shrinks Height
            // from 585 to 500. A second hide finds 419 < 450 and does nothing, and a show moves it
            // back to 504.
            int offset = 85;
            if (visible == false)
            {
                if (label3.Location.Y >= 450)
                {
                    // These eight controls are all the ones placed below the external card row, so
                    // they move together. A control added below that row would need to be moved
                    // here too.
                    label3.Location = new Point(label3.Location.X, label3.Location.Y - offset);
                    pictureBox6.Location = new Point(pictureBox6.Location.X, pictureBox6.Location.Y - offset);
                    label6.Location = new Point(label6.Location.X, label6.Location.Y - offset);
                    btnBack.Location = new Point(btnBack.Location.X, btnBack.Location.Y - offset);
                    btnRestore.Location = new Point(btnRestore.Location.X, btnRestore.Location.Y - offset);
                    btnInstallApk.Location = new Point(btnInstallApk.Location.X, btnInstallApk.Location.Y - offset);
                    btnSelectDevice.Location = new Point(btnSelectDevice.Location.X, btnSelectDevice.Location.Y - offset);
                    pictureBox7.Location = new Point(pictureBox7.Location.X, pictureBox7.Location.Y - offset);
                    this.Height -= offset;
                }
            }
            else
            {
                if (label3.Location.Y < 450)
                {
                    label3.Location = new Point(label3.Location.X, label3.Location.Y + offset);
                    pictureBox6.Location = new Point(pictureBox6.Location.X, pictureBox6.Location.Y + offset);
                    label6.Location = new Point(label6.Location.X, label6.Location.Y + offset);
                    btnBack.Location = new Point(btnBack.Location.X, btnBack.Location.Y + offset);
                    btnRestore.Location = new Point(btnRestore.Location.X, btnRestore.Location.Y + offset);
                    btnInstallApk.Location = new Point(btnInstallApk.Location.X, btnInstallApk.Location.Y + offset);
                    btnSelectDevice.Location = new Point(btnSelectDevice.Location.X, btnSelectDevice.Location.Y + offset);
                    pictureBox7.Location = new Point(pictureBox7.Location.X, pictureBox7.Location.Y + offset);
                    this.Height += offset;
                }
            }
        }

        /// <summary>
        /// Same flow as the internal card box: left click only, reset to the normal image, then
        /// call manageExternCardFIlesHandler. It shares the three card images with pbSDCard.
        /// </summary>
        private void pbExternCard_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            pbExternCard.Image = _imgSDCardBtn;

            if (manageExternCardFIlesHandler != null)
            {
                manageExternCardFIlesHandler(sender, e);
            }
        }

        private void pbExternCard_MouseMove(object sender, MouseEventArgs e)
        {
            // Mirrors pbSDCard_MouseMove with its own flag and tooltip, so hover on one box does
            // not affect the other.
            if (!_isMouseMoveExternSDCardPb)
            {
                _externSdcardPbTooltip.SetToolTip(pbExternCard, "管理外置SDCard文件");

                pbExternCard.Image = _imgMouseMoveSDCardBtn;
                _isMouseMoveExternSDCardPb = true;
            }
        }

        private void pbExternCard_MouseLeave(object sender, EventArgs e)
        {
            // Mirrors pbSDCard_MouseLeave for the external card box.
            if (_isMouseMoveExternSDCardPb)
            {
                _externSdcardPbTooltip.Hide(pbExternCard);
                pbExternCard.Image = _imgSDCardBtn;
                _isMouseMoveExternSDCardPb = false;
            }
        }

        /// <summary>
        /// Shows the pressed image on a left press. pbExternCard_MouseClick then replaces it.
        /// </summary>
        private void pbExternCard_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            pbExternCard.Image = _imgClkSDCardBtn;
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container when one exists and the two card tooltips, then lets
        /// UserControl release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (_sdcardPbTooltip != null) { _sdcardPbTooltip.Dispose(); }
                if (_externSdcardPbTooltip != null) { _externSdcardPbTooltip.Dispose(); }
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// Builds the fixed layout. The three count boxes share pbContactSum_Paint, and those boxes
        /// plus the three small arrow boxes share pbContactSum_Click. label3 starts at Y 504, which
        /// is the reference for setExternCardCtrlVisible's 450 check. The card boxes are wired to
        /// the MouseDown/Move/Leave/Click handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MobileDataInfoControl));
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pbContactSum = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pbSmsSum = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pbCallLogSum = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbMobileMemorySum = new System.Windows.Forms.Label();
            this.lbMobileMemoryUsed = new System.Windows.Forms.Label();
            this.lbMobileMemoryRemain = new System.Windows.Forms.Label();
            this.lbCardSpaceSum = new System.Windows.Forms.Label();
            this.lbCardSpaceUsed = new System.Windows.Forms.Label();
            this.lbCardSpaceRemain = new System.Windows.Forms.Label();
            this.btnRestore = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.btnBack = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.btnInstallApk = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.btnSelectDevice = new MelsaRia.RealComControl.RealComButton.RealComButton();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lbDeviceModel = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lbIMEI = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lbDeviceUSBId = new System.Windows.Forms.Label();
            this.pbSDCard = new System.Windows.Forms.PictureBox();
            this.pbExternCard = new System.Windows.Forms.PictureBox();
            this.lbExternCardSpaceRemain = new System.Windows.Forms.Label();
            this.lbExternCardSpaceUsed = new System.Windows.Forms.Label();
            this.lbExternCardSum = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbContactSum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSmsSum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCallLogSum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSDCard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbExternCard)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(4, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "手机数据统计";
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(18, 55);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(32, 26);
            this.pictureBox3.TabIndex = 3;
            this.pictureBox3.TabStop = false;
            // 
            // pbContactSum
            // 
            this.pbContactSum.BackColor = System.Drawing.Color.Transparent;
            this.pbContactSum.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbContactSum.Image = ((System.Drawing.Image)(resources.GetObject("pbContactSum.Image")));
            this.pbContactSum.Location = new System.Drawing.Point(60, 53);
            this.pbContactSum.Name = "pbContactSum";
            this.pbContactSum.Size = new System.Drawing.Size(115, 30);
            this.pbContactSum.TabIndex = 4;
            this.pbContactSum.TabStop = false;
            this.pbContactSum.Paint += new System.Windows.Forms.PaintEventHandler(this.pbContactSum_Paint);
            this.pbContactSum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbContactSum_Click);
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(193, 57);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(33, 25);
            this.pictureBox4.TabIndex = 5;
            this.pictureBox4.TabStop = false;
            // 
            // pbSmsSum
            // 
            this.pbSmsSum.BackColor = System.Drawing.Color.Transparent;
            this.pbSmsSum.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbSmsSum.Image = ((System.Drawing.Image)(resources.GetObject("pbSmsSum.Image")));
            this.pbSmsSum.Location = new System.Drawing.Point(237, 55);
            this.pbSmsSum.Name = "pbSmsSum";
            this.pbSmsSum.Size = new System.Drawing.Size(115, 30);
            this.pbSmsSum.TabIndex = 6;
            this.pbSmsSum.TabStop = false;
            this.pbSmsSum.Paint += new System.Windows.Forms.PaintEventHandler(this.pbContactSum_Paint);
            this.pbSmsSum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbContactSum_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(365, 57);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(33, 25);
            this.pictureBox5.TabIndex = 7;
            this.pictureBox5.TabStop = false;
            // 
            // pbCallLogSum
            // 
            this.pbCallLogSum.BackColor = System.Drawing.Color.Transparent;
            this.pbCallLogSum.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbCallLogSum.Image = ((System.Drawing.Image)(resources.GetObject("pbCallLogSum.Image")));
            this.pbCallLogSum.Location = new System.Drawing.Point(408, 55);
            this.pbCallLogSum.Name = "pbCallLogSum";
            this.pbCallLogSum.Size = new System.Drawing.Size(115, 30);
            this.pbCallLogSum.TabIndex = 8;
            this.pbCallLogSum.TabStop = false;
            this.pbCallLogSum.Paint += new System.Windows.Forms.PaintEventHandler(this.pbContactSum_Paint);
            this.pbCallLogSum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbContactSum_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(5, 207);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "存储空间";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(6, 504);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "备份与恢复";
            // 
            // pictureBox11
            // 
            this.pictureBox11.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox11.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox11.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11.Image")));
            this.pictureBox11.Location = new System.Drawing.Point(160, 63);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(5, 9);
            this.pictureBox11.TabIndex = 15;
            this.pictureBox11.TabStop = false;
            this.pictureBox11.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbContactSum_Click);
            // 
            // pictureBox12
            // 
            this.pictureBox12.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox12.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox12.Image")));
            this.pictureBox12.Location = new System.Drawing.Point(336, 66);
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.Size = new System.Drawing.Size(5, 9);
            this.pictureBox12.TabIndex = 16;
            this.pictureBox12.TabStop = false;
            this.pictureBox12.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbContactSum_Click);
            // 
            // pictureBox13
            // 
            this.pictureBox13.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox13.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox13.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox13.Image")));
            this.pictureBox13.Location = new System.Drawing.Point(507, 66);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(5, 9);
            this.pictureBox13.TabIndex = 17;
            this.pictureBox13.TabStop = false;
            this.pictureBox13.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbContactSum_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(13, 252);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 18;
            this.label4.Text = "手机：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(13, 337);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 19;
            this.label5.Text = "存储卡：";
            // 
            // lbMobileMemorySum
            // 
            this.lbMobileMemorySum.AutoSize = true;
            this.lbMobileMemorySum.Location = new System.Drawing.Point(86, 252);
            this.lbMobileMemorySum.Name = "lbMobileMemorySum";
            this.lbMobileMemorySum.Size = new System.Drawing.Size(17, 12);
            this.lbMobileMemorySum.TabIndex = 21;
            this.lbMobileMemorySum.Text = "共";
            // 
            // lbMobileMemoryUsed
            // 
            this.lbMobileMemoryUsed.AutoSize = true;
            this.lbMobileMemoryUsed.Location = new System.Drawing.Point(168, 253);
            this.lbMobileMemoryUsed.Name = "lbMobileMemoryUsed";
            this.lbMobileMemoryUsed.Size = new System.Drawing.Size(29, 12);
            this.lbMobileMemoryUsed.TabIndex = 22;
            this.lbMobileMemoryUsed.Text = "已用";
            // 
            // lbMobileMemoryRemain
            // 
            this.lbMobileMemoryRemain.AutoSize = true;
            this.lbMobileMemoryRemain.Location = new System.Drawing.Point(265, 252);
            this.lbMobileMemoryRemain.Name = "lbMobileMemoryRemain";
            this.lbMobileMemoryRemain.Size = new System.Drawing.Size(29, 12);
            this.lbMobileMemoryRemain.TabIndex = 23;
            this.lbMobileMemoryRemain.Text = "剩余";
            // 
            // lbCardSpaceSum
            // 
            this.lbCardSpaceSum.AutoSize = true;
            this.lbCardSpaceSum.Location = new System.Drawing.Point(86, 337);
            this.lbCardSpaceSum.Name = "lbCardSpaceSum";
            this.lbCardSpaceSum.Size = new System.Drawing.Size(17, 12);
            this.lbCardSpaceSum.TabIndex = 24;
            this.lbCardSpaceSum.Text = "共";
            // 
            // lbCardSpaceUsed
            // 
            this.lbCardSpaceUsed.AutoSize = true;
            this.lbCardSpaceUsed.Location = new System.Drawing.Point(169, 337);
            this.lbCardSpaceUsed.Name = "lbCardSpaceUsed";
            this.lbCardSpaceUsed.Size = new System.Drawing.Size(29, 12);
            this.lbCardSpaceUsed.TabIndex = 25;
            this.lbCardSpaceUsed.Text = "已用";
            // 
            // lbCardSpaceRemain
            // 
            this.lbCardSpaceRemain.AutoSize = true;
            this.lbCardSpaceRemain.Location = new System.Drawing.Point(263, 337);
            this.lbCardSpaceRemain.Name = "lbCardSpaceRemain";
            this.lbCardSpaceRemain.Size = new System.Drawing.Size(29, 12);
            this.lbCardSpaceRemain.TabIndex = 26;
            this.lbCardSpaceRemain.Text = "剩余";
            // 
            // btnRestore
            // 
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnRestore.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnRestore.BackImg")));
            this.btnRestore.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnRestore.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRestore.Location = new System.Drawing.Point(146, 541);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(70, 23);
            this.btnRestore.TabIndex = 32;
            this.btnRestore.Text = "恢复";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnRestore_MouseClick);
            // 
            // btnBack
            // 
            this.btnBack.BackColor = System.Drawing.Color.Transparent;
            this.btnBack.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnBack.BackImg")));
            this.btnBack.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnBack.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnBack.Location = new System.Drawing.Point(56, 541);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(70, 23);
            this.btnBack.TabIndex = 31;
            this.btnBack.Text = "备份";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnBackup_Click);
            // 
            // btnInstallApk
            // 
            this.btnInstallApk.BackColor = System.Drawing.Color.Transparent;
            this.btnInstallApk.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnInstallApk.BackImg")));
            this.btnInstallApk.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnInstallApk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnInstallApk.Location = new System.Drawing.Point(330, 541);
            this.btnInstallApk.Name = "btnInstallApk";
            this.btnInstallApk.Size = new System.Drawing.Size(70, 23);
            this.btnInstallApk.TabIndex = 34;
            this.btnInstallApk.Text = "安装apk";
            this.btnInstallApk.UseVisualStyleBackColor = false;
            this.btnInstallApk.Click += new System.EventHandler(this.btnInstallApk_Click);
            // 
            // btnSelectDevice
            // 
            this.btnSelectDevice.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectDevice.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("btnSelectDevice.BackImg")));
            this.btnSelectDevice.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.btnSelectDevice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSelectDevice.Location = new System.Drawing.Point(421, 541);
            this.btnSelectDevice.Name = "btnSelectDevice";
            this.btnSelectDevice.Size = new System.Drawing.Size(70, 23);
            this.btnSelectDevice.TabIndex = 35;
            this.btnSelectDevice.Text = "重选设备";
            this.btnSelectDevice.UseVisualStyleBackColor = false;
            this.btnSelectDevice.Click += new System.EventHandler(this.btnSelectDevice_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(280, 504);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 36;
            this.label6.Text = "其他";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(101, 18);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(422, 2);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 37;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(74, 211);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(449, 2);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 38;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(91, 508);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(167, 2);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox6.TabIndex = 39;
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(321, 508);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(202, 2);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox7.TabIndex = 40;
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(72, 115);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(449, 2);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox8.TabIndex = 42;
            this.pictureBox8.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(3, 111);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 13);
            this.label7.TabIndex = 41;
            this.label7.Text = "设备信息";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 157);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 43;
            this.label8.Text = "设备型号:";
            // 
            // lbDeviceModel
            // 
            this.lbDeviceModel.AutoEllipsis = true;
            this.lbDeviceModel.AutoSize = true;
            this.lbDeviceModel.Location = new System.Drawing.Point(73, 157);
            this.lbDeviceModel.Name = "lbDeviceModel";
            this.lbDeviceModel.Size = new System.Drawing.Size(0, 12);
            this.lbDeviceModel.TabIndex = 44;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(171, 157);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 12);
            this.label9.TabIndex = 45;
            this.label9.Text = "IMEI:";
            // 
            // lbIMEI
            // 
            this.lbIMEI.AutoEllipsis = true;
            this.lbIMEI.AutoSize = true;
            this.lbIMEI.Location = new System.Drawing.Point(207, 157);
            this.lbIMEI.Name = "lbIMEI";
            this.lbIMEI.Size = new System.Drawing.Size(0, 12);
            this.lbIMEI.TabIndex = 46;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(347, 156);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 12);
            this.label10.TabIndex = 47;
            this.label10.Text = "设备串号:";
            // 
            // lbDeviceUSBId
            // 
            this.lbDeviceUSBId.AutoEllipsis = true;
            this.lbDeviceUSBId.AutoSize = true;
            this.lbDeviceUSBId.Location = new System.Drawing.Point(406, 156);
            this.lbDeviceUSBId.Name = "lbDeviceUSBId";
            this.lbDeviceUSBId.Size = new System.Drawing.Size(0, 12);
            this.lbDeviceUSBId.TabIndex = 48;
            // 
            // pbSDCard
            // 
            this.pbSDCard.Image = ((System.Drawing.Image)(resources.GetObject("pbSDCard.Image")));
            this.pbSDCard.Location = new System.Drawing.Point(430, 330);
            this.pbSDCard.Name = "pbSDCard";
            this.pbSDCard.Size = new System.Drawing.Size(79, 24);
            this.pbSDCard.TabIndex = 49;
            this.pbSDCard.TabStop = false;
            this.pbSDCard.MouseClick += new System.Windows.Forms.MouseEventHandler(this.llbManageFiles_LinkClicked);
            this.pbSDCard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbSDCard_MouseDown);
            this.pbSDCard.MouseLeave += new System.EventHandler(this.pbSDCard_MouseLeave);
            this.pbSDCard.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbSDCard_MouseMove);
            // 
            // pbExternCard
            // 
            this.pbExternCard.Image = ((System.Drawing.Image)(resources.GetObject("pbExternCard.Image")));
            this.pbExternCard.Location = new System.Drawing.Point(430, 412);
            this.pbExternCard.Name = "pbExternCard";
            this.pbExternCard.Size = new System.Drawing.Size(79, 24);
            this.pbExternCard.TabIndex = 54;
            this.pbExternCard.TabStop = false;
            this.pbExternCard.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbExternCard_MouseClick);
            this.pbExternCard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbExternCard_MouseDown);
            this.pbExternCard.MouseLeave += new System.EventHandler(this.pbExternCard_MouseLeave);
            this.pbExternCard.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbExternCard_MouseMove);
            // 
            // lbExternCardSpaceRemain
            // 
            this.lbExternCardSpaceRemain.AutoSize = true;
            this.lbExternCardSpaceRemain.Location = new System.Drawing.Point(263, 419);
            this.lbExternCardSpaceRemain.Name = "lbExternCardSpaceRemain";
            this.lbExternCardSpaceRemain.Size = new System.Drawing.Size(29, 12);
            this.lbExternCardSpaceRemain.TabIndex = 53;
            this.lbExternCardSpaceRemain.Text = "剩余";
            // 
            // lbExternCardSpaceUsed
            // 
            this.lbExternCardSpaceUsed.AutoSize = true;
            this.lbExternCardSpaceUsed.Location = new System.Drawing.Point(169, 419);
            this.lbExternCardSpaceUsed.Name = "lbExternCardSpaceUsed";
            this.lbExternCardSpaceUsed.Size = new System.Drawing.Size(29, 12);
            this.lbExternCardSpaceUsed.TabIndex = 52;
            this.lbExternCardSpaceUsed.Text = "已用";
            // 
            // lbExternCardSum
            // 
            this.lbExternCardSum.AutoSize = true;
            this.lbExternCardSum.Location = new System.Drawing.Point(86, 419);
            this.lbExternCardSum.Name = "lbExternCardSum";
            this.lbExternCardSum.Size = new System.Drawing.Size(17, 12);
            this.lbExternCardSum.TabIndex = 51;
            this.lbExternCardSum.Text = "共";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Location = new System.Drawing.Point(13, 419);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(77, 12);
            this.label16.TabIndex = 50;
            this.label16.Text = "外置存储卡：";
            // 
            // MobileDataInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbExternCard);
            this.Controls.Add(this.lbExternCardSpaceRemain);
            this.Controls.Add(this.lbExternCardSpaceUsed);
            this.Controls.Add(this.lbExternCardSum);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.pbSDCard);
            this.Controls.Add(this.lbDeviceUSBId);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.lbIMEI);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.lbDeviceModel);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.pictureBox8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.pictureBox7);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnSelectDevice);
            this.Controls.Add(this.btnInstallApk);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.lbCardSpaceRemain);
            this.Controls.Add(this.lbCardSpaceUsed);
            this.Controls.Add(this.lbCardSpaceSum);
            this.Controls.Add(this.lbMobileMemoryRemain);
            this.Controls.Add(this.lbMobileMemoryUsed);
            this.Controls.Add(this.lbMobileMemorySum);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pictureBox13);
            this.Controls.Add(this.pictureBox12);
            this.Controls.Add(this.pictureBox11);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pbCallLogSum);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.pbSmsSum);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.pbContactSum);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.label1);
            this.Name = "MobileDataInfoControl";
            this.Size = new System.Drawing.Size(536, 585);
            this.Load += new System.EventHandler(this.MobileDataInfoControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbContactSum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSmsSum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCallLogSum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSDCard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbExternCard)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pbContactSum;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pbSmsSum;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pbCallLogSum;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its vertical position shows whether the external card row is currently shown or
        /// collapsed.
        /// </summary>
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.PictureBox pictureBox12;
        private System.Windows.Forms.PictureBox pictureBox13;
        /// <summary>
        /// label4, label5 and label16 are the anchors Init uses to place the internal memory, card
        /// and external card bars.
        /// </summary>
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbMobileMemorySum;
        private System.Windows.Forms.Label lbMobileMemoryUsed;
        private System.Windows.Forms.Label lbMobileMemoryRemain;
        private System.Windows.Forms.Label lbCardSpaceSum;
        private System.Windows.Forms.Label lbCardSpaceUsed;
        private System.Windows.Forms.Label lbCardSpaceRemain;
        /// <summary>
        /// Wired to btnBackup_Click and moved by setExternCardCtrlVisible together with btnRestore,
        /// btnInstallApk and btnSelectDevice.
        /// </summary>
        private MelsaRia.RealComControl.RealComButton.RealComButton btnBack;
        private MelsaRia.RealComControl.RealComButton.RealComButton btnRestore;
        private MelsaRia.RealComControl.RealComButton.RealComButton btnInstallApk;
        private MelsaRia.RealComControl.RealComButton.RealComButton btnSelectDevice;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lbDeviceModel;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lbIMEI;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lbDeviceUSBId;
        /// <summary>
        /// Its Image is replaced at runtime by the hover, pressed and normal images loaded in Load.
        /// </summary>
        private System.Windows.Forms.PictureBox pbSDCard;
        private System.Windows.Forms.PictureBox pbExternCard;
        private System.Windows.Forms.Label lbExternCardSpaceRemain;
        private System.Windows.Forms.Label lbExternCardSpaceUsed;
        private System.Windows.Forms.Label lbExternCardSum;
        /// <summary>
        /// Caption of the external card row, hidden together with its labels, box and bar when no
        /// external card total is reported.
        /// </summary>
        private System.Windows.Forms.Label label16;
    }
}
