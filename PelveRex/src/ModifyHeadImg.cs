/*
 * Lets the user replace their avatar either by cropping a square from a local picture or by
 * picking one of 50 built-in heads, and keeps a 100x100 and a 40x40 preview in step with the
 * choice. A local file is decoded into imgLocal and shown scaled inside pbLocalHead. A draggable
 * crystalPanel frame (plCut) sits on top, and each release of the frame maps its rectangle back
 * onto imgLocal to rebuild both previews. Clicking a built-in tile stores its id in
 * nCurrClkSysHeadId, and that id takes precedence over a loaded local picture. On Confirm, flags 1
 * and 2 send a packet through the chat server and block the UI until the owner calls StopBlock.
 * Flags 0 and 99 hand the big preview to the parent form instead.
 */
using System;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MelsaRia.RealComForm ;
using MelsaRia.RealComControl;
using System.IO;
using PelveRex.userControl;
using MelsaRia.RealComControl.RealComButton;
using System.Diagnostics;
namespace PelveRex
{
    /// <summary>
    /// The designer controls only exist when the (Image, int) constructor runs InitializeComponent,
    /// so the parameterless constructor leaves every control null. The crop panel, built-in grid,
    /// tool buttons and OK/Cancel buttons are created in the Load handler, so anything that touches
    /// them must run after Load.
    /// </summary>
    public class ModifyHeadImg : MelsaRia.RealComForm.RealComBaseForm 
    {
        /// <summary>
        /// One built-in avatar: id is its 1-based position in the grid, imgSmallHead is a 40x40
        /// resample of imgBigHead, and pbHead is its clickable tile. Being a struct, each value
        /// stored in _htSysHeads is a copy.
        /// </summary>
        public struct SYSHEAD
        {
            public int id;
            public Image imgSmallHead ;
            public Image imgBigHead;
            public PictureBox pbHead;
            public Color clrRound;
        }
        /// <summary>
        /// Stays null in this form, so Dispose only reaches the base class.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        #region 窗体控件
        private PelveRex.userControl.CloudRealPanel plClient;             // 窗体主Panel
        private Panel plSysHeads = null;                                    // 系统Panel
        private Panel plLocalHead = null;                                   // 本地头像Panel
        private PictureBox pbLocalHead = null;                              // 本地头像修剪框
        private PictureBox pbRotateLeft = null;                             // 向左旋转
        private PictureBox pbRotateRight = null;                            // 向右旋转
        private PictureBox pbIfNetLine = null;                              // 是否带网格
        /// <summary>
        /// Recreated on every successful local load, with the previous instance disposed first; its
        /// Location and Size, relative to pbLocalHead, are the crop rectangle that CutAndShowImage
        /// reads.
        /// </summary>
        private crystalPanel plCut = null;                                  // 加载图片后显示的修剪框

        // 预览控件
        private Label lbPreview;
        private PictureBox pbPreviewBig;
        private Label lbBigSize;
        private PictureBox pbPreviewSmall;
        private Label lbSmallSize;

        // 我使用过的头像控件
        private Label lbUsedHeadImg;
        private PictureBox pbUsedHead1;
        private PictureBox pbUsedHead2;
        private PictureBox pbUsedHead3;

        // 功能选择区
        private Panel plBottom;
        private PictureBox pbLocalImg;
        private PictureBox pbTakePhoto;
        private PictureBox pbSysHeads;
        private PictureBox pbLocalImg1;
        private PictureBox pbTakePhoto1;
        private PictureBox pbSysHeads1;
        private Label lbLocalImg;
        private Label lbTakePhoto;
        private Label lbSysHeads;

        private Label lbTips;

        // 颜色定义区
        private Color clrBaseColor = Common_s.formBackColor;
        private Color mainPanelClr = Color.FromArgb(247, 247, 247);
        private Color clrTabClkBackColor = Color.FromArgb(247, 247, 247);
        private Color clrTabClkForeColor = Color.FromArgb(27, 76, 138);

        private MelsaRia.RealComControl.RealComButton.RealComButton btnConfirm = null;
        private MelsaRia.RealComControl.RealComButton.RealComButton btnCancel = null;

        /// <summary>
        /// Full-resolution decode of the chosen file; the rotate buttons turn it in place and every
        /// crop is mapped back into its pixels, so previews keep the source resolution rather than
        /// the on-screen one.
        /// </summary>
        private System.Drawing.Image imgLocal = null;           // 本地选取的图片

        /// <summary>
        /// Key is the tile's Rectangle and value is its SYSHEAD; lookups by clicked PictureBox scan
        /// all entries, and Hashtable enumeration order is unrelated to id.
        /// </summary>
        private Hashtable _htSysHeads;
        /// <summary>
        /// True only between a left press and the release on plCut; plCut_MouseMove moves the frame
        /// only while it is set.
        /// </summary>
        private bool blIfClk = false;                           // 鼠标左键是否单击
        /// <summary>
        /// Set once a local picture has loaded; SendImgToServer uploads the big preview only when
        /// this is true and no built-in id is selected.
        /// </summary>
        private bool blIfSetLocalImg = false;
        private bool _isMouseMovePlCut = false;

        /// <summary>
        /// Press point inside plCut's own coordinates, so the drag delta is the cursor's offset
        /// from where it grabbed the frame.
        /// </summary>
        private int nStartDownX = -1;
        private int nStartDownY = -1;
        private int nEndDownX = 0;
        private int nEndDownY = 0;

        private Size szPriv;

        /// <summary>
        /// Grid-line state for the crop frame, starting on; each toggle flips it and passes it to
        /// plCut.
        /// </summary>
        private bool blIfNet = true;

        private Size szMax = new Size(130, 130);
        /// <summary>
        /// Preferred crop frame size; InitImgEditerLoc shrinks it when the displayed picture is
        /// narrower or shorter than 100 pixels.
        /// </summary>
        private Size szCutDefault = new Size(100, 100);

        /// <summary>
        /// Joined to the user id only on Confirm; for user 42, StopBlock saves to
        /// StartupPath\Users\42\42_my_head, with no extension added here.
        /// </summary>
        private string _strNewImgDirectory = "image";
        private string _strNewImgFileName = "my_head";

        /// <summary>
        /// Tab background images: down marks the selected source tab, over is applied to the other
        /// two.
        /// </summary>
        private Image imgBtnDown = CloudRealImage.getImage(@"image\modifyHeadImg\down.png");
        private Image imgBtnOver = CloudRealImage.getImage(@"image\modifyHeadImg\over.png");

        /// <summary>
        /// Shared hover flag for the rotate and grid buttons: entering shifts a button 2 px right
        /// and down and sets this, and leaving shifts it back only if it is set.
        /// </summary>
        private bool blIsMouseMove = false;

        /// <summary>
        /// Read from Common_s.CurrUserId at construction and replaceable through SetCurrUserId; it
        /// names both the saved file and its folder.
        /// </summary>
        private int _currUserId = 0;
        #endregion //窗体控件

        /// <summary>
        /// Becomes true when a local picture loads or a built-in tile is clicked, and nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool isChangedHead = false;		           // 是否改过头像
        /// <summary>
        /// -1 means no built-in head is chosen; a tile click stores 1 to 50, and loading a local
        /// picture resets it to -1 so the upload path is taken.
        /// </summary>
        private int nCurrClkSysHeadId;                      // 当前点击的系统头像ID
        private Image imgUsedHeadOne;                       // 使用过头像被点击后的1号图片
        private Image imgUsedHeadTwo;                       // 使用过头像被点击后的2号图片
        private Image imgUsedHeadThree;                     // 使用过头像被点击后的3号图片
        private Image imgCurrHead;                          // 当前头像(指文件需要上传的服务器头像)

        public delegate void UpdateNewHeadDelegate();
        /// <summary>
        /// Called by StopBlock on success with no null check, so the owner must register it through
        /// SetUpdateHeadDeleg before that call.
        /// </summary>
        private UpdateNewHeadDelegate _updateNewHead = null;

        /// <summary>
        /// Used by SendImgToServer without a null check; SetChatServer must be called before
        /// Confirm whenever nSaveToFlag is 1 or 2 and a new head was chosen.
        /// </summary>
        private SendPacketToChatServer _sendPacketToChatServer = null;//发送message的消息对象
        private SendPacketToMobileServer _sendPacketToMobileServer = null;//发送message的消息对象

        /// <summary>
        /// Chooses the Confirm path: 1 or 2 enter the server branch first, 0 and 99 pass the image
        /// to ParentControl, and any other value makes Confirm do nothing.
        /// </summary>
        private int nSaveToFlag = 1; 
        /// <summary>
        /// Invoked by Cancel without a null check, so the owner must assign EventHandlerCancel.
        /// </summary>
        private EventHandler _eventHandlerCancel = null;
        /// <summary>
        /// Holds the big preview that was uploaded, so StopBlock can write the same pixels to disk;
        /// it stays null for a built-in choice, and then nothing is saved.
        /// </summary>
        private Image _newHeadImg = null;
        /// <summary>
        /// Cast to ModifyConForm_PermitRepeat in the non-server Confirm path.
        /// </summary>
        private Control _parentControl = null;

        public EventHandler EventHandlerCancel
        {
            get { return _eventHandlerCancel; }
            set { _eventHandlerCancel = value; }
        }

        public Control ParentControl
        {
            get { return _parentControl; }
            set { _parentControl = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the fixed controls; the take-photo tab and the three used-head boxes start
        /// hidden, and lbTips is created here but only parented into plBottom during Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyHeadImg));
            this.plClient = new PelveRex.userControl.CloudRealPanel();
            this.lbSysHeads = new System.Windows.Forms.Label();
            this.lbTakePhoto = new System.Windows.Forms.Label();
            this.lbLocalImg = new System.Windows.Forms.Label();
            this.pbSysHeads1 = new System.Windows.Forms.PictureBox();
            this.pbTakePhoto1 = new System.Windows.Forms.PictureBox();
            this.pbLocalImg1 = new System.Windows.Forms.PictureBox();
            this.pbSysHeads = new System.Windows.Forms.PictureBox();
            this.pbTakePhoto = new System.Windows.Forms.PictureBox();
            this.pbLocalImg = new System.Windows.Forms.PictureBox();
            this.plBottom = new System.Windows.Forms.Panel();
            this.pbUsedHead3 = new System.Windows.Forms.PictureBox();
            this.pbUsedHead2 = new System.Windows.Forms.PictureBox();
            this.pbUsedHead1 = new System.Windows.Forms.PictureBox();
            this.lbUsedHeadImg = new System.Windows.Forms.Label();
            this.lbSmallSize = new System.Windows.Forms.Label();
            this.pbPreviewSmall = new System.Windows.Forms.PictureBox();
            this.lbBigSize = new System.Windows.Forms.Label();
            this.pbPreviewBig = new System.Windows.Forms.PictureBox();
            this.lbPreview = new System.Windows.Forms.Label();
            this.lbTips = new System.Windows.Forms.Label();
            this.plClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSysHeads1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTakePhoto1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLocalImg1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSysHeads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTakePhoto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLocalImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUsedHead3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUsedHead2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUsedHead1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreviewSmall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreviewBig)).BeginInit();
            this.SuspendLayout();
            // 
            // plClient
            // 
            this.plClient.Controls.Add(this.lbSysHeads);
            this.plClient.Controls.Add(this.lbTakePhoto);
            this.plClient.Controls.Add(this.lbLocalImg);
            this.plClient.Controls.Add(this.pbSysHeads1);
            this.plClient.Controls.Add(this.pbTakePhoto1);
            this.plClient.Controls.Add(this.pbLocalImg1);
            this.plClient.Controls.Add(this.pbSysHeads);
            this.plClient.Controls.Add(this.pbTakePhoto);
            this.plClient.Controls.Add(this.pbLocalImg);
            this.plClient.Controls.Add(this.plBottom);
            this.plClient.Controls.Add(this.pbUsedHead3);
            this.plClient.Controls.Add(this.pbUsedHead2);
            this.plClient.Controls.Add(this.pbUsedHead1);
            this.plClient.Controls.Add(this.lbUsedHeadImg);
            this.plClient.Controls.Add(this.lbSmallSize);
            this.plClient.Controls.Add(this.pbPreviewSmall);
            this.plClient.Controls.Add(this.lbBigSize);
            this.plClient.Controls.Add(this.pbPreviewBig);
            this.plClient.Controls.Add(this.lbPreview);
            this.plClient.Location = new System.Drawing.Point(3, 33);
            this.plClient.Name = "plClient";
            this.plClient.Size = new System.Drawing.Size(460, 367);
            this.plClient.TabIndex = 4;
            this.plClient.Paint += new System.Windows.Forms.PaintEventHandler(this.plClient_Paint);
            // 
            // lbSysHeads
            // 
            this.lbSysHeads.AutoSize = true;
            this.lbSysHeads.Location = new System.Drawing.Point(22, 128);
            this.lbSysHeads.Name = "lbSysHeads";
            this.lbSysHeads.Size = new System.Drawing.Size(53, 12);
            this.lbSysHeads.TabIndex = 18;
            this.lbSysHeads.Text = "系统头像";
            // 
            // lbTakePhoto
            // 
            this.lbTakePhoto.AutoSize = true;
            this.lbTakePhoto.Location = new System.Drawing.Point(22, 202);
            this.lbTakePhoto.Name = "lbTakePhoto";
            this.lbTakePhoto.Size = new System.Drawing.Size(53, 12);
            this.lbTakePhoto.TabIndex = 17;
            this.lbTakePhoto.Text = "自拍头像";
            this.lbTakePhoto.Visible = false;
            // 
            // lbLocalImg
            // 
            this.lbLocalImg.AutoSize = true;
            this.lbLocalImg.Location = new System.Drawing.Point(23, 58);
            this.lbLocalImg.Name = "lbLocalImg";
            this.lbLocalImg.Size = new System.Drawing.Size(53, 12);
            this.lbLocalImg.TabIndex = 16;
            this.lbLocalImg.Text = "本地图片";
            // 
            // pbSysHeads1
            // 
            this.pbSysHeads1.Image = ((System.Drawing.Image)(resources.GetObject("pbSysHeads1.Image")));
            this.pbSysHeads1.Location = new System.Drawing.Point(19, 120);
            this.pbSysHeads1.Name = "pbSysHeads1";
            this.pbSysHeads1.Size = new System.Drawing.Size(61, 28);
            this.pbSysHeads1.TabIndex = 15;
            this.pbSysHeads1.TabStop = false;
            // 
            // pbTakePhoto1
            // 
            this.pbTakePhoto1.Image = ((System.Drawing.Image)(resources.GetObject("pbTakePhoto1.Image")));
            this.pbTakePhoto1.Location = new System.Drawing.Point(19, 194);
            this.pbTakePhoto1.Name = "pbTakePhoto1";
            this.pbTakePhoto1.Size = new System.Drawing.Size(61, 28);
            this.pbTakePhoto1.TabIndex = 14;
            this.pbTakePhoto1.TabStop = false;
            this.pbTakePhoto1.Visible = false;
            // 
            // pbLocalImg1
            // 
            this.pbLocalImg1.Image = ((System.Drawing.Image)(resources.GetObject("pbLocalImg1.Image")));
            this.pbLocalImg1.Location = new System.Drawing.Point(19, 51);
            this.pbLocalImg1.Name = "pbLocalImg1";
            this.pbLocalImg1.Size = new System.Drawing.Size(60, 28);
            this.pbLocalImg1.TabIndex = 13;
            this.pbLocalImg1.TabStop = false;
            // 
            // pbSysHeads
            // 
            this.pbSysHeads.Image = ((System.Drawing.Image)(resources.GetObject("pbSysHeads.Image")));
            this.pbSysHeads.Location = new System.Drawing.Point(29, 94);
            this.pbSysHeads.Name = "pbSysHeads";
            this.pbSysHeads.Size = new System.Drawing.Size(38, 25);
            this.pbSysHeads.TabIndex = 12;
            this.pbSysHeads.TabStop = false;
            // 
            // pbTakePhoto
            // 
            this.pbTakePhoto.Image = ((System.Drawing.Image)(resources.GetObject("pbTakePhoto.Image")));
            this.pbTakePhoto.Location = new System.Drawing.Point(35, 163);
            this.pbTakePhoto.Name = "pbTakePhoto";
            this.pbTakePhoto.Size = new System.Drawing.Size(28, 30);
            this.pbTakePhoto.TabIndex = 11;
            this.pbTakePhoto.TabStop = false;
            this.pbTakePhoto.Visible = false;
            // 
            // pbLocalImg
            // 
            this.pbLocalImg.Image = ((System.Drawing.Image)(resources.GetObject("pbLocalImg.Image")));
            this.pbLocalImg.Location = new System.Drawing.Point(29, 25);
            this.pbLocalImg.Name = "pbLocalImg";
            this.pbLocalImg.Size = new System.Drawing.Size(38, 25);
            this.pbLocalImg.TabIndex = 10;
            this.pbLocalImg.TabStop = false;
            // 
            // plBottom
            // 
            this.plBottom.AutoScroll = true;
            this.plBottom.Location = new System.Drawing.Point(94, 23);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(224, 293);
            this.plBottom.TabIndex = 9;
            // 
            // pbUsedHead3
            // 
            this.pbUsedHead3.Location = new System.Drawing.Point(420, 290);
            this.pbUsedHead3.Name = "pbUsedHead3";
            this.pbUsedHead3.Size = new System.Drawing.Size(28, 28);
            this.pbUsedHead3.TabIndex = 8;
            this.pbUsedHead3.TabStop = false;
            this.pbUsedHead3.Visible = false;
            // 
            // pbUsedHead2
            // 
            this.pbUsedHead2.Location = new System.Drawing.Point(379, 290);
            this.pbUsedHead2.Name = "pbUsedHead2";
            this.pbUsedHead2.Size = new System.Drawing.Size(28, 28);
            this.pbUsedHead2.TabIndex = 7;
            this.pbUsedHead2.TabStop = false;
            this.pbUsedHead2.Visible = false;
            // 
            // pbUsedHead1
            // 
            this.pbUsedHead1.Location = new System.Drawing.Point(340, 290);
            this.pbUsedHead1.Name = "pbUsedHead1";
            this.pbUsedHead1.Size = new System.Drawing.Size(28, 28);
            this.pbUsedHead1.TabIndex = 6;
            this.pbUsedHead1.TabStop = false;
            this.pbUsedHead1.Visible = false;
            // 
            // lbUsedHeadImg
            // 
            this.lbUsedHeadImg.AutoSize = true;
            this.lbUsedHeadImg.Location = new System.Drawing.Point(340, 269);
            this.lbUsedHeadImg.Name = "lbUsedHeadImg";
            this.lbUsedHeadImg.Size = new System.Drawing.Size(101, 12);
            this.lbUsedHeadImg.TabIndex = 5;
            this.lbUsedHeadImg.Text = "我使用过的头像：";
            this.lbUsedHeadImg.Visible = false;
            // 
            // lbSmallSize
            // 
            this.lbSmallSize.AutoSize = true;
            this.lbSmallSize.Location = new System.Drawing.Point(374, 231);
            this.lbSmallSize.Name = "lbSmallSize";
            this.lbSmallSize.Size = new System.Drawing.Size(35, 12);
            this.lbSmallSize.TabIndex = 4;
            this.lbSmallSize.Text = "40*40";
            // 
            // pbPreviewSmall
            // 
            this.pbPreviewSmall.Location = new System.Drawing.Point(371, 180);
            this.pbPreviewSmall.Name = "pbPreviewSmall";
            this.pbPreviewSmall.Size = new System.Drawing.Size(40, 40);
            this.pbPreviewSmall.TabIndex = 3;
            this.pbPreviewSmall.TabStop = false;
            // 
            // lbBigSize
            // 
            this.lbBigSize.AutoSize = true;
            this.lbBigSize.Location = new System.Drawing.Point(369, 145);
            this.lbBigSize.Name = "lbBigSize";
            this.lbBigSize.Size = new System.Drawing.Size(47, 12);
            this.lbBigSize.TabIndex = 2;
            this.lbBigSize.Text = "100*100";
            // 
            // pbPreviewBig
            // 
            this.pbPreviewBig.Location = new System.Drawing.Point(340, 37);
            this.pbPreviewBig.Name = "pbPreviewBig";
            this.pbPreviewBig.Size = new System.Drawing.Size(100, 100);
            this.pbPreviewBig.TabIndex = 1;
            this.pbPreviewBig.TabStop = false;
            // 
            // lbPreview
            // 
            this.lbPreview.AutoSize = true;
            this.lbPreview.Location = new System.Drawing.Point(340, 19);
            this.lbPreview.Name = "lbPreview";
            this.lbPreview.Size = new System.Drawing.Size(35, 12);
            this.lbPreview.TabIndex = 0;
            this.lbPreview.Text = "预览:";
            // 
            // lbTips
            // 
            this.lbTips.AutoSize = true;
            this.lbTips.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lbTips.Location = new System.Drawing.Point(9, 20);
            this.lbTips.Name = "lbTips";
            this.lbTips.Size = new System.Drawing.Size(191, 120);
            this.lbTips.TabIndex = 0;
            this.lbTips.Text = "您可以选择以下一种方式更换头像:\r\n\r\n本地图片:选择一张本地图片编辑后\r\n      " +
    "   上传为头像\r\n\r\n自拍头像:通过摄像头拍照编辑后上\r\n         传为头像\r\n\r\n系统头像" +
    ":选择一张系统图片直接上\r\n         传为头像";
            // 
            // ModifyHeadImg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(466, 402);
            this.Controls.Add(this.plClient);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ModifyHeadImg";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "更换头像";
            this.Load += new System.EventHandler(this.ModifyHeadImg_Load);
            this.Controls.SetChildIndex(this.plClient, 0);
            this.plClient.ResumeLayout(false);
            this.plClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSysHeads1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTakePhoto1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLocalImg1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSysHeads)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTakePhoto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLocalImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUsedHead3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUsedHead2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUsedHead1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreviewSmall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreviewBig)).EndInit();
            this.ResumeLayout(false);

        }

        public ModifyHeadImg()
        {

        }

        /// <summary>
        /// img, when given, becomes the initial preview; flag is stored as nSaveToFlag and decides
        /// what Confirm does.
        /// </summary>
        public ModifyHeadImg(System.Drawing.Image img,int flag)
        {
            // Must come first, because SetInitHead below returns without drawing while the preview
            // boxes are still null.
            InitializeComponent();
            // These styles double-buffer the form's painting to cut flicker while controls are
            // dragged.
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);//解决拖动控件导致闪烁的问题
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);//双缓冲
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);// 用户可以分配透明度级别

            _htSysHeads = new Hashtable();
            // Starts with no built-in head chosen, so an untouched Confirm takes the local-image
            // branch.
            nCurrClkSysHeadId = -1;

            nSaveToFlag = flag;
            if (img != null)
            {
                imgCurrHead = img;
                // Resamples the caller's image into both preview boxes; imgCurrHead keeps the
                // original object.
                SetInitHead(imgCurrHead);
            }

            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            SetCenterScreen();
            SetUnableMaxForm();
            IsResize = false;
            FormSystemBtnSet = FormSystemBtn.MiniAndClose;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            // Captured once here; a later SetCurrUserId call before Confirm changes both the file
            // prefix and the save folder.
            _currUserId = Common_s.CurrUserId;
        }

        public void SetUpdateHeadDeleg(UpdateNewHeadDelegate value)
        {
            _updateNewHead = value;
        }
        /// <summary>
        /// Builds the run-time controls and pins the form to its current size by making the minimum
        /// and maximum sizes equal.
        /// </summary>
        private void ModifyHeadImg_Load(object sender, EventArgs e)
        {
            this.Text = "更换头像";
            
            this.MaximumSize = this.Size;
            this.MinimumSize = this.Size;
            ShowInTaskbar = true;
            this.Show();

            #region 构造GroupBox
            plSysHeads = new Panel();
            plSysHeads.Location = new Point(0, 0);
            // The 600 height is a placeholder that InitSysHeadsPosition replaces; the 20 px less
            // than plBottom leaves room beside the grid.
            plSysHeads.Size = new Size(plBottom.Width - 20, 600);
            plSysHeads.BackColor = System.Drawing.Color.Transparent;
            plSysHeads.AutoScroll = true;
            plSysHeads.MouseMove += new MouseEventHandler(plSysHeads_MouseMove);
            plSysHeads.Visible = false;

            plLocalHead = new Panel();
            plLocalHead.Location = new Point(0, 0);
            plLocalHead.Size = plBottom.Size;
            plLocalHead.BackColor = System.Drawing.Color.Transparent;
            Common_s.SetControlDrag(plLocalHead, this);
            plLocalHead.Visible = false;

            pbLocalHead = new PictureBox();
            pbLocalHead.Location = new Point(0, 0);
            // The bottom 40 px of the local panel are kept free for the row of tool buttons.
            pbLocalHead.Size = new Size(plLocalHead.Width, plLocalHead.Height - 40);
            pbLocalHead.BackColor = System.Drawing.Color.Transparent;
            plLocalHead.Controls.Add(pbLocalHead);

            pbRotateLeft = new PictureBox();
            int btnLeftWidth = 28;
            int btnLeftHeight = 28;
            // Three 28 px buttons plus spacing give 102; with the designer's 224x293 panel the row
            // starts at x = (224-102)/2 = 61 and y = 293-3-28 = 262.
            int interval = btnLeftWidth * 3 + 18;
            pbRotateLeft.Location = new Point((plLocalHead.Width - interval) / 2, plLocalHead.Height - 3 - btnLeftHeight);
            pbRotateLeft.Size = new Size(btnLeftWidth, btnLeftHeight);
            pbRotateLeft.Image = CloudRealImage.getImage(@"image/modifyHeadImg/05.png");
            // Wired to MouseDown, so rotation happens on press, not on release.
            pbRotateLeft.MouseDown += new MouseEventHandler(pbRotateLeft_Click);
            pbRotateLeft.MouseMove += new MouseEventHandler(pbRotateLeft_MouseMove);
            pbRotateLeft.MouseLeave += new EventHandler(pbRotateLeft_MouseLeave);

            pbRotateRight = new PictureBox();
            // Each later button is placed 6 px to the right of the previous one on the same row.
            pbRotateRight.Location = new Point(pbRotateLeft.Location.X + pbRotateLeft.Width + 6, pbRotateLeft.Location.Y);
            pbRotateRight.Size = new Size(btnLeftWidth, btnLeftHeight);
            pbRotateRight.Image = CloudRealImage.getImage(@"image/modifyHeadImg/06.png");
            pbRotateRight.MouseDown += new MouseEventHandler(pbRotateRight_Click);
            // All three tool buttons share one pair of hover handlers and the blIsMouseMove flag.
            pbRotateRight.MouseMove += new MouseEventHandler(pbRotateLeft_MouseMove);
            pbRotateRight.MouseLeave += new EventHandler(pbRotateLeft_MouseLeave);

            pbIfNetLine = new PictureBox();
            pbIfNetLine.Location = new Point(pbRotateRight.Location.X + pbRotateRight.Width + 6, pbRotateRight.Location.Y);
            pbIfNetLine.Size = new Size(btnLeftWidth, btnLeftHeight);
            pbIfNetLine.Image = CloudRealImage.getImage(@"image/modifyHeadImg/07.png");
            pbIfNetLine.MouseDown += new MouseEventHandler(pbIfNetLine_Click);
            pbIfNetLine.MouseMove += new MouseEventHandler(pbRotateLeft_MouseMove);
            pbIfNetLine.MouseLeave += new EventHandler(pbRotateLeft_MouseLeave);

            plLocalHead.Controls.Add(pbRotateLeft);
            plLocalHead.Controls.Add(pbRotateRight);
            plLocalHead.Controls.Add(pbIfNetLine);
            #endregion

            btnConfirm = new MelsaRia.RealComControl.RealComButton.RealComButton();
            btnConfirm.Font = new Font("宋体", 9.0f);
            btnConfirm.ForeColor = Color.Black;
            btnConfirm.Text = "确定";
            btnConfirm.Size = Common_s.COMMON_BUTTON_SIZE;
            // Centres the two buttons and their 20 px gap across the form width, 10 px above the
            // bottom of plClient.
            btnConfirm.Location = new Point((base.Width - (btnConfirm.Width * 2) - 20) / 2, plClient.Height - btnConfirm.Height - 10);
            btnConfirm.Click += new System.EventHandler(btnConfirm_Click);
            btnConfirm.BackColor = System.Drawing.Color.Transparent;

            btnCancel = new MelsaRia.RealComControl.RealComButton.RealComButton();
            btnCancel.Font = new Font("宋体", 9.0f);
            btnCancel.ForeColor = Color.Black;
            btnCancel.Text = "取消";
            btnCancel.Size = btnConfirm.Size;
            btnCancel.Location = new Point(btnConfirm.Location.X + btnConfirm.Width + 20, btnConfirm.Location.Y);
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            btnCancel.BackColor = System.Drawing.Color.Transparent;

            #region 主区域
            // Stretches plClient over the whole form below the 32 px title area, with a 2 px
            // margin.
            plClient.Size = new Size(base.Width - 4, base.Height - 34);
            plClient.Location = new Point(2, 32);
            plClient.BackColor = mainPanelClr;
            #endregion //主区域

            Common_s.SetControlDrag(plClient, this);                        // 设置标题栏可拖动
            Common_s.SetControlDrag(plBottom, this);
            Common_s.SetControlDrag(lbPreview, this);
            Common_s.SetControlDrag(pbPreviewBig, this);
            Common_s.SetControlDrag(pbPreviewSmall, this);
            Common_s.SetControlDrag(lbBigSize, this);
            Common_s.SetControlDrag(lbSmallSize, this);
            Common_s.SetControlDrag(lbUsedHeadImg, this);
            Common_s.SetControlDrag(pbUsedHead1, this);
            Common_s.SetControlDrag(pbUsedHead2, this);
            Common_s.SetControlDrag(pbUsedHead3, this);
            Common_s.SetControlDrag(lbTips, this);
            
            this.pbLocalImg.BackColor = System.Drawing.Color.Transparent;
            this.pbTakePhoto.BackColor = System.Drawing.Color.Transparent;
            this.pbSysHeads.BackColor = System.Drawing.Color.Transparent;
            this.pbLocalImg1.BackColor = System.Drawing.Color.Transparent;
            this.pbTakePhoto1.BackColor = System.Drawing.Color.Transparent;
            this.pbSysHeads1.BackColor = System.Drawing.Color.Transparent;
            this.lbLocalImg.BackColor = System.Drawing.Color.Transparent;
            this.lbSysHeads.BackColor = System.Drawing.Color.Transparent;
            this.lbTakePhoto.BackColor = System.Drawing.Color.Transparent;

            
            // Icon, tab image and label of each source tab all call the same handler on MouseDown,
            // so any part of the tab selects it.
            this.pbLocalImg.MouseDown += new MouseEventHandler(pbLocalImg_Click);
            this.pbLocalImg1.MouseDown += new MouseEventHandler(pbLocalImg_Click);
            this.lbLocalImg.MouseDown += new MouseEventHandler(pbLocalImg_Click);

            this.pbTakePhoto.MouseDown += new MouseEventHandler(pbTakePhoto_Click);
            this.pbTakePhoto1.MouseDown += new MouseEventHandler(pbTakePhoto_Click);
            this.lbTakePhoto.MouseDown += new MouseEventHandler(pbTakePhoto_Click);

            this.pbSysHeads.MouseDown +=  new MouseEventHandler(pbSysHeads_Click);
            this.pbSysHeads1.MouseDown += new MouseEventHandler(pbSysHeads_Click);
            this.lbSysHeads.MouseDown += new MouseEventHandler(pbSysHeads_Click);

            this.lbTakePhoto.BackColor = Color.Transparent;
            this.lbSysHeads.BackColor =  Color.Transparent;
            this.lbLocalImg.BackColor = Color.Transparent;

            this.BackColor = clrBaseColor;

            // 50 heads in 4 columns with 10 px spacing and 40x40 images give 13 rows; the grid
            // must exist before LoadSysHeads, which adds its tiles to plSysHeads.
            InitSysHeadsPosition(50, 4, 10, 40, 40);
            LoadSysHeads();

            // plSysHeads, plLocalHead and lbTips share plBottom; the tab handlers keep only one of
            // them visible.
            plBottom.Controls.Add(plSysHeads);
            plBottom.Controls.Add(plLocalHead);
            plBottom.Controls.Add(lbTips);

            
            plClient.Controls.Add(btnConfirm);
            plClient.Controls.Add(btnCancel);
            base.Controls.Add(plClient);
        }

        /// <summary>
        /// Undoes the 2 px hover shift, but only when the move handler applied it, so repeated
        /// leaves cannot drift the button.
        /// </summary>
        void pbRotateLeft_MouseLeave(object sender, EventArgs e)
        {
            if (blIsMouseMove)
            {
                PictureBox pb = (PictureBox)sender;
                pb.Location = new Point(pb.Location.X - 2, pb.Location.Y - 2);
                blIsMouseMove = !blIsMouseMove;
            }
        }

        /// <summary>
        /// The e.X &gt; 1 and e.Y &gt; 1 test ignores movement on the outer pixel edge; the tooltip
        /// is set again each time the shift is applied.
        /// </summary>
        void pbRotateLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (!blIsMouseMove)
            {
                if (e.X > 1 && e.Y > 1)
                {
                    PictureBox pb = (PictureBox)sender;
                    pb.Location = new Point(pb.Location.X + 2, pb.Location.Y + 2);
                    blIsMouseMove = !blIsMouseMove;

                    if(pb == pbRotateLeft)
                    {
                        Common_s.SetToolTip(pb, "右转", 3000, 500, 20, true);
                    }
                    else if(pb == pbRotateRight)
                    {
                        Common_s.SetToolTip(pb, "左转", 3000, 500, 20, true);
                    }
                    else if(pb == pbIfNetLine)
                    {
                        Common_s.SetToolTip(pb, "是否需要网格线", 3000, 500, 20, true);
                    }
                }
            }
        }
        public void SetChatServer(SendPacketToChatServer sendPacketToChatServer)
        {
            _sendPacketToChatServer = sendPacketToChatServer;
        }

        public void SetMobileServer(SendPacketToMobileServer sendPacketToMobileServer)
        {
            _sendPacketToMobileServer = sendPacketToMobileServer;
        }

        /// <summary>
        /// A null argument leaves the earlier stored image in place rather than clearing it.
        /// </summary>
        public void SetUsedHead(Image imgOne, Image imgTwo, Image imgThree)
        {
            if (imgOne != null)
            {
                imgUsedHeadOne = imgOne;
            }
            if (imgTwo != null)
            {
                imgUsedHeadTwo = imgTwo;
            }
            if (imgThree != null)
            {
                imgUsedHeadThree = imgThree;
            }
        }

        /// <summary>
        /// Only stores the image; unlike the constructor, it does not refresh the previews.
        /// </summary>
        public void SetCurrHead(Image imgHead)
        {
            if (imgHead != null)
            {
                imgCurrHead = imgHead;
            }
        }

        private void plClient_Paint(object sender, PaintEventArgs e)
        {
            this.DoubleBuffered = true;//提高gdi绘图效率
            Graphics g = e.Graphics;

            SolidBrush myBrush = new SolidBrush(Color.FromArgb(212, 210, 210));
            Pen p = new Pen(myBrush);

            Rectangle rt_1 = new Rectangle(new Point(0, 0), new Size(100, 100));
            g.DrawRectangle(p, new Rectangle(new Point(plBottom.Location.X - 5, plBottom.Location.Y - 5), new Size(plBottom.Width + 10, plBottom.Height + 10)));
            g.DrawRectangle(p, new Rectangle(new Point(pbPreviewBig.Location.X - 1, pbPreviewBig.Location.Y - 1), new Size(pbPreviewBig.Width + 2, pbPreviewBig.Height + 2)));
            g.DrawRectangle(p, new Rectangle(new Point(pbPreviewSmall.Location.X - 1, pbPreviewSmall.Location.Y - 1), new Size(pbPreviewSmall.Width + 2, pbPreviewSmall.Height + 2)));

            g.DrawLine(p, new Point(lbUsedHeadImg.Location.X, lbUsedHeadImg.Location.Y - 12), new Point(base.Width - 23, lbUsedHeadImg.Location.Y - 12));
            p.Dispose();
            myBrush.Dispose();
        }

        /// <summary>
        /// The image is assigned as is, not resampled to the 100x100 box, unlike SetPreviewSmall.
        /// </summary>
        public void SetPreviewBig(Image img)
        {
            pbPreviewBig.Image = img;
        }

        public void SetPreviewSmall(Image img)
        {
            // Resamples to the box size, 40x40, so any source size fills the small preview.
            Bitmap b = new Bitmap(img, this.pbPreviewSmall.Size);
            this.pbPreviewSmall.Image = b;
        }

        #region 控件相关
        /// <summary>
        /// Selects the local tab, asks ImageEditer for file bytes, and on success rebuilds the
        /// display, the crop frame and both previews; if no bytes come back, the tips text is shown
        /// again.
        /// </summary>
        void pbLocalImg_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.pbLocalImg1.Image = imgBtnDown;
                this.lbLocalImg.BackColor = clrTabClkBackColor;
                this.lbLocalImg.ForeColor = clrTabClkForeColor;

                this.pbTakePhoto1.Image = imgBtnOver;
                this.lbTakePhoto.BackColor = System.Drawing.Color.Transparent;
                this.lbTakePhoto.ForeColor = Color.Black;

                this.pbSysHeads1.Image = imgBtnOver;
                this.lbSysHeads.BackColor = System.Drawing.Color.Transparent;
                this.lbSysHeads.ForeColor = Color.Black;

                plSysHeads.Visible = false;
                plLocalHead.Visible = true;

                lbTips.Visible = false;

                ImageEditer tt = new ImageEditer();
                byte[] bt = null;
                if (tt.GetFileStream(ref bt))
                {
                    // imgLocal is decoded from the bytes and img is a copy of it: imgLocal feeds the
                    // crop math and rotation, and img is what gets scaled for display.
                    Stream stream = new MemoryStream(bt);
                    imgLocal = Image.FromStream(stream);
                    Bitmap img = new Bitmap(imgLocal);
                    img.SetResolution(imgLocal.Width, imgLocal.Height);
                    // Drops the frame from any earlier picture so only one crop frame exists.
                    if (plCut != null)
                    {
                        plCut.Dispose();
                    }
                    // ShowImage shrinks pbLocalHead to the scaled picture, so it is reset to the
                    // full area first; otherwise a new picture would be fitted into the last
                    // picture's box.
                    pbLocalHead.Size = new Size(plLocalHead.Width, plLocalHead.Height - 40);
                    ShowImage(ref img, ref pbLocalHead);

                    // The frame is built with CutAndShowImage as its callback, then sized by
                    // InitImgEditerLoc and centred on the displayed picture.
                    plCut = new crystalPanel(CutAndShowImage);
                    plCut.Size = InitImgEditerLoc();
                    plCut.Location = new Point((pbLocalHead.Width - plCut.Width) / 2, (pbLocalHead.Height - plCut.Height) / 2);
                    plCut.LocationChanged += new EventHandler(plCut_LocationChanged);
                    plCut.MouseMove += new MouseEventHandler(plCut_MouseMove);
                    plCut.MouseLeave += new EventHandler(plCut_MouseLeave);
                    plCut.MouseDown += new MouseEventHandler(plCut_MouseDown);
                    plCut.MouseUp += new MouseEventHandler(plCut_MouseUp);
                    szPriv = plCut.Size;
                    plCut.SetParentSize(pbLocalHead.Size);
                    pbLocalHead.Controls.Add(plCut);
                    // Builds the previews straight away so they match the initial centred frame
                    // before any drag.
                    CutAndShowImage();
                    // Clears any built-in choice so Confirm uploads this picture.
                    nCurrClkSysHeadId = -1;
                    blIfSetLocalImg = true;
                    isChangedHead = true;
                }
                else
                {
                    plSysHeads.Visible = false;
                    plLocalHead.Visible = false;
                    lbTips.Visible = true;
                }
            }
        }

        /// <summary>
        /// Only switches the tab highlight; the visible panel stays as it was, and this tab's
        /// controls start hidden.
        /// </summary>
        void pbTakePhoto_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.pbLocalImg1.Image = imgBtnOver;
                this.lbLocalImg.BackColor = System.Drawing.Color.Transparent;
                this.lbLocalImg.ForeColor = Color.Black;

                this.pbTakePhoto1.Image = imgBtnDown;
                this.lbTakePhoto.BackColor = clrTabClkBackColor;
                this.lbTakePhoto.ForeColor = clrTabClkForeColor;

                this.pbSysHeads1.Image = imgBtnOver;
                this.lbSysHeads.BackColor = System.Drawing.Color.Transparent;
                this.lbSysHeads.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Highlights the built-in tab and shows the grid; it does not change the current choice or
        /// previews.
        /// </summary>
        void pbSysHeads_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.pbLocalImg1.Image = imgBtnOver;
                this.lbLocalImg.BackColor = System.Drawing.Color.Transparent;
                this.lbLocalImg.ForeColor = Color.Black;

                this.pbTakePhoto1.Image = imgBtnOver;
                this.lbTakePhoto.BackColor = System.Drawing.Color.Transparent;
                this.lbTakePhoto.ForeColor = Color.Black;

                this.pbSysHeads1.Image = imgBtnDown;
                this.lbSysHeads.BackColor = clrTabClkBackColor;
                this.lbSysHeads.ForeColor = clrTabClkForeColor;

                plSysHeads.Visible = true;
                plLocalHead.Visible = false;

                lbTips.Visible = false;
            }
        }

        /// <summary>
        /// Maps the decoded file's RawFormat to an extension, returning null when nothing is loaded
        /// or the format is not BMP, GIF, JPEG or PNG.
        /// </summary>
        private string GetCurrLoadImgFileType()
        {
            if (imgLocal == null)
            {
                return null;
            }
            else
            {
                string _imgFileType = null;
                System.Drawing.Imaging.ImageFormat format = imgLocal.RawFormat;
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                {
                    _imgFileType = "bmp";
                }

                if (format.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                {
                     _imgFileType = "gif";
                }

                if (format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                {
                    _imgFileType = "jpg";
                }

                if (format.Equals(System.Drawing.Imaging.ImageFormat.Png))
                {
                    _imgFileType = "png";
                }
                return _imgFileType;
            }
        }
        /// <summary>
        /// The frame's bounds are in displayed-picture coordinates; ImageCutFromSrc rescales them
        /// onto imgLocal and produces 100x100 and 40x40 crops. It relies on plCut and imgLocal
        /// existing, which holds once a local picture has loaded.
        /// </summary>
        public void CutAndShowImage()
        {
            Rectangle rtDrawn = new Rectangle(plCut.Location,plCut.Size);
            Image imgBig = ImageCutFromSrc(imgLocal, pbLocalHead.Image, rtDrawn, 100, 100);
            Image imgSmall = ImageCutFromSrc(imgLocal, pbLocalHead.Image, rtDrawn, 40, 40);

            pbPreviewBig.Image = imgBig;
            pbPreviewSmall.Image = imgSmall;
        }
        #endregion // 控件相关

        #region 系统头像加载
        /// <summary>
        /// 载入系统头像
        /// </summary>
        private void LoadSysHeads()
        {
            // Adds each tile to the grid panel; enumeration order does not matter because every
            // tile already has its own Location.
            foreach (DictionaryEntry de in _htSysHeads)
            {
                Rectangle rt = (Rectangle)de.Key;
                SYSHEAD sHead = (SYSHEAD)de.Value;
                if (sHead.imgSmallHead != null)
                {
                    Image img = sHead.imgSmallHead;
                    plSysHeads.Controls.Add(sHead.pbHead);
                }
            }
        }

        /// <summary>
        /// 初始化系统头像位置
        /// </summary>
        /// <param name="sum">头像总数</param>
        /// <param name="columns">头像列数</param>
        /// <param name="space">头像间距</param>
        /// <param name="imgWidth">头像小图宽度</param>
        /// <param name="imgHeight">头像小图高度</param>
        public void InitSysHeadsPosition(int sum, int columns, int space, int imgWidth, int imgHeight)
        {
            #region 计算头像行数
            int rows = 0;
            int remainder = 0;
            
            // Rows are rounded up: 50 % 4 leaves 2, so 50 / 4 + 1 = 13 rows.
            if ((remainder = sum % columns) == 0)
            {
                rows = sum / columns;
            }
            else
            {
                rows = sum / columns + 1;
            }
            #endregion // 计算头像行数

            //  panel设置高度
            plSysHeads.Height = imgHeight * rows + space * rows + 20;
            // Tiles are 42x42 (image plus 2) and step imgWidth + space = 50 px, so the first row
            // sits at x = 1, 51, 101 and 151, leaving an 8 px gap.
            int x = 1,y = 1;
            int n = 0;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    n++;
                    // Stops placing tiles in the last row once the 50th is placed, so ids run from
                    // 1 to 50.
                    if (n > sum)
                        break;

                    SYSHEAD sHead = new SYSHEAD();
                    sHead.id = n;
                    Image img = Common_s.GetSysImageById(n,2);
                    // The 40x40 copy is drawn centred in the 42x42 grey tile, which leaves a 1 px
                    // grey edge as a border.
                    Bitmap imgSmall = new Bitmap(img,new Size(40,40));

                    sHead.imgSmallHead = imgSmall;
                    sHead.imgBigHead = img;
                    sHead.clrRound = Color.FromArgb(212,210,210);

                    Rectangle rt = new Rectangle();
                    rt.X = x;
                    rt.Y = y;
                    rt.Width = imgWidth + 2;
                    rt.Height = imgHeight + 2;


                    x = x + imgWidth + space;

                    PictureBox pb = new PictureBox();
                    pb.Location = new Point(rt.Left, rt.Top);
                    pb.Size = new Size(rt.Width, rt.Height);
                    pb.Image = imgSmall;
                    pb.SizeMode = PictureBoxSizeMode.CenterImage;

                    pb.BackColor = Color.FromArgb(212, 210, 210);
                    pb.MouseDown += new MouseEventHandler(plSysHeads_MouseDown);
                    pb.MouseMove += new MouseEventHandler(pbEachSysHead_MouseMove);
                    pb.MouseLeave += new EventHandler(pbEachSysHead_MouseLeave);
                    sHead.pbHead = pb;

                    AddHeadToHashtable(rt, sHead);
                }
                y = y + imgHeight + space;
                // Later rows restart at plSysHeads.Location.X, which Load sets to 0.
                x = plSysHeads.Location.X;
            }
        }

        /// <summary>
        /// 添加系统头像点击区域到Hashtable
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="sHead"></param>
        public void AddHeadToHashtable(Rectangle rt,SYSHEAD sHead)
        {
            if (_htSysHeads.Contains(rt))
            {
        
            }
            else
                _htSysHeads.Add(rt, sHead);

        }

        void plSysHeads_MouseMove(object sender, MouseEventArgs e)
        {
            int num = _htSysHeads.Count;
        }

        /// <summary>
        /// Attached to every tile, not to the panel; it finds the entry whose pbHead is the sender
        /// and makes it the current choice. The big preview receives the full image as is, while
        /// the small one receives the 40x40 copy.
        /// </summary>
        void plSysHeads_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                PictureBox pb = (PictureBox)sender;

                foreach (DictionaryEntry de in _htSysHeads)
                {
                    SYSHEAD shead = (SYSHEAD)de.Value;
                    PictureBox pbEachHead = shead.pbHead;
                    if (pbEachHead != null && pbEachHead.Equals(pb))
                    {
                        Rectangle rt = (Rectangle)de.Key;
                        // A non-negative id makes SendImgToServer send this head, even if a local
                        // picture was loaded earlier.
                        nCurrClkSysHeadId = shead.id;

                        pbPreviewSmall.Image = shead.imgSmallHead;
                        pbPreviewBig.Image = shead.imgBigHead;
                        isChangedHead = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hover highlight: the tile turns the form's base colour while the cursor moves over it.
        /// </summary>
        void pbEachSysHead_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            pb.BackColor = Common_s.formBackColor;
        }

        void pbEachSysHead_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            // After leaving, the tile is transparent, so the grey edge is gone and the panel shows
            // through around the image.
            pb.BackColor = Color.Transparent;
        }

        void  plSysHeads_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            foreach (DictionaryEntry de in _htSysHeads)
            {
                Rectangle rt = (Rectangle)de.Key;
                SYSHEAD sHead = (SYSHEAD)de.Value;

                Color clr = sHead.clrRound;
                using (Pen myPen = new Pen(clr))
                {
                    g.DrawRectangle(myPen,rt);
                }
            }
        }

        #endregion // 系统头像加载
        /// <summary>
        /// 显示本地选择图片，改变图片大小适应预览框
        /// </summary>
        /// <param name="imgSrc">源图</param>
        /// <param name="pbDes">预览框</param>
        private void ShowImage(ref Bitmap imgSrc, ref PictureBox pbDes)
        {
            if (imgSrc == null || pbDes == null)
                return;

            int srcWidth = imgSrc.Width;        // 原始图片宽度
            int srcHeight = imgSrc.Height;      // 原始图片高度

            int desWidth = pbDes.Width;         // 预览框宽度
            int desHeight = pbDes.Height;       // 预览框高度

            int x = 0, y = 0;
            float ratio = ((float)srcWidth) / ((float)srcHeight);
            // A picture that already fits keeps its own size; 100x80 in a 224x253 area sits at
            // (62, 86).
            if (srcWidth <= desWidth && srcHeight <= desHeight )
            {
                x = (desWidth - srcWidth) / 2;
                y = (desHeight - srcHeight) / 2;
                desWidth = srcWidth;
                desHeight = srcHeight;
            }
            else if (srcWidth <= desWidth && srcHeight > desHeight )
            {
                srcHeight = desHeight;
                srcWidth = (int)(srcHeight * ratio);
                x = (desWidth - srcWidth) / 2;
                desWidth = srcWidth;
            }
            else if (srcWidth > desWidth && srcHeight <= desHeight)
            {
                srcWidth = desWidth;
                srcHeight = (int)(srcWidth / ratio);
                y = (desHeight - srcHeight) / 2;
            }
            else   // 原始图片宽高都大于预览框
            {
                // For a landscape picture too large both ways, width decides: 800x600 becomes
                // 224x168 at y = 42.
                if (ratio >= (float)desWidth / (float)desHeight)   // 图片宽高比不小于预览框宽高比
                {
                    srcWidth = desWidth;
                    srcHeight = (int)(srcWidth / ratio);
                    y = (desHeight - srcHeight) / 2;
                    desHeight = srcHeight;
                }
                else
                {
                    // For a picture relatively narrower than the box and too large both ways,
                    // height decides: 600x800 becomes 189x253 at x = 17.
                    srcHeight = desHeight;
                    srcWidth = (int)(srcHeight * ratio);
                    x = (desWidth - srcWidth) / 2;

                }
            }
            Bitmap srcNew = new Bitmap(imgSrc, srcWidth, srcHeight);

            pbDes.Size = new Size(srcWidth, srcHeight);
            pbDes.Location = new Point(x, y);
            pbDes.Image = srcNew;
        }

        /// <summary>
        /// 设置本地图片最大宽高
        /// </summary>
        /// <param name="w">宽</param>
        /// <param name="h">高</param>
        public void SetSzMax(int w,int h)
        {
            szMax.Width = w;
            szMax.Height = h;
        }
        #region 本地头像图片修改区
        /// <summary>
        /// 图片旋转90度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbRotateLeft_Click(object sender, MouseEventArgs e)
        {
            Image img = imgLocal;
            if (pbLocalHead != null && img != null)
            {
                imgLocal.RotateFlip(RotateFlipType.Rotate90FlipNone);
                img = imgLocal;
                Bitmap srcBitmap = (Bitmap)img;
                pbLocalHead.Size = new Size(plLocalHead.Width, plLocalHead.Height - 40);
                ShowImage(ref srcBitmap, ref pbLocalHead);

                int nCutWidth = plCut.Width;
                int nCutHeight = plCut.Height;
                // Example: a 100 px frame over an 800x600 picture; after turning, the display is
                // 189x253, 100 still fits, and the frame recentres at (44, 76).
                if (plCut.Width > pbLocalHead.Width)
                    nCutWidth = pbLocalHead.Width;
                if (plCut.Height > pbLocalHead.Height)
                    nCutHeight = pbLocalHead.Height;
                // Takes the smaller side so the frame stays square after clamping.
                nCutWidth = nCutWidth < nCutHeight ? nCutWidth : nCutHeight;

                plCut.Size = new Size(nCutWidth,nCutWidth);
                plCut.Location = new Point((pbLocalHead.Width-plCut.Width) / 2, (pbLocalHead.Height-plCut.Height) / 2);
                plCut.SetParentSize(pbLocalHead.Size);
                CutAndShowImage();
            }
        }

        /// <summary>
        /// 图片反向旋转90度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbRotateRight_Click(object sender, MouseEventArgs e)
        {
            Image img = imgLocal;
            if (pbLocalHead  != null && img != null)
            {
                imgLocal.RotateFlip(RotateFlipType.Rotate270FlipNone);
                img = imgLocal;
                Bitmap srcBitmap = (Bitmap)img;
                pbLocalHead.Size = new Size(plLocalHead.Width, plLocalHead.Height - 40);
                ShowImage(ref srcBitmap, ref pbLocalHead);

                int nCutWidth = plCut.Width;
                int nCutHeight = plCut.Height;
                if (plCut.Width > pbLocalHead.Width)
                    nCutWidth = pbLocalHead.Width;
                if (plCut.Height > pbLocalHead.Height)
                    nCutHeight = pbLocalHead.Height;
                nCutWidth = nCutWidth < nCutHeight ? nCutWidth : nCutHeight;

                plCut.Size = new Size(nCutWidth, nCutWidth);
                plCut.Location = new Point((pbLocalHead.Width - plCut.Width) / 2, (pbLocalHead.Height - plCut.Height) / 2);
                plCut.SetParentSize(pbLocalHead.Size);
                CutAndShowImage();
            }
        }

        /// <summary>
        /// Ignored until a local picture has created the frame; otherwise it flips the grid flag
        /// and repaints the frame.
        /// </summary>
        void pbIfNetLine_Click(object sender, MouseEventArgs e)
        {
            if (plCut != null)
            {
                blIfNet = !blIfNet;
                plCut.SetIfNetFlag(blIfNet);
                plCut.Invalidate();
            }
        }

        /// <summary>
        /// Frame size from the displayed picture: both sides over 100 give 100x100, 80x200 gives
        /// 80x80, 224x60 gives 60x60, and a picture within 100 on both sides gets its own full
        /// size, the only case that can be non-square.
        /// </summary>
        private Size InitImgEditerLoc()
        {
            Size sizeLocation;
            if (pbLocalHead.Width <= szCutDefault.Width && pbLocalHead.Height <= szCutDefault.Height)
            {
                sizeLocation = pbLocalHead.Size;
            }
            else if (pbLocalHead.Width <= szCutDefault.Width && pbLocalHead.Height > szCutDefault.Height)
            {
                sizeLocation = new Size(pbLocalHead.Width, pbLocalHead.Width);
            }
            else if(pbLocalHead.Width > szCutDefault.Width && pbLocalHead.Height <= szCutDefault.Height)
            {
                sizeLocation = new Size(pbLocalHead.Height, pbLocalHead.Height);
            }
            else
            {
                sizeLocation = szCutDefault;
            }
            return sizeLocation;
        }

        private void plCut_LocationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Moves the frame by the cursor's offset from the press point, so the grabbed spot stays
        /// under the cursor; the move applies only while the cursor's in-frame position is positive
        /// and below the display box size.
        /// </summary>
        void plCut_MouseMove(object sender, MouseEventArgs e)
        {
            nEndDownX = e.X;
            nEndDownY = e.Y;
            int xpos = nEndDownX - nStartDownX;
            int ypos = nEndDownY - nStartDownY;

            float ratio = ((float)pbLocalHead.Width) / ((float)pbLocalHead.Height);
            if (blIfClk)
            {
                if (nEndDownX > 0 && nEndDownY > 0 && nEndDownX < pbLocalHead.Width && nEndDownY < pbLocalHead.Height)
                {
                    plCut.Location = new Point(plCut.Location.X + xpos, plCut.Location.Y + ypos);
                }
            }
        }

        void plCut_MouseLeave(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Records the grab point in the frame's own coordinates and starts the drag.
        /// </summary>
        void plCut_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                nStartDownX = e.X;
                nStartDownY = e.Y;
                blIfClk = true;
            }
        }

        /// <summary>
        /// Ends the drag and rebuilds both previews from the frame's final position.
        /// </summary>
        void plCut_MouseUp(object obj, MouseEventArgs e)
        {
            float ratio = ((float)pbLocalHead.Width) / ((float)pbLocalHead.Height);
            nEndDownX = e.X;
            nEndDownY = e.Y;
            int xpos = nEndDownX - nStartDownX;
            int ypos = nEndDownY - nStartDownY;

            blIfClk = false;

            CutAndShowImage();
        }
        #endregion //本地头像图片修改区
    
        /// <summary>
        /// 1 returns the big preview image and 2 the small one; any other value, or a missing box,
        /// gives null.
        /// </summary>
        public Image GetNewHead(int sizeFlag)
        {
            if (sizeFlag == 2)
            {
                if (pbPreviewSmall == null)
                    return null;
                return pbPreviewSmall.Image;
            }
            else if (sizeFlag == 1)
            {
                if (pbPreviewBig == null)
                    return null;
                return pbPreviewBig.Image;
            }
            return null;
        }

        // 点击确定按钮
        private void btnConfirm_Click(object obj,EventArgs e)
        {
            // Flag 2 matches this first test, so it always takes the server path.
            if(nSaveToFlag ==1 || nSaveToFlag ==2)
            {
                // Prefixing here means the saved name depends on _currUserId as it is at Confirm
                // time.
                _strNewImgFileName = _currUserId.ToString()+"_"+ _strNewImgFileName;
                SendImgToServer();
                // Disables editing while the server reply is awaited; the owner's StopBlock call
                // ends the wait.
                SetUIBlock();
            }
            else if (nSaveToFlag == 0 || nSaveToFlag == 2 || nSaveToFlag == 99)
            {
                // A null ParentControl casts to null and is skipped; a control of any other type
                // makes the cast throw.
                ModifyConForm_PermitRepeat newForm = (ModifyConForm_PermitRepeat)(this.ParentControl);
                if (newForm != null)
                {
                    if (pbPreviewBig.Image != null)
                    {
                        newForm.SetHead(pbPreviewBig.Image);
                    }
                }
                this.Close();
            }
        }
        /// <summary>
        /// Disposes the frame, calls the owner's cancel handler and closes.
        /// </summary>
        private void btnCancel_Click(object obj, EventArgs e)
        {
            if (plCut != null)
            {
                plCut.Dispose();
            }
            _eventHandlerCancel(this, e);
            this.Close();
        }
        #region 发送头像设置信息到服务器
        /// <summary>
        /// 发送头像修改信息到服务器
        /// </summary>
        private void SendImgToServer()
        {
            // 未点击系统头像
            if (nCurrClkSysHeadId == -1)
            {
                // Nothing chosen at all: the form closes without sending.
                if (!blIfSetLocalImg)
                {
                    this.Close();
                }
                else
                {
                    if (blIfSetLocalImg)
                    {
                        // Uploads what the big preview shows; the bytes come from
                        // PelbeRia.Common.getImageDate and are also sent Base64-encoded.
                        Image imgSrc = this.pbPreviewBig.Image;
                        byte[] bt = PelbeRia.Common.getImageDate(imgSrc);
                        String strBase64 = PelbeRia.Common.getImageBase64Code(bt);
                        int flag = 0;
                        // In the calls here, 0 in both flag bytes goes with uploaded image data,
                        // while 1 plus a head id marks a built-in head.
                        byte byteflag = System.Convert.ToByte(flag);
                        _sendPacketToChatServer.sendPacketModifyHead(byteflag, byteflag, bt, bt.Length, strBase64);
                        // Kept so StopBlock can save the exact uploaded image after the server
                        // accepts it.
                        _newHeadImg = imgSrc;
                    }
                }
            }
            else
            {
                //发送系统头像
                if(nCurrClkSysHeadId >= 0)
                {
                    int flag = 1;
                    byte byteflag = System.Convert.ToByte(flag);
                    byte byteHeadId = (byte)nCurrClkSysHeadId;
                    byte bt2 = byteHeadId;
                    _sendPacketToChatServer.sendPacketModifyHead(byteflag, bt2, null, 0, null);
                }  
            }
        }

        /// <summary>
        /// 保存修改后的图片文件到本地
        /// </summary>
        /// <param name="imgSrc">要保存的图片</param>
        /// <param name="directory">图片保存目录</param>
        /// <param name="fileName">保存图片名</param>
        public void SaveImgFileToLocal(Image imgSrc,string directory,string fileName)
        {
            // Any null image, or a blank directory or name, skips the save silently; the folder is
            // created on demand.
            if (imgSrc == null || string.IsNullOrWhiteSpace(directory) || string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            string path = directory + "\\" + fileName;
            imgSrc.Save(path.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// 获取当前服务器及本地保存的头像文件路径
        /// </summary>
        /// <returns></returns>
        public string GetNewHeadPath()
        {
            // Returns the bare file name, e.g. 42_my_head after Confirm, not a path; the fallback
            // only applies if the field is null.
            if (_strNewImgFileName == null)
            {
                _strNewImgFileName = this._strNewImgDirectory + @"/my_image.png";
            }
            return this._strNewImgFileName;
        }

        /// <summary>
        /// 将Stream转成byte[]
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] StreamToBytes(Stream stream)
        {
            // Reads from the current position into an array the size of the stream; the stream
            // is rewound afterwards, and any exception is printed and turned into null.
            try
            {
                byte[] bytes = new byte[stream.Length];
                int length = stream.Read(bytes, 0, bytes.Length);
                stream.Seek(0, SeekOrigin.Begin);
                return bytes;
            }
            catch (Exception ex)
            {
                Debug.Print(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 把byte[]转成Stream
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static Stream BytesToStream(byte[] bytes)
        {
            // The new MemoryStream wraps the given array and is left positioned at 0.
            Stream stream = new MemoryStream(bytes);
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }
        #endregion // 发送头像设置信息到服务器

        /// <summary>
        /// 实现图片区域剪裁并设置剪裁出的图片大小
        /// </summary>
        /// <param name="imgSrc">源图片</param>
        /// <param name="rtSrc">剪裁区域</param>
        /// <param name="nRetPixWidth">剪裁后显示的图片宽度</param>
        /// <param name="nRetPixHeight">剪裁后显示的图片高度</param>
        /// <returns>剪裁后的图片对象</returns>
        private Image ImageCut(Image imgSrc, Rectangle rtSrc, int nRetPixWidth, int nRetPixHeight)
        {
            // Copies rtSrc at 1:1 into its own bitmap, then resamples it to the requested size; a
            // null image, empty rectangle or non-positive size gives null.
            if (imgSrc == null || rtSrc.IsEmpty || nRetPixHeight <= 0 || nRetPixWidth <= 0)
                return null;

            Bitmap imgDest = new Bitmap(rtSrc.Width, rtSrc.Height);
            Graphics graphics = Graphics.FromImage(imgDest);

            Rectangle rtOut = new Rectangle(0, 0, rtSrc.Width, rtSrc.Height);
            graphics.DrawImage(imgSrc, rtOut, rtSrc, GraphicsUnit.Pixel);

            Bitmap imgNew = new Bitmap(imgDest, nRetPixWidth, nRetPixHeight);
            return imgNew;
        }

        /// <summary>
        /// 实现图片区域剪裁并设置剪裁出的图片大小
        /// </summary>
        /// <param name="imgSrc">源图片</param>
        /// <param name="imgModified">显示图片</param>
        /// <param name="rtSrc">剪裁区域</param>
        /// <param name="nRetPixWidth">剪裁后显示的图片宽度</param>
        /// <param name="nRetPixHeight">剪裁后显示的图片高度</param>
        /// <returns>剪裁后的图片对象</returns>
        private Image ImageCutFromSrc(Image imgSrc, Image imgModified, Rectangle rtSrc, int nRetPixWidth, int nRetPixHeight)
        {
            // rtSrc is in displayed-picture pixels, and imgModified supplies only the displayed
            // size. Each edge is converted to a fraction of that size and applied to imgSrc.
            // Because the display keeps the aspect ratio, a square frame maps to a square source
            // region.
            if (imgSrc == null || imgModified == null || rtSrc.IsEmpty)
                return null;

            float ratioWidth = (float)rtSrc.Width / (float)imgModified.Width;
            float ratioHeight = (float)rtSrc.Height / (float)imgModified.Height;
            float xRatio = (float)rtSrc.X / (float)imgModified.Width;
            float yRatio = (float)rtSrc.Y / (float)imgModified.Height;

            rtSrc.Width = (int)(rtSrc.Width / ratioWidth);
            rtSrc.Height = (int)(rtSrc.Height / ratioHeight);

            // Example: an 800x600 source shown as 224x168 with a 100x100 frame at (62, 34) maps to
            // x = 221, y = 121 and w = h = 357 in the source.
            int x = (int)(imgSrc.Width * xRatio);
            int y = (int)(imgSrc.Height * yRatio);
            int w = (int)(imgSrc.Width * ratioWidth);
            int h = (int)(imgSrc.Height * ratioHeight);

            Rectangle rtModified = new Rectangle(x,y,w,h);

            Bitmap imgDest = new Bitmap(rtModified.Width, rtModified.Height);
            Graphics graphics = Graphics.FromImage(imgDest);
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            Rectangle rtOut = new Rectangle(0, 0, w,h);
            graphics.DrawImage(imgSrc, rtOut, rtModified, GraphicsUnit.Pixel);
            graphics.Dispose();

            // The high-quality bicubic copy of the source region is then resampled to the
            // requested output size, such as 100x100 or 40x40.
            Bitmap imgNew = new Bitmap(imgDest, nRetPixWidth, nRetPixHeight);
            imgDest.Dispose();
            return imgNew;
        }


        /// <summary>
        /// Fills both previews with resampled copies of img; it returns without effect when img is
        /// null or the preview boxes do not exist yet.
        /// </summary>
        public void SetInitHead(Image img)
        {
            if (img == null || pbPreviewBig == null || pbPreviewSmall == null)
            {
                return;
            }
            Bitmap bigSrc = new Bitmap(img, pbPreviewBig.Size);
            Bitmap smallSrc = new Bitmap(img,pbPreviewSmall.Size);

            pbPreviewBig.Image = bigSrc;
            pbPreviewSmall.Image = smallSrc;
        }

        /// <summary>
        /// 设置界面阻塞
        /// </summary>
        public void SetUIBlock()
        {
            // Freezes every input that could change the choice while the server reply is pending;
            // several of these controls are created in Load, so this must run after Load.
            btnConfirm.Enabled = false;             // 确定按钮禁用
            pbLocalHead.Enabled = false;            // 本地修剪区域禁用
            pbLocalImg.Enabled = false;             // 本地图片选择按钮
            pbLocalImg1.Enabled = false;            // 本地图片选择按钮
            lbLocalImg.Enabled = false;             // 本地图片选择按钮

            pbTakePhoto.Enabled = false;            //自拍头像按钮
            lbTakePhoto.Enabled = false;            //自拍头像按钮

            pbSysHeads.Enabled = false;             // 系统头像按钮
            lbSysHeads.Enabled = false;             // 系统头像按钮
            pbIfNetLine.Enabled = false;            // 是否带网格
            pbRotateLeft.Enabled = false;           // 左旋转按钮
            pbRotateRight.Enabled = false;          // 右旋转按钮
            plSysHeads.Enabled = false;             // 系统头像区域

            pbUsedHead1.Enabled = false;            // 之前使用过头像1
            pbUsedHead2.Enabled = false;            // 之前使用过头像2
            pbUsedHead3.Enabled = false;            // 之前使用过头像3
        }

        public void StopBlock(bool isSucc)
        {
            if (isSucc)
            {
                _updateNewHead();  
                if (_newHeadImg != null)
                {
                    string file = Application.StartupPath + @"\Users\" + _currUserId.ToString();
                    string fileName = _strNewImgFileName;
                    SaveImgFileToLocal(_newHeadImg, file, fileName);
                }
                
            }
            this.Close();
        }

        /// <summary>
        /// 动态设置当前头像ID
        /// </summary>
        /// <param name="userId"></param>
        public void SetCurrUserId(int userId)
        {
            // Changing this after Confirm still moves the save folder used by StopBlock, but the
            // file name keeps the id it was given at Confirm.
            _currUserId = userId;
        }
        /// <summary>
        /// 动态获取当前头像拥有者ID
        /// </summary>
        /// <returns>
        /// 头像拥有者ID
        /// </returns>
        public int GetCurrUserId()
        {
            return _currUserId;
        }
    }
}
