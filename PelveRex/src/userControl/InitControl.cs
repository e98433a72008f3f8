/*
 * Shows phone-link status as a label above a two-panel progress bar. Status covers connecting,
 * logging in, installing or updating the helper, and reading contacts or messages. Worker threads
 * call the public fresh... methods, and each one re-posts itself to the UI thread with Invoke.
 * They then pass freshOnPanel a type code (1 contacts, 2 messages, 4 to 8 fixed status steps) and
 * counts, where -1 means there is no count. freshOnPanel stores the latest values in the
 * Type/HavaCount/TotleCount backing fields, skips most count updates, and hands the text to
 * ThreadChangeCountLabel, which picks the wording from the type code. Both progress panels start
 * hidden, and every status-only message hides them again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace PelveRex.userControl
{
    public class InitControl : TorraTixUserControl
    {
        /// <summary>
        /// Signature used to re-invoke ThreadChangeCountLabel on the label's thread.
        /// </summary>
        delegate void callChangeCountLabel(int type, int havaCount, int totleCount);
        /// <summary>
        /// Signature used to re-invoke ThreadChangeSize on the UI thread.
        /// </summary>
        delegate void callChangeSize(Control c, Size s, bool b);

       
        public  static int countC;
       

        /// <summary>
        /// Last type code stored by freshOnPanel or freshOnPanelForNext.
        /// </summary>
        int _type;
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Last item count stored by freshOnPanel; -1 for status-only updates.
        /// </summary>
        int _havaCount;
        public int HavaCount
        {
            get { return _havaCount; }
            set { _havaCount = value; }
        }

        /// <summary>
        /// Last total stored by freshOnPanel; -1 for status-only updates.
        /// </summary>
        int _totleCount;
        public int TotleCount
        {
            get { return _totleCount; }
            set { _totleCount = value; }
        }

        private Label countLabel;
        private ProgressUnderPanel progressUnderPanel1;
        private ProgressOnPanel progressOnPanel1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because it creates the child controls. The passed
        /// size then replaces the 276×182 designer size, and the fill colour set below replaces the
        /// designer's white.
        /// </summary>
        public InitControl(Size size)
        {
            InitializeComponent();

            this.Size = size;
          
            countLabel.Text = "    正在尝试连接您的手机";

            // Hidden from the start, the same state every status-only message restores.
            progressUnderPanel1.Visible = false;
            progressOnPanel1.Visible = false;

            progressOnPanel1.MyBackColor = System.Drawing.Color.FromArgb(98, 144, 170);
        }

        ~InitControl()
        {
        }

        private void label1_Click(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// 进度条控制
        /// </summary>
        /// <param name="type">1为联系人 2为短信</param>
        /// <param name="haveCount"></param>
        /// <param name="totleCount"></param>
        void freshOnPanel(int type,int haveCount, int totleCount)
        {
            // A count of -1 always updates the label. Otherwise the update happens only on items
            // 1, 21, 41, ... or on the last 9 items. Example: 41 of 100 passes (41 % 20 == 1) and
            // sizes the bar to 200 * 41 / 100 = 82 pixels; 95 of 100 passes because 100 - 95 = 5 <
            // 10; 50 of 100 is skipped.
            _type = type;
            _havaCount = haveCount;
            _totleCount = totleCount;
            // Bar width in pixels when haveCount equals totleCount.
            int width = 200;

            if (_havaCount!=-1 )
            {
                if (_havaCount % 20 == 1||((totleCount - _havaCount) < 10))
                {
                    ThreadChangeCountLabel(type, haveCount, totleCount);
                    // Multiplying before dividing keeps partial counts from truncating to zero
                    // width.
                    progressUnderPanel1.fresh(new Size(width * haveCount / totleCount, 20));
                }
            }else{
                // With -1 counts, ThreadChangeCountLabel chooses a fixed message from the type
                // code.
                ThreadChangeCountLabel(type, haveCount, totleCount);
            }
            
        }
        /// <summary>
        /// 连接下一个
        /// </summary>
        /// <param name="type"></param>
        public void freshOnPanelForNext(int type)
        {
            // The -1 counts select this type's status-only text, which for types 1 and 2 is the
            // preparing-to-read message, and hide both panels.
            _type = type;
            ThreadChangeCountLabel(type, -1, -1);
        }

        /// <summary>
        /// 线程改变Size
        /// </summary>
        /// <param name="c"></param>
        /// <param name="s"></param>
        /// <param name="b"></param>
        public  void ThreadChangeSize(Control c, Size s, bool b)
        {
            // Invoke blocks the worker until the UI thread has applied the size; the re-entered
            // call then takes the else branch.
            if (this.InvokeRequired)
            {
                this.Invoke(new callChangeSize(ThreadChangeSize), new object[] { c, s, b });
            }
            else
            {
                c.Size = s;
            }
        }


        /// <summary>
        /// 设置进度方法
        /// </summary>
        /// <param name="type"></param>
        /// <param name="havaCount"></param>
        /// <param name="totleCount"></param>
      private  void ThreadChangeCountLabel(int type, int havaCount, int totleCount)
        {
            // freshOnPanelForNext calls this directly from any thread, so the method marshals
            // itself rather than relying on its caller.
            if (countLabel.InvokeRequired)
            {
                countLabel.Invoke(new callChangeCountLabel(ThreadChangeCountLabel), new object[] { type, havaCount, totleCount });
            }
            else
            {
                // Only types 1 and 2 name an item kind; any other type leaves this empty.
                string str = "";
                if (type == 1)
                {
                    str = "联系人";
                }
                if (type == 2)
                {
                    str = "短信";
                }
               
               // -1 marks a status-only update: the text comes from the type code and both
               // progress panels are hidden.
               if (totleCount == -1)
                {
                    
                    if (type == 4)
                    {
                        countLabel.Text = "       正在登录服务器";
                        progressUnderPanel1.Visible = false;
                        progressOnPanel1.Visible = false;
                        
                    }
                    else if (type == 5)
                    {
                        countLabel.Text = "    正在尝试连接您的手机\n\n     离线登录请接入手机";
                        progressUnderPanel1.Visible = false;
                        progressOnPanel1.Visible = false;
                    }
                    else if (type == 6)
                    {
                        countLabel.Text = "    正在安装瑞聊手机助手";
                        progressUnderPanel1.Visible = false;
                        progressOnPanel1.Visible = false;
                    }
                    else if (type == 7)
                    {
                        countLabel.Text = "     正在连接您的手机";
                        progressUnderPanel1.Visible = false;
                        progressOnPanel1.Visible = false;
                    }
                    else if (type == 8)
                    {
                        countLabel.Text = "    正在更新瑞聊手机助手";
                        progressUnderPanel1.Visible = false;
                        progressOnPanel1.Visible = false;
                    }
                    else
                    {
                        // Reached for types 1 and 2 and for any unlisted code; unlisted codes get
                        // the text with an empty item name.
                        countLabel.Text = "  正在准备读取" + str + "......";
                        progressUnderPanel1.Visible = false;
                        progressOnPanel1.Visible = false;
                    }
                }
                else
                {
                    // Counts 41 and 100 give "41/100" after the item name; panel visibility is
                    // left unchanged here.
                    countLabel.Text = "  正在读取"+str+"："+havaCount+"/"+totleCount;
                }
            }
        }

        /// <summary>
        /// 线程方法
        /// </summary>
        /// <param name="haveCount"></param>
        /// <param name="totleCount"></param>
        public  void freshGetContactFromMobileProgress(int haveCount, int totleCount)
        {
            // Re-posts itself with the same counts through callthread so freshOnPanel always runs
            // on the UI thread; type 1 selects contact wording.
            if (this.InvokeRequired)
            {
                this.Invoke(new callthread(freshGetContactFromMobileProgress), new object[] { haveCount, totleCount });
            }
            else
            {
                freshOnPanel(1, haveCount, totleCount);
            }
        }

        /// <summary>
        /// Same marshalling as the contact method, with type 2 for message wording.
        /// </summary>
        public void freshGetMsgFromMobileProgress(int haveCount, int totleCount)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callthread(freshGetMsgFromMobileProgress), new object[] { haveCount, totleCount });
            }
            else
            {
                freshOnPanel(2, haveCount, totleCount);
            }
        }

        /// <summary>
        /// Each parameterless status method marshals through callfreshLogin and passes a fixed type
        /// code with -1 counts. The label therefore changes on every call and the bars are hidden;
        /// 4 gives the server-login text.
        /// </summary>
        public void freshLoginProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callfreshLogin(freshLoginProgress));
            }
            else
            {
                freshOnPanel(4, -1, -1);
            }
        }

        /// <summary>
        /// Type 5 gives the connecting text plus the plug-in-for-offline-login line.
        /// </summary>
        public void freshoffLineProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callfreshLogin(freshoffLineProgress));
            }
            else
            {
                freshOnPanel(5, -1, -1);
            }
        }

        /// <summary>
        /// Type 6 gives the helper-installing text.
        /// </summary>
        public void freshInstallAPKProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callfreshLogin(freshInstallAPKProgress));
            }
            else
            {
                freshOnPanel(6, -1, -1);
            }
        }

        /// <summary>
        /// Type 7 gives the connecting-your-phone text.
        /// </summary>
        public void freshInitConnectDeviceProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callfreshLogin(freshInitConnectDeviceProgress));
            }
            else
            {
                freshOnPanel(7, -1, -1);
            }
        }

        /// <summary>
        /// Type 8 gives the helper-updating text.
        /// </summary>
        public void freshUnInstallAPKProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callfreshLogin(freshUnInstallAPKProgress));
            }
            else
            {
                freshOnPanel(8, -1, -1);
            }
        }

        /// <summary>
        /// Disposes the designer components; base disposal then releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// progressOnPanel1 sits inside progressUnderPanel1 at (10, 0), so hiding the outer panel
        /// also hides the inner one.
        /// </summary>
        private void InitializeComponent()
        {
            this.countLabel = new System.Windows.Forms.Label();
            this.progressUnderPanel1 = new ProgressUnderPanel();
            this.progressOnPanel1 = new ProgressOnPanel();
            this.progressUnderPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // countLabel
            // 
            this.countLabel.AutoSize = true;
            this.countLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.countLabel.ForeColor = System.Drawing.Color.Black;
            this.countLabel.Location = new System.Drawing.Point(44, 116);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(0, 12);
            this.countLabel.TabIndex = 3;
            // 
            // progressUnderPanel1
            // 
            this.progressUnderPanel1.Controls.Add(this.progressOnPanel1);
            this.progressUnderPanel1.Location = new System.Drawing.Point(3, 109);
            this.progressUnderPanel1.Name = "progressUnderPanel1";
            this.progressUnderPanel1.Size = new System.Drawing.Size(253, 40);
            this.progressUnderPanel1.TabIndex = 6;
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
            // InitControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.progressUnderPanel1);
            this.Controls.Add(this.countLabel);
            this.Name = "InitControl";
            this.Size = new System.Drawing.Size(276, 182);
            this.progressUnderPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 线程委托
        /// </summary>
        delegate void callthread(int havaCount, int totleCount);
        /// <summary>
        /// Parameterless signature the status-only methods use to re-invoke themselves on the UI
        /// thread.
        /// </summary>
        delegate void callfreshLogin();
    }
}
