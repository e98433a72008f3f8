/*
 * A digits-only account input with a drop-down list of saved numbers, drawn from two panels:
 * Inputpanel holds the text box and drop button, and Droppanel is added to and removed from
 * Controls to open and close the list. The control's Height is kept at the input row while closed
 * and grows by Droppanel's height while open, and dropState tracks which of the two holds. Items
 * are ComboxItem controls stacked inside DroppanelVector; AddItem, DeleteItem and ResetItems keep
 * itemNum, item positions and panel heights in step. Key handlers filter input, complete typed
 * prefixes from the list, and the mouse handlers swap the cached button and border images.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ComboxEx
{
    public partial class ComboxEx : UserControl
    {
        /// <summary>
        /// Must equal the number of ComboxItem children in DroppanelVector, because AddItem places
        /// the next item and sizes the panels from it and ResetItems tests it for zero.
        /// </summary>
        public int itemNum = 0;  //下拉框里面项目的个数
        /// <summary>
        /// Each item is drawn 2 pixels shorter than this, leaving a gap between stacked rows.
        /// </summary>
        private int itemHeight = 30;  //一项的高度
        private int inputPanelHeight = 28;  //输入框的高度
        private int dropButtonWidth = 28;   //打开菜单按钮的宽度
        /// <summary>
        /// True exactly while Droppanel is in this control's Controls; every path that adds or
        /// removes Droppanel sets it to match.
        /// </summary>
        public bool dropState = false;   //菜单是否是打开状态
        private Image dropBtnImage_Normal = null;   //菜单按钮常态背景图
        private Image dropBtnImage_MouseInTextBox = null;   //鼠标悬停在textbox上时候的菜单按钮背景图
        private Image dropBtnImage_MouseMove = null;    //鼠标悬停在菜单按钮上时候的菜单按钮背景图
        private Image inputPanelBkgImage_Focus = null;  //鼠标悬停时候的输入框背景图
        private Image inputPanelBkgImage_Normal = null;     //输入框常态背景图

        private MouseEventHandler textBoxMouseDownRightHandler = null;  //右击菜单handle
        private int textBoxMaxLength = 11;      //文本框里编辑的文字的长度
        private bool isTbGetFocus = false;  //文本框是否获得了焦点，有的时候right-opened菜单会让文本框失去焦点

        //构造函数
        public ComboxEx(int maxLength = 11)
            : base()
        {
            // Must run first: textBox and the panels used below are created here, and Droppanel is
            // not yet added to Controls, so the control starts with its list closed.
            InitializeComponent();

            LoadImages();
            // The limit applies to typing only; SetText and selectItem write Text directly.
            textBoxMaxLength = maxLength;
            textBox.MaxLength = textBoxMaxLength;
        }

        //载入图片
        private void LoadImages()
        {
            // The five images are loaded once here and only swapped between DropButton and
            // Inputpanel by the hover and drop handlers.
            this.dropBtnImage_Normal = TorraTixComboxImage.getImage("Image\\ComboxEx\\DropBtn-arrowOnly.png");
            this.dropBtnImage_MouseInTextBox = TorraTixComboxImage.getImage("Image\\ComboxEx\\DropBtn-right.png");
            this.dropBtnImage_MouseMove = TorraTixComboxImage.getImage("Image\\ComboxEx\\DropBtn-Push.png");
            this.inputPanelBkgImage_Focus = TorraTixComboxImage.getImage("Image\\ComboxEx\\EdgeFocus.PNG");
            this.inputPanelBkgImage_Normal = TorraTixComboxImage.getImage("Image\\ComboxEx\\EdgeNormal.PNG");
        }


        //重新计算combox框的大小
        public void ResizeCombox()
        {
            // Lays out from the current Width and Height: with the designer size 165x130,
            // Inputpanel becomes 165x28, the text area 137x26, Droppanel 165x102 at y 28, and
            // DropButton 28x26 at x 137.
            this.Inputpanel.Width = this.Width;
            this.Inputpanel.Height = inputPanelHeight;
            this.Inputpanel.Location = new Point(0, 0);


            this.backgroundpanel.Width = this.Inputpanel.Width - dropButtonWidth;
            this.backgroundpanel.Height = inputPanelHeight - 2;
            this.backgroundpanel.Location = new Point(1, 1);

            Droppanel.Width = Inputpanel.Width;
            // With items, Droppanel is sized to fit them; otherwise it takes whatever height lies
            // below the input row, so this must be read before the control itself is shrunk on
            // the next lines.
            Droppanel.Height = itemNum > 0 ? itemNum * itemHeight + 2 : this.Height - Inputpanel.Height;
            Droppanel.Location = new Point(0, Inputpanel.Height);

            // The control is collapsed to the input row; the list only shows again when Droppanel
            // is added back to Controls.
            this.Height = Inputpanel.Height;

            DroppanelVector.Width = Droppanel.Width - 2;
            DroppanelVector.Height = Droppanel.Height - 2;
            DroppanelVector.Location = new Point(1, 1);

            DropButton.Width = dropButtonWidth;
            DropButton.Height = backgroundpanel.Height;
            DropButton.Location = new Point(Inputpanel.Width - dropButtonWidth, 1);

            textBox.Width = backgroundpanel.Width;
        }

        //设置文本值
        public void SetText(string number)
        {
            this.textBox.Text = number;
            // Selecting all means the next digit typed replaces the whole number.
            textBox.SelectAll();
        }
        public void SetFocus()
        {
            this.textBox.Focus();
        }
        public string GetText()
        {
            // Surrounding spaces are dropped from the returned value; the stored text is left as
            // it is.
            return this.textBox.Text.Trim();
        }

        //添加一项数据
        public void AddItem(string number)
        {
            // No duplicate check is made, so adding the same number twice gives two rows.
            ComboxItem tmp = new ComboxItem();
            tmp.text.Text = number;
            // With itemNum 2 the third row goes to y 61 with height 28; afterwards itemNum is 3,
            // DroppanelVector is 90 high and Droppanel 92.
            tmp.Location = new Point(1, itemNum * itemHeight + 1);
            // Row width follows DroppanelVector's width at this moment; ResizeCombox does not
            // resize rows that already exist.
            tmp.Width = DroppanelVector.Width - 2;
            tmp.Height = itemHeight - 2;
            DroppanelVector.Controls.Add(tmp);

            itemNum++;

            DroppanelVector.Height = itemNum * itemHeight;
            Droppanel.Height = DroppanelVector.Height + 2;
        }
        //删除某一项
        public void DeleteItem(ComboxItem comboxItem)
        {
            // Clearing the text box keeps it from showing a number that is no longer in the list.
            if (comboxItem.text.Text == this.textBox.Text)
            {
                this.textBox.Text = ""; //删除一项的时候如果文本框和菜单一样则把文本框值置空
            }
            DroppanelVector.Controls.Remove(comboxItem);
            // Deleting always closes the list and collapses the control to the input row, whatever
            // its state was.
            this.Controls.Remove(Droppanel);
            this.Height = this.Inputpanel.Height;
            dropState = false;
            // Decremented before ResetItems, which tests itemNum for zero.
            itemNum--;
            ResetItems();
        }
        //按号码删除某一项
        public void DeleteItemByPhoneNum(String phoneNumber)
        {
            // Looks up the first row whose label matches exactly; when nothing matches, the text,
            // the list and itemNum are all left unchanged.
            ComboxItem comboxItem = null;

            int count = DroppanelVector.Controls.Count;
            int i = 0;
            while (i < count)
            {
                if (DroppanelVector.Controls[i] is ComboxItem)
                {
                    ComboxItem cbTmp = DroppanelVector.Controls[i] as ComboxItem;
                    // With duplicate rows only the first match is removed.
                    if (cbTmp.text.Text.Equals(phoneNumber))
                    {
                        comboxItem = cbTmp;
                        break;
                    }


                }
                i++;
            }

            // From here the steps are the same as DeleteItem: clear a matching text box, close the
            // list, decrement the count and repack.
            if (null != comboxItem)
            {
                if (comboxItem.text.Text == this.textBox.Text)
                {
                    this.textBox.Text = ""; //删除一项的时候如果文本框和菜单一样则把文本框值置空
                }
                DroppanelVector.Controls.Remove(comboxItem);
                this.Controls.Remove(Droppanel);
                this.Height = this.Inputpanel.Height;
                dropState = false;
                itemNum--;
                ResetItems();
            }
        }

        //重新排列项目布局
        public void ResetItems()
        {
            // Repacks the remaining rows from y 0 in their Controls order, one item height apart.
            int startheight = 0;
            // Every child of DroppanelVector must be a ComboxItem, since the foreach casts each
            // one.
            foreach (ComboxItem item in this.Droppanel.Controls[0].Controls)
            {
                item.Location = new Point(1, startheight);
                startheight += itemHeight;
            }

            // The panels shrink by exactly one row, on the basis that a single item was just
            // removed.
            DroppanelVector.Height -= itemHeight;
            Droppanel.Height -= itemHeight;

            if (itemNum == 0)
            {
                // Both delete paths have already collapsed the control to the input row, so here
                // Droppanel's height comes out as 0.
                Droppanel.Height = this.Height - Inputpanel.Height;
                DroppanelVector.Height = Droppanel.Height - 2;
            }
        }

        //释放项目获得过得焦点
        public void RealseFocsedItem()
        {
            // Callers clear every row to white first and then colour one row, so at most one row
            // is highlighted.
            foreach (ComboxItem comboxItem in this.Droppanel.Controls[0].Controls)
            {
                comboxItem.BackColor = System.Drawing.Color.White;
            }
        }

        //选中某一个项目
        public void selectItem(ComboxItem comboxItem)
        {
            // Called by a ComboxItem when it is clicked: the row's number is copied in and
            // selected, and the list is closed.
            this.textBox.Text = comboxItem.text.Text;
            textBox.SelectAll();
            this.Controls.Remove(Droppanel);
            this.Height = this.Inputpanel.Height;
            // Since dropState was just set false, the check below always passes and the normal
            // images are always restored.
            dropState = false;
            if (!this.dropState)
            {
                DropButton.Image = this.dropBtnImage_Normal;
                this.Inputpanel.BackgroundImage = this.inputPanelBkgImage_Normal;
            }
        }

        //文本输入框改变文本时候的回调方法
        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Backspace and Delete are skipped, so removing digits never fills the completion back
            // in.
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {

            }
            else
            {
                //不能按下Alt
                if (e.Shift == false && e.Alt == false)
                {
                    // The main-row 2 key returns before the digit check below, so typing it never
                    // triggers completion.
                    if (e.KeyCode == Keys.D2)
                    {
                        //绕过shift+2键盘事件的干扰
                        return;
                    }
                    // Key codes 96 to 105 are the keypad digits and 48 to 57 the main-row digits.
                    if (((int)e.KeyCode >= 96 && (int)e.KeyCode <= 105) || ((int)e.KeyCode >= 48 && (int)e.KeyCode <= 57))
                    {
                        //重置所有项的颜色
                        foreach (ComboxItem comboxItem in this.Droppanel.Controls[0].Controls)
                        {
                            comboxItem.BackColor = System.Drawing.Color.White;
                            int textBoxLen = this.textBox.TextLength;
                            int itemTextLen = comboxItem.text.Text.Length;
                            if (itemTextLen < textBoxLen)
                            {
                                continue;
                            }
                            // Compares the typed text with the same-length start of each row in
                            // turn.
                            string itemTextPart = comboxItem.text.Text.Substring(0, textBoxLen);
                            if (this.textBox.Text.Equals(itemTextPart))
                            {
                                // While the list is open, the first matching row is highlighted
                                // and the scan stops; the text is left as typed.
                                if (this.dropState == true)
                                {
                                    //如果菜单是打开的就把菜单的颜色设置为焦点色
                                    this.RealseFocsedItem();
                                    comboxItem.SetFocus();
                                    break;
                                }
                                else
                                {
                                    //如果菜单不是打开的，将鼠标正在编辑的文本后面的其他文本全部选中
                                    this.textBox.Text = comboxItem.text.Text;
                                    // While the list is closed, the full number is filled in and
                                    // only its tail is selected: typing 138 against 13812345678
                                    // selects from index 3 for 8 characters, so the next digit
                                    // overwrites the completed part.
                                    this.textBox.Select(textBoxLen, comboxItem.text.Text.Length - textBoxLen);
                                }
                            }
                        }

                    }
                }
            }

        }

        //当鼠标悬停在菜单按钮上的时候改变经相应的UI
        private void DropButton_MouseEnter(object sender, EventArgs e)
        {
            // Entering the button always shows the pressed look, whether the list is open or
            // closed.
            DropButton.Image = this.dropBtnImage_MouseMove;
            this.Inputpanel.BackgroundImage = this.inputPanelBkgImage_Focus;
        }

        //当鼠标离开菜单按钮的时候更改到相应的UI
        private void DropButton_MouseLeave(object sender, EventArgs e)
        {
            // While the list is open, the highlighted look is kept after the pointer leaves.
            if (!this.dropState)
            {
                DropButton.Image = this.dropBtnImage_Normal;
                this.Inputpanel.BackgroundImage = this.inputPanelBkgImage_Normal;
            }
        }

        //当鼠标悬停在文本编辑框的时候改变相应的UI
        private void textBox_MouseEnter(object sender, EventArgs e)
        {
            // Also raised by backgroundpanel, so hovering anywhere over the text area changes the
            // look.
            if (!this.dropState)
            {
                DropButton.Image = this.dropBtnImage_MouseInTextBox;
                this.Inputpanel.BackgroundImage = this.inputPanelBkgImage_Focus;
            }
        }

        //当鼠标离开文本编辑框的时候改变相应的UI
        private void textBox_MouseLeave(object sender, EventArgs e)
        {
            if (!this.dropState)
            {
                DropButton.Image = this.dropBtnImage_Normal;
                this.Inputpanel.BackgroundImage = this.inputPanelBkgImage_Normal;
            }
        }

        //当鼠标点击下拉菜单按钮的时候改变相应的UI
        private void DropButton_MouseClick(object sender, MouseEventArgs e)
        {
            // Toggles the list: closing removes Droppanel and collapses the height, and the images
            // are restored later by MouseLeave.
            if (this.dropState)
            {
                this.Controls.Remove(this.Droppanel);
                this.Height = this.Inputpanel.Height;
                this.dropState = false;
            }
            else
            {
                DropButton.Image = this.dropBtnImage_MouseMove;
                this.Inputpanel.BackgroundImage = this.inputPanelBkgImage_Focus;
                this.Controls.Add(this.Droppanel);
                this.dropState = true;
                // Opening grows the control to show the list: with three rows, 28 + 92 = 120.
                this.Height = this.Inputpanel.Height + this.Droppanel.Height;
                Panel containerPanel = (Panel)Droppanel.Controls[0];
                foreach (Control control in containerPanel.Controls)
                {
                    // Every child of DroppanelVector must be a ComboxItem, or this cast throws.
                    ComboxItem comboxItem = (ComboxItem)control;
                    // The row equal to the current text is highlighted and all the others are
                    // reset to white.
                    if (this.textBox.Text == comboxItem.text.Text)
                    {
                        comboxItem.SetFocus();
                    }
                    else
                    {
                        comboxItem.BackColor = System.Drawing.Color.White;
                    }
                }
            }
        }

        //当双击下拉菜单的时候改变相对应的UI
        private void DropButton_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Same toggle as a single click, except the button and border images are not changed
            // here.
            if (this.dropState)
            {
                this.Controls.Remove(this.Droppanel);
                this.Height = this.Inputpanel.Height;
                this.dropState = false;
            }
            else
            {
                this.Controls.Add(this.Droppanel);
                this.dropState = true;
                this.Height = this.Inputpanel.Height + this.Droppanel.Height;
                Panel containerPanel = (Panel)Droppanel.Controls[0];
                foreach (Control control in containerPanel.Controls)
                {
                    ComboxItem comboxItem = (ComboxItem)control;
                    if (this.textBox.Text == comboxItem.text.Text)
                    {
                        comboxItem.SetFocus();
                    }
                    else
                    {
                        comboxItem.BackColor = System.Drawing.Color.White;
                    }
                }
            }
        }

        //Combox大小改变之后重新调整其中各个组件的比例
        private void ComboxEx_SizeChanged(object sender, EventArgs e)
        {
            // While the list is open, Height includes Droppanel; running ResizeCombox then would
            // collapse the control to the input row while dropState still says open.
            if (this.dropState == false)
            {
                ResizeCombox();
            }
        }

        //移除ComboxEx的下拉菜单
        public void RemoveComboxEx()
        {
            // Calling it while the list is already closed does nothing.
            if (this.Controls.Contains(Droppanel))
            {
                this.Controls.Remove(Droppanel);
                this.Height = this.Inputpanel.Height;
                this.dropState = false;
                DropButton.Image = this.dropBtnImage_Normal;
                this.Inputpanel.BackgroundImage = this.inputPanelBkgImage_Normal;
            }
        }

        public void AllowNumberAndSysKeys(KeyPressEventArgs e)
        {
            // Character 22 is Ctrl+V: the paste goes through only when the clipboard text is all
            // digits with at least one non-zero digit, so 0123 passes while 000 or 12a are
            // dropped. MyAccountTextBox checks the same pattern again on WM_PASTE, which also
            // covers pastes that do not come from the keyboard.
            if (e.KeyChar == 22)
            {
                IDataObject iData = Clipboard.GetDataObject();
                if (iData.GetDataPresent(DataFormats.Text))
                {
                    string text = (string)iData.GetData(DataFormats.Text);
                    if (System.Text.RegularExpressions.Regex.IsMatch(text, "^[0-9]*[1-9][0-9]*$"))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
            else if (e.KeyChar == 1)
            {
                textBox.SelectAll();
            }
            else
            {
                // 允许输入数字、编辑命令以及回车、删除、退格
                if (!((e.KeyChar >= 48 && e.KeyChar <= 57) || e.KeyChar == 24 || e.KeyChar == 3 || e.KeyChar == 26 || e.KeyChar == 8 || e.KeyChar == 13 || e.KeyChar == 9))
                {
                    e.Handled = true;
                }

            }
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowNumberAndSysKeys(e);
        }

        //textbox鼠标点击事件
        private void textBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (null != textBoxMouseDownRightHandler)
                {
                    
                }
            }
        }

        public void SetTextBoxSelectAll()
        {
            textBox.SelectAll();
        }

        private void textBox_MouseClick_1(object sender, MouseEventArgs e)
        {
            //鼠标点击输入框，关闭下拉菜单
            if (this.dropState)
            {
                // Clicking in the text closes an open list and selects the number so that typing
                // replaces it; the button images are not reset here.
                this.Controls.Remove(this.Droppanel);
                this.Height = this.Inputpanel.Height;
                this.dropState = false;
                textBox.SelectAll();
            }
        }
    }
}
