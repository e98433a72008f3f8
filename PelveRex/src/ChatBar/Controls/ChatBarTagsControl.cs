/*
 * Lets a user enter up to five space-separated tags, by typing or by clicking suggestion chips
 * laid out in a panel below the text box. InitIntrestingTags fills the panel from one of five
 * fixed suggestion sets, and each click on the link label clears the panel and loads the next set
 * in the cycle 1, 2, 3, 4, 5, 1. A chip click appends its name only when CheckIsTagsRepeat allows
 * it. GetTags reads the box back with blank entries removed, SetInitSelectedTags preloads tags for
 * editing, and SetEnabled locks all inputs together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VallaZa.VallaZaResource;
using System.Collections;

namespace PelveRex.ChatBar.Controls
{
    public class ChatBarTagsControl : UserControl
    {
        /// <summary>
        /// Joins tags when they are written to the text box and splits them when it is read back,
        /// so typing, chip clicks and GetTags all depend on this one character.
        /// </summary>
        public const char TAGS_SEPARATOR_CHAR = ' ';
        private Panel panel1;
        private MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox tagsTextBox;
        private Label label2;
        private LinkLabel linkLabel1;
        private Label label1;
        /// <summary>
        /// Number of the suggestion set to load next, from 1 to 5; GetTagsFromState moves it on
        /// each time a set is loaded.
        /// </summary>
        private int tagStateCount = 1;
        private string[] tags1 = new string[]{"单身待解救","静待缘分","奋斗ing","减肥ing","幸福ing","热恋ing","完美主义","善良"};
        private string[] tags2 = new string[] { "富二代", "高富帅", "白富美", "矮穷挫", "奥特曼", "萌", "公务员", "学生", "码农" };
        private string[] tags3 = new string[] { "幽默", "乐观", "低调", "足球", "篮球", "乒乓球", "网球", "台球", "游泳", "瑜伽", "钓鱼" };
        private string[] tags4 = new string[] { "北京", "上海", "南京", "广州", "纽约", "东京", "到处飘", "火星", "地球" };
        private string[] tags5 = new string[] { "50后", "60后", "70后", "80后", "90后", "00后" };
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化一个新的实例。
        /// </summary>
        public ChatBarTagsControl()
        {
            InitializeComponent();
            this.SizeChanged += ChatBarTagsControl_SizeChanged;
        }

        void ChatBarTagsControl_SizeChanged(object sender, EventArgs e)
        {
            // The text box is docked to the top, so it follows the control's width; the chip panel
            // is kept to that width so GetLocation wraps chips at the visible edge.
            panel1.Size = new Size(tagsTextBox.Width, panel1.Height);
        }

        private void ChatBarTagsControl_Load(object sender, EventArgs e)
        {
            // Measures the link text so the link can be right-aligned against the control's width.
            Graphics g = linkLabel1.CreateGraphics();
            SizeF size = g.MeasureString(linkLabel1.Text,linkLabel1.Font);
            linkLabel1.Location = new Point((int)(this.Width - size.Width), linkLabel1.Location.Y);
            g.Dispose();
            tagsTextBox.Size = new Size(this.Width, tagsTextBox.Height);
            panel1.Size = new Size(tagsTextBox.Width, panel1.Height);
            panel1.BackColor = this.BackColor;
        }

        /// <summary>
        /// 初始化标签
        /// </summary>
        public void InitIntrestingTags()
        {
            SetInitIntrestingTags(GetTagsFromState(tagStateCount));
        }

        /// <summary>
        /// 初始化标签tags
        /// </summary>
        /// <param name="tagsList"></param>
        private void SetInitIntrestingTags(string[] tagsList)
        {
            for (int i = 0; i < tagsList.Length; i++)
            {
                string item = tagsList[i].Trim();
                ChatBarTagPanel panel = new ChatBarTagPanel(item);
                // The position must be computed before the chip is added, because GetLocation
                // measures from the last control already in the panel.
                panel.Location = GetLocation(panel.Width);
                panel.MouseClick += new MouseEventHandler(chatBarTag_Click);
                panel1.Controls.Add(panel);
            }
        }
        
        //初始化已选择的tags，针对编辑时刻的标签信息加载
        public void SetInitSelectedTags(string[] tagsList)
        {
            if (tagsList == null)
            {
                return;
            }
            // Writes the tags joined by single spaces with no trailing separator, so {"a", "b"}
            // becomes "a b", appended after any text already in the box.
            for (int i = 0; i < tagsList.Length; i++)
            {
                string item = tagsList[i].Trim();
                if (i < tagsList.Length-1)
                {
                    tagsTextBox.AppendText(item + ChatBarTagsControl.TAGS_SEPARATOR_CHAR);
                }
                else
                {
                    tagsTextBox.AppendText(item);
                }
            }
        }

        private void chatBarTag_Click(object sender, MouseEventArgs e)
        {

            if (e.Button != MouseButtons.Left)
                return;
            ChatBarTagPanel chatbartag = sender as ChatBarTagPanel;
            if (CheckIsTagsRepeat(chatbartag.TagName))
            {
                // The separator goes before the name, so a click on an empty box leaves a leading
                // space, which GetTags drops as a blank entry.
                tagsTextBox.AppendText(ChatBarTagsControl.TAGS_SEPARATOR_CHAR + chatbartag.TagName);
            }
        }

        /// <summary>
        /// 检查标签是否重复
        /// </summary>
        /// <returns></returns>
        private bool CheckIsTagsRepeat(string newTagName)
        {
            // Returns true when the tag may be appended. It returns false if the same tag is
            // already present or five other tags are present, and true for an empty box. With "a b
            // c d e" every new tag is refused, and with "a b" a click on "b" is refused.
            string content = tagsTextBox.Text.Trim();
            if (content.Length > 0)
            { 
                 string[] chatTags = content.Split(new char[] { ChatBarTagsControl.TAGS_SEPARATOR_CHAR}, StringSplitOptions.RemoveEmptyEntries);

                 int i = 0;
                for (int j = 0;j<chatTags.Length;j++)
                {
                    if (chatTags[j] != "")
                    {

                        if (chatTags[j] != newTagName)
                        {
                            i++;
                        }
                        else
                        {
                            return false;
                        }

                    }
                }
                if (i>=5)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        public string[] GetTags()
        {
            if (tagsTextBox == null)
            {
                return null;
            }
            string content = tagsTextBox.Text.Trim();
            // Empty pieces are filtered below, so "a  b" splits into "a", "", "b" and returns
            // {"a", "b"}; duplicates typed by hand are kept.
            string[] chatTags = content.Split(new char[] {ChatBarTagsControl.TAGS_SEPARATOR_CHAR});

            ArrayList tags=new ArrayList();

            for (int i = 0; i < chatTags.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(chatTags[i]) )
                {
                    tags.Add(chatTags[i]);
                }
            }
            
            string[] tagArr = (string[])tags.ToArray(typeof(string));
            return tagArr;
        }

        /// <summary>
        /// 根据当前panel已经存储的label控件获取下一个label的最佳位置
        /// </summary>
        private Point GetLocation(int addTagWidth)
        {
            // Chips are placed left to right with a 5-pixel gap and margin, and wrap under the
            // last chip when the next one would pass the panel's width. With the last chip at X 5
            // and 60 wide, a 50-wide chip in a 379-wide panel fits (5 + 60 + 5 + 50 = 120) and
            // goes at X 70 on the same row.
            int cell_x = 5;
            int cell_y = 5;
            int panelWidth = panel1.Width;

            int count = panel1.Controls.Count;
            if (count == 0)
            {
                return new Point(cell_x, cell_y);
            }
            int pos = count - 1;
            Point lastLocation = panel1.Controls[pos].Location;
            int lastWidth = panel1.Controls[pos].Width;
            if (panel1.Controls[pos].Location.X + lastWidth + cell_x+addTagWidth <= panelWidth)
            {
                return new Point(panel1.Controls[pos].Location.X + lastWidth + cell_x, panel1.Controls[pos].Location.Y);
            }
            else
            {
                return new Point(cell_x, panel1.Controls[pos].Location.Y + cell_y + panel1.Controls[pos].Height);
            }
        }
        
        /// <summary>
        /// 设置该页面的编辑权限
        /// </summary>
        /// <param name="enabled"></param>
        public void SetEnabled(bool enabled)
        {
            // Read-only keeps the tags visible but blocks edits; disabling the panel stops chip
            // clicks and disabling the link stops set rotation.
            tagsTextBox.ReadOnly=!enabled;
            panel1.Enabled = enabled;
            linkLabel1.Enabled = enabled;
        }

        private void linkLabel1_LinkClicked(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // Old chips are removed first so GetLocation starts again at the top-left for the new
            // set.
            Control[] oldChips = new Control[panel1.Controls.Count];
            panel1.Controls.CopyTo(oldChips, 0);
            panel1.Controls.Clear();
            foreach (Control oldChip in oldChips)
            {
                oldChip.Dispose();
            }
            InitIntrestingTags();
        }

        private string[] GetTagsFromState(int state)
        {
          // Advances tagStateCount for the next call but returns the set for the state passed in.
          // State 5 resets the counter to 1 and returns tags5, and any value outside 1 to 5
          // returns tags1.
          if (state >= 5)
          {
              tagStateCount = 1;
          }
          else
          {
              tagStateCount++;
          }
          switch(state)
          {
              case 1:
                  return tags1;
              case 2:
                  return tags2;
              case 3:
                  return tags3;
              case 4:
                  return tags4;
              case 5:
                  return tags5;
              default:
                  return tags1;
          }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        #region Load组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.tagsTextBox = new MelsaRia.VallaZaControl.VallaZaTextBox.VallaZaTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(0, 69);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(379, 74);
            this.panel1.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label2.Location = new System.Drawing.Point(0, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "您可能感兴趣的标签";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkColor = System.Drawing.Color.Blue;
            this.linkLabel1.Location = new System.Drawing.Point(339, 49);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(41, 12);
            this.linkLabel1.TabIndex = 13;
            this.linkLabel1.Text = "换一批";
            this.linkLabel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.linkLabel1_LinkClicked);
            // 
            // tagsTextBox
            // 
            this.tagsTextBox.AutoSize = true;
            this.tagsTextBox.BackColor = System.Drawing.Color.White;
            this.tagsTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.tagsTextBox.font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tagsTextBox.Ico = null;
            this.tagsTextBox.IcoPadding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.tagsTextBox.IfForbiddenSysKeys = false;
            this.tagsTextBox.IfNumOnly = false;
            this.tagsTextBox.Isico = false;
            this.tagsTextBox.IsPass = false;
            this.tagsTextBox.lines = new string[0];
            this.tagsTextBox.Location = new System.Drawing.Point(0, 0);
            this.tagsTextBox.MaxLength = 70;
            this.tagsTextBox.Multiline = false;
            this.tagsTextBox.Name = "tagsTextBox";
            this.tagsTextBox.PassChar = '\0';
            this.tagsTextBox.ReadOnly = false;
            this.tagsTextBox.Size = new System.Drawing.Size(380, 22);
            this.tagsTextBox.TabIndex = 11;
            this.tagsTextBox.text = "";
            this.tagsTextBox.TextBoxKeyEventEx = null;
            this.tagsTextBox.TextBoxKeyUp = null;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label1.Location = new System.Drawing.Point(1, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(215, 12);
            this.label1.TabIndex = 14;
            this.label1.Text = "最多支持5个标签，标签之间以空格分隔";
            // 
            // ChatBarTagsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tagsTextBox);
            this.Controls.Add(this.panel1);
            this.Name = "ChatBarTagsControl";
            this.Size = new System.Drawing.Size(380, 147);
            this.Load += new System.EventHandler(this.ChatBarTagsControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
