/*
 * Builds one list row for an Android package. The file-path constructor runs aapt.exe from the
 * application folder with "d badging" and cuts the version, label and icon path out of its text
 * output. It then opens the package as a zip to load the icon image. Init copies the resulting
 * APKINFO into the checkbox, picture box and labels. The icon path is kept in a field because
 * UnZipFiles reads it, so readApkInfo must set it before extracting. Ticking the checkbox updates
 * the stored isChecked, tints the row and raises CheckedChangedEvent to subscribers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using MelsaRia.VallaZaControl.VallaZaCheckBox;

namespace PelveRex.userControl
{
    public class ApkInstallControl : UserControl
    {
        private VallaZaCheckBox checkBox;
        private PictureBox pbApkIcon;
        private Label lbApkName;
        private Label lbApkVersion;
        private Label lbApkSize;

        /// <summary>
        /// Filled either by the caller or by readApkInfo; any field readApkInfo could not find
        /// stays null or false.
        /// </summary>
        public struct APKINFO
        {
            public string apkName;    //应用程序名
            public string apkVersion;   //应用程序版本
            public string apkSize;   //应用程序大小
            public Image apkIcon;   //应用程序图标
            public bool isChecked;   //应用程序是否选中
            public string filePath;   //应用程序文件路径
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbApkName = new System.Windows.Forms.Label();
            this.lbApkVersion = new System.Windows.Forms.Label();
            this.lbApkSize = new System.Windows.Forms.Label();
            this.pbApkIcon = new System.Windows.Forms.PictureBox();
            this.checkBox = new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbApkIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lbApkName
            // 
            this.lbApkName.AutoEllipsis = true;
            this.lbApkName.AutoSize = true;
            this.lbApkName.Location = new System.Drawing.Point(97, 19);
            this.lbApkName.MaximumSize = new System.Drawing.Size(200, 0);
            this.lbApkName.Name = "lbApkName";
            this.lbApkName.Size = new System.Drawing.Size(41, 12);
            this.lbApkName.TabIndex = 2;
            this.lbApkName.Text = "label1";
            // 
            // lbApkVersion
            // 
            this.lbApkVersion.AutoEllipsis = true;
            this.lbApkVersion.Location = new System.Drawing.Point(355, 19);
            this.lbApkVersion.Name = "lbApkVersion";
            this.lbApkVersion.Size = new System.Drawing.Size(81, 12);
            this.lbApkVersion.TabIndex = 3;
            this.lbApkVersion.Text = "label2";
            this.lbApkVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbApkSize
            // 
            this.lbApkSize.AutoEllipsis = true;
            this.lbApkSize.Location = new System.Drawing.Point(456, 19);
            this.lbApkSize.Name = "lbApkSize";
            this.lbApkSize.Size = new System.Drawing.Size(57, 12);
            this.lbApkSize.TabIndex = 4;
            this.lbApkSize.Text = "label1";
            this.lbApkSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbApkIcon
            // 
            this.pbApkIcon.Location = new System.Drawing.Point(46, 3);
            this.pbApkIcon.Name = "pbApkIcon";
            this.pbApkIcon.Size = new System.Drawing.Size(43, 43);
            this.pbApkIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbApkIcon.TabIndex = 1;
            this.pbApkIcon.TabStop = false;
            // 
            // checkBox
            // 
            this.checkBox.BackColor = System.Drawing.Color.Transparent;
            this.checkBox.Checked = false;
            this.checkBox.CheckState = MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckStates.unChecked;
            this.checkBox.Enabled_ = true;
            this.checkBox.IsEllipsisCharacter = false;
            this.checkBox.Location = new System.Drawing.Point(20, 17);
            this.checkBox.MinimumSize = new System.Drawing.Size(15, 15);
            this.checkBox.Name = "checkBox";
            this.checkBox.Size = new System.Drawing.Size(15, 15);
            this.checkBox.TabIndex = 0;
            this.checkBox.Texts = "";
            this.checkBox.CheckedChanged += new MelsaRia.VallaZaControl.VallaZaCheckBox.VallaZaCheckBox.CheckedChangedEventHandler(this.checkBox_CheckedChanged);
            // 
            // ApkInstallControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbApkSize);
            this.Controls.Add(this.lbApkVersion);
            this.Controls.Add(this.lbApkName);
            this.Controls.Add(this.pbApkIcon);
            this.Controls.Add(this.checkBox);
            this.Name = "ApkInstallControl";
            this.Size = new System.Drawing.Size(535, 50);
            ((System.ComponentModel.ISupportInitialize)(this.pbApkIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private APKINFO _apkInfo;   //应用程序信息
        /// <summary>
        /// APKINFO is a struct, so the getter hands out a copy and changing its fields leaves this
        /// row untouched; the setter stores a whole new value but does not call Init, so the labels
        /// are not refreshed.
        /// </summary>
        public APKINFO ApkInfo
        {
            get { return _apkInfo; }
            set { _apkInfo = value; }
        }

        private string _apkFileName;   //应用程序名
        /// <summary>
        /// Setting this after construction does not re-read the package; only the file-path
        /// constructor reads it.
        /// </summary>
        public string ApkFileName
        {
            get { return _apkFileName; }
            set { _apkFileName = value; }
        }


        /// <summary>
        /// Produces an empty row: Init is not called, so the labels keep their designer placeholder
        /// text.
        /// </summary>
        public ApkInstallControl()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);  //双缓冲
            this.SetStyle(ControlStyles.ResizeRedraw, true);//自动重绘
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); //禁止擦除背景. 
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// 应用程序图标文件路径
        /// </summary>
        private string _iconFilePath;

        /// <summary>
        /// Shows caller-supplied info as it is, without touching the file system.
        /// </summary>
        public ApkInstallControl(APKINFO info)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);  //双缓冲
            this.SetStyle(ControlStyles.ResizeRedraw, true);//自动重绘
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); //禁止擦除背景. 
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _apkInfo = info;
            this.Init();
        }

        /// <summary>
        /// 根据APK文件初始化
        /// </summary>
        /// <param name="apkFileName"></param>
        public ApkInstallControl(string apkFileName)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);  //双缓冲
            this.SetStyle(ControlStyles.ResizeRedraw, true);//自动重绘
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); //禁止擦除背景. 
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _apkFileName = apkFileName;
            // readApkInfo never sets filePath and returns an empty struct on a blank or missing
            // path, so the path is stored afterwards in every case.
            _apkInfo = readApkInfo();
            _apkInfo.filePath = _apkFileName;
            this.Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Null image or text fields simply leave the picture or label blank.
            checkBox.Checked = _apkInfo.isChecked;
            pbApkIcon.Image = _apkInfo.apkIcon;
            lbApkName.Text = _apkInfo.apkName;
            lbApkVersion.Text = _apkInfo.apkVersion;
            lbApkSize.Text = _apkInfo.apkSize;
        }

        /// <summary>
        /// 读取APK相关信息
        /// </summary>
        private APKINFO readApkInfo()
        {
            APKINFO apkInfo = new APKINFO();
            // A blank or missing path yields an all-default struct without starting aapt.
            if (string.IsNullOrWhiteSpace(_apkFileName) || !File.Exists(_apkFileName))
            {
                return apkInfo;
            }
            //  aapt.exe工具位置
            string path = Application.StartupPath;

            try
            {
                var p = new Process();

                //设置启动进程的开始信息  
                p.StartInfo.FileName = path + "\\aapt.exe";                  //启动进程的应用程序文件名  
                p.StartInfo.UseShellExecute = false;         //是否指示在启动进程之前采取外壳程序中的操作  
                p.StartInfo.RedirectStandardInput = true;    //是否应从进程中读取输入  
                p.StartInfo.RedirectStandardOutput = true;   //指示是否写入进程输出或从中进程输出  
                p.StartInfo.RedirectStandardError = true;    //是否写入进程的错误输出  
                p.StartInfo.CreateNoWindow = true;           //是否在新窗口中启动进程  
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;    //进程的窗口样式。  
                // UTF-8 decoding keeps non-ASCII labels, such as Chinese names, readable.
                p.StartInfo.StandardOutputEncoding = Encoding.UTF8;
                // Runs as aapt.exe d badging "<path>"; the quotes keep a path with spaces as one
                // argument.
                p.StartInfo.Arguments = " d badging \"" + _apkFileName + "\"";

                p.Start();
                p.BeginErrorReadLine();


                // The whole output is read before WaitForExit so the tool cannot stall writing
                // into a full output pipe.
                string info = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                p.Dispose();
                string desStr = "application-icon-160:'";

                // 22 is the length of desStr, so start points just past the opening quote.
                // Example: for the lines application-icon-160:'res/a.png' and
                // application-icon-240:'res/b.png', the text between them is res/a.png.
                int start = info.IndexOf(desStr) + 22;
                string endStr = "'\r\napplication-icon-240:'";
                int end = info.IndexOf(endStr);
                int length = 0;
                if (info.IndexOf(desStr) >= 0 && end >= start)
                {
                    length = end - start;
                    _iconFilePath = info.Substring(start, length);
                }
                else
                {
                    _iconFilePath = null;
                }
                // If the two-marker cut gave nothing, the icon-160 line is read on its own, then
                // the icon-240 line; each gives an empty string when its line is absent.
                if (string.IsNullOrWhiteSpace(_iconFilePath))
                {
                    _iconFilePath = readIconFileName(info, desStr);
                    if (string.IsNullOrWhiteSpace(_iconFilePath))
                    {
                        desStr = "application-icon-240:'";
                        _iconFilePath = readIconFileName(info, desStr);
                    }
                }


                // Needs _iconFilePath set above; with no icon path found it returns null.
                apkInfo.apkIcon = this.UnZipFiles(_apkFileName);


                //获取应用信息
                desStr = "versionName='";
                // The end is the first quote after the value's start, so only the versionName
                // value is taken.
                if (info.IndexOf(desStr) > 0)
                {
                    //开始位置    
                    start = info.IndexOf(desStr) + desStr.Length;

                    endStr = "'\r\n";
                    end = info.IndexOf('\'', start);
                    length = end - start;
                    apkInfo.apkVersion = info.Substring(start, length);
                }
                desStr = "sdkVersion:'";
                if (info.IndexOf(desStr) > 0)
                {
                    //开始位置    
                    var infoSubStr = info.Substring(info.IndexOf(desStr));
                    start = infoSubStr.IndexOf(desStr) + desStr.Length;

                    endStr = "'\r\n";
                    end = infoSubStr.IndexOf(endStr);
                    length = end - start;
                    int minSdk;
                    int.TryParse(infoSubStr.Substring(start, length), out minSdk);
                }

                desStr = "application-label-en:'";
                if (info.Contains(desStr))
                {
                    var infoSubStr = info.Substring(info.IndexOf(desStr));
                    start = infoSubStr.IndexOf(desStr) + desStr.Length;

                    endStr = "'\r\n";
                    end = infoSubStr.IndexOf(endStr);
                    length = end - start;
                }

                // The zh_CN label wins; the plain application-label is used only when no zh_CN
                // line exists. The end is searched in the substring starting at the marker, so it
                // is that line's closing quote.
                desStr = "application-label-zh_CN:'";
                if (info.Contains(desStr))
                {

                    //开始位置    
                    var infoSubStr = info.Substring(info.IndexOf(desStr));
                    start = infoSubStr.IndexOf(desStr) + desStr.Length;

                    endStr = "'\r\n";
                    end = infoSubStr.IndexOf(endStr);
                    length = end - start;
                    apkInfo.apkName = infoSubStr.Substring(start, length);
                }
                else
                {
                    desStr = "application-label:'";
                    if (info.Contains(desStr))
                    {
                        //开始位置    
                        var infoSubStr = info.Substring(info.IndexOf(desStr));
                        start = infoSubStr.IndexOf(desStr) + desStr.Length;

                        endStr = "'\r\n";
                        end = infoSubStr.IndexOf(endStr);
                        length = end - start;
                        apkInfo.apkName = infoSubStr.Substring(start, length);
                    }
                }

                FileInfo file = new FileInfo(_apkFileName);

                if (file != null)
                {
                    string v = "";
                    // file.Length / 1024 is whole-number division, so the KB value is truncated.
                    // Example: 5,500,000 bytes gives 5371KB; that is at least 1024, so it becomes
                    // 5371/1024 = 5.25MB.
                    float gsize = file.Length / 1024;
                    v = gsize.ToString() + "KB";
                    if (gsize >= 1024)
                    {
                        gsize = gsize / (float)1024;
                        v = gsize.ToString("F2") + "MB";
                    }
                    apkInfo.apkSize = v;
                }


                return apkInfo;
            }
            catch
            {
                // Any failure, such as a missing aapt.exe or an output layout that makes Substring
                // throw, returns whatever fields were filled so far.
                return apkInfo;
            }
        }

        /// <summary>
        /// Scans the zip entries in order and decodes the first one whose name contains
        /// _iconFilePath. The first match ends the scan even if its name has no file part, and null
        /// is returned then.
        /// </summary>
        public Image UnZipFiles(string zipFilePath)
        {
            if (string.IsNullOrWhiteSpace(zipFilePath))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(_iconFilePath))
            {
                return null;
            }
            ZipInputStream zipFile = null;
            try
            {
                zipFile = new ZipInputStream(File.OpenRead(zipFilePath.Trim()));

                ZipEntry entry;
                Image imageL = null;
                while ((entry = zipFile.GetNextEntry()) != null)
                {
                    if (entry.Name.Contains(_iconFilePath))
                    {
                        var fileName = Path.GetFileName(entry.Name);
                        if (!string.IsNullOrWhiteSpace(fileName))
                        {
                            using (MemoryStream streamWriter = new MemoryStream())
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Read on a ZipInputStream returns data of the current entry
                                    // only and 0 at its end, so the loop copies exactly one entry
                                    // in 2048-byte chunks.
                                    size = zipFile.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // Rewound so Image.FromStream decodes from the first byte.
                                streamWriter.Seek(0, SeekOrigin.Begin) ;
                                using (Image decoded = Image.FromStream(streamWriter))
                                {
                                    imageL = new Bitmap(decoded);
                                }
                                streamWriter.Close();
                            }
                        }
                        break;
                    }
                }
                zipFile.Close();
                return imageL;
            }
            catch
            {
                // An unreadable zip or an undecodable image gives null rather than an exception.
                if (zipFile != null)
                {
                    zipFile.Close();
                }
                return null;
            }
        }





        public delegate void CheckedChangedDelegate(object sender, bool isChecked);  // 当选中的状态改变以后事件变委托...

        /// <summary>
        /// Backing delegate for CheckedChangedEvent; the add and remove accessors just combine into
        /// it, and it stays null while nobody subscribes.
        /// </summary>
        event CheckedChangedDelegate dh = null;
        public event CheckedChangedDelegate CheckedChangedEvent
        {
            add
            {
                dh += value;
            }
            remove
            {
                dh -= value;
            }
        }

        /// <summary>
        /// Handles the inner checkbox. A checked row gets a light gray background and an unchecked
        /// one goes back to transparent. The stored isChecked is kept in step, and subscribers
        /// receive this row as sender.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, bool Checked)
        {
            if (Checked)
            {
                this.BackColor = Color.FromArgb(244, 244, 244);
            }
            else
            {
                this.BackColor = Color.Transparent;
            }
            _apkInfo.isChecked = Checked;
            if (dh != null)
            {
                dh(this, Checked);
            }
        }

        /// <summary>
        /// Writes isChecked itself as well, so the stored flag matches even if the checkbox's
        /// CheckedChanged handler does not run.
        /// </summary>
        public void setChecked(bool isChecked)
        {
            checkBox.Checked = isChecked;
            _apkInfo.isChecked = isChecked;
        }

        /// <summary>
        /// Returns the text between desStr and the line's CRLF, dropping the last character as the
        /// closing quote. Example: application-icon-240:'res/b.png' followed by CRLF, with that
        /// marker, gives res/b.png. Blank input gives null; a missing marker, or a marker on a last
        /// line without CRLF, gives an empty string.
        /// </summary>
        public string readIconFileName(string srcStr, string desStr)
        {
            if (string.IsNullOrWhiteSpace(srcStr) || string.IsNullOrWhiteSpace(desStr))
            {
                return null;
            }
            string returnStr = "";
            if (srcStr.Contains(desStr))
            {
                var infoSubStr = srcStr.Substring(srcStr.IndexOf(desStr));
                if (infoSubStr.Contains("\r\n"))
                {
                    infoSubStr = infoSubStr.Substring(0, infoSubStr.IndexOf("\r\n"));
                    returnStr = infoSubStr.Substring(desStr.Length, infoSubStr.Length - desStr.Length - 1);
                }
            }

            return returnStr;
        }
    }
}
