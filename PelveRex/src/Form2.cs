/*
 * Hosts a borderless test window that turns files dropped or pasted into its input box into icon
 * preview panels, inserts images from disk, and walks the box's contents to pick out text and
 * embedded images. A button opens a TCP connection and starts two background threads on the same
 * socket. One thread sends a packet every 200 seconds. The other reads a 9-byte header whose last
 * four bytes give the body length, then reads the body. The shared chatServer field holds the
 * latest socket, which button3 closes. OnPaint and
 * Form2_MouseClick share onImage and isclick to draw a toggling indicator in a header strip,
 * WndProc gives resize and drag behaviour in place of the missing frame, and two helpers read and
 * delete SQLite rows through m_conn.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PelbeRia;
using System.Net.Sockets;
using System.Net;
using PelveRex.MyRichTextBox;
using PelveRex.userControl;
using System.Data.SQLite;

namespace PelveRex
{
    public partial class Form2 : System.Windows.Forms.Form
    {

        [DllImport("testdll.dll")]
        public static extern int EncryPassWord(ref byte bb);

        private System.ComponentModel.IContainer components=null;
        /// <summary>
        /// Both indicator images are read from paths relative to the current directory while the
        /// form is constructed; Image.FromFile throws if a file is missing, so the form cannot be
        /// created without them.
        /// </summary>
        private Image upImage = Image.FromFile("image/first_letter_click.png");
        private Image downImage = Image.FromFile("image/first_letter_unclick.png");
        /// <summary>
        /// Indicator image that OnPaint draws; the constructor sets it to upImage and
        /// Form2_MouseClick swaps it between upImage and downImage.
        /// </summary>
        private Image onImage = null;
        /// <summary>
        /// True while the header strip is in its clicked state; flipped on each click inside the
        /// strip.
        /// </summary>
        bool isclick=false;
        MyExtRichTextBox richTextBox1;
        /// <summary>
        /// Latest socket made by button2_Click; threadRemoveControl and button3_Click close
        /// whatever this holds at that moment, which may be newer than the socket a running thread
        /// was given.
        /// </summary>
        private Socket chatServer;
        /// <summary>
        /// Chooses the drag area in WndProc: true makes the interior inside the 3-pixel border,
        /// apart from the header strip, act as caption, false limits it to the top band.
        /// </summary>
        private bool AllowMove = true;

        private DBManager dbMgr = null;

        //chatitem数据库连接对象
        private SQLiteConnection m_conn = null;

        public bool isSelected = false;
        /// <summary>
        /// InitializeComponent must run first because it creates richTextBox1, which the last lines
        /// configure; DragDrop is wired here, while KeyDown is wired by InitializeComponent.
        /// </summary>
        public Form2()
        {
            InitializeComponent();
            Button bt = new Button();
            bt.Location = new Point(20,1000);

            this.Focus();
            // Replaces the grey background set by InitializeComponent.
            this.BackColor = Color.Yellow;
            string s =Common.getLocationRegion("13900001111");

            StringBuilder sb = new StringBuilder("testuser");
            int size = 2;
            int bbb=3;
            byte[] bb= new byte[10];
            bb = Encoding.UTF8.GetBytes("testuser");

          
            // Set before the first paint so OnPaint has an indicator image to draw.
            onImage = upImage;
            // The box raises DragDrop only when AllowDrop is true.
            richTextBox1.AllowDrop = true;
            richTextBox1.DragDrop += new DragEventHandler(richTextBox1_DragDrop);
        }

        private void richTextBox1_DragEnter(object sender, DragEventArgs e)
        {

        }

        private Image imageTosend = null;
        private SendFilePreviewPanel pp = null;
        /// <summary>
        /// Only the first path of a file drop is used. Its large shell icon is shown twice: as a
        /// centred 40x40 panel in crRichTextBox_chatRec and as a SendFilePreviewPanel in
        /// richTextBox1, whose label is the fixed text rather than the dropped file's name.
        /// </summary>
        private void richTextBox1_DragDrop(object sender, DragEventArgs e)
        {
           // GetData returns the dropped paths as a string array, or null when the drop carries no
           // file list.
           Array objPath = (Array)e.Data.GetData(DataFormats.FileDrop);
           if (objPath == null)
               return;
           string strFilePath = objPath.GetValue(0).ToString();
           Icon icon = GetIcon(strFilePath, false);
           Image img = icon.ToBitmap();
           icon.Dispose();
           Panel lab = new Panel();
           lab.Size = new Size(40, 40);
           lab.BackgroundImage = img;
           lab.BackgroundImageLayout = ImageLayout.Center;
           lab.Click += new EventHandler(pp_Click);
           lab.MouseDown +=new MouseEventHandler(bt_MouseDown);
           crRichTextBox_chatRec.InsertControl(lab);

            SendFilePreviewPanel spp = new SendFilePreviewPanel(img, "test.txt");
            richTextBox1.InsertControl(spp);
        }

        private void bt_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void pp_Click(object sender, EventArgs e)
        {

        }

       
        [DllImport("Shell32.dll ")]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbfileInfo, SHGFI uFlags);
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        /// <summary>
        /// Asks the shell for the icon of the file at strPath and returns a copy of the returned
        /// handle, which is then destroyed; bSmall
        /// adds SHGFI_SMALLICON, otherwise the large icon is requested.
        /// </summary>
        public static Icon GetIcon(string strPath, bool bSmall)
        {
            SHFILEINFO info = new SHFILEINFO(true);
            // cbfileInfo tells the shell how big the struct it fills is, so it must be the
            // marshalled size rather than the managed one.
            int cbFileInfo = Marshal.SizeOf(info);
            SHGFI flags;
            if (bSmall)
                flags = SHGFI.SHGFI_ICON | SHGFI.SHGFI_SMALLICON;
            else
                flags = SHGFI.SHGFI_ICON;
            SHGetFileInfo(strPath, 256, out info, (uint)cbFileInfo, flags);
            Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }

        /// <summary>
        /// Sequential layout keeps the fields in the order the native call writes them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            /// <summary>
            /// Structs in this language version cannot declare a parameterless constructor, so the
            /// unused bool parameter only lets every field be set explicitly.
            /// </summary>
            public SHFILEINFO(bool b)
            {
                hIcon = IntPtr.Zero; iIcon = 0; dwAttributes = 0; szDisplayName = " "; szTypeName = " ";
            }
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        /// <summary>
        /// Flags are combined with |; SHGFI_LARGEICON is zero, so leaving out SHGFI_SMALLICON
        /// selects the large icon.
        /// </summary>
        private enum SHGFI
        {
            SHGFI_ICON = 0x000000100,     // get icon
            SHGFI_DISPLAYNAME = 0x000000200,     // get display name
            SHGFI_TYPENAME = 0x000000400,     // get type name
            SHGFI_ATTRIBUTES = 0x000000800,     // get attributes
            SHGFI_ICONLOCATION = 0x000001000,     // get icon location
            SHGFI_EXETYPE = 0x000002000,     // return exe type
            SHGFI_SYSICONINDEX = 0x000004000,     // get system icon index
            SHGFI_LINKOVERLAY = 0x000008000,     // put a link overlay on icon
            SHGFI_SELECTED = 0x000010000,     // show icon in selected state
            SHGFI_ATTR_SPECIFIED = 0x000020000,     // get only specified attributes
            SHGFI_LARGEICON = 0x000000000,     // get large icon
            SHGFI_SMALLICON = 0x000000001,     // get small icon
            SHGFI_OPENICON = 0x000000002,     // get open icon
            SHGFI_SHELLICONSIZE = 0x000000004,     // get shell size icon
            SHGFI_PIDL = 0x000000008,     // pszPath is a pidl
            SHGFI_USEFILEATTRIBUTES = 0x000000010,     // use passed dwFileAttribute
        }

        /// <summary>
        /// Shows the confirm dialog modally; isSelectedOK is read only after ShowDialog returns,
        /// once the dialog is closed.
        /// </summary>
        private void buttonEx1_Click(object sender, EventArgs e)
        {
            VallaZaConfirmForm form = new VallaZaConfirmForm("");
            
            form.ShowDialog();
            if (form.isSelectedOK)
            {
            }
            form = null;
        }

        private void Form2_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // ArrayList.Sort uses the default comparer, which compares strings under the current
            // culture, so the order of the Chinese and Latin entries depends on that culture.
            ArrayList b=new ArrayList{"张三","张三2","李四","li四","上海","安培","好的","理四","真的","明白啊"};           
            b.Sort();
          
            int i=2;
            i=int.Parse("aaa");
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Runs once per click: after a 50 ms pause it opens a TCP connection to a fixed server on
        /// port 8888, blocking the UI thread until Connect returns. On success, a receiving thread
        /// and a sending thread share the new socket; a failed connect closes the socket, shows
        /// the error and starts no thread.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 1; i++)
            {
                Thread.Sleep(50);
                chatServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                IPAddress serverIP = IPAddress.Parse("192.168.1.110");

                IPEndPoint serverEndPoint = new IPEndPoint(serverIP, 8888);
                try
                {
                    chatServer.Connect(serverEndPoint);
                    ThreadStart recfrser = () =>
                        {
                            WaitForChatResponse(chatServer, i);
                        };
                    Thread receivefromChat = new Thread(recfrser);
                    // Background threads do not keep the process alive after the form closes.
                    receivefromChat.IsBackground = true;
                    receivefromChat.Start();

                    ThreadStart sendtoser = () =>
                    {
                        SendToChat(chatServer);
                    };
                    Thread sendToChat = new Thread(sendtoser);
                    sendToChat.IsBackground = true;
                    sendToChat.Start();
                }
                catch (Exception ex)
                {
                    chatServer.Close();
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Loops forever: builds a CFusionPacket with argument 2, serialises it through
        /// WriteToBuffer(1024) and sends it, then waits 200000 ms before the next one. A send
        /// failure is only logged, and the loop keeps using the same socket.
        /// </summary>
        private void SendToChat(Socket chatServer)
        {
            while (true)
            {
                CFusionPacket packet = new CFusionPacket(2);
                byte[] buf = packet.WriteToBuffer(1024);
                try
                {
                    chatServer.Send(buf);
                }
                catch
                {

                    TextLog.GetInstance().WriteLog("error");
                
                }
               Thread.Sleep(200000);
            }
        }

        private delegate void callRemoveControl();

        /// <summary>
        /// Reads one message at a time: first a 9-byte header, then the body whose length the
        /// header gives. Once the socket has been closed the thread ends; any other exception is
        /// logged to the console and TextLog, and reading starts again on the same socket.
        /// </summary>
        private void WaitForChatResponse(Socket chatServer, int number)
        {

            while (true)
            {
                try
                {
                   
                    while (true)
                    {
                        #region 接受包头
                        // length counts header bytes still missing; it reaches zero once all 9
                        // bytes have arrived.
                        byte[] rec = new byte[9];
                        int i = 0;
                        int length = 9;
                        int offset = 0;
                        while (true)
                        {

                            try
                            {
                                // Receive returns how many bytes arrived, which can be fewer than
                                // asked; a SocketException or a zero-byte read ends the header
                                // loop with length still above zero.
                                i = chatServer.Receive(rec, offset, length, SocketFlags.None);
                            }
                            catch (System.Net.Sockets.SocketException)
                            {
                                break;
                            }
                            if (i <= 0)
                            {
                                break;
                            }
                            // The read that completes the header sets length to zero.
                            if (length == i)
                            {
                                length = length - i;
                                 break;
                            }
                            else
                            {
                                offset += i;
                                length = length - i;
                            }
                        }
                        #endregion
                        #region 如果接受成功
                        // Zero means the header loop ended with a full header; any other value
                        // means it ended on an exception or a closed connection, and the socket
                        // is closed.
                        if (length == 0)
                        {
                            byte[] len = new byte[4];
                            // Header bytes 5 to 8 hold the body length.
                            Array.Copy(rec, 5, len, 0, 4);
                            int length2 = 0;
                            // Reversing the four bytes before BitConverter reads them treats the
                            // field as big-endian on a little-endian machine: header bytes 00 00
                            // 01 04 give 260.
                            length2 = System.BitConverter.ToInt32(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(len)), 0);
                            // Negative lengths close the socket; the upper bound keeps 9 plus the
                            // length within int range for the combined buffer.
                            if (length2 < 0 || length2 > int.MaxValue - 9)
                            {
                                chatServer.Close();
                            }
                            else if (length2 != 0)
                            {
                                byte[] other;

                                i = 0;
                                int length3 = length2;
                                using (System.IO.MemoryStream received = new System.IO.MemoryStream())
                                {
                                    // The chunk is capped at 8192 bytes, so a 20000-byte body
                                    // takes at least three Receive calls (8192, 8192, 3616),
                                    // gathered in the MemoryStream.
                                    byte[] chunk = new byte[Math.Min(length3, 8192)];
                                    while (length3 > 0)
                                    {

                                        try
                                        {
                                            i = chatServer.Receive(chunk, 0, Math.Min(length3, chunk.Length), SocketFlags.None);
                                        }
                                        catch (System.Net.Sockets.SocketException)
                                        {
                                            break;
                                        }

                                        // A return of zero means the peer closed the connection,
                                        // so reading stops with whatever has arrived.
                                        if (i <= 0)
                                        {
                                            break;
                                        }
                                        received.Write(chunk, 0, i);
                                        length3 -= i;


                                    }
                                    other = received.ToArray();
                                }
                                // fin holds the header in bytes 0 to 8 and the received body from
                                // byte 9, so a 20-byte body gives 29 bytes.
                                byte[] fin = new byte[other.Length + 9];
                                for (int k = 0; k < 9; k++)
                                {
                                    fin[k] = rec[k];
                                }
                                for (int k = 9; k < other.Length + 9; k++)
                                {
                                    fin[k] = other[k - 9];
                                }
                                // The socket is closed after one whole message.
                                chatServer.Close();
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                            chatServer.Close();
                        }
                        #endregion

                    }
                }
                catch (SystemException se)
                {
                    if (se is ObjectDisposedException)
                        return;
                    Console.WriteLine("异常！！！！！\n" + se.ToString());
                    TextLog.GetInstance().WriteLog("socket............\n"+se.ToString());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("异常！！！！！\n" + ex.ToString());
                    TextLog.GetInstance().WriteLog("离线后上线bug\n"+ex.ToString());

                }
            }
        }

        /// <summary>
        /// Invoke runs it again on the UI thread and blocks the caller until that run ends; no
        /// thread calls it. It closes the chatServer field, not the socket the caller
        /// was given.
        /// </summary>
        public void threadRemoveControl()
        {
            if (InvokeRequired)
            {
                this.Invoke(new callRemoveControl(threadRemoveControl));
            }
            else
            {
                chatServer.Close();
            }
        }

        /// <summary>
        /// A click inside the 290x20 strip at (1,50), where OnPaint draws the header, flips isclick
        /// and swaps onImage: a click at (100,60) toggles it, one at (100,80) does not.
        /// </summary>
        private void Form2_MouseClick(object sender, MouseEventArgs e)
        {
            Point p = e.Location;
            Rectangle r = new Rectangle(1, 50, 290, 20);
            if (r.Contains(p))
            {
                if (isclick==false)
                {
                    onImage = downImage;
                    isclick=true;
                }
                else
                {
                    onImage = upImage;
                    isclick = false;
                }
            }
            // Only the 11x6 indicator area is repainted, the same rectangle OnPaint draws onImage
            // into; this happens after every click, inside the strip or not.
            Rectangle r2 = new Rectangle(5, 55, 11, 6);
            this.Invalidate(r2);
        }

        /// <summary>
        /// Draws the header background stretched into the 290x20 strip and onImage scaled into the
        /// 11x6 indicator. The background file is loaded again on every paint, and any drawing
        /// error, such as a missing file, is swallowed so base.OnPaint still runs.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                using (Image bg = Image.FromFile("image/contact_bg_on.png"))
                {
                Rectangle rect1 = new Rectangle(1, 50, 290, 20);
                g.DrawImage(bg,
                      rect1,
                      0,
                      0,
                      bg.Width,
                      bg.Height,
                      GraphicsUnit.Pixel);
                }

                Rectangle rect = new Rectangle(5, 55, 11, 6);
                g.DrawImage(onImage,
                      rect,
                      0,
                      0,
                      onImage.Width,
                      onImage.Height,
                      GraphicsUnit.Pixel);
            }
            catch 
            { 

            }
            base.OnPaint(e);
        }

        /// <summary>
        /// chatServer is null until button2_Click has created a socket.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (chatServer != null)
                chatServer.Close();
        }

        /// <summary>
        /// Loads the chosen file twice: one copy goes to the clipboard and is pasted into
        /// richTextBox1, the other is only disposed. Passing false keeps the data from outliving
        /// the application on the clipboard, and Clear removes it after the paste.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "图片文件|*.BMP;*.JPG;*.PNG|所有文件|*.* ";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Image targetImage = Image.FromFile(dlg.FileName);

                Image clipImage = Image.FromFile(dlg.FileName);
                Clipboard.SetDataObject(clipImage,false);

                richTextBox1.Paste();

                targetImage.Dispose();
                Clipboard.Clear();
                clipImage.Dispose();
            }
        }

        /// <summary>
        /// Disposes the record box, so later code that inserts into crRichTextBox_chatRec, such as
        /// the drop handler, needs this not to have run.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            crRichTextBox_chatRec.Clear();
            crRichTextBox_chatRec.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Reads a fixed file path. Images wider than 600 pixels are inserted as a copy 600 wide
        /// with the same aspect ratio; integer division truncates, so 1200x801 becomes 600x400.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            Bitmap targetImage = (Bitmap)Image.FromFile("C:\\Documents and Settings\\Administrator\\桌面\\图\\001.jpg");
            if (targetImage.Size.Width > 600)
            {
                Bitmap zoomImage = new Bitmap(targetImage, 600, 600 * targetImage.Size.Height / targetImage.Size.Width);
                            crRichTextBox_chatRec.InsertImage(zoomImage);
                            zoomImage.Dispose();
            }
            else
            {
                crRichTextBox_chatRec.InsertImage(targetImage);
            }
            targetImage.Dispose();
        }

        /// <summary>
        /// Selects each character position of richTextBox1 in turn and checks what it holds: text
        /// is read as text, while an embedded object is copied to the clipboard, read back as an
        /// image and wrapped in an S_inputMsg with type 2.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            string text = richTextBox1.Text;
            int i=0;

            #region 发送文字描述和图片
            
            for (; i<richTextBox1.TextLength; i++)
            {
                richTextBox1.Select(i, 1);
                RichTextBoxSelectionTypes selectionType = richTextBox1.SelectionType;
                if (selectionType == RichTextBoxSelectionTypes.Text)
                {
                    string str = richTextBox1.SelectedText;
                }

                else if (selectionType == RichTextBoxSelectionTypes.Object)
                {
                    // Copy puts the selected object on the clipboard so Clipboard.GetImage can
                    // read it back; Clear afterwards leaves nothing over for the next position.
                    richTextBox1.Copy();
                    richTextBox1.getLXBObjects();

                    Image img=Clipboard.GetImage();
                    Clipboard.Clear();
                    if (img != null)
                    {
                        if (imageTosend == img)
                        {
                            MessageBox.Show("111");
                        }
                        S_inputMsg msg = new S_inputMsg();
                        msg.type = 2;
                        msg.obj = img;


                    }
                    else
                    {

                    }
                }
            }
            #endregion

            // The loop leaves the last character selected, so the caret goes back to the end with
            // nothing selected.
            richTextBox1.Select(richTextBox1.TextLength, 0);
        }

    

        /// <summary>
        /// 按关键字查找某值
        /// </summary>
        /// <param name="tblid">表号</param>
        /// <param name="id">关键字</param>
        public ArrayList QueryDatesById(int tblid,int id)
        {
            // Returns null when no connection is set or when any step throws; otherwise the list
            // is returned after the reader is drained.
            if (this.m_conn == null)
                return null;
            try
            {
                string tblname="";

                //创建一个数据库列表
                ArrayList resourcelist = new ArrayList();

                SQLiteCommand sqliteCommand = m_conn.CreateCommand();
                //查询语句
                string strCommand = "select * from " + tblname + " where key = " + id.ToString() + ";";

                sqliteCommand.CommandText = strCommand;
                //创建数据读取对象
                SQLiteDataReader reader = sqliteCommand.ExecuteReader();

                // Columns 0 to 13 are read by position with fixed types, so the table's column
                // order and types must match these reads; a mismatch throws and the method returns
                // null. _sendTime is read by name and cast to long.
                while (reader.Read())
                {
                    
                    string _title = null;
                    string _content = null;
                    string _time = null;
                    string _reserved1=null;
                    //字段提取
                    int _resid = reader.GetInt32(0);
                    byte _restype = reader.GetByte(1);
                    if (reader.GetString(2) != null)
                        _title = reader.GetString(2);
                    if (reader.GetString(3) != null)
                        _content = reader.GetString(3);
                    int _userid = reader.GetInt32(4);
                    if (reader.GetString(5) != null)
                        _time = reader.GetString(5);
                    int _msgid = reader.GetInt32(6);
                    byte _isread = reader.GetByte(7);
                    int _filesize = reader.GetInt32(8);
                    int _fileelapsesize = reader.GetInt32(9);
                    if (reader.GetString(10) != null)
                        _reserved1 = reader.GetString(10);
                    byte _isracked = reader.GetByte(11);
                    long _fid = (long)reader["_sendTime"];
                    int _filetype = reader.GetInt32(13);

                }
                return resourcelist;
            }
            catch(Exception err)
            {
                Console.WriteLine("Query Exception");
                Console.WriteLine(err.ToString());
                return null;
            }
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="tblname"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteDatas(string tblname, int id)
        {
            // Returns false without a connection. The table name is wrapped in double quotes with
            // embedded quotes doubled, so it reads as one identifier: a"b becomes "a""b", and null
            // becomes an empty name; the id is bound as a parameter.
            if (this.m_conn == null)
                return false;
            SQLiteCommand sqliteCommand = m_conn.CreateCommand();
            //删除语句
            string strCommand = "delete from \"" + (tblname ?? "").Replace("\"", "\"\"") + "\" where id = @id;";
            //赋值sql
            sqliteCommand.CommandText = strCommand;
            sqliteCommand.Parameters.AddWithValue("@id", id);
            //执行语句
            int result = sqliteCommand.ExecuteNonQuery();

            Console.WriteLine("数据删除成功!");

            // true is returned whatever the affected-row count; an error from ExecuteNonQuery is
            // not caught here and reaches the caller.
            return true;
        }

        /// <summary>
        /// On Ctrl+V, a clipboard file list becomes a preview panel in richTextBox1 showing the
        /// first file's large shell icon and its name after the last backslash: C:\docs\a.txt gives
        /// a.txt. Text and images are left alone; any other format clears the clipboard.
        /// </summary>
        private void richTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.V && e.Control)
            {
                #region
                if(Clipboard.ContainsText())
                 {
                 }
               //if:为图片格式
                else if (Clipboard.ContainsImage())
                {
                }
               else if (Clipboard.ContainsFileDropList())
                 {
                     Array objPath = (Array)Clipboard.GetDataObject().GetData(DataFormats.FileDrop);
                     string strFilePath = objPath.GetValue(0).ToString();
                     Icon icon = GetIcon(strFilePath, false);
                     Image img = icon.ToBitmap();
                     icon.Dispose();
                     string strFileName = strFilePath;
                      // LastIndexOf gives -1 when there is no backslash and 0 when the path starts
                      // with one; either way the full path is kept as the name.
                      if (strFilePath.LastIndexOf("\\") > 0)
                      {
                           int iPos = strFilePath.LastIndexOf("\\");

                          strFileName = strFilePath.Substring(iPos + 1, strFilePath.Length - iPos - 1);
                      }
               
                     // pp holds only the latest panel made this way; each paste replaces it.
                     pp = new SendFilePreviewPanel(img, strFileName);
                    pp.Name = "aaa";
                      richTextBox1.InsertControl(pp);
                      Clipboard.Clear();
              

              }
              else
              {
                Clipboard.Clear(); 
              }
                #endregion

                IDataObject iData = Clipboard.GetDataObject();

            }

        }

        /// <summary>
        /// Only checks whether the clipboard holds bitmap data, and shows an error box when it does
        /// not.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            IDataObject iData = Clipboard.GetDataObject();
            if (iData.GetDataPresent(DataFormats.Bitmap))
            {

            }
            else
            {
                MessageBox.Show("目前剪贴板中数据不可转换为图片", "错误");
            }
        }

        /// <summary>
        /// Handles the non-client messages itself for the borderless form; only unlisted messages
        /// reach base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // WM_NCPAINT and WM_NCCALCSIZE are dropped without calling base, so no frame is
                // painted and no non-client area is taken from the window.
                case 0x0085://WM_NCPAINT
                    break;
                // Result 1 lets the activation change go ahead, and skipping base means the
                // default caption painting for it does not run.
                case 0x0086://WM_NCACTIVATE
                    if (m.WParam == (IntPtr)0)
                    {
                        m.Result = (IntPtr)1;
                    }
                    else if (m.WParam == (IntPtr)(131072 * 16))
                        m.Result = (IntPtr)1;
                    else
                    {

                    }
                    break;
                case 0x0083://WM_NCCALCSIZE 
                    break;
                case 0x0084: //WM_NCHITTEST
                    // LParam carries screen coordinates, x in the low 16 bits and y in the high 16
                    // bits; they are converted to client coordinates before testing.
                    System.Drawing.Point vPoint = new System.Drawing.Point((int)m.LParam & 0xFFFF, ((int)m.LParam >> 16) & 0xFFFF);
                    vPoint = this.PointToClient(vPoint);

                    // With MaximizeBox set, a 3-pixel band on each edge returns the standard
                    // hit-test codes for the corners (13, 14, 16, 17) and sides (10, 11, 12, 15),
                    // so the window resizes there: at (2,100) on a 300-high window the result is
                    // 10, the left edge.
                    if (this.MaximizeBox)
                    {
                        if (vPoint.X <= 3)
                        {
                            if (vPoint.Y <= 3)
                                m.Result = (IntPtr)13;
                            else if (vPoint.Y >= this.Height - 3)
                                m.Result = (IntPtr)16;
                            else
                                m.Result = (IntPtr)10;
                        }
                        else if (vPoint.X >= this.Width - 3)
                        {
                            if (vPoint.Y <= 3)
                                m.Result = (IntPtr)14;
                            else if (vPoint.Y >= this.Height - 3)
                                m.Result = (IntPtr)17;
                            else
                                m.Result = (IntPtr)11;
                        }
                        else if (vPoint.Y <= 3)
                            m.Result = (IntPtr)12;
                        else if (vPoint.Y >= this.Height - 3)
                            m.Result = (IntPtr)15;
                    }
                    // When AllowMove is true, every point with x above 3 and y above 2 that is not
                    // in the right or bottom band or the header strip becomes caption, so dragging
                    // anywhere else there moves the window; otherwise only y from 3 to 30 counts.
                    if (AllowMove)
                    {

                        if (vPoint.Y < this.Height - 3 && vPoint.Y > 2 && vPoint.X > 3 && vPoint.X < this.Width - 3)
                            m.Result = (System.IntPtr)HTS.HTCAPTION;
                    }
                    else
                    {

                        if (vPoint.Y < 31 && vPoint.Y > 2 && vPoint.X > 3 && vPoint.X < this.Width - 3)
                            m.Result = (System.IntPtr)HTS.HTCAPTION;
                    }
                    // The header strip stays client area so its clicks reach Form2_MouseClick.
                    if (new Rectangle(1, 50, 290, 20).Contains(vPoint))
                        m.Result = (IntPtr)1;

                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
