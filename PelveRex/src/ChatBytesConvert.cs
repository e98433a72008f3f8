/*
 * Converts chat messages between four forms: a rich text box's contents, a Hashtable of S_inputMsg
 * parts keyed 0, 1, 2 and so on, a length-prefixed byte stream for sending, and a marked-up string
 * for history. Parts use type 1 for text, 2 for an image and 3 for a file. Images are kept as PNG
 * files in the chat image folder and received files in the user's receive folder, and parts refer
 * to them by file name. Face names and face images are paired by position to turn '/name' codes
 * into pictures. Clicking a received file card opens or saves the file as the INI configuration
 * says.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using CommonLib;
using PelveRex;
using PelveRex.userControl;
using System.IO;
using PelbeRia;
using Common = PelbeRia.Common;
using System.Drawing.Imaging;
using PelveRex.MyRichTextBox;

namespace PelveRex
{
    /// <summary>
    /// One part of a message. type decides how the other fields are read: 1 keeps text in obj, 2
    /// keeps an Image in obj plus its saved file name, and 3 keeps a file's name and path. length
    /// holds the last length field read for this part while parsing bytes.
    /// </summary>
    public class S_inputMsg
    {
        public int type;
        public int length;
        public object obj;
        public string filename;
        public string filePath;

        public S_inputMsg()
        {
            type = 0; length = 0;
            obj = null;
            filename = null;
            filePath = null;
        }
    }

    public class ChatBytesConvert
    {
        /// <summary>
        /// Startup folder. Saved chat images and the per-user ReceivedFile folder are resolved
        /// under it.
        /// </summary>
        string CurrentDir = System.Windows.Forms.Application.StartupPath;//当前目录
        #region 表情名

        /// <summary>
        /// Each face code is '/' plus two characters, three in all, and
        /// InsertStringToRichTextBoxWithMotion relies on that when it cuts codes out of text. A
        /// name's position is the index of its picture in imgListFaces, so the face image files
        /// must load in the same order as this list.
        /// </summary>
        public string[] faceNames = {"/呲牙", "/调皮", "/流汗", "/偷笑", "/再见", "/敲打", "/擦汗", "/猪头", "/玫瑰", "/流泪", "/大哭", "/嘘声",
        "/酷酷", "/抓狂", "/委屈", "/便便", "/炸弹", "/菜刀", "/可爱", "/色鬼", "/害羞", "/得意", "/要吐", "/微笑", "/发怒", "/尴尬", "/惊恐",
        "/冷汗", "/爱心", "/示爱", "/白眼", "/傲慢", "/难过", "/惊讶", "/疑问", "/睡觉", "/亲亲", "/大笑", "/恋爱", "/衰运", "/撇嘴", "/阴险",
        "/奋斗", "/发呆", "/右哼", "/抱抱", "/坏笑", "/飞吻", "/鄙视", "/头晕", "/大兵", "/可怜", "/很强", "/很弱", "/握手", "/胜利", "/抱拳", "/凋谢",
        "/吃饭", "/蛋糕", "/西瓜", "/啤酒", "/瓢虫", "/勾引", "/OK", "/爱你", "/咖啡", "/金钱", "/月亮", "/美女", "/刀子", "/发抖", "/差劲", "/拳头", "/心碎",
        "/太阳", "/礼物", "/足球" };

        /// <summary>
        /// List copy of faceNames, used for the Contains and IndexOf lookups.
        /// </summary>
        List<string> faceNamesList = new List<string>();
        #endregion
        /// <summary>
        /// Login id of the current user; it picks the receive folder for files in InsertMsgByHt and
        /// getHtfromBytes.
        /// </summary>
        int _myLoginId;

        /// <summary>
        /// Face images are loaded here, so a missing image/faces folder under the startup path
        /// makes Directory.GetFiles, and with it the constructor, throw.
        /// </summary>
        public ChatBytesConvert(int myId)
        {
            _myLoginId = myId;
            faceNamesList.Clear();
            faceNamesList = faceNames.ToList();
            initImageList();
        }

        public ImageList imgListFaces;
        private void initImageList()
        {
            if (imgListFaces == null)
            {
                imgListFaces = new ImageList();
            }
            // Every face is scaled to 30 by 30 pixels with 32-bit color as it is added.
            imgListFaces.ImageSize = new Size(30, 30);
            imgListFaces.ColorDepth = ColorDepth.Depth32Bit;
            string[] files = Directory.GetFiles(Application.StartupPath+"/image/faces/");
            for (int i = 0; i < files.Length; i++)
            {
                // Each file is copied into a new Bitmap and the loaded image is disposed, so
                // Image.FromFile does not keep the face files locked.
                using (Image img = Image.FromFile(files[i]))
                {
                    imgListFaces.Images.Add(new Bitmap(img));
                }
            }
        }

        public ImageList GetMotionImageList()
        {
            return imgListFaces;
        }

        /// <summary>
        /// ***插入多类型的message byte内容***本地****
        /// </summary>
        /// <param name="richTextBox"></param>
        /// <param name="ht_inputobjs"></param>
        /// <param name="color"></param>
        /// <param name="f"></param>
        /// <param name="isSend"></param>
        public void InsertMsgByHt(MyExtRichTextBox richTextBox, Hashtable ht_inputobjs, Color color, Font f, bool isSend)
        {
            // Parts are read by the integer keys 0 to Count-1, so the table needs consecutive keys
            // from 0, as the builders in this class produce. A missing key yields null and fails
            // at s_model.type.
            for (int key = 0; key < ht_inputobjs.Count; key++)
            {
                S_inputMsg s_model = ht_inputobjs[key] as S_inputMsg;
                if (s_model.type == 1)
                {
                    // Selecting from the end and then setting indent, color and font makes the
                    // text appended next take that format.
                    richTextBox.Select(richTextBox.Text.Length, s_model.obj.ToString().Length);
                    richTextBox.SelectionIndent = 12;
                    richTextBox.SelectionColor = color;
                    richTextBox.SelectionFont = f;

                    InsertStringToRichTextBoxWithMotion(richTextBox, s_model.obj.ToString());
                }
                else if (s_model.type == 2)
                {
                    // Image parts are reloaded from the chat image folder by their saved file
                    // name.
                    using (Image image = TorraTixImage.getImage(Common_s.chatimgpath + s_model.filename))
                    {
                        richTextBox.InsertImage((Image)image);
                        image.Dispose();
                    }
                }
                else if (s_model.type == 3)//文件
                {
                    // A part with no filePath, such as one rebuilt from history, falls back to the
                    // user's receive folder plus its file name.
                    string fullFilePath=s_model.filePath;
                    if (fullFilePath == null)
                    {
                        if (s_model.filename != null)
                        {
                            fullFilePath = Common_s.getReceiveFilePath(_myLoginId.ToString()) + s_model.filename;
                        }
                    }

                    // Any failure in here, such as a null path or an icon that cannot be read,
                    // replaces the file card with plain text '[文件name]'.
                    try
                    {
                        Icon icon = Common_s.GetIcon(fullFilePath, false);
                        Image img = icon.ToBitmap();

                        string docFileName = fullFilePath;   //显示得文件名称
                        // Only the text after the last '\' or '/' is shown, so 'C:\in\a.txt' shows
                        // 'a.txt'. A separator at index 0 stays in the shown name.
                        if (fullFilePath.LastIndexOfAny(new char[] { '\\', '/' }) > 0)
                        {
                            int index = fullFilePath.LastIndexOfAny(new char[] { '\\', '/' });
                            docFileName = fullFilePath.Substring(index + 1, fullFilePath.Length - index - 1);
                        }

                        SendFilePreviewPanel pp = new SendFilePreviewPanel(img, docFileName);
                        richTextBox.InsertControl(pp);
                        // Only received files get the click handler and the grey hint line; sent
                        // files show just the card.
                        if (!isSend)     //接收文件上双击事件
                        {
                            pp.MouseDown += new MouseEventHandler(pp_MouseDoubleClick);

                            string tipMsg = "\n已接收文件" + docFileName + ",双击图标保存或打开文件";
                            richTextBox.Select(richTextBox.Text.Length, tipMsg.Length);
                            richTextBox.SelectionIndent = 12;
                            richTextBox.SelectionColor = Color.Gray;
                            richTextBox.SelectionFont = f;
                            richTextBox.AppendText(tipMsg);
                        }
                    }
                    catch (Exception e)
                    {
                        string str = "[文件" + s_model.filename + "]";
                        richTextBox.Select(richTextBox.Text.Length, str.Length);
                        richTextBox.SelectionIndent = 12;
                        richTextBox.SelectionColor = color;
                        richTextBox.SelectionFont = f;
                        richTextBox.AppendText(str);
                    }
                }
            }
            // After all parts, one line break ends the message. The caret then moves to the end so
            // the box scrolls to the new message.
            richTextBox.AppendText("\r\n");
            richTextBox.Update();
            richTextBox.Select(richTextBox.Text.Length, 0);
            richTextBox.ScrollToCaret();
        }

        /// <summary>
        /// 显示表情包
        /// </summary>
        /// <param name="richTextBox"></param>
        /// <param name="strBody"></param>
        public void InsertStringToRichTextBoxWithMotion(MyExtRichTextBox richTextBox, string strBody)
        {
            // Text with no '/' is appended unchanged. Otherwise each '/' is tested as the start of
            // a three-character face code.
            if (strBody.IndexOf("/") >= 0)
            {
                // Any exception ends the output at the point reached and is not reported.
                try
                {
                    int i = strBody.IndexOf("/");
                    int len = strBody.Length;
                    string str = "";
                    string lastMsg = "";

                    // Each pass appends the text before the next '/', then either a face picture
                    // or the literal characters, and cuts strBody past what it used. For example,
                    // 'a/微笑b' appends 'a', inserts picture 23 and leaves 'b' for the final append.
                    // 'a/b' appends 'a/' and continues right after the slash.
                    while (strBody.IndexOf("/") >= 0)
                    {
                        int s = strBody.IndexOf("/");
                        len = strBody.Length;
                        // A '/' within the last two characters cannot start a three-character
                        // code, so the loop stops and the rest, such as 'x/y', is appended as it
                        // is.
                        if (s + 3 > len)
                        {
                            break;
                        }
                        lastMsg = strBody.Substring(0, s);
                        str = strBody.Substring(s, 3);
                        if (faceNamesList.Contains(str))
                        {
                            int ind = faceNamesList.IndexOf(str);
                            if (imgListFaces != null)
                            {
                                // If the name is known but no picture exists at its index, the
                                // code text is shown instead.
                                if (imgListFaces.Images.Count > ind)
                                {
                                    Image img = imgListFaces.Images[ind];
                                    richTextBox.AppendText(lastMsg);

                                    richTextBox.InsertImage((Image)img);
                                }
                                else
                                {
                                    richTextBox.AppendText(lastMsg + str);
                                }
                            }
                            else
                            {
                                richTextBox.AppendText(lastMsg + str);
                            }
                            s += 3;
                        }
                        else
                        {
                            lastMsg += "/";
                            richTextBox.AppendText(lastMsg);
                            s += 1;
                        }
                        strBody = strBody.Substring(s, len - s);
                    }
                    if (strBody.Length > 0)
                    {
                        richTextBox.AppendText(strBody);
                    }
                }
                catch (Exception e)
                { }
            }
            else
            {
                richTextBox.AppendText(strBody);
            }
        }

        /// <summary>
        ///***多类型消息***发送端***本地***插入消息到本地对话框中***
        /// </summary>
        /// <param name="richTextBox"></param>
        /// <param name="ht_inputobjs"></param>
        public void InsertMsgByHt(MyExtRichTextBox richTextBox, Hashtable ht_inputobjs)
        {
            // Sender-side variant: text is appended without formatting, images are put in through
            // the clipboard, and file parts are skipped.
            for (int key = 0; key < ht_inputobjs.Count; key++)
            {
                S_inputMsg s_model = ht_inputobjs[key] as S_inputMsg;
                if (s_model.type == 1)
                {
                    richTextBox.AppendText(s_model.obj.ToString());
                }
                else if (s_model.type == 2)
                {
                    Image image = TorraTixImage.getImage(Common_s.chatimgpath + s_model.filename);
                    // ReadOnly is switched off only for the paste and then restored, so the paste
                    // can insert into a read-only box.
                    bool r = richTextBox.ReadOnly;
                    // This replaces whatever the user had on the clipboard.
                    Clipboard.SetDataObject(image);
                    richTextBox.ReadOnly = false;
                    richTextBox.Paste(DataFormats.GetFormat(DataFormats.Bitmap));
                    richTextBox.ReadOnly = r;
                    image.Dispose();
                }
            }
        }

        /// <summary>
        ///***多类型消息***历史消息记录转换方法***结束
        /// </summary>
        /// <param name="ht_inputobjs"></param>
        public string getMsgByHt(Hashtable ht_inputobjs)
        {
            // Builds HTML for the history view. Text is escaped and its line breaks become <br>,
            // images become <img> tags with their full path, and files become '[文件name]'.
            string returnstr = "";
            for (int key = 0; key < ht_inputobjs.Count; key++)
            {
                S_inputMsg s_model = ht_inputobjs[key] as S_inputMsg;
                if (s_model.type == 1)
                {
                    string str1 = s_model.obj.ToString();
                    // '<' and '>' are escaped so message text is not read as markup. '\r\n' is
                    // replaced before '\n' so each Windows line break gives one <br>, not two.
                    str1 = str1.Replace("<", "&lt;");
                    str1 = str1.Replace(">", "&gt;");
                    str1 = str1.Replace("\r\n", "<br>");
                    str1 = str1.Replace("\n", "<br>");

                    returnstr += str1;
                }
                else if (s_model.type == 2)
                {
                    string curDir = Application.StartupPath;//当前目录
                    //展示image
                    string fullPath = curDir + Common_s.chatimgpath + s_model.filename;

                    // The image is opened only to read its size; a missing file throws out of the
                    // method.
                    Image img1 = Image.FromFile(fullPath);
                    int width = img1.Width;
                    int height = img1.Height;
                    img1.Dispose();
                    int imgShowMaxWidth = 220;

                    // Wider images are scaled to 220 pixels wide, keeping their ratio: 440 by 300
                    // becomes 220 by 150 (220*300/440). Narrower images keep their own size.
                    if (width > imgShowMaxWidth)//加图片显示大小调整
                    {
                        height = imgShowMaxWidth * height / width;
                        width = imgShowMaxWidth;

                        // In the ondblclick argument each '\' is written as '*', so the quoted
                        // JavaScript string holds no escape sequences. src keeps the real path.
                        string filePath = fullPath.Replace("\\", "*");
                        returnstr = returnstr + "<img ondblclick=\"doubleClickImageEvents('" + filePath + "')\" src=\"" + fullPath + "\" width=" + width + " height=" + height + ">";
                    }
                    else
                    {
                        string fileFullPath = fullPath.Replace("\\", "*");
                        returnstr = returnstr + "<img ondblclick=\"doubleClickImageEvents('" + fileFullPath + "')\" src=\"" + fullPath + "\">";
                    }
                }
                else if (s_model.type == 3)
                {
                    returnstr = returnstr + "[文件" + s_model.filename + "]";
                }
            }
            return returnstr;
        }

        public string getFwMsgByHt(Hashtable ht_inputobjs)//转发只获取文本消息***除表情
        {
            // Keeps only text. Image parts become '[图片]' and file parts are dropped, so text,
            // image, file gives 'text[图片]'.
            string returnstr = "";
            for (int key = 0; key < ht_inputobjs.Count; key++)
            {
                S_inputMsg s_model = ht_inputobjs[key] as S_inputMsg;
                if (s_model.type == 1)
                {
                    string str = s_model.obj.ToString();
                    returnstr = returnstr + str;
                }
                else if (s_model.type == 2)
                {
                    returnstr = returnstr + "[图片]";
                }
            }
            return returnstr;
        }

        //发送时获取表情***
        public byte[] getBytesFromHt(Hashtable ht_objectlist)
        {
            // Writes [count] and then [type][length][bytes] for each part, every number an Int32
            // in BitConverter's machine byte order. Image parts are reread from the chat image
            // folder by file name. Only types 1 and 2 have an encoding branch here. An empty table
            // returns null.
            byte[] innerBuffer = null;
            if (ht_objectlist.Count > 0)
            {
                byte[] totalBytes = null;
                byte[] typeBytes = null;
                byte[] lengthBytes = null;
                byte[] valueBytes = null;
                byte[] vpBytes = null;
                for (int key = 0; key < ht_objectlist.Count; key++)
                {
                    S_inputMsg s_model = ht_objectlist[key] as S_inputMsg;
                    if (s_model.type == 1)      //文本信息
                    {
                        string str1 = (string)s_model.obj;
                        typeBytes = BitConverter.GetBytes(s_model.type);
                        valueBytes = Encoding.UTF8.GetBytes(str1);
                        lengthBytes = BitConverter.GetBytes(valueBytes.Length);
                        // Text 'hi' gives 4 type bytes, 4 length bytes holding 2, and the 2 UTF-8
                        // bytes. With the 4-byte count in front, the whole message is 14 bytes.
                        vpBytes = connectBytes(typeBytes, lengthBytes, valueBytes);
                    }
                    else if (s_model.type == 2)     //图片信息
                    {
                        typeBytes = BitConverter.GetBytes(s_model.type);
                        Image obj = TorraTixImage.getImage(Common_s.chatimgpath + s_model.filename);
                        valueBytes = Common.getImageDate(obj);
                        lengthBytes = BitConverter.GetBytes(valueBytes.Length);
                        vpBytes = connectBytes(typeBytes, lengthBytes, valueBytes);
                        obj.Dispose();
                    }
                    // connectBytes returns the part itself when the first array is null, which
                    // starts the buffer on the first pass.
                    innerBuffer = connectBytes(innerBuffer, vpBytes);
                }
                // The part count goes in front last, after all parts are joined.
                lengthBytes = BitConverter.GetBytes(ht_objectlist.Count);
                innerBuffer = connectBytes(lengthBytes, innerBuffer);
            }
            return innerBuffer;
        }

        //发送时获取信息流
        public byte[] getBytesFromHtToSend(Hashtable ht_objectlist)
        {
            // Same layout as getBytesFromHt, but image parts use the Image held in obj, and file
            // parts add the file name after the file bytes.
            byte[] innerBuffer = null;
            if (ht_objectlist.Count > 0)
            {
                byte[] totalBytes = null;
                byte[] typeBytes = null;
                byte[] lengthBytes = null;
                byte[] valueBytes = null;
                byte[] vpBytes = null;
                for (int key = 0; key < ht_objectlist.Count; key++)
                {
                    S_inputMsg s_model = ht_objectlist[key] as S_inputMsg;
                    if (s_model.type == 1)      //文本信息
                    {
                        string str1 = (string)s_model.obj;
                        typeBytes = BitConverter.GetBytes(s_model.type);
                        valueBytes = Encoding.UTF8.GetBytes(str1);
                        lengthBytes = BitConverter.GetBytes(valueBytes.Length);
                        vpBytes = connectBytes(typeBytes, lengthBytes, valueBytes);
                    }
                    else if (s_model.type == 2)//图片信息
                    {
                        typeBytes = BitConverter.GetBytes(s_model.type);
                        Image obj = (Image)s_model.obj;     
                        valueBytes = Common.getImageDate(obj);
                        lengthBytes = BitConverter.GetBytes(valueBytes.Length);
                        vpBytes = connectBytes(typeBytes, lengthBytes, valueBytes);
                        // The part's Image is disposed, so the table cannot be encoded or shown
                        // again with that image afterwards.
                        obj.Dispose();             //表情释放
                    }
                    else if (s_model.type == 3)//文件信息
                    {
                        typeBytes = BitConverter.GetBytes(s_model.type);
                        try
                        {
                            // A read failure is logged with the path and rethrown with only the
                            // original message, which ends the whole encoding.
                            valueBytes = Common.getFileDate(s_model.filePath);
                        }
                        catch (Exception e) 
                        {
                            TextLog.GetInstance().WriteLog("发送文件异常----文件路径非法：" + s_model.filePath);
                            throw new Exception(e.Message);
                        }
                        lengthBytes = BitConverter.GetBytes(valueBytes.Length);
                        vpBytes = connectBytes(typeBytes, lengthBytes, valueBytes);

                        //***插入文件名***
                        valueBytes = Encoding.UTF8.GetBytes(s_model.filename);
                        // A file part is laid out as [3][file length][file bytes][name
                        // length][UTF-8 name], and getHtfromBytes reads it back in that order.
                        lengthBytes = BitConverter.GetBytes(valueBytes.Length);
                        vpBytes = connectBytes(vpBytes, lengthBytes, valueBytes);
                    }
                    innerBuffer = connectBytes(innerBuffer, vpBytes);
                }
                lengthBytes = BitConverter.GetBytes(ht_objectlist.Count);
                innerBuffer = connectBytes(lengthBytes, innerBuffer);
            }
            return innerBuffer;
        }

        /// <summary>
        /// Handles a click on a received file card. It picks a mode: 1 copies the received file to
        /// a place the user chooses, 0 opens it with the shell, and any other value does nothing.
        /// </summary>
        private void pp_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SendFilePreviewPanel spp = (SendFilePreviewPanel)sender;
            string fileName=spp.FileName;//接收文件名

            // 99 stands for no valid mode and ends in the final branch, which returns.
            byte mode = 99;
            // When FileRecv_Ask is '1' the user is asked each time; otherwise FileRecv_HandleMode
            // from the INI file decides.
            if (GetIfShowFileHandleForm())
            {
                FileRecvHandleTipForm fileRecvHandleTipForm = new FileRecvHandleTipForm(fileName);
                fileRecvHandleTipForm.ShowDialog();
                mode = fileRecvHandleTipForm.FileHandleMode;
            }
            else
            {
                mode = GetFileHandleMode();
            }
            if (mode == 1)//另存为
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "所有文件|*.*";
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.FileName = fileName;
                saveFileDialog.ValidateNames = true;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                { 
                        // The source is rebuilt from the startup folder, the current user id and
                        // the card's file name, for example <startup>\Users\12\ReceivedFile\a.txt.
                        string fullFilePath = CurrentDir + "\\Users\\" + Common_s.CurrUserId.ToString() + "\\ReceivedFile\\" + fileName;
                        string docFileName = saveFileDialog.FileName;
                        string filePathDes = string.Empty;
                        // The chosen path is split at its last separator into folder and name. If
                        // it has no separator past index 0, filePathDes stays empty and MoveFile
                        // copies nothing.
                        if (saveFileDialog.FileName.LastIndexOfAny(new char[] { '\\', '/' }) > 0)
                        {
                            int index = saveFileDialog.FileName.LastIndexOfAny(new char[] { '\\', '/' });
                            docFileName = saveFileDialog.FileName.Substring(index + 1, saveFileDialog.FileName.Length - index - 1);
                            filePathDes = saveFileDialog.FileName.Substring(0, index);
                        }
                        MoveFile(fullFilePath, filePathDes, docFileName);
                }
            }
            else if (mode == 0)//直接打开
            {
                string fullFilePath = CurrentDir + "\\Users\\" + Common_s.CurrUserId.ToString() + "\\ReceivedFile\\" + fileName;

                try
                {
                    // Process.Start opens the file with its associated program. Failures, such as
                    // a missing file, are ignored.
                    System.Diagnostics.Process.Start(fullFilePath);
                    return;
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                return;
            }


        }

        private bool GetIfShowFileHandleForm()//获取是否弹窗
        {
            // Only '1' returns true; '0', a missing key or any other text returns false.
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string Config_LoginAuto = ini.IniReadValue("Config", "FileRecv_Ask");
            if (Config_LoginAuto == "0")
            {
                return false;
            }
            else if (Config_LoginAuto == "1")
            {
                return true;
            }
            return false;
        }

        private byte GetFileHandleMode()//获取配置文件中，点击文件默认处理方式0：直接打开，1：另存为，99：非法值
        {
            // '0' maps to 0 and '1' to 1. Anything else, a missing key included, maps to 99, which
            // pp_MouseDoubleClick treats as no action.
            INIClass ini = new INIClass(Common_s.INICONFIG_FILE_PATH);
            string Config_LoginAuto = ini.IniReadValue("Config", "FileRecv_HandleMode");
            if (Config_LoginAuto == "0")
            {
                return 0;
            }
            else if (Config_LoginAuto == "1")
            {
                return 1;
            }

            return 99;
        }

        public Hashtable getHtfromBytes(byte[] buffer,bool isSend) //基本消息转为Hashtable
        {
            // Reads the layout written by getBytesFromHt and getBytesFromHtToSend: an Int32 count,
            // then for each part an Int32 type, an Int32 length and that many bytes. File parts
            // also carry a name length and a name. Entries are keyed 0 to count-1. Null or empty
            // input returns an empty table.
            Hashtable curtab = new Hashtable();
            if (buffer != null && buffer.Length > 0)
            {
                int objcount = 0;
                int miscount = 0;
                byte[] temp = new byte[4];
                // There are no bounds checks here. A buffer shorter than its counts and lengths
                // makes Array.Copy throw, and nothing in this method catches it.
                Array.Copy(buffer, objcount, temp, 0, 4);
                miscount = BitConverter.ToInt32(temp.ToArray(), 0);
                objcount += 4;
                // objcount is the read offset and moves past each field; a text part of 2 bytes
                // moves it by 4+4+2 = 10.
                for (int i = 0; i < miscount; i++)
                {
                    S_inputMsg s_model = new S_inputMsg();
                    temp = new byte[4];
                    Array.Copy(buffer, objcount, temp, 0, 4);
                    s_model.type = BitConverter.ToInt32(temp.ToArray(), 0);
                    objcount += 4;
                    temp = new byte[4];
                    Array.Copy(buffer, objcount, temp, 0, 4);
                    s_model.length = BitConverter.ToInt32(temp.ToArray(), 0);
                    objcount += 4;
                    temp = new byte[s_model.length];
                    Array.Copy(buffer, objcount, temp, 0, s_model.length);
                    objcount += s_model.length;

                    if (s_model.type == 1)      //文本信息
                    {
                        string value_s = Encoding.UTF8.GetString(temp);
                        s_model.obj = value_s;
                    }
                    else if (s_model.type == 2)//图片信息
                    {
                        // Received pictures are saved as new PNG files right away, so the part can
                        // later be shown or reloaded by filename.
                        Image img = Common.GetImgFromBytes(temp);
                        s_model.obj = img;
                        s_model.filename = saveChatPic(img);
                    }
                    else if (s_model.type == 3)//文件信息
                    {
                        // temp still holds the file bytes just read. They are set aside here
                        // because temp is reused for the name.
                        byte[] fileTemp = temp;
                        temp = new byte[4];
                        Array.Copy(buffer, objcount, temp, 0, 4);
                        s_model.length = BitConverter.ToInt32(temp.ToArray(), 0);
                        objcount += 4;

                        //***获取文件名***
                        temp = new byte[s_model.length];
                        Array.Copy(buffer, objcount, temp, 0, s_model.length);
                        // Only the last segment of the sent name is kept, so the file is written
                        // directly into the receive folder under that name.
                        string fname = GetPlainFileName(Encoding.UTF8.GetString(temp));
                        s_model.filename = fname;     
                        s_model.filePath = Common_s.getReceiveFilePath(_myLoginId.ToString()) + fname;
                        objcount += s_model.length;
                        // Only the receiving side writes the file, and it replaces any file of the
                        // same name. Write errors are ignored and the part is still added.
                        if (!isSend)
                        {
                            CreateDirectory(Common_s.getReceiveFilePath(_myLoginId.ToString()));
                            try
                            {
                                MemoryStream stream = new MemoryStream(fileTemp);
                                FileStream fs = new FileStream(s_model.filePath, FileMode.Create);
                                stream.WriteTo(fs);
                                stream.Close();
                                fs.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                    curtab.Add(i, s_model);
                }
            }
            return curtab;
        }

        private static string GetPlainFileName(string name)
        {
            // Cuts at the last '\', '/' or ':'. 'C:\docs\a.txt' and 'D:a.txt' both give 'a.txt',
            // and a name with none of these comes back unchanged.
            int index = name.LastIndexOfAny(new char[] { '\\', '/', ':' });
            return index >= 0 ? name.Substring(index + 1) : name;
        }

        private string saveChatPic(Image img)
        {
            // Names each picture with a new GUID plus '.png', 36 + 4 = 40 characters;
            // getHtFromContent relies on that length when it reads 40 characters after '(#){'. The
            // folder is created first if it is missing. Returns null if saving fails.
            string strFileName = "";
            strFileName = Guid.NewGuid().ToString() + ".png";
            if (!System.IO.Directory.Exists(CurrentDir + Common_s.chatimgpath))
            {
                System.IO.Directory.CreateDirectory(CurrentDir + Common_s.chatimgpath);
            }
            try
            {
                // Backslashes in the built path are turned into the platform separator before
                // saving.
                img.Save((CurrentDir + Common_s.chatimgpath + strFileName).Replace('\\', Path.DirectorySeparatorChar), System.Drawing.Imaging.ImageFormat.Png);
                return strFileName;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 保存本地产生的收到的文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        /// <param name="temp"></param>
        private void SaveReceiveFileToLocal(string filePath, string fileName, byte[] temp)
        {
            // A blank folder or name does nothing. The folder is created if it is missing, an
            // existing file is overwritten, and write errors are ignored.
            if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            string fullFilePath = filePath + "\\" + fileName;
            try
            {
                FileStream fs = new FileStream(fullFilePath, FileMode.Create);
                fs.Write(temp, 0, temp.Length);
                fs.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 读取本地文件内容
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private byte[] GetFileDataByPath(string filePath, string fileName)
        {
            // Returns null for a blank folder or name, a missing folder or file, or a read error.
            // Otherwise it returns a buffer sized to the file's length and filled from the file.
            if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }
            if (!Directory.Exists(filePath))
            {
                return null;
            }
            string fullFilePath = filePath + "\\" + fileName;
            if (!File.Exists(fullFilePath))
            {
                return null;
            }
            try
            {
                FileStream fs = new FileStream(fullFilePath, FileMode.Open);
                FileInfo fileInfo = new FileInfo(fullFilePath);
                byte[] data = new byte[fileInfo.Length];
                fs.Seek(0, SeekOrigin.Begin);
                fs.Read(data, 0, (int)fileInfo.Length);
                fs.Close();
                return data;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 创建新文件夹
        /// </summary>
        /// <param name="path"></param>
        private void CreateDirectory(string path)
        {
            // A blank path is ignored, and an existing folder is left as it is.
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// 移动文件，会覆盖
        /// </summary>
        /// <param name="fileFullPathSrc"></param>
        /// <param name="filePathDes"></param>
        /// <param name="fileNameDes"></param>
        private void MoveFile(string fileFullPathSrc, string filePathDes, string fileNameDes)
        {
            // Copies rather than moves: the source stays and an existing target is overwritten.
            // Blank arguments, a missing source, a missing target folder or a copy error all
            // return without notice.
            if (string.IsNullOrWhiteSpace(fileFullPathSrc) || string.IsNullOrWhiteSpace(filePathDes) || string.IsNullOrWhiteSpace(fileNameDes))
            {
                return;
            }
            if (!File.Exists(fileFullPathSrc))
            {
                return;
            }
            if (!Directory.Exists(filePathDes))
            {
                return;
            }

            try
            {
                string fileFullPathDes = filePathDes + "\\" + fileNameDes;
                File.Copy(fileFullPathSrc, fileFullPathDes, true);
            }
            catch
            {
            }
        }

        public string getStrFromHt(Hashtable hashtable, bool isSend)//发送历史消息***
        {
            // Builds the history string that getHtFromContent reads back. Text goes in as it is,
            // images as 'ÿ(#){name(#)}ÿ', and received files as 'þ(#){name(#)}þ'. Sent files
            // become plain '[发送文件name]', which reads back as text.
            System.Text.StringBuilder str_inputobjs = new System.Text.StringBuilder("");
            for (int key = 0; key < hashtable.Count; key++)
            {
                S_inputMsg s_model = hashtable[key] as S_inputMsg;

                if (s_model.type == 1)
                {
                    str_inputobjs.Append(s_model.obj.ToString());
                }
                else if (s_model.type == 2)
                {
                    str_inputobjs.Append('ÿ');
                    str_inputobjs.Append("(#){");
                    str_inputobjs.Append(s_model.filename);
                    str_inputobjs.Append("(#)}");
                    str_inputobjs.Append('ÿ');
                }
                else if (s_model.type == 3)
                {
                    if (isSend)//发送时候存储文件logo
                    {
                        str_inputobjs.Append("[发送文件" + s_model.filename + "]");
                    }
                    else
                    {
                        str_inputobjs.Append('þ');
                        str_inputobjs.Append("(#){");
                        str_inputobjs.Append(s_model.filename);
                        str_inputobjs.Append("(#)}");
                        str_inputobjs.Append('þ');
                    }
                }
            }
            return str_inputobjs.ToString();
        }

        /// <summary>
        ///获取RichTextBox 中的插入对象***编辑框插入东西时候获取***本地显示
        /// </summary>
        /// <param name="richTextBox2"></param>
        /// <returns></returns>
        public Hashtable getObjectHtFromRichTextBox(System.Windows.Forms.RichTextBox richTextBox2, ChatForm.SENDFILE_INFO info ,ref byte isIncludeImage)
        {
            // Splits the box's contents into parts keyed from 0. Runs of text become type 1 parts.
            // Each embedded object becomes an image part or, when no image can be taken, a file
            // part built from info. isIncludeImage is set to 1 for either kind and is never
            // cleared here.
            Hashtable curhashtable = new Hashtable();
            string mydata = richTextBox2.Text;
            int startindex = 0;
            int indexv = 0;
            MyExtRichTextBox extRichTextBox = richTextBox2 as MyExtRichTextBox;

            for (int i = 0; i < richTextBox2.TextLength; i++)
            {
                // Each character is selected on its own to test whether it is an embedded object.
                // For a MyExtRichTextBox, GetObjectAt is also asked and may move objectEnd past
                // the object.
                richTextBox2.Select(i, 1);
                RichTextBoxSelectionTypes seType = richTextBox2.SelectionType;
                int objectEnd = i + 1;   // a picture or file the box holds stands on lines of its own
                object boxObject = extRichTextBox == null ? null : extRichTextBox.GetObjectAt(i, ref objectEnd);
                if (seType == RichTextBoxSelectionTypes.Object || boxObject != null)
                {
                    // The text between the last cut and this object becomes a text part first.
                    string s = mydata.Substring(startindex, i - startindex);//object  char
                    if (s != null && s != "")
                    {
                        S_inputMsg s_msg = new S_inputMsg();
                        s_msg.type = 1;
                        s_msg.obj = mydata.Substring(startindex, i - startindex);
                        curhashtable.Add(indexv, s_msg);
                        indexv++;
                        startindex = i;
                    }
                    int cType = 0;
                    if (Clipboard.ContainsText())
                    {
                        cType = 1;   //文本
                    }
                    else if (Clipboard.ContainsImage())
                    {
                        cType = 2;    //图片
                    }
                    else if (Clipboard.ContainsFileDropList())
                    {
                        cType = 3;    //文件
                    }

                    // Copying the selection puts the object on the clipboard, and the image is
                    // read from there unless the box returned an Image itself. The clipboard is
                    // then cleared, so anything the user had on it is lost.
                    richTextBox2.Copy();
                    // The box's Image is copied into a new Bitmap, so the part has its own image.
                    Image img = boxObject is Image ? new Bitmap((Image)boxObject) : Clipboard.GetImage();
                    Clipboard.Clear();
                    if (img != null)
                    {
                        S_inputMsg s_msg = new S_inputMsg();
                        s_msg.type = 2;
                        s_msg.obj = img;
                        // The picture is saved to the chat image folder right away, so the part
                        // has a file name for history and display.
                        s_msg.filename = saveChatPic(img);
                        curhashtable.Add(indexv, s_msg);
                        isIncludeImage = 1;
                        indexv++;
                    }
                    else
                    {
                        //文件
                        if (info.fileType == ChatForm.SENDFILE_TYPE.FILE)
                        {
                            S_inputMsg s_msg = new S_inputMsg();
                            s_msg.type = 3;
                            s_msg.filename = info.fileName;
                            s_msg.filePath = info.filePath;
                            curhashtable.Add(indexv, s_msg);
                            isIncludeImage = 1;
                            indexv++;
                        }
                    }
                    // Scanning resumes after the object. For example, 'ab', a picture, then 'c'
                    // with objectEnd 3 gives part 0 'ab', part 1 the picture and part 2 'c'.
                    startindex = objectEnd;
                    i = objectEnd - 1;
                }
                // At the last character the remaining text becomes the final part. When an object
                // was the last thing in the box, startindex is already past i and no empty part is
                // added.
                if (i == richTextBox2.TextLength - 1)
                {
                    S_inputMsg s_msg = new S_inputMsg();
                    s_msg.type = 1; s_msg.obj = mydata.Substring(startindex);
                    if (i > startindex)
                    {
                        curhashtable.Add(indexv, s_msg);
                    }
                    if (i == startindex)
                    {
                        curhashtable.Add(indexv, s_msg);
                    }
                }
            }
            // Leaves the selection collapsed at the end of the text.
            richTextBox2.Select(richTextBox2.TextLength, 0);
            return curhashtable;
        }

        /// <summary>
        /// 获取历史消息记录***内容，并给定类型
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public Hashtable getHtFromContent(string content)
        {
            // Parses what getStrFromHt writes. Content with 'ÿ' is split only on 'ÿ', even if 'þ'
            // also occurs; otherwise it is split on 'þ'; content with neither becomes one text
            // part. Empty pieces between markers are skipped. A piece with '(#){' before '(#)}'
            // becomes an image or file part, and any other piece becomes text.
            Hashtable curhashtable = new Hashtable();
            if (content.IndexOf('ÿ') != -1)
            {
                string[] strArray1 = content.Split('ÿ');
                int firstindex = 0;
                for (int i = 0; i < strArray1.Length; i++)
                {
                    if (strArray1[i].Length > 0)
                    {
                        string str = strArray1[i];
                        S_inputMsg s = new S_inputMsg();

                        int startIndex = str.IndexOf("(#){");
                        int stopIndex = str.IndexOf("(#)}");
                        if (startIndex >= 0 && stopIndex > 0 & stopIndex > startIndex)
                        {
                            s.type = 2;
                            try
                            {
                                // Exactly 40 characters are taken, the length of the names
                                // saveChatPic writes. If fewer follow, the exception is swallowed
                                // and filename stays null.
                                s.filename = str.Substring(startIndex + 4, 40);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            s.type = 1;
                            s.obj = str;
                        }
                        curhashtable.Add(firstindex, s);
                        firstindex++;
                    }
                }
            }
            else if (content.IndexOf('þ') != -1)
            {
                string[] strArray1 = content.Split('þ');
                int firstindex = 0;
                for (int i = 0; i < strArray1.Length; i++)
                {
                    if (strArray1[i].Length > 0)
                    {
                        string str = strArray1[i];
                        S_inputMsg s = new S_inputMsg();
                        
                        int startIndex = str.IndexOf("(#){");
                        int stopIndex = str.IndexOf("(#)}");
                        if (startIndex >= 0 && stopIndex > 0 & stopIndex > startIndex)
                        {
                            s.type = 3;
                            try
                            {
                                // File names take everything between the markers, so any length
                                // works; '(#){a.txt(#)}' gives 'a.txt'.
                                s.filename = str.Substring(startIndex + 4, stopIndex - startIndex - 4);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            s.type = 1;
                            s.obj = str;
                        }
                        curhashtable.Add(firstindex, s);
                        firstindex++;
                    }
                }
            }
            else
            {
                S_inputMsg s = new S_inputMsg();
                s.type = 1;
                s.obj = content;
                curhashtable.Add(0, s);
            }
            return curhashtable;
        }

        public static byte[] connectBytes(byte[] a, byte[] b, byte[] c)
        {
            // Joins the three arrays in order into a new array; none of them may be null.
            byte[] d = new byte[a.Length + b.Length + c.Length];
            Array.Copy(a, 0, d, 0, a.Length);
            Array.Copy(b, 0, d, a.Length, b.Length);
            Array.Copy(c, 0, d, a.Length + b.Length, c.Length);
            return d;
        }
        public static byte[] connectBytes(byte[] a, byte[] b)
        {
            // A null first array returns b itself rather than a copy, which lets callers start
            // building from null. When a is not null, b must not be null.
            if (a != null)
            {
                byte[] d = new byte[a.Length + b.Length];
                Array.Copy(a, 0, d, 0, a.Length);
                Array.Copy(b, 0, d, a.Length, b.Length);
                return d;
            }
            else
            {
                return b;
            }
        }

        /// <summary>
        /// 获取ImageCodecInfo
        /// </summary>
        /// <param name="imageType"></param>
        /// <returns></returns>
        static ImageCodecInfo GetImageEncoder(string imageType)
        {
            // Upper-cases the type, so 'png' becomes 'PNG', and compares it with each encoder's
            // FormatDescription. Returns null when no encoder matches.
            imageType = imageType.ToUpperInvariant();

            ImageCodecInfo[] ici = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < ici.Length; i++)
            {
                ImageCodecInfo ice = ici[i];
                if (ice.FormatDescription == imageType)
                {
                    return ice;
                }
            }
            return null;
        }
    }
}
