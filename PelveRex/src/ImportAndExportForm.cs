/*
 * Lets the user either export the caller's contact table to a vCard file or import a vCard file
 * into the phone, depending on the type given to the constructor. The constructor filters the
 * contact table, and Load lays out the chosen panel and collects the names of the existing
 * contacts. On import, the file is split into single cards. Each card whose name is new, or whose
 * duplicate the user chose to import, goes to the phone through SendPacketToMobileServer. Skipped
 * and exported cards advance a shared progress count through imPortOK, which shows the success
 * label once HaveNum reaches TotalNum.
 */
using MelsaRia.RealComControl;
using MelsaRia.RealComControl.RealComButton;
using MelsaRia.RealComControl.RealComTextBox;
using MelsaRia.RealComForm;
using RealComVcard;
using PelveRex.userControl;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PelveRex
{
    public class ImportAndExportForm : RealComBaseForm
    {
        RealComButton realComButtonSavePath;
        RealComTextBox exportPathTb;
        RealComButton realComButtonExport;
        Panel panelExport;
        Panel panelImport;
        RealComButton realComButtonImpoertPath;
        RealComButton realComButtonImport;
        RealComTextBox importPathTb;
        RealComButton cancelButton_Export;
        RealComButton cancelButton_Import;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 1 selects the import layout in Load and 2 the export layout; 2 is also the value left by
        /// the parameterless constructor.
        /// </summary>
        private int type = 2;
        /// <summary>
        /// Progress counters: TotalNum is set when an import or export starts, and HaveNum is
        /// advanced by imPortOK.
        /// </summary>
        private int totalNum = 0;
        private int haveNum = 0;
        Label exportLabel;
        ImportExportControl imexcontrol;
        /// <summary>
        /// Contact table from the caller, reduced by RejectUselessItems to its non-int-keyed
        /// entries; the export writes these and duplicate checks read their names.
        /// </summary>
        Hashtable allVcards;
        /// <summary>
        /// Cards split out of the import file, keyed 0, 1, 2… in file order so the import loop can
        /// index them directly.
        /// </summary>
        Hashtable htToImport = new Hashtable();
        private SendPacketToMobileServer _sendPacketToMobileServer;
        private ImportCheckForm importCheckForm;
        /// <summary>
        /// Set of FormattedName values of the existing contacts, used to detect duplicates on
        /// import.
        /// </summary>
        private Hashtable _htAllConName = new Hashtable();
        public int HaveNum
        {
            get { return haveNum; }
            set { haveNum = value; }
        }
        public int TotalNum
        {
            get { return totalNum; }
            set { totalNum = value; }
        }
        private delegate void callMe();
        public struct CURREXIST_ALLVCARDS
        {
            public string name;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportAndExportForm));
            this.realComButtonSavePath = new RealComButton();
            this.exportPathTb = new RealComTextBox();
            this.realComButtonExport = new RealComButton();
            this.panelExport = new Panel();
            this.cancelButton_Export = new RealComButton();
            this.panelImport = new Panel();
            this.cancelButton_Import = new RealComButton();
            this.realComButtonImpoertPath = new RealComButton();
            this.realComButtonImport = new RealComButton();
            this.importPathTb = new RealComTextBox();
            this.exportLabel = new Label();
            this.panelExport.SuspendLayout();
            this.panelImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // realComButtonSavePath
            // 
            this.realComButtonSavePath.BackColor = Color.Transparent;
            this.realComButtonSavePath.BackImg = ((Bitmap)(resources.GetObject("realComButtonSavePath.BackImg")));
            this.realComButtonSavePath.BacklightLTRB = new Rectangle(0, 0, 0, 0);
            this.realComButtonSavePath.ForeColor = SystemColors.ControlText;
            this.realComButtonSavePath.Location = new Point(242, 30);
            this.realComButtonSavePath.Name = "realComButtonSavePath";
            this.realComButtonSavePath.Size = new Size(94, 23);
            this.realComButtonSavePath.TabIndex = 4;
            this.realComButtonSavePath.Text = "选择保存路径";
            this.realComButtonSavePath.UseVisualStyleBackColor = false;
            this.realComButtonSavePath.Click += new EventHandler(this.realComButton1_Click);
            // 
            // exportPathTb
            // 
            this.exportPathTb.BackColor = Color.FromArgb(236, 233, 216);
            this.exportPathTb.font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.exportPathTb.Ico = null;
            this.exportPathTb.IcoPadding = new Padding(3, 3, 0, 0);
            this.exportPathTb.IfForbiddenSysKeys = false;
            this.exportPathTb.IfNumOnly = false;
            this.exportPathTb.Isico = false;
            this.exportPathTb.IsPass = false;
            this.exportPathTb.lines = new string[0];
            this.exportPathTb.Location = new Point(28, 30);
            this.exportPathTb.MaxLength = 32767;
            this.exportPathTb.Multiline = false;
            this.exportPathTb.Name = "exportPathTb";
            this.exportPathTb.PassChar = '\0';
            this.exportPathTb.ReadOnly = true;
            this.exportPathTb.Size = new Size(202, 22);
            this.exportPathTb.TabIndex = 6;
            this.exportPathTb.text = "";
            this.exportPathTb.TextBoxKeyEventEx = null;
            this.exportPathTb.TextBoxKeyUp = null;
            // 
            // realComButtonExport
            // 
            this.realComButtonExport.BackColor = Color.Transparent;
            this.realComButtonExport.BackImg = ((Bitmap)(resources.GetObject("realComButtonExport.BackImg")));
            this.realComButtonExport.BacklightLTRB = new Rectangle(0, 0, 0, 0);
            this.realComButtonExport.ForeColor = SystemColors.ControlText;
            this.realComButtonExport.Location = new Point(242, 79);
            this.realComButtonExport.Name = "realComButtonExport";
            this.realComButtonExport.Size = new Size(94, 23);
            this.realComButtonExport.TabIndex = 7;
            this.realComButtonExport.Text = "导出";
            this.realComButtonExport.UseVisualStyleBackColor = false;
            this.realComButtonExport.Click += new EventHandler(this.realComButtonExport_Click);
            // 
            // panelExport
            // 
            this.panelExport.BackColor = Color.White;
            this.panelExport.Controls.Add(this.cancelButton_Export);
            this.panelExport.Controls.Add(this.realComButtonSavePath);
            this.panelExport.Controls.Add(this.realComButtonExport);
            this.panelExport.Controls.Add(this.exportPathTb);
            this.panelExport.Location = new Point(1, 31);
            this.panelExport.Name = "panelExport";
            this.panelExport.Size = new Size(367, 132);
            this.panelExport.TabIndex = 8;
            // 
            // cancelButton_Export
            // 
            this.cancelButton_Export.BackColor = Color.Transparent;
            this.cancelButton_Export.BackImg = ((Bitmap)(resources.GetObject("cancelButton_Export.BackImg")));
            this.cancelButton_Export.BacklightLTRB = new Rectangle(0, 0, 0, 0);
            this.cancelButton_Export.ForeColor = SystemColors.ControlText;
            this.cancelButton_Export.Location = new Point(27, 103);
            this.cancelButton_Export.Name = "cancelButton_Export";
            this.cancelButton_Export.Size = new Size(75, 23);
            this.cancelButton_Export.TabIndex = 8;
            this.cancelButton_Export.Text = "取消";
            this.cancelButton_Export.UseVisualStyleBackColor = false;
            this.cancelButton_Export.Visible = false;
            this.cancelButton_Export.Click += new EventHandler(this.cancelButton_Export_Click);
            // 
            // panelImport
            // 
            this.panelImport.BackColor = Color.White;
            this.panelImport.Controls.Add(this.cancelButton_Import);
            this.panelImport.Controls.Add(this.realComButtonImpoertPath);
            this.panelImport.Controls.Add(this.realComButtonImport);
            this.panelImport.Controls.Add(this.importPathTb);
            this.panelImport.Location = new Point(1, 169);
            this.panelImport.Name = "panelImport";
            this.panelImport.Size = new Size(366, 124);
            this.panelImport.TabIndex = 9;
            // 
            // cancelButton_Import
            // 
            this.cancelButton_Import.BackColor = Color.Transparent;
            this.cancelButton_Import.BackImg = ((Bitmap)(resources.GetObject("cancelButton_Import.BackImg")));
            this.cancelButton_Import.BacklightLTRB = new Rectangle(0, 0, 0, 0);
            this.cancelButton_Import.ForeColor = SystemColors.ControlText;
            this.cancelButton_Import.Location = new Point(28, 98);
            this.cancelButton_Import.Name = "cancelButton_Import";
            this.cancelButton_Import.Size = new Size(75, 23);
            this.cancelButton_Import.TabIndex = 8;
            this.cancelButton_Import.Text = "取消";
            this.cancelButton_Import.UseVisualStyleBackColor = false;
            this.cancelButton_Import.Visible = false;
            this.cancelButton_Import.Click += new EventHandler(this.cancelButton_Import_Click);
            // 
            // realComButtonImpoertPath
            // 
            this.realComButtonImpoertPath.BackColor = Color.Transparent;
            this.realComButtonImpoertPath.BackImg = ((Bitmap)(resources.GetObject("realComButtonImpoertPath.BackImg")));
            this.realComButtonImpoertPath.BacklightLTRB = new Rectangle(0, 0, 0, 0);
            this.realComButtonImpoertPath.ForeColor = SystemColors.ControlText;
            this.realComButtonImpoertPath.Location = new Point(242, 29);
            this.realComButtonImpoertPath.Name = "realComButtonImpoertPath";
            this.realComButtonImpoertPath.Size = new Size(94, 23);
            this.realComButtonImpoertPath.TabIndex = 4;
            this.realComButtonImpoertPath.Text = "选择文件路径";
            this.realComButtonImpoertPath.UseVisualStyleBackColor = false;
            this.realComButtonImpoertPath.Click += new EventHandler(this.realComButtonImpoertPath_Click);
            // 
            // realComButtonImport
            // 
            this.realComButtonImport.BackColor = Color.Transparent;
            this.realComButtonImport.BackImg = ((Bitmap)(resources.GetObject("realComButtonImport.BackImg")));
            this.realComButtonImport.BacklightLTRB = new Rectangle(0, 0, 0, 0);
            this.realComButtonImport.ForeColor = SystemColors.ControlText;
            this.realComButtonImport.Location = new Point(242, 74);
            this.realComButtonImport.Name = "realComButtonImport";
            this.realComButtonImport.Size = new Size(93, 23);
            this.realComButtonImport.TabIndex = 7;
            this.realComButtonImport.Text = "导入";
            this.realComButtonImport.UseVisualStyleBackColor = false;
            this.realComButtonImport.Click += new EventHandler(this.realComButtonImport_Click);
            // 
            // importPathTb
            // 
            this.importPathTb.BackColor = Color.FromArgb(236, 233, 216);
            this.importPathTb.font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.importPathTb.Ico = null;
            this.importPathTb.IcoPadding = new Padding(3, 3, 0, 0);
            this.importPathTb.IfForbiddenSysKeys = false;
            this.importPathTb.IfNumOnly = false;
            this.importPathTb.Isico = false;
            this.importPathTb.IsPass = false;
            this.importPathTb.lines = new string[0];
            this.importPathTb.Location = new Point(29, 29);
            this.importPathTb.MaxLength = 32767;
            this.importPathTb.Multiline = false;
            this.importPathTb.Name = "importPathTb";
            this.importPathTb.PassChar = '\0';
            this.importPathTb.ReadOnly = true;
            this.importPathTb.Size = new Size(201, 22);
            this.importPathTb.TabIndex = 6;
            this.importPathTb.text = "";
            this.importPathTb.TextBoxKeyEventEx = null;
            this.importPathTb.TextBoxKeyUp = null;
            // 
            // exportLabel
            // 
            this.exportLabel.AutoSize = true;
            this.exportLabel.BackColor = Color.Transparent;
            this.exportLabel.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.exportLabel.Location = new Point(119, 305);
            this.exportLabel.Name = "exportLabel";
            this.exportLabel.Size = new Size(104, 16);
            this.exportLabel.TabIndex = 10;
            this.exportLabel.Text = "已成功导出！";
            // 
            // ImportAndExportForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(75, 101, 140);
            this.ClientSize = new Size(369, 329);
            this.Controls.Add(this.panelImport);
            this.Controls.Add(this.panelExport);
            this.Controls.Add(this.exportLabel);
            this.FormSystemBtnSet = RealComBaseForm.FormSystemBtn.btnClose;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.IsResize = false;
            this.Location = new Point(0, 0);
            this.Name = "ImportAndExportForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "导入";
            this.Load += new EventHandler(this.bakContactsForm_Load);
            this.Controls.SetChildIndex(this.exportLabel, 0);
            this.Controls.SetChildIndex(this.panelExport, 0);
            this.Controls.SetChildIndex(this.panelImport, 0);
            this.panelExport.ResumeLayout(false);
            this.panelImport.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public ImportAndExportForm()
        {
            InitializeComponent();
        }

        public ImportAndExportForm(int type, Hashtable htvcards, SendPacketToMobileServer sendPacketToMobileServer)
        {
            InitializeComponent();

            // Halves the designer height, since only one of the two stacked panels is ever shown.
            this.Size = new Size(this.Width, this.Height / 2);
            this.BackColor = Common_s.formBackColor;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;
            this.SetUnableMaxForm();

            _sendPacketToMobileServer = sendPacketToMobileServer;
            this.type = type;
            allVcards = htvcards;
            RejectUselessItems();

            exportPathTb.SetContextMenuUnEnabled();
            importPathTb.SetContextMenuUnEnabled();
          
            // Starts with a default export path of contact.vcf in the user's Personal folder, so
            // Export works without choosing a path.
            exportPathTb.text = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\contact.vcf";
            Common_s.SetControlDrag(panelExport, this);
            Common_s.SetControlDrag(panelImport, this);
        }

        /// <summary>
        /// Shows only the panel for the chosen type and moves it to the top. For both types a
        /// progress control, sized like the path box, and the hidden success label are placed over
        /// the button row. The name set is built here, after the constructor has filtered
        /// allVcards.
        /// </summary>
        private void bakContactsForm_Load(object sender, EventArgs e)
        {
            if (type == 1)//导入
            {
                this.Text = "导入联系人";
                Icon importIcon = new Icon(Common_s.importICON);
                this.Icon = importIcon;
                panelImport.Location = new System.Drawing.Point(1, 32);
                panelImport.Size = new System.Drawing.Size(this.Width - 2, this.Height - 34);
                exportLabel.Text = "导入成功!";

                exportLabel.Location = new Point(this.importPathTb.Location.X + 60, this.realComButtonImport.Location.Y);
                exportLabel.Visible = false;
                imexcontrol = new ImportExportControl(this.importPathTb.Size);
                imexcontrol.Location = new Point(this.importPathTb.Location.X - 16, this.realComButtonImport.Location.Y-11);
                imexcontrol.Visible = false;
                panelImport.Controls.Add(this.imexcontrol);
                panelImport.Controls.Add(this.exportLabel);
                panelExport.Visible = false;
                panelImport.Visible = true;
                
            }
            else if (type == 2)
            {
                this.Text = "导出联系人";
                Icon outputIcon = new Icon(Common_s.outputICON);
                this.Icon = outputIcon;

                panelExport.Location = new System.Drawing.Point(1, 32);
                panelExport.Size = new System.Drawing.Size(this.Width - 2, this.Height - 34);
                exportLabel.Text = "导出成功!";

                exportLabel.Location = new Point(this.exportPathTb.Location.X + 60, this.realComButtonExport.Location.Y);
                exportLabel.Visible = false;
                imexcontrol = new ImportExportControl(this.exportPathTb.Size);
                imexcontrol.Location = new Point(this.exportPathTb.Location.X - 16, this.realComButtonExport.Location.Y-11);
                imexcontrol.Visible = false;                

                panelExport.Controls.Add(this.imexcontrol);
                panelExport.Controls.Add(this.exportLabel);
                panelImport.Visible = false;
                panelExport.Visible = true;
            }
            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            ExtractConNameFromHt(allVcards);
        }

        /// <summary>
        /// Builds a new table holding only the non-int-keyed entries and swaps it in, leaving the
        /// caller's table untouched. On null or empty input it does nothing.
        /// </summary>
        private void RejectUselessItems()
        {
            if (allVcards == null || allVcards.Count <= 0)
            {
                return;
            }
            Hashtable ht = new Hashtable();
            foreach (DictionaryEntry item in allVcards)
            {
                if (item.Key is int)
                {
                    continue;
                }
                ht.Add(item.Key, item.Value);
            }
            allVcards = ht;
        }

        /// <summary>
        /// Counts one finished contact and refreshes the progress display; the completion step runs
        /// only when the count equals TotalNum exactly. On import, only skipped duplicates are
        /// counted from this form, so sent contacts must also be reported through this public
        /// method before the total is reached.
        /// </summary>
        public void imPortOK()
        {
            this.HaveNum += 1;
            imexcontrol.freshOnPanel(type, haveNum, totalNum);
            if (this.HaveNum == this.TotalNum)
            {
                updateImportOK();
                Form1.isImPortContacts = false;
            }
        }

        private void realComButton1_Click(object sender, EventArgs e)
        {
            string path = GetSaveFilePath("contacts", ".vcf", "");
            exportPathTb.text = path;
        }

        /// <summary>
        /// Returns the chosen file name, or an empty string when the dialog is cancelled. A
        /// non-empty filter is placed before the vCard entry, e.g. "Text|*.txt" gives
        /// "Text|*.txt|vCard文件|*.vcf".
        /// </summary>
        public static string GetSaveFilePath(string defaFileName, string ext, string filter)
        {
            string fltr = "vCard文件|*.vcf";
            string ret = string.Empty;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ext;
            dlg.FileName = defaFileName;
            dlg.Filter = fltr;

            if (filter != string.Empty)
                dlg.Filter = filter + "|" + fltr;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ret = dlg.FileName;
                dlg.RestoreDirectory = false;
                dlg = null;
            }
            return ret;
        }

        private void realComButtonImpoertPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "vCard文件|*.vcf";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The path box changes only when the user confirms; a cancel keeps the previous
                // path.
                importPathTb.text = openFileDialog.FileName;
                openFileDialog.Reset();
                openFileDialog = null;
            }
        }

        private void realComButtonImport_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrWhiteSpace(importPathTb.text))
            {
                RealComExceptionTipForm exTipForm = new RealComExceptionTipForm("请选择文件路径!");
                exTipForm.ShowDialog();
                return;
            }
            imexcontrol.Visible = true;
            this.realComButtonImport.Enabled = false;

            htToImport.Clear();
            // The whole file is read at once as UTF-8 and then split into cards by importTomobile.
            StreamReader sr = new StreamReader(importPathTb.text, Encoding.UTF8);
            String line = "";
            line = sr.ReadToEnd();
            sr.Close();
            importTomobile(line);

            Form1.isImPortContacts = true;
            // Set after splitting; a file with no complete card gives a total of 0, and the import
            // ends at once with the button enabled again.
            this.TotalNum = htToImport.Count;
            if (this.TotalNum == 0)
            {
                Form1.isImPortContacts = false;
                imexcontrol.Visible = false;
                this.realComButtonImport.Enabled = true;
                return;
            }

            // Stays true while the user should still be asked. Choices 2, 4 and -1 clear it, and
            // the last choice is then reused for every later duplicate. For example, choosing 4 at
            // the first duplicate imports all later duplicates without asking again.
            bool isFirstExistAndWithout = true;
            int imp_or = 1;

            for (int i = 0; i < htToImport.Count; i++)
            {
                StringReader sReader = new StringReader(htToImport[i].ToString());
                vCard vcard = new vCard(sReader);

                string userId = vcard.FormattedName;
                bool isCurrNameInExistCons = false;
                bool isNeedImmport = true;

                // Names are matched exactly as Hashtable string keys, so a difference in case
                // counts as a new contact.
                if (_htAllConName.Contains(userId))
                {
                    isCurrNameInExistCons = true;
                    if (isFirstExistAndWithout)
                    {                        
                        importCheckForm = new ImportCheckForm(userId);
                        importCheckForm.ShowDialog();
                        // Each recognised result sets imp_or and leaves the loop. A result of 0
                        // skips it, so imp_or keeps the previous choice, 1 on the first prompt.
                        while (importCheckForm.getResult() != 0)
                        {
                            if ((importCheckForm.getResult() == 1))
                            {
                                imp_or = 1;
                                break;
                            }
                            else if ((importCheckForm.getResult() == 2))
                            {
                                imp_or = 2;
                                isFirstExistAndWithout = false;
                                break;
                            }
                            else if ((importCheckForm.getResult() == 3))
                            {
                                imp_or = 3;
                                break;
                            }
                            else if ((importCheckForm.getResult() == 4))
                            {
                                imp_or = 4;
                                isFirstExistAndWithout = false;
                                break;
                            }
                            else if ((importCheckForm.getResult() == -1))
                            {
                                imp_or = -1;
                                isFirstExistAndWithout = false;
                                this.Close();
                                return;
                            }
                        }                        
                    }
                }

                if (!isCurrNameInExistCons)
                {
                    isNeedImmport = true;
                }
                else
                {
                    // Choices 1, 2 and -1 skip the duplicate, while 3 and 4 send it to the phone
                    // anyway.
                    if ((imp_or == 1) || (imp_or == 2) || (imp_or == -1))
                    {
                        isNeedImmport = false;
                    }
                    else if ((imp_or == 3) || (imp_or == 4))
                    {
                        isNeedImmport = true;
                    }
                }

                if (isNeedImmport)
                {//sure import
                    _sendPacketToMobileServer.sendCreateContactPacket(htToImport[i].ToString());

                }else
                {
                    // A skipped card is counted at once, so TotalNum can still be reached.
                    imPortOK();
                }
            }
        }



        /// <summary>
        /// Deletes any existing file at the target path first, then serialises each vCard with
        /// vCardStandardWriter and passes the text to ExportVcards for that path. imPortOK is
        /// called once per card, so progress completes after the last one.
        /// </summary>
        private void realComButtonExport_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrWhiteSpace(exportPathTb.text))
            {
                RealComExceptionTipForm exTipForm = new RealComExceptionTipForm("请选择保存路径!");
                exTipForm.ShowDialog();
                return;
            }
            this.realComButtonExport.Enabled = false;
            imexcontrol.Visible = true;
            // Taken before the loop; since allVcards was already filtered, the int-key check below
            // never skips a card and the count matches the number of imPortOK calls.
            this.TotalNum = allVcards.Count;
            if (File.Exists(exportPathTb.text.ToString()))
            {
                File.Delete(exportPathTb.text.ToString());
            }

            foreach (DictionaryEntry item in allVcards)
            {
                if (item.Key is int)
                {
                    continue;
                }
                vCard vcard = item.Value as vCard;
                vCardStandardWriter w = new vCardStandardWriter();
                TextWriter writer = new StringWriter();
                w.Write(vcard, writer);
                string content = writer.ToString();
                ExportVcards.GetInstance(exportPathTb.text.ToString()).WriteVcard(content);
                imPortOK();
            }
        }

        /// <summary>
        /// Cuts the text into cards ending at each "END:VCARD" (9 characters) and adds them to
        /// htToImport. One more character, the line break, is skipped after each card. For example,
        /// with "END:VCARD" at pos 12, the card is characters 0–20 and the search resumes at 22.
        /// The loop stops when no marker remains, when the marker sits at index 0, or when the text
        /// ends right after a marker.
        /// </summary>
        public void importTomobile(String strCard)
        {
            if (null == strCard)
            {
                return;
            }
            strCard = strCard.Trim();
            int pos = strCard.IndexOf("END:VCARD");
            while (pos > 0)
            {
                String cardString = strCard.Substring(0, pos + 9);
                htToImport.Add(htToImport.Count, cardString);
                int len = strCard.Length;
                if (len >= pos + 10)
                {
                    strCard = strCard.Substring(pos + 10, len - 10 - pos);
                    pos = strCard.IndexOf("END:VCARD");
                }
                else
                {
                    pos = -1;
                }
            }
        }

        /// <summary>
        /// May be reached from a thread other than the form's. In that case it re-enters itself
        /// through Invoke, so the progress control and label are changed only on the UI thread.
        /// </summary>
        public void updateImportOK()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new callMe(updateImportOK));
            }
            else
            {
                imexcontrol.Visible = false;
                exportLabel.Visible = true;
            }
        }

        private void cancelButton_Export_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cancelButton_Import_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Casts every value to vCard, so it depends on the table holding only vCards. Null or
        /// empty input leaves the name set empty, and then no imported card counts as a duplicate.
        /// </summary>
        private void ExtractConNameFromHt(Hashtable tableSrc)
        {
            if (tableSrc == null || tableSrc.Count <= 0 || this._htAllConName == null)
            {
                return;
            }
            vCard vcard;
            foreach (DictionaryEntry item in tableSrc)
            {
                 vcard = (vCard)item.Value;
                 if (!_htAllConName.Contains(vcard.FormattedName))
                {
                    _htAllConName.Add(vcard.FormattedName, vcard.FormattedName);
                }
            }
        }
    }
}
