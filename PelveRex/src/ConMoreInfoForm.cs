/*
 * Shows a read-only dialog with one contact's avatar, name, mobile number, gender and mood phrase,
 * inside a skinned borderless base form. A caller builds it with optional ids and a stranger flag,
 * fills it through InitInfo or the single-field setters, and may assign MakeFriendsEventHandler
 * before showing it. On Load the form recolours its labels and moves the mood line up into the
 * birthday row, whose own labels stay hidden. Both buttons end by closing the form, and the
 * add-contact button first runs the stored callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelveRex.ChatBar;
using MelsaRia.RealComForm;

namespace PelveRex
{
    /// <summary>
    /// 联系人更多资料窗体
    /// </summary>
    public partial class ConMoreInfoForm : RealComBaseForm
    {
        /// <summary>
        /// Taken from Common_s.formBackColor when the form is built and applied to the form in
        /// Load.
        /// </summary>
        private Color baseClr = Common_s.formBackColor;

        private ChatBarMemberInfo barMemInfo = null;
        public ChatBarMemberInfo BarMemInfo
        {
            get { return barMemInfo; }
            set { barMemInfo = value; }
        }

        /// <summary>
        /// 是否为陌生人
        /// </summary>
        private bool isStranger = false;

        /// <summary>
        /// 加为联系人的回调
        /// </summary>
        private EventHandler makeFriendsEventHandler = null;
        /// <summary>
        /// Run by makeFriendsBtn_Click with the button as sender; when null, that click only closes
        /// the form.
        /// </summary>
        public EventHandler MakeFriendsEventHandler
        {
            get { return makeFriendsEventHandler; }
            set { makeFriendsEventHandler = value; }
        }

        private int userId = 0;
        private int uniqueId = 0;

        /// <summary>
        /// The window Name gets the uniqueId suffix when uniqueId is non-zero, otherwise the id
        /// suffix when id is positive; for example uniqueId 0 and id 42 give "ConMoreInfoForm42",
        /// while both at zero keep the designer name.
        /// </summary>
        public ConMoreInfoForm(int uniqueIdValue = 0, bool isStrangerValue = false, int id = 0)
        {
            InitializeComponent();
            this.Text = "更多资料";
            this.SetCenterScreen();
            this.IsResize = false;
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.btnClose;
            this.SetUnableMaxForm();
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            isStranger = isStrangerValue;
            if (isStranger)
            {
                makeFriendsBtn.Visible = true;
            }

            userId = id;
            uniqueId = uniqueIdValue;
            if (uniqueId != 0)
            {
                this.Name = "ConMoreInfoForm" + uniqueId.ToString();
            }
            else if (id > 0)
            {
                this.Name = "ConMoreInfoForm" + userId.ToString();
            }
        }

        private void ConMoreInfoForm_Load(object sender, EventArgs e)
        {
            this.BackColor = baseClr;

            // Each caption, each value label and the panel are passed to Common_s.SetControlDrag
            // together with this form.
            Common_s.SetControlDrag(pbHead, this);
            Common_s.SetControlDrag(lbName, this);
            Common_s.SetControlDrag(lbNameCap, this);
            Common_s.SetControlDrag(lbMobile, this);
            Common_s.SetControlDrag(lbMobileCap, this);
            Common_s.SetControlDrag(lbNickName, this);
            Common_s.SetControlDrag(lbNickNameCap, this);
            Common_s.SetControlDrag(lbMoodCap, this);
            Common_s.SetControlDrag(lbMood, this);
            Common_s.SetControlDrag(lbSex, this);
            Common_s.SetControlDrag(lbSexCap, this);
            Common_s.SetControlDrag(lbBirthCap, this);
            Common_s.SetControlDrag(lbBirthday, this);
            Common_s.SetControlDrag(panel1, this);

            lbName.BackColor = Color.Transparent;
            lbNameCap.BackColor = Color.Transparent;
            lbMobile.BackColor = Color.Transparent;
            lbMobileCap.BackColor = Color.Transparent;
            lbNickName.BackColor = Color.Transparent;
            lbNickNameCap.BackColor = Color.Transparent;
            lbMoodCap.BackColor = Color.Transparent;
            lbMood.BackColor = Color.Transparent;
            lbSex.BackColor = Color.Transparent;
            lbSexCap.BackColor = Color.Transparent;
            lbBirthCap.BackColor = Color.Transparent;

            // 心情短语显示在生日的位置
            lbMoodCap.Location = new Point(lbBirthCap.Location.X - 24, lbBirthCap.Location.Y);
            // The mood caption sits 24 pixels left of the birthday caption because its text is
            // longer; with the designer layout it lands at (77, 93) and the mood value at (151,
            // 93), in the row the hidden birthday labels occupy.
            lbMood.Location = lbBirthday.Location;

            makeFriendsBtn.Visible = false;
        }

        /// <summary>
        /// 初始化资料
        /// </summary>
        public void InitInfo(Image headImg, string nameInPhone, string phoneNum, string nickName, string sex, string mood)
        {
            // Null or blank arguments leave the current content in place, either an earlier image
            // or the designer's "-" placeholder.
            if (headImg != null)
            {
                pbHead.Image = headImg;
            }

            // The name label prefers nameInPhone and falls back to nickName; a blank nameInPhone
            // with nickName "Tom" shows "Tom".
            if (!string.IsNullOrWhiteSpace(nameInPhone))
            {
                lbName.Text = nameInPhone;
            }
            else if (!string.IsNullOrWhiteSpace(nickName))
            {
                lbName.Text = nickName;
            }

            if (!string.IsNullOrWhiteSpace(phoneNum))
            {
                lbMobile.Text = phoneNum;
            }

            if (!string.IsNullOrWhiteSpace(nickName))
            {
                lbNickName.Text = nickName;
            }

            if (!string.IsNullOrWhiteSpace(sex))
            {
                lbSex.Text = sex;
            }

            if (!string.IsNullOrWhiteSpace(mood))
            {
                lbMood.Text = mood;
            }

            // The title starts from nickName and is overwritten when nameInPhone is non-blank; a
            // null nickName concatenates as nothing, leaving only the suffix.
            this.Text = nickName + "的资料";
            if (!string.IsNullOrWhiteSpace(nameInPhone))
            {
                this.Text = nameInPhone + "的资料";
            }
        }

        /// <summary>
        /// 设置头像，尺寸不一致时缩放到头像框大小
        /// </summary>
        public void SetHeadImg(Image img)
        {
            if (img == null || pbHead == null)
            {
                return;
            }

            // An image of another size is redrawn into a new bitmap the size of pbHead, which the
            // designer sets to 40 by 40, so a 96 by 96 picture becomes a 40 by 40 copy; a matching
            // image is used as is.
            if (img.Height != pbHead.Height || img.Width != pbHead.Width)
            {
                Bitmap bmp = new Bitmap(img, pbHead.Width, pbHead.Height);
                pbHead.Image = bmp;
            }
            else
            {
                pbHead.Image = img;
            }
        }

        /// <summary>
        /// Unlike InitInfo, these setters copy the value as given, so null or blank text replaces
        /// the placeholder.
        /// </summary>
        public void SetName(string name)
        {
            if (lbName != null)
            {
                lbName.Text = name;
            }
        }

        public void SetPhoneNum(string phoneNum)
        {
            if (lbMobile != null)
            {
                lbMobile.Text = phoneNum;
            }
        }

        public void SetNickName(string nn)
        {
            if (lbNickName != null)
            {
                lbNickName.Text = nn;
            }
        }

        private void confirmBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void makeFriendsBtn_Click(object sender, EventArgs e)
        {
            // The callback runs before Close, so it still sees an open form; an exception from it
            // skips Close.
            if (makeFriendsEventHandler != null)
            {
                makeFriendsEventHandler(sender, e);
            }
            this.Close();
        }
    }
}
