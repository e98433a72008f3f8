/*
 * Shared static helpers for the desktop assistant. They hold process-wide state about the
 * connected phone, including the stop flags that the backup and restore loops poll. They also
 * provide a mouse-down hook that lets any control drag its form, an XML list of backups kept
 * newest first, folder zipping and flat unzipping with SharpZipLib, a margin-aware image stretcher
 * for skins, and an INI-backed store of device models and nicknames. The three XML methods share
 * ConfigFilePath and one layout: a BackupFiles root holding BackupFileInfo elements, each with
 * filePath, fileName and date children. A change to those element names must be made in all three.
 * Every file-touching method swallows exceptions and reports failure as false or null.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.SQLite;
using System.Xml;


namespace PelveRex
{
    partial class Helper
    {
        public static Size COMMON_BUTTON_SIZE = new Size(75, 23);//通用按钮尺寸  

        public static System.Drawing.Color formBackColor = System.Drawing.Color.FromArgb(118, 191, 228);//窗体背景颜色，经过取色器取消，颜色参数使用RGB

        /// <summary>
        /// Static initializers run the first time Helper is touched, so any exception raised while
        /// loading this image surfaces as a TypeInitializationException at that first access, not
        /// here.
        /// </summary>
        public static Image FORM_BACKGROUDIMAGE = CloudRealImage.getImage("image\\mainform\\mainFormBkg.png");//窗体上背景图片,如果发现图片读取时程序出错,说明图片有错误

        public static string CurrMobileModel_UniqueDeviceId = string.Empty;
        public static string CurrMobileModel = string.Empty;

        /// <summary>
        /// Resolved from the executable's folder when Helper is initialized; ReadAllBackupFile,
        /// WriteBackupFileConfig and DeleteBackupFile all load and rewrite this one file.
        /// </summary>
        public static string ConfigFilePath = Application.StartupPath + "\\AssistantConfig.xml";

        private static string CONST_BASE = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// 终止备份动作  是一个标志  仅且备份动作要用此值终止
        /// 此值在备份窗口结束时初始化 也就是false
        /// true:停止备份
        /// false:不停止备份
        /// </summary>
        public static bool isStopBackup = false;

        /// <summary>
        /// 终止恢复动作 是一个标志 仅且恢复动作要用此值终止
        /// 此值在恢复窗口结束时初始化 也就是false
        /// true:停止恢复
        /// false:不停止恢复
        /// </summary>
        public static bool isStopRestore = false;

        /// <summary>
        /// 拖动窗体
        /// </summary>
        public static void SetControlDrag(Control ctrlSrc, Form formParent)
        {
            // Only the source control gets a handler; formParent is checked here, but the form to
            // move is found again at each mouse-down by walking up the Parent chain from the
            // control.
            if (ctrlSrc == null || formParent == null) return;

            ctrlSrc.MouseDown += new MouseEventHandler(ControlMouseDownHandle_DragForm);
        }
        [DllImport("user32")]
        private static extern bool ReleaseCapture();
        [DllImport("user32")]
        private static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// Sending WM_SYSCOMMAND with SC_MOVE + HTCAPTION (0xF012) makes Windows run its own move
        /// loop as if the caption bar had been grabbed, so the form follows the mouse until the
        /// button is released.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;
        /// <summary>
        /// 拖动窗体功能回调函数
        /// </summary>
        private static void ControlMouseDownHandle_DragForm(Object obj, MouseEventArgs e)
        {
            if (!(obj is Control)) return;

            try
            {
                Form formParent = null;
                // The walk starts at the sender's parent; if no ancestor is a Form it reaches
                // null, the next Parent access throws, and the empty catch ends the handler
                // without moving anything.
                Control ctrlSrc = (obj as Control).Parent;//父亲元素

                while (true)
                {
                    if (ctrlSrc is Form)
                    {
                        formParent = ctrlSrc as Form;
                        break;
                    }
                    ctrlSrc = ctrlSrc.Parent;
                }

                // The control captured the mouse on button-down; releasing it first lets the
                // system move loop started below receive the mouse input.
                ReleaseCapture();//释放
                SendMessage(formParent.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);

            }
            catch
            {
            }
        }

        public static string PUB_MSGS_PASS(string userID)
        {
            return userID + CONST_BASE;
        }

        /// <summary>
        /// 获取当前android操作系统版本
        /// </summary>
        public static string AndroidSDKVersion = string.Empty;
        /// <summary>
        /// 当前手机电量  初始值100 电量由0-100
        /// </summary>
        public static byte BatteryNum = 100;

        /// <summary>
        /// 电池 是否在充电
        /// </summary>
        public static bool IfCharging = false;

        /// <summary>
        /// 网络状态
        /// </summary>
        public static byte NetStatus = 0;
        //网络信号等级 最高为5 初始为0
        #region 当前手机网络状态和手机SIM卡的网络状态
        public static byte CurrNetStatusLevel = 0;
        /// <summary>
        /// 默认最大值为5
        /// </summary>
        public static byte CurrSimNetStatusLevel = 0;
        #endregion

        /// <summary>
        /// 手机IMEI号
        /// </summary>
        public static string CurrDeviceIMEI = string.Empty;

        /// <summary>
        /// 读取所有的恢复数据
        /// </summary>
        public static ArrayList ReadAllBackupFile()
        {
            // Returns null both when the file is missing and when it cannot be parsed, so callers
            // cannot tell an absent list from a damaged one; a root with no children gives an
            // empty list.
            if (string.IsNullOrWhiteSpace(Helper.ConfigFilePath) || !File.Exists(Helper.ConfigFilePath))
            {
                return null;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Helper.ConfigFilePath);
                ArrayList arr = new ArrayList();
                // Records come back in document order, which is newest first because
                // WriteBackupFileConfig prepends; a child missing any of the three elements makes
                // SelectSingleNode return null, the InnerText access throws, and the whole result
                // becomes null.
                foreach (XmlElement xe in doc.DocumentElement.ChildNodes)
                {
                    BackupFileInfo bfi = new BackupFileInfo();
                    bfi.filePath = xe.SelectSingleNode("filePath").InnerText;
                    bfi.fileName = xe.SelectSingleNode("fileName").InnerText;
                    bfi.date = xe.SelectSingleNode("date").InnerText;
                    arr.Add(bfi);
                }
                return arr;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 为配置文件(AssistantConfig.xml)写入新的恢复记录
        /// 这种方法是向恢复记录
        /// 的头部插入一条新纪录
        /// </summary>
        public static bool WriteBackupFileConfig(string backupFilePath, string backupFileName, string date)
        {
            // All three values must be non-blank, because ReadAllBackupFile and DeleteBackupFile
            // read every record's three elements.
            if (string.IsNullOrWhiteSpace(backupFilePath) || string.IsNullOrWhiteSpace(backupFileName) || string.IsNullOrWhiteSpace(date) || string.IsNullOrWhiteSpace(Helper.ConfigFilePath))
            {
                return false;
            }

            string path = Helper.ConfigFilePath;
            //如果文件不存在
            if (!File.Exists(path))
            {
                // With no file yet, a new document is written holding a single record inside the
                // BackupFiles root.
                try
                {
                    //事先没有创建文档的过程
                    XmlTextWriter writer = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                    writer.WriteStartDocument();
                    //附加根节点--相当于HTML最外层的那个标签。用于确保整个XML文档是一个符合规则的XML。
                    writer.WriteStartElement("BackupFiles");
                    // BackupFileInfo and BackupFiles are never ended explicitly; WriteEndDocument
                    // below closes every element still open, giving BackupFiles > BackupFileInfo >
                    // filePath, fileName, date.
                    writer.WriteStartElement("BackupFileInfo");
                    //创建文件全路径那个节点  有一个命名空间的问题
                    writer.WriteStartElement("filePath", "");
                    //设置节点的文本信息
                    writer.WriteString(backupFilePath);
                    //结束节点
                    writer.WriteEndElement();
                    //创建文件名那个节点
                    writer.WriteStartElement("fileName", "");
                    //设置节点的文本信息
                    writer.WriteString(backupFileName);
                    //结束节点
                    writer.WriteEndElement();
                    //创建备份时间那个节点
                    writer.WriteStartElement("date", "");
                    //设置节点的文本信息
                    writer.WriteString(date);
                    //结束节点
                    writer.WriteEndElement();
                    //结束根节点
                    writer.WriteEndDocument();
                    //关闭资源
                    writer.Close();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else//如果Path下面的那个配置文件是存在的
            {
                // An existing file is loaded whole, the record is added and the whole file is
                // saved again, so each call costs a full read and write of the list.
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    //创建节点
                    XmlElement xe1 = doc.CreateElement("BackupFileInfo");
                    //插入节点 这是用头插法 使新的记录紧跟在XML文件头后面
                    doc.DocumentElement.PrependChild(xe1);
                    //创建子节点
                    XmlElement xe2 = doc.CreateElement("filePath");
                    //创建子节点
                    XmlElement xe3 = doc.CreateElement("fileName");
                    //创建子节点
                    XmlElement xe4 = doc.CreateElement("date");
                    //创建一个Text节点用于记录文件路径的字符
                    XmlText txt1 = doc.CreateTextNode(backupFilePath);
                    //创建一个Text节点用于记录文件名的字符
                    XmlText txt2 = doc.CreateTextNode(backupFileName);
                    //创建一个Text节点用于记录日期的字符
                    XmlText txt3 = doc.CreateTextNode(date);
                    //添加子节点
                    xe1.AppendChild(xe2);
                    //添加子节点
                    xe1.AppendChild(xe3);
                    //添加子节点
                    xe1.AppendChild(xe4);
                    //添加Text节点
                    xe2.AppendChild(txt1);
                    //添加Text节点
                    xe3.AppendChild(txt2);
                    //添加Text节点
                    xe4.AppendChild(txt3);
                    //保存XML文件
                    doc.Save(path);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 从配置文件中删除指定的记录
        /// </summary>
        public static bool DeleteBackupFile(BackupFileInfo bfi)
        {
            // A missing file makes Load throw and the method return false; if no record matches,
            // the file is still saved unchanged and true is returned.
            if (string.IsNullOrWhiteSpace(Helper.ConfigFilePath))
            {
                return false;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Helper.ConfigFilePath);
                ArrayList arr = new ArrayList();
                foreach (XmlElement xe in doc.DocumentElement.ChildNodes)
                {
                    //如果找到指定匹配的节点,则删除指定节点
                    if (bfi.filePath == xe.SelectSingleNode("filePath").InnerText && bfi.fileName == xe.SelectSingleNode("fileName").InnerText && bfi.date == xe.SelectSingleNode("date").InnerText)
                    {
                        // A record is removed only when path, name and date all match exactly, and
                        // only the first such record, so duplicate entries need one call each.
                        xe.ParentNode.RemoveChild(xe);
                        // Leaving the loop right after RemoveChild keeps the foreach from
                        // continuing over the ChildNodes list it has just changed.
                        break;
                    }
                }
                doc.Save(Helper.ConfigFilePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <param name="fileOrFolderFlag">0:表示是文件  1:表示是文件夹</param>
        public static bool ZipFiles(string desFolderOrFile, string desZipFileName, byte fileOrFolderFlag = 1)
        {
            if (string.IsNullOrWhiteSpace(desFolderOrFile) || string.IsNullOrWhiteSpace(desZipFileName))
            {
                return false;
            }

            if (fileOrFolderFlag == 1) //文件夹
            {
                if (!Directory.Exists(desFolderOrFile))
                {
                    return false;
                }

                // The archive is created beside the folder, in its parent directory: for
                // desFolderOrFile "C:\Bak\Contacts" and desZipFileName "c.zip" it is
                // "C:\Bak\c.zip", and File.Create replaces an existing file of that name.
                ZipOutputStream s = null;
                try
                {
                    //压缩文件的全路径
                    string zipFilePath = Path.GetDirectoryName(desFolderOrFile) + "\\" + desZipFileName;

                    //获取该文件夹下所有文件的全名称
                    string[] filenames = Directory.GetFiles(desFolderOrFile);

                    s = new ZipOutputStream(File.Create(zipFilePath));//创建文件

                    Crc32 crc = new Crc32();

                    s.SetLevel(6);//该0-9时的压缩级别 0级最低 9级最高（最高压缩 慢）

                    // Only files directly inside the folder are taken, not subfolders; each is
                    // read whole into memory so its CRC and size can be set on the entry before
                    // PutNextEntry writes the entry header, then the same buffer is written as the
                    // data.
                    foreach (string file in filenames)
                    {
                        FileStream fs = File.OpenRead(file);

                        byte[] buffer = new byte[fs.Length];

                        fs.Read(buffer, 0, buffer.Length);

                        // The name after the last backslash is kept: "C:\Bak\Contacts\a.vcf" has
                        // its last backslash at index 15, so Substring(16, 21 - 15 - 1) gives
                        // "a.vcf", and the archive stays flat.
                        string tempfile = file;
                        //截断\\+1那个加1是要过掉\\所以要+1 这一步的目的就是获得文件名
                        int begin = tempfile.LastIndexOf("\\");
                        //获取文件名带后缀
                        tempfile = tempfile.Substring(begin + 1, tempfile.Length - begin - 1);
                        //创建压缩文档的一个实例
                        ZipEntry entry = new ZipEntry(tempfile);

                        // Every entry is stamped with the time of zipping, not the source file's
                        // own modification time.
                        entry.DateTime = DateTime.Now;

                        entry.Size = fs.Length;

                        fs.Close();

                        crc.Reset();

                        crc.Update(buffer);

                        entry.Crc = crc.Value;

                        s.PutNextEntry(entry);

                        s.Write(buffer, 0, buffer.Length);

                    }
                    // Finish writes the archive's central directory; Close then also closes the
                    // underlying file stream.
                    s.Finish();
                    s.Close();
                }
                catch
                {
                    if (s != null)
                    {
                        try
                        {
                            s.Close();
                        }
                        catch
                        {
                        }
                    }
                    return false;
                }
                return true;
            }
            else if (fileOrFolderFlag == 0)//文件
            {
                if (!File.Exists(desFolderOrFile))
                {
                    return false;
                }

                return true;
            }

            return true;

        }

        /// <summary>
        /// 提供解压文件的功能,返回解压后的文件(全路径)
        /// </summary>
        /// <param name="zipFilePath">压缩文件的文件路径</param>
        /// <param name="desFolder">解压缩后存放到哪个目标文件夹</param>
        public static ArrayList UnZipFiles(string zipFilePath, string desFolder)
        {
            if (string.IsNullOrWhiteSpace(zipFilePath) || string.IsNullOrWhiteSpace(desFolder))
            {
                return null;
            }

            ZipInputStream s = null;
            FileStream fs = null;
            try
            {
                s = new ZipInputStream(File.OpenRead(zipFilePath.Trim()));
                ZipEntry entry;

                string rootPath = Path.GetDirectoryName(desFolder.Trim());//获取根目录

                // CreateDirectory also creates any missing parent folders of desFolder.
                if (!Directory.Exists(desFolder))
                {
                    Directory.CreateDirectory(desFolder);
                }
                ArrayList retVal = new ArrayList();
                //通过GetNextEntry方法顺序读入压缩文件的各个条目
                //每读入一个条目 s指针会自动向后调整它被读入条目的尾部
                //每读到一个条目 当前条目会记录它的头标信息
                while ((entry = s.GetNextEntry()) != null)
                {
                    // Folder paths inside the archive are dropped and only the file name is kept,
                    // so every file lands directly in desFolder; directory entries have an empty
                    // file name and are skipped, and two entries with the same name leave only the
                    // later one.
                    string fileName = Path.GetFileName(entry.Name);
                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        fs = File.Create(desFolder + "\\" + fileName);
                        int count = 2048;
                        byte[] data = new byte[count];
                        while (true)
                        {
                            // Read returns only the current entry's bytes and gives 0 at that
                            // entry's end, which ends this copy loop before GetNextEntry moves on.
                            count = s.Read(data, 0, data.Length);
                            if (count > 0)
                            {
                                fs.Write(data, 0, count);
                            }
                            else
                            {
                                break;
                            }
                        }
                        fs.Close();
                        // The returned list holds the full paths written, in archive order.
                        retVal.Add(desFolder + "\\" + fileName);
                    }
                }
                s.Close();

                return retVal;
            }
            catch
            {
                // Any failure returns null, even when some files were already extracted.
                try
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    if (s != null)
                    {
                        s.Close();
                    }
                }
                catch
                {
                }
                return null;
            }

        }

        /// <summary>
        /// 从当前已打开的窗体集合中查找是否存在指定名称的窗体
        /// 并返回对应窗体
        /// </summary>
        public static Form IsFormExistByFormName(string formName)
        {
            if (string.IsNullOrWhiteSpace(formName))
            {
                return null;
            }
            // OpenForms is looked up by each form's Name property, not by its caption text.
            FormCollection fc = Application.OpenForms;
            if (fc[formName] != null)
            {
                return fc[formName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 按边距(lr)分块拉伸绘制图片到指定区域
        /// </summary>
        /// <param name="g">绘图对象</param>
        /// <param name="img">源图片</param>
        /// <param name="r">目标区域</param>
        /// <param name="lr">边距</param>
        public static void DrawRect(Graphics g, Bitmap img, Rectangle r, Rectangle lr)
        {
            // lr is read only through Left, Top, Right and Bottom as margins in source pixels;
            // Right and Bottom are X + Width and Y + Height, so Rectangle(4, 4, 0, 0) gives four
            // margins of 4. Margins are copied unscaled and only the parts between them stretch.
            if (img == null) return;

            Rectangle srcRect, destRect;
            int srcX = 0;
            int srcY = 0;
            int destX = r.Left;
            int destY = r.Top;

            // Target taller but not wider than the image gives three horizontal bands. For a 40x30
            // image with top and bottom margins 5 drawn into 40x100, rows 0-4 go to the top 5
            // rows, rows 5-24 (20 rows) stretch over 90 rows, and rows 25-29 go to the last 5
            // rows, all scaled to r.Width.
            if (r.Height > img.Height && r.Width <= img.Width)
            {
                //上
                srcRect = new Rectangle(srcX, srcY, img.Width, lr.Top);
                destRect = new Rectangle(destX, destY, r.Width, lr.Top);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //中
                srcRect = new Rectangle(srcX, srcY + lr.Top, img.Width, img.Height - lr.Top - lr.Bottom);
                destRect = new Rectangle(destX, destY + lr.Top, r.Width, r.Height - lr.Top - lr.Bottom);
                // With no top or bottom margin the middle band covers the whole image and is taken
                // one pixel short in height.
                if (lr.Top + lr.Bottom == 0) srcRect.Height = srcRect.Height - 1;
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //下
                srcRect = new Rectangle(srcX, srcY + img.Height - lr.Bottom, img.Width, lr.Bottom);
                destRect = new Rectangle(destX, destY + r.Height - lr.Bottom, r.Width, lr.Bottom);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
            }
            else if (r.Height <= img.Height && r.Width > img.Width)
            {
                //左
                srcRect = new Rectangle(srcX, srcY, lr.Left, img.Height);
                // This branch mirrors the one above across the width: the left and right margins
                // keep their width at full target height, and only the middle column is stretched
                // horizontally.
                destRect = new Rectangle(destX, destY, lr.Left, r.Height);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //中
                srcRect = new Rectangle(srcX + lr.Left, srcY, img.Width - lr.Left - lr.Right, img.Height);
                destRect = new Rectangle(destX + lr.Left, destY, r.Width - lr.Left - lr.Right, r.Height);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //右
                srcRect = new Rectangle(srcX + img.Width - lr.Right, srcY, lr.Right, img.Height);
                destRect = new Rectangle(destX + r.Width - lr.Right, destY, lr.Right, r.Height);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
            }
            else if (r.Height <= img.Height && r.Width <= img.Width)
            {
                // When the target fits inside the image both ways, the whole image minus its last
                // row is scaled into r and the margins are ignored.
                srcRect = new Rectangle(0, 0, img.Width, img.Height - 1);
                g.DrawImage(img, new Rectangle(destX, destY, r.Width, r.Height), srcRect, GraphicsUnit.Pixel);
            }
            else if (r.Height > img.Height && r.Width > img.Width)
            {
                //左上
                srcRect = new Rectangle(srcX, srcY, lr.Left, lr.Top);
                // Target larger both ways: the four corners are copied at margin size, the four
                // edges stretch along one axis, and the centre stretches along both, nine pieces
                // in all.
                destRect = new Rectangle(destX, destY, lr.Left, lr.Top);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //左下
                srcRect = new Rectangle(srcX, srcY + img.Height - lr.Bottom, lr.Left, lr.Bottom);
                destRect = new Rectangle(destX, destY + r.Height - lr.Bottom, lr.Left, lr.Bottom);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //左边
                srcRect = new Rectangle(srcX, srcY + lr.Top, lr.Left, img.Height - lr.Top - lr.Bottom);
                destRect = new Rectangle(destX, destY + lr.Top, lr.Left, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //上边
                srcRect = new Rectangle(srcX + lr.Left, srcY, img.Width - lr.Left - lr.Right, lr.Top);
                destRect = new Rectangle(destX + lr.Left, destY, r.Width - lr.Left - lr.Right, lr.Top);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //右上
                srcRect = new Rectangle(srcX + img.Width - lr.Right, srcY, lr.Right, lr.Top);
                destRect = new Rectangle(destX + r.Width - lr.Right, destY, lr.Right, lr.Top);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //右边
                srcRect = new Rectangle(srcX + img.Width - lr.Right, srcY + lr.Top, lr.Right, img.Height - lr.Top - lr.Bottom);
                destRect = new Rectangle(destX + r.Width - lr.Right, destY + lr.Top, lr.Right, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //右下
                srcRect = new Rectangle(srcX + img.Width - lr.Right, srcY + img.Height - lr.Bottom, lr.Right, lr.Bottom);
                destRect = new Rectangle(destX + r.Width - lr.Right, destY + r.Height - lr.Bottom, lr.Right, lr.Bottom);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //下边
                srcRect = new Rectangle(srcX + lr.Left, srcY + img.Height - lr.Bottom, img.Width - lr.Left - lr.Right, lr.Bottom);
                destRect = new Rectangle(destX + lr.Left, destY + r.Height - lr.Bottom, r.Width - lr.Left - lr.Right, lr.Bottom);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                //中间
                srcRect = new Rectangle(srcX + lr.Left, srcY + lr.Top, img.Width - lr.Left - lr.Right, img.Height - lr.Top - lr.Bottom);
                destRect = new Rectangle(destX + lr.Left, destY + lr.Top, r.Width - lr.Left - lr.Right, r.Height - lr.Top - lr.Bottom);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// 保存设备型号信息
        /// </summary>
        public static bool SaveDeviceModel(string usbId, string model)
        {
            if (string.IsNullOrWhiteSpace(usbId) || string.IsNullOrWhiteSpace(model))
            {
                return false;
            }
            using (INIClass ini = new INIClass(Helper.DevicesModelConfigFilePath))
            {
                // The Devices file is created empty when missing, before any read or write below.
                if (!File.Exists(Helper.DevicesModelConfigFilePath))
                {
                    using (File.Create(Helper.DevicesModelConfigFilePath))
                    {
                    }
                }

                // A model is written only when the value read for usbId is null or blank, so the
                // first model stored for a device is kept; true is returned either way.
                if (string.IsNullOrWhiteSpace(ini.IniReadValue("DevicesId", usbId)))
                {
                    ini.IniWriteValue("DevicesId", usbId, model);
                }
                return true;
            }
        }

        /// <summary>
        /// 获取设备型号信息(读取设备型号)
        /// </summary>
        public static string ReadDeviceModel(string usbId)
        {
            if (string.IsNullOrWhiteSpace(usbId))
            {
                return null;
            }
            // Models and nicknames share the Devices file, under the DevicesId and DevicesDiyName
            // sections; null means no usbId was given or no file exists yet.
            if (File.Exists(Helper.DevicesModelConfigFilePath))
            {
                INIClass ini = new INIClass(Helper.DevicesModelConfigFilePath);
                return ini.IniReadValue("DevicesId", usbId);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Declared after the methods that use it, but as a static field it is set during type
        /// initialization, before any of them can run.
        /// </summary>
        public static string DevicesModelConfigFilePath = Application.StartupPath + "\\Devices";

        /// <summary>
        /// 保存设备的昵称
        /// </summary>
        public static void SaveDeviceDiyName(string usbId, string name)
        {
            if (string.IsNullOrWhiteSpace(usbId) || string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            using (INIClass ini = new INIClass(DevicesModelConfigFilePath))
            {
                if (!File.Exists(DevicesModelConfigFilePath))
                {
                    using (File.Create(DevicesModelConfigFilePath))
                    {
                    }
                }

                //不管该设备之前是否记录了昵称，均覆盖，开发团队确认这样的需求
                ini.IniWriteValue("DevicesDiyName", usbId, name);

            }
        }

        /// <summary>
        /// 获取该设备是否被更改了昵称
        /// </summary>
        public static string ReadDeviceDiyName(string usbId)
        {
            if (string.IsNullOrWhiteSpace(usbId))
            {
                return string.Empty;
            }

            // A blank usbId gives an empty string, but a missing file gives null, so callers must
            // treat both as no nickname.
            if (File.Exists(DevicesModelConfigFilePath))
            {
                INIClass ini = new INIClass(DevicesModelConfigFilePath);
                return ini.IniReadValue("DevicesDiyName", usbId);
            }
            else
            {
                return null;
            }
        }
    }
}
