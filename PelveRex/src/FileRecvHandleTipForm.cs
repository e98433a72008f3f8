/*
 * Asks the user whether a received file should be opened or saved to disk, and keeps that choice
 * plus an always-ask flag in RealTalk.ini under the Config section. The constructor loads both
 * settings into the controls through Init. Load applies the skin colors and fits the file name
 * into its label. The confirm button writes the controls back with SaveConfig before setting
 * FileHandleMode, which the caller reads after the form closes: 0 means open, 1 means save, and 99
 * means the dialog was left without confirming.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex
{
    /// <summary>
    /// 文件接收处理提示窗口
    /// </summary>
    public partial class FileRecvHandleTipForm : MelsaRia.VallaZaForm.VallaZaBaseForm
    {
        private System.Windows.Forms.PictureBox picturebox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label fileNameLabel;
        private System.Windows.Forms.PictureBox cutLinePb;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton openFileRb;
        private System.Windows.Forms.Panel plClient;
        private System.Windows.Forms.RadioButton saveFileRb;
        private MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox ifAskCb;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton confirmButton;
        private MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton cancelButton;

        private string fileName;
        //文件处理模式
        private byte fileHandleMode = 99;
        private INIClass iniHandler = null;

        /// <summary>
        /// Holds 99 until confirmButton_Click replaces it with 0 or 1, so a cancel or a plain close
        /// leaves 99.
        /// </summary>
        public byte FileHandleMode
        {
            get { return fileHandleMode; }
            set { fileHandleMode = value; }
        }
       

        public FileRecvHandleTipForm(string name)
        {
            InitializeComponent();
            //通过代码去实现取消当前窗体的各种操作
            this.IsResize = false;                                                                          //禁止窗体拉伸
            this.FormSystemBtnSet = MelsaRia.VallaZaForm.VallaZaBaseForm.FormSystemBtn.CloseBtn;         //设置窗体默认只有关闭按钮
            this.SetUnableMaxForm();                                                                        //隐藏最大化按钮
            this.SetCenterScreen();                                                                         //设置屏幕居中 

            fileName = name;
            // RealTalk.ini sits beside the executable. Init must run after InitializeComponent
            // because it sets the checked state of controls the designer creates.
            iniHandler = new INIClass(Application.StartupPath + @"\RealTalk.ini");
            Init(iniHandler);

            // When the stored FileRecv_Ask is "0", Close is called before the form is ever shown.
            if (this.ifAskCb.Checked == false)
            {
                this.Close();
            }
        }

        private void FileRecvHandleTipForm_Load(object sender, EventArgs e)
        {
            this.BackgroundImage = PelveRex.Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = PelveRex.Common_s.FormTitleForeColor;
            plClient.BackColor = PelveRex.Common_s.FormClientBackColor;
            picturebox1.BackColor = System.Drawing.Color.Transparent;
            picturebox1.Size = new System.Drawing.Size(50, 50);

            Image img0 = PelveRex.CloudRealImage.getImage(@"\image\settings\cutline.png");
            cutLinePb.Image = img0;

            #region 窗体拖拽控制
            PelveRex.Common_s.SetControlDrag(plClient, this);
            PelveRex.Common_s.SetControlDrag(this.picturebox1, this);
            PelveRex.Common_s.SetControlDrag(this.label1, this);
            PelveRex.Common_s.SetControlDrag(this.label2, this);
            PelveRex.Common_s.SetControlDrag(this.fileNameLabel, this);
            PelveRex.Common_s.SetControlDrag(this.cutLinePb, this);
            #endregion

            // Runs at load so the label already has its designer width (286) and font to measure
            // against.
            RestructureLabelText();
        }

        /// <summary>
        /// 重新构造文本标签的文本
        /// </summary>
        private void RestructureLabelText()
        {
            System.Drawing.Graphics g = this.fileNameLabel.CreateGraphics();

            //显示的文本
            string showText = this.fileName;
            //重构文本
            string restructureText = showText;

            // Only names with at least two characters before the last dot are shortened, and only
            // when their full width exceeds the label. The two characters before the dot stay with
            // the extension, so "report_final.docx" gets the suffix "...al.docx".
            int dotIndex = showText.LastIndexOf('.');

            //当要显示的文本超出标签時，做处理，这里暂时只重构有文件后缀名的文本，文件夹就不重构
            if (dotIndex >= 2 && g.MeasureString(showText, this.fileNameLabel.Font).Width > this.fileNameLabel.Width)
            {
                //获取后缀名的长度
                string suffixStr = "..." + showText.Substring(dotIndex - 2);
                SizeF suffixSize = g.MeasureString(suffixStr, this.fileNameLabel.Font);

                //空余的宽度
                float spaceWidth = this.fileNameLabel.Width - suffixSize.Width;

                string reconstitution = showText;

                // The prefix grows one character at a time until its measured width reaches the
                // space left after the suffix, so it may end slightly wider than that space. For
                // example, a 286-pixel label with a 40-pixel suffix leaves 246 pixels for the
                // prefix.
                int j = 1;
                float realReconstitutionText = 0;
                while (realReconstitutionText < spaceWidth)
                {
                    reconstitution = showText.Substring(0, j);
                    j++;
                    realReconstitutionText = g.MeasureString(reconstitution, this.fileNameLabel.Font).Width;
                }
                restructureText = reconstitution + suffixStr;
            }
            this.fileNameLabel.Text = restructureText;

            // Releases the Graphics obtained from CreateGraphics at the top of the method.
            g.Dispose();

        }

        private void confirmButton_Click(object sender, EventArgs e)
        {
            // Settings are written before the mode is read. Both come from the same radio state,
            // so the saved FileRecv_HandleMode and the returned mode agree.
            SaveConfig(iniHandler);

            fileHandleMode = GetFileHandleMode();
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Leaves fileHandleMode unchanged and writes nothing to the ini file.
            this.Close();
        }

        /// <summary>
        /// 初始化显示状态
        /// </summary>
        private void Init(INIClass ini)
        {
            if (ini == null)
            {
                return;
            }

            // Missing keys, or values other than "0" and "1", leave the designer defaults in
            // place: ifAskCb checked and saveFileRb checked.
            string ifFileRecvAskStr = ini.IniReadValue("Config", "FileRecv_Ask");
            string fileHandleModeStr = ini.IniReadValue("Config", "FileRecv_HandleMode");

            if (ifFileRecvAskStr == "0")
            {
                ifAskCb.Checked = false;
            }
            else if (ifFileRecvAskStr == "1")
            {
                ifAskCb.Checked = true;
            }

            if (fileHandleModeStr == "0")
            {
                openFileRb.Checked = true;
            }
            else if (fileHandleModeStr == "1")
            { 
                saveFileRb.Checked = true;
            }
        }

        private void SaveConfig(INIClass ini)
        {
            if (ini == null)
            {
                return;
            }

            if (this.ifAskCb.Checked == true)
            {
                ini.IniWriteValue("Config", "FileRecv_Ask", "1");
            }
            else
            { 
                ini.IniWriteValue("Config", "FileRecv_Ask", "0");
            }

            // If neither radio button is checked, FileRecv_HandleMode keeps whatever value the
            // file already held.
            if (openFileRb.Checked == true)
            {
                ini.IniWriteValue("Config", "FileRecv_HandleMode", "0");
            }
            else if (saveFileRb.Checked == true)
            { 
                ini.IniWriteValue("Config", "FileRecv_HandleMode", "1");
            }
        }

        public byte GetFileHandleMode()
        {
            // Falls back to 0 (open) when neither radio button is checked, whereas SaveConfig
            // writes nothing in that case.
            byte handleMode = 0;
            if (openFileRb.Checked == true)
            {
                handleMode = 0;
            }
            else if (saveFileRb.Checked == true)
            {
                handleMode = 1;
            }

            return handleMode;
        }
    }
}
