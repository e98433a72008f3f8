/*
 * Hosts all settings panels in one dialog. A left column of labels works as collapsible tab
 * groups, and clicking a small tab swaps the matching user control into panelSet. Every panel is
 * built once in the constructor, most from the same INIClass instance, and each raises
 * EventHandlerControlsValueChanged; that sets one shared dirty flag and enables Apply. OK, Apply
 * and a confirmed Cancel all go through SaveConfig, which asks each panel to persist itself and
 * then pushes avatar, hotkey and sound choices back to the main form if one was given.
 * SetLoginStyle and SetMainForm are called before the dialog loads, because Load reads the login
 * flag to choose the first tab layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelveRex.userControl;
using MelsaRia.VallaZaControl.VallaZaButton;
using MelsaRia.VallaZaForm;
using PelveRex;
using PelveRex.userControl.setting;

namespace PelveRex
{
    public class CommonSetForm : VallaZaBaseForm
    {
        #region "Private Member"

        /// <summary>
        /// General-settings panel, shown first when the dialog loads; SaveConfig writes it only
        /// when a main form has been set.
        /// </summary>
        private PelveRex.userControl.CommonSetControl comm;
        /// <summary>
        /// Built by InitNetWorkSetting, not from the ini; its Save result is the only value
        /// SaveConfig returns.
        /// </summary>
        private PelveRex.userControl.setting.NetWorkSettingControl netControl_ = null;
        private PelveRex.userControl.setting.UpdateSettingControl updateControl_ = null;
        private PelveRex.userControl.ConHead_ShowAndSyncSetting headShowSetCtrl = null;
        private PelveRex.userControl.setting.StatusSetControl statusSetCtrl_ = null;
        private PelveRex.userControl.HotKeySetControl hotkey;
        private PelveRex.userControl.SoundSetControl sound;
        private PelveRex.userControl.setting.NoticSetControl notice;
        /// <summary>
        /// Handed to every panel that takes a configuration; stays null if opening the file throws.
        /// </summary>
        private INIClass ini;

        private System.Windows.Forms.Panel panelSet;
        private System.Windows.Forms.Label lbBaseSetting_BigTab;
        private System.Windows.Forms.Label lbStateAndRemind_BigTab;
        private System.Windows.Forms.Label lbContactHead_BigTab;
        private System.Windows.Forms.Label lbGengral_SmallTab;
        private System.Windows.Forms.Label stateSetting;
        private System.Windows.Forms.Label lbMessageTip_SmallTab;
        private System.Windows.Forms.Label lbShowAndSync_SmallTab;
        private System.Windows.Forms.Label lbHotKeys_SmallTab;
        private System.Windows.Forms.Label lbAudio_SmallTab;
        private System.Windows.Forms.Label lbNetSetting_SmallTab;
        private System.Windows.Forms.Label lbUpdate_SmallTab;
        /// <summary>
        /// Currently highlighted small tab, changed only through SetFocusItem. The tab click
        /// handlers call Equals on it, so Load or SetLoginStyle must have focused a tab before any
        /// click arrives.
        /// </summary>
        private System.Windows.Forms.Label focusItem;
        private System.Windows.Forms.Panel plTabs;
        private VallaZaButton buttonAct;
        private VallaZaButton buttonCancel;
        private VallaZaButton buttonOk;
        /// <summary>
        /// Background surface created in the constructor rather than by the designer.
        /// </summary>
        private System.Windows.Forms.Panel plClient = null;
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// Set by SetLoginStyle; makes Load keep the network-only layout and makes the
        /// base-settings group ignore clicks.
        /// </summary>
        private bool isloginStyle = false;
        /// <summary>
        /// Null unless SetMainForm is called; while null, SaveConfig skips the general panel and
        /// every main-form update.
        /// </summary>
        private Form1 _mainForm = null;

        private bool _isClickedApplyBtn = false;
        /// <summary>
        /// Raised by any panel's change event and cleared by SaveConfig whatever the save result;
        /// OK and Cancel skip saving while it is false.
        /// </summary>
        private bool _isControlsValueBeChanged = false;

        /// <summary>
        /// Tells which big group is expanded. ResetAllTabPos with 1, 2 or 3 leaves exactly one of
        /// these true, and each group click handler relays out only when its own flag is false.
        /// </summary>
        private bool isBaseSettingTabExpend = true;
        private bool isStateAndTipTabExpend = false;
        private bool isContactHeadTabExpend = false;

        /// <summary>
        /// Order matters here: the designer controls must exist before sizes are copied, and every
        /// panel must exist before the drag and change-event wiring dereferences it.
        /// </summary>
        public CommonSetForm()
        {
            InitializeComponent();
            this.IsResize = false;

            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.SetUnableMaxForm();
            this.SetCenterScreen();

            this.BackgroundImage = Common_s.FORM_BACKGROUDIMAGE;
            this.FormTitleForeClr = Common_s.FormTitleForeColor;

            // A read failure only shows a tip; construction continues and the panels are still
            // built.
            try
            {
                ini = new INIClass(Common_s.INICONFIG_FILE_PATH); 
            }
            catch
            {
                VallaZaExceptionTipForm a = new VallaZaExceptionTipForm("配置文件读取出错。");
                a.ShowDialog();
            }

            comm = new PelveRex.userControl.CommonSetControl(ini);
            hotkey = new PelveRex.userControl.HotKeySetControl(ini);
            sound = new PelveRex.userControl.SoundSetControl(ini);
            notice = new PelveRex.userControl.setting.NoticSetControl(ini);
            this.updateControl_ = new PelveRex.userControl.setting.UpdateSettingControl(ini);
            this.headShowSetCtrl = new PelveRex.userControl.ConHead_ShowAndSyncSetting(ini);
            // Created after the ini panels but before the wiring below, which uses netControl_.
            InitNetWorkSetting();
            this.statusSetCtrl_ = new PelveRex.userControl.setting.StatusSetControl(ini);

            // Added after InitializeComponent, so it comes last in Controls and sits behind the
            // designer controls in z-order. At (2, 31), sized Width-4 by Height-32, it covers the
            // area under the title bar and is registered for dragging the form.
            plClient = new Panel();
            plClient.Location = new Point(2, 31);
            plClient.Size = new Size(this.Width - 4, this.Height - 32);
            plClient.BackColor = Color.FromArgb(247, 247, 247);
            Common_s.SetControlDrag(plClient, this);
            this.Controls.Add(plClient);  

            Common_s.SetControlDrag(comm, this);
            Common_s.SetControlDrag(this.hotkey, this);
            Common_s.SetControlDrag(this.sound, this);
            Common_s.SetControlDrag(this.notice, this);
            Common_s.SetControlDrag(this.updateControl_, this);
            Common_s.SetControlDrag(this.headShowSetCtrl, this);
            Common_s.SetControlDrag(this.netControl_, this);
            Common_s.SetControlDrag(statusSetCtrl_, this);

            // One handler serves all eight panels, so an edit in any panel marks the whole dialog
            // dirty and the next save writes every panel.
            comm.EventHandlerControlsValueChanged += new EventHandler(this.ControlsValueBeChanged);
            this.hotkey.EventHandlerControlsValueChanged += new EventHandler(this.ControlsValueBeChanged);
            this.sound.EventHandlerControlsValueChanged += new EventHandler(this.ControlsValueBeChanged);
            this.notice.EventHandlerControlsValueChanged += new EventHandler(this.ControlsValueBeChanged);
            this.updateControl_.EventHandlerControlsValueChanged +=new EventHandler(this.ControlsValueBeChanged);
            this.headShowSetCtrl.EventHandlerControlsValueChanged += new EventHandler(this.ControlsValueBeChanged);
            this.netControl_.EventHandlerControlsValueChanged += new EventHandler(this.ControlsValueBeChanged);
            this.statusSetCtrl_.EventHandlerControlsValueChanged += new EventHandler(this.ControlsValueBeChanged);

            // Cancel and Apply take OK's size so the three buttons match.
            this.buttonCancel.Size = this.buttonOk.Size;
            this.buttonAct.Size = this.buttonOk.Size;

            // Highlight image for the focused small tab. It is loaded last, but Load and
            // SetLoginStyle run later and both call SetFocusItem, which applies it.
            this.imgSmallTab = CloudRealTree.CloudRealImage.getImage(@"\image\settings\childTabBkg.png");
        }

        /// <summary>
        /// Switches to network-only mode for the login screen. Call it before the form loads: Load
        /// checks isloginStyle to avoid overwriting this layout with the base-settings one.
        /// </summary>
        public void SetLoginStyle()
        {
            this.isloginStyle = true;
            ResetAllTabPos(4);
            AddPanelControl(netControl_);
            this.buttonAct.Hide();
            // OK moves to Cancel's spot (417, 463) and Cancel moves to the hidden Apply's spot
            // (512, 463), so the two visible buttons stay right-aligned.
            Point actLoc = this.buttonAct.Location;
            Point cancelLoc = this.buttonCancel.Location;
            Point okLoc = this.buttonOk.Location;
            this.buttonOk.Location = cancelLoc;
            this.buttonCancel.Location = actLoc;
            this.netControl_.Enabled = false;
            this.Text = "设置";
        }

        private void CommonSetForm_Load(object sender, EventArgs e)
        {
            // After this, panelSet holds one control at index 0, which the tab handlers remove
            // with RemoveAt(0) before adding their own panel.
            if (!isloginStyle)
            {
                comm.Location = new Point(0, 0);
                this.panelSet.Controls.Add(comm);
            }
            
            // Hover colouring for the general tab is wired in InitializeComponent; the other small
            // tabs get the same handlers here.
            this.lbHotKeys_SmallTab.MouseMove += new MouseEventHandler(this.gengral_MouseMove);
            this.lbHotKeys_SmallTab.MouseLeave += new EventHandler(this.gengral_MouseLeave);
            this.lbAudio_SmallTab.MouseMove += new MouseEventHandler(this.gengral_MouseMove);
            this.lbAudio_SmallTab.MouseLeave += new EventHandler(this.gengral_MouseLeave);
            this.lbNetSetting_SmallTab.MouseMove += new MouseEventHandler(this.gengral_MouseMove);
            this.lbNetSetting_SmallTab.MouseLeave += new EventHandler(this.gengral_MouseLeave);
            this.lbUpdate_SmallTab.MouseMove += new MouseEventHandler(this.gengral_MouseMove);
            this.lbUpdate_SmallTab.MouseLeave += new EventHandler(this.gengral_MouseLeave);
            this.stateSetting.MouseMove += new MouseEventHandler(this.gengral_MouseMove);
            this.stateSetting.MouseLeave += new EventHandler(this.gengral_MouseLeave);
            this.lbMessageTip_SmallTab.MouseMove += new MouseEventHandler(this.gengral_MouseMove);
            this.lbMessageTip_SmallTab.MouseLeave += new EventHandler(this.gengral_MouseLeave);
            this.lbShowAndSync_SmallTab.MouseMove += new MouseEventHandler(this.gengral_MouseMove);
            this.lbShowAndSync_SmallTab.MouseLeave += new EventHandler(this.gengral_MouseLeave);
            
            // In login style, SetLoginStyle has already set the layout and focus, so they are left
            // alone.
            if (!isloginStyle) 
            {
                ResetAllTabPos(1);
                SetFocusItem(this.lbGengral_SmallTab);
            }
        }

        /// <summary>
        /// Closes without writing when nothing changed. Otherwise it closes only if SaveConfig
        /// reports that the network settings saved, and it stays open when they did not.
        /// </summary>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            if (!_isControlsValueBeChanged)
            {
                this.Close();
            }
            else
            {
                if (SaveConfig(true))
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Every path ends in Close. With unsaved edits, the user is asked whether to save, and
        /// accepting calls SaveConfig(false) first.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            if (!_isControlsValueBeChanged)
            {
                this.Close();
            }
            else
            {
                if (_isControlsValueBeChanged)
                {
                    VallaZaConfirmForm confirmForm = new VallaZaConfirmForm("您已经对设置作了修改，是否保存?");
                    confirmForm.ShowDialog();

                    if (confirmForm.isSelectedOK)
                    {
                        if (SaveConfig(false))
                        {
                            this.Close();
                            return;
                        }
                    }
                }
                this.Close();
            }
        }

        /// <summary>
        /// btn act
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAct_Click(object sender, EventArgs e)
        {
            // Apply disables itself after saving whatever SaveConfig returns; the next change
            // event from any panel enables it again.
            SaveConfig(true);
            this.buttonAct.Enabled = false;
        }

        private void ControlsValueBeChanged(object sender, EventArgs e)
        {
            this.buttonAct.Enabled = true;
            this._isControlsValueBeChanged = true;
        }

        #region 保存配置文件
        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <param name="isTip">判断是否需要弹出是否保存的窗口</param>
        /// <returns></returns>
        private bool SaveConfig(bool isTip)
        {
            // The general panel's SaveChange takes the main form by ref, so it runs only when one
            // exists.
            if (null != this._mainForm)
            {
                comm.SaveChange(ref _mainForm);
            }
            hotkey.SaveChange();
            sound.SaveChange();
            notice.SaveChange();
            headShowSetCtrl.SaveChange();
            updateControl_.SaveConfig();
            // Only the network panel reports success; the other panels' saves do not affect the
            // returned value.
            bool result = netControl_.Save();

            // Cleared before the result is used, so after a failed network save the dialog counts
            // as unchanged for the next OK or Cancel.
            this._isControlsValueBeChanged = false;
            if (null != this._mainForm)
            {
                // Copies the saved avatar display type, send-key mode and sound values into the
                // open main form.
                this._mainForm.SwitchHeadShowType(this.headShowSetCtrl.GetShowHeadType());
                this._mainForm.SetSendMsgKeyMode(hotkey.GetSendKeyMode(), false);
                this._mainForm.sountSettingInfo = sound.GetValue();
            }

            return result;
        }

        #endregion

        #region 基本设置事件
        /// <summary>
        /// Handles left clicks only, and does nothing in login style or when base settings is
        /// already expanded. Otherwise it lays out the group and opens its first tab, general.
        /// </summary>
        private void optionSetting_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            
            if (this.isloginStyle) return;
            if (!isBaseSettingTabExpend)
            {
                ResetAllTabPos(1);
                this.gengral_Click(sender, e);
            }
        }

        /// <summary>
        /// Tab-switch pattern shared by the handlers below: return if this tab is already focused,
        /// move the highlight, then replace the single control at panelSet index 0 with this tab's
        /// panel placed at the origin.
        /// </summary>
        private void gengral_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            if (focusItem.Equals(this.lbGengral_SmallTab)) return;
            SetFocusItem(this.lbGengral_SmallTab);
            panelSet.Controls.RemoveAt(0);
            comm.Location = new Point(0, 0);
            panelSet.Controls.Add(comm);
        }

        private void hotKeys_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (focusItem.Equals(this.lbHotKeys_SmallTab)) return;
            SetFocusItem(this.lbHotKeys_SmallTab);
            panelSet.Controls.RemoveAt(0);
            hotkey.Location = new Point(0, 0);
            this.panelSet.Controls.Add(hotkey);
        }

        private void audio_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (focusItem.Equals(this.lbAudio_SmallTab)) return;
            SetFocusItem(this.lbAudio_SmallTab);
            this.panelSet.Controls.RemoveAt(0);
            sound.Location = new Point(0, 0);
            this.panelSet.Controls.Add(sound);
        }

        /// <summary>
        /// Network and update use AddPanelControl, which clears panelSet entirely instead of
        /// removing index 0.
        /// </summary>
        private void netSetting_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (focusItem.Equals(this.lbNetSetting_SmallTab)) return;
            SetFocusItem(this.lbNetSetting_SmallTab);
            AddPanelControl(netControl_);
        }

        private void update_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (focusItem.Equals(this.lbUpdate_SmallTab)) return;
            SetFocusItem(this.lbUpdate_SmallTab);
            AddPanelControl(this.updateControl_);
        }
        #endregion

        #region 状态和提醒设置
        /// <summary>
        /// Expands the state-and-reminder group and opens message reminders, the only small tab
        /// that layout shows for the group.
        /// </summary>
        private void stateAndRemind_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            if (!isStateAndTipTabExpend)
            {
                ResetAllTabPos(2);
                this.messageTip_Click(sender, e);
            }
        }

        private void stateSetting_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (focusItem.Equals(this.stateSetting)) return;
            SetFocusItem(this.stateSetting);
            panelSet.Controls.RemoveAt(0);
            statusSetCtrl_.Location = new Point(0, 0);
            this.panelSet.Controls.Add(statusSetCtrl_);
        }

        private void messageTip_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (focusItem.Equals(this.lbMessageTip_SmallTab)) return;
            SetFocusItem(this.lbMessageTip_SmallTab);
            panelSet.Controls.RemoveAt(0);
            notice.Location = new Point(0, 0);
            this.panelSet.Controls.Add(notice);
        }
        #endregion

        #region 联系人头像设置
        /// <summary>
        /// Expands the contact-avatar group and opens show-and-sync, its only small tab.
        /// </summary>
        private void contactmanHead_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (!isContactHeadTabExpend)
            {
                ResetAllTabPos(3);
                showAdnAsync_Click(sender, e);
            }
        }

        private void showAdnAsync_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (focusItem.Equals(this.lbShowAndSync_SmallTab)) return;

            SetFocusItem(this.lbShowAndSync_SmallTab);
            panelSet.Controls.RemoveAt(0);
            headShowSetCtrl.Location = new Point(0, 0);
            this.panelSet.Controls.Add(headShowSetCtrl);
        }
        #endregion

        #region Tab集合
        /// <summary>
        /// Vertical gap in pixels between stacked labels in ResetAllTabPos.
        /// </summary>
        private int space = 2;
        private System.Drawing.Image imgSmallTab = null;
        /// <summary>
        /// Null is ignored, and picking the already focused label only repaints. The first call
        /// just sets the image; later calls clear the previous label's image before moving it.
        /// </summary>
        private void SetFocusItem(Label item)
        {
            if (null != item)
            {
                if (focusItem == null)
                {
                    focusItem = item;
                    focusItem.Image = imgSmallTab;
                }
                else if (focusItem != null && !focusItem.Equals(item))
                {
                    focusItem.Image = null;
                    focusItem = item;
                    focusItem.Image = imgSmallTab;
                }
                plTabs.Invalidate();
            }
        }
        /// <summary>
        /// Restacks the tab column. Index 2 expands state and reminders, 3 expands contact avatars
        /// and 4 gives the login network-only view; any other value expands base settings. Groups
        /// above the expanded one stack down from the top, and groups below it are pinned to the
        /// bottom of plTabs.
        /// </summary>
        private void ResetAllTabPos(byte expendTabIndex)
        {
            if (expendTabIndex == 2)
            {
                isStateAndTipTabExpend = true;
                isBaseSettingTabExpend = false;
                isContactHeadTabExpend = false;
                // With base at y 2 and 36 high, state and reminders goes to 2 + 36 + 2 = 40 and
                // message reminders to 40 + 36 + 2 = 78.
                this.lbBaseSetting_BigTab.Location = new Point(this.lbBaseSetting_BigTab.Location.X, this.space);

                this.lbGengral_SmallTab.Hide();
                this.lbHotKeys_SmallTab.Hide();
                this.lbAudio_SmallTab.Hide();
                this.lbNetSetting_SmallTab.Hide();
                this.lbUpdate_SmallTab.Hide();

                this.lbStateAndRemind_BigTab.Location = new Point(this.lbStateAndRemind_BigTab.Location.X, this.lbBaseSetting_BigTab.Location.Y + this.lbBaseSetting_BigTab.Height + this.space);
                this.lbMessageTip_SmallTab.Show();
                this.lbMessageTip_SmallTab.Location = new Point(this.lbMessageTip_SmallTab.Location.X, this.lbStateAndRemind_BigTab.Location.Y + this.lbStateAndRemind_BigTab.Height + this.space);
                // Pinned to the bottom: 402 - 36 - 2 = 364.
                this.lbContactHead_BigTab.Location = new Point(this.lbContactHead_BigTab.Location.X, this.plTabs.Height - this.lbContactHead_BigTab.Height - this.space);
                this.lbShowAndSync_SmallTab.Hide();
            }
            else if (expendTabIndex == 3)
            {
                isStateAndTipTabExpend = false;
                isBaseSettingTabExpend = false;
                isContactHeadTabExpend = true;
                this.lbBaseSetting_BigTab.Location = new Point(this.lbBaseSetting_BigTab.Location.X, this.space);

                this.lbGengral_SmallTab.Hide();
                this.lbHotKeys_SmallTab.Hide();
                this.lbAudio_SmallTab.Hide();
                this.lbNetSetting_SmallTab.Hide();
                this.lbUpdate_SmallTab.Hide();

                this.lbStateAndRemind_BigTab.Location = new Point(this.lbStateAndRemind_BigTab.Location.X, this.lbBaseSetting_BigTab.Location.Y + this.lbBaseSetting_BigTab.Height + this.space);

                this.lbMessageTip_SmallTab.Hide();

                // Stacks under state and reminders: 40 + 36 + 2 = 78, then show-and-sync at 78 +
                // 36 + 2 = 116.
                this.lbContactHead_BigTab.Location = new Point(this.lbContactHead_BigTab.Location.X, this.lbStateAndRemind_BigTab.Location.Y + this.lbContactHead_BigTab.Height + this.space);
                this.lbShowAndSync_SmallTab.Show();
                this.lbShowAndSync_SmallTab.Location = new Point(this.lbShowAndSync_SmallTab.Location.X, this.lbContactHead_BigTab.Location.Y + this.lbContactHead_BigTab.Height + this.space);
            }
            else if (expendTabIndex == 4)// 登录界面进来只显示网络设置
            {
                // Leaves the expand flags unchanged. The base tab keeps its designer y of 2, so
                // network goes to 2 + 36 + 2 = 40 and becomes the focused tab.
                this.lbBaseSetting_BigTab.Show();
                this.lbNetSetting_SmallTab.Location = new Point(this.lbNetSetting_SmallTab.Location.X, this.lbBaseSetting_BigTab.Location.Y + this.lbBaseSetting_BigTab.Height + this.space);
                this.lbNetSetting_SmallTab.Show();
                SetFocusItem(this.lbNetSetting_SmallTab);

                this.lbStateAndRemind_BigTab.Hide();
                this.lbContactHead_BigTab.Hide();
                this.lbGengral_SmallTab.Hide();
                this.stateSetting.Hide();
                this.lbMessageTip_SmallTab.Hide();
                this.lbShowAndSync_SmallTab.Hide();
                this.lbHotKeys_SmallTab.Hide();
                this.lbAudio_SmallTab.Hide();
                this.lbUpdate_SmallTab.Hide();

            }
            else//  基本设置
            {
                // The index is normalised here. With base at y 2, the small tabs land at general
                // 40, hot keys 66, audio 92, network 118 and update 144, which are the designer
                // positions.
                expendTabIndex = 1; 
                isStateAndTipTabExpend = false;
                isBaseSettingTabExpend = true;
                isContactHeadTabExpend = false;
                this.lbBaseSetting_BigTab.Location = new Point(this.lbBaseSetting_BigTab.Location.X, this.space);
                this.lbGengral_SmallTab.Show();
                this.lbGengral_SmallTab.Location = new Point(this.lbGengral_SmallTab.Location.X, this.lbBaseSetting_BigTab.Location.Y + this.lbBaseSetting_BigTab.Height + this.space);
                this.lbHotKeys_SmallTab.Show();
                this.lbHotKeys_SmallTab.Location = new Point(this.lbHotKeys_SmallTab.Location.X, this.lbGengral_SmallTab.Location.Y + this.lbHotKeys_SmallTab.Height + this.space);
                this.lbAudio_SmallTab.Show();
                this.lbAudio_SmallTab.Location = new Point(this.lbAudio_SmallTab.Location.X, this.lbHotKeys_SmallTab.Location.Y + this.lbAudio_SmallTab.Height + this.space);
                this.lbNetSetting_SmallTab.Show();
                this.lbNetSetting_SmallTab.Location = new Point(this.lbNetSetting_SmallTab.Location.X, this.lbAudio_SmallTab.Location.Y + this.lbNetSetting_SmallTab.Height + this.space);
                this.lbUpdate_SmallTab.Show();
                this.lbUpdate_SmallTab.Location = new Point(this.lbUpdate_SmallTab.Location.X, this.lbNetSetting_SmallTab.Location.Y + this.lbUpdate_SmallTab.Height + this.space);
                this.lbContactHead_BigTab.Location = new Point(this.lbContactHead_BigTab.Location.X, this.plTabs.Height - this.lbContactHead_BigTab.Height - this.space);
                this.lbShowAndSync_SmallTab.Hide();
                // Stacks upward from the pinned contact tab: 364 - 36 - 2 = 326.
                this.lbStateAndRemind_BigTab.Location = new Point(this.lbStateAndRemind_BigTab.Location.X, this.lbContactHead_BigTab.Location.Y - this.lbStateAndRemind_BigTab.Height - this.space);
                this.lbMessageTip_SmallTab.Hide();
            }
        }
        /// <summary>
        /// 添加子界面
        /// </summary>
        /// <param name="control"></param>
        private void AddPanelControl(UserControl control)
        {
            // Clearing works whatever panelSet held, including when SetLoginStyle runs before Load
            // has added comm.
            this.panelSet.Controls.Clear();
            this.panelSet.Controls.Add(control);
        }
        #endregion

        #region 初始化网络设置界面

        /// <summary>
        /// The network panel is built without the INIClass and set up through its own Init call.
        /// </summary>
        private void InitNetWorkSetting()
        {
            this.netControl_ = new PelveRex.userControl.setting.NetWorkSettingControl();
            this.netControl_.Init();
        }

        #endregion

        #region Enter and Leave Item
        /// <summary>
        /// Casts sender to Label, so these handlers suit only labels: blue while the pointer moves
        /// over a label, black again when it leaves.
        /// </summary>
        private void gengral_MouseMove(object sender, MouseEventArgs e)
        {
            Label item = (Label)sender;
            item.ForeColor = Color.Blue;
        }

        private void gengral_MouseLeave(object sender, EventArgs e)
        {
            Label item = (Label)sender;
            item.ForeColor = Color.Black;
        }
        #endregion

        /// <summary>
        /// Do-not-disturb disables the avatar and sound panels, and any other state re-enables
        /// them. A null form only clears _mainForm and leaves both panels as they were.
        /// </summary>
        public void SetMainForm(Form1 form)
        {
            this._mainForm = form;
            if (this._mainForm != null && this._mainForm.onlineState == (int)EnumDefines.OnlineState.Disturb)
            {
                headShowSetCtrl.Enabled = false;
                this.sound.setEnabled(false);
            }
            else if (this._mainForm != null && this._mainForm.onlineState != (int)EnumDefines.OnlineState.Disturb)
            {
                headShowSetCtrl.Enabled = true;
                this.sound.setEnabled(true);
            }
        }

        /// <summary>
        /// Lets code outside the dialog push a send-key mode into the hotkey panel, passing
        /// isWriteIniFile through unchanged.
        /// </summary>
        public void SetHotKeySetting(byte mode, bool isWriteIniFile)
        {
            this.hotkey.SetSendMode(mode, isWriteIniFile);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tab positions here are starting values that ResetAllTabPos
        /// recomputes at load, and buttonAct starts disabled until a panel reports a change.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonSetForm));
            this.panelSet = new System.Windows.Forms.Panel();
            this.lbBaseSetting_BigTab = new System.Windows.Forms.Label();
            this.lbStateAndRemind_BigTab = new System.Windows.Forms.Label();
            this.lbContactHead_BigTab = new System.Windows.Forms.Label();
            this.lbGengral_SmallTab = new System.Windows.Forms.Label();
            this.stateSetting = new System.Windows.Forms.Label();
            this.lbMessageTip_SmallTab = new System.Windows.Forms.Label();
            this.lbShowAndSync_SmallTab = new System.Windows.Forms.Label();
            this.lbHotKeys_SmallTab = new System.Windows.Forms.Label();
            this.lbAudio_SmallTab = new System.Windows.Forms.Label();
            this.lbNetSetting_SmallTab = new System.Windows.Forms.Label();
            this.lbUpdate_SmallTab = new System.Windows.Forms.Label();
            this.plTabs = new System.Windows.Forms.Panel();
            this.buttonAct = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.buttonCancel = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.buttonOk = new MelsaRia.VallaZaControl.VallaZaButton.VallaZaButton();
            this.plTabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSet
            // 
            this.panelSet.Location = new System.Drawing.Point(170, 41);
            this.panelSet.Name = "panelSet";
            this.panelSet.Size = new System.Drawing.Size(421, 400);
            this.panelSet.TabIndex = 17;
            // 
            // lbBaseSetting_BigTab
            // 
            this.lbBaseSetting_BigTab.BackColor = System.Drawing.Color.FromArgb(140, 211, 239);
            this.lbBaseSetting_BigTab.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbBaseSetting_BigTab.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbBaseSetting_BigTab.ForeColor = System.Drawing.Color.Black;
            this.lbBaseSetting_BigTab.Image = ((System.Drawing.Image)(resources.GetObject("lbBaseSetting_BigTab.Image")));
            this.lbBaseSetting_BigTab.Location = new System.Drawing.Point(2, 2);
            this.lbBaseSetting_BigTab.Name = "lbBaseSetting_BigTab";
            this.lbBaseSetting_BigTab.Size = new System.Drawing.Size(152, 36);
            this.lbBaseSetting_BigTab.TabIndex = 4;
            this.lbBaseSetting_BigTab.Text = "基本设置";
            this.lbBaseSetting_BigTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbBaseSetting_BigTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.optionSetting_Click);
            // 
            // lbStateAndRemind_BigTab
            // 
            this.lbStateAndRemind_BigTab.BackColor = System.Drawing.Color.FromArgb(140, 211, 239);
            this.lbStateAndRemind_BigTab.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbStateAndRemind_BigTab.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbStateAndRemind_BigTab.ForeColor = System.Drawing.Color.Black;
            this.lbStateAndRemind_BigTab.Image = ((System.Drawing.Image)(resources.GetObject("lbStateAndRemind_BigTab.Image")));
            this.lbStateAndRemind_BigTab.Location = new System.Drawing.Point(2, 170);
            this.lbStateAndRemind_BigTab.Name = "lbStateAndRemind_BigTab";
            this.lbStateAndRemind_BigTab.Size = new System.Drawing.Size(152, 36);
            this.lbStateAndRemind_BigTab.TabIndex = 2;
            this.lbStateAndRemind_BigTab.Text = "状态与提醒";
            this.lbStateAndRemind_BigTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbStateAndRemind_BigTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.stateAndRemind_Click);
            // 
            // lbContactHead_BigTab
            // 
            this.lbContactHead_BigTab.BackColor = System.Drawing.Color.FromArgb(140, 211, 239);
            this.lbContactHead_BigTab.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbContactHead_BigTab.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbContactHead_BigTab.ForeColor = System.Drawing.Color.Black;
            this.lbContactHead_BigTab.Image = ((System.Drawing.Image)(resources.GetObject("lbContactHead_BigTab.Image")));
            this.lbContactHead_BigTab.Location = new System.Drawing.Point(2, 235);
            this.lbContactHead_BigTab.Name = "lbContactHead_BigTab";
            this.lbContactHead_BigTab.Size = new System.Drawing.Size(152, 36);
            this.lbContactHead_BigTab.TabIndex = 3;
            this.lbContactHead_BigTab.Text = "联系人头像";
            this.lbContactHead_BigTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbContactHead_BigTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.contactmanHead_Click);
            // 
            // lbGengral_SmallTab
            // 
            this.lbGengral_SmallTab.BackColor = System.Drawing.Color.Transparent;
            this.lbGengral_SmallTab.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lbGengral_SmallTab.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbGengral_SmallTab.Location = new System.Drawing.Point(7, 40);
            this.lbGengral_SmallTab.Name = "lbGengral_SmallTab";
            this.lbGengral_SmallTab.Size = new System.Drawing.Size(144, 24);
            this.lbGengral_SmallTab.TabIndex = 6;
            this.lbGengral_SmallTab.Text = "常规";
            this.lbGengral_SmallTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbGengral_SmallTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gengral_Click);
            this.lbGengral_SmallTab.MouseLeave += new System.EventHandler(this.gengral_MouseLeave);
            this.lbGengral_SmallTab.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gengral_MouseMove);
            // 
            // stateSetting
            // 
            this.stateSetting.BackColor = System.Drawing.Color.Transparent;
            this.stateSetting.Location = new System.Drawing.Point(0, 0);
            this.stateSetting.Name = "stateSetting";
            this.stateSetting.Size = new System.Drawing.Size(0, 0);
            this.stateSetting.TabIndex = 6;
            this.stateSetting.Text = "状态设置";
            this.stateSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.stateSetting.Visible = false;
            this.stateSetting.MouseClick += new System.Windows.Forms.MouseEventHandler(this.stateSetting_Click);
            // 
            // lbMessageTip_SmallTab
            // 
            this.lbMessageTip_SmallTab.BackColor = System.Drawing.Color.Transparent;
            this.lbMessageTip_SmallTab.Location = new System.Drawing.Point(6, 208);
            this.lbMessageTip_SmallTab.Name = "lbMessageTip_SmallTab";
            this.lbMessageTip_SmallTab.Size = new System.Drawing.Size(144, 24);
            this.lbMessageTip_SmallTab.TabIndex = 6;
            this.lbMessageTip_SmallTab.Text = "消息提醒";
            this.lbMessageTip_SmallTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbMessageTip_SmallTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.messageTip_Click);
            // 
            // lbShowAndSync_SmallTab
            // 
            this.lbShowAndSync_SmallTab.BackColor = System.Drawing.Color.Transparent;
            this.lbShowAndSync_SmallTab.Location = new System.Drawing.Point(5, 272);
            this.lbShowAndSync_SmallTab.Name = "lbShowAndSync_SmallTab";
            this.lbShowAndSync_SmallTab.Size = new System.Drawing.Size(144, 24);
            this.lbShowAndSync_SmallTab.TabIndex = 6;
            this.lbShowAndSync_SmallTab.Text = "显示与同步";
            this.lbShowAndSync_SmallTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbShowAndSync_SmallTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.showAdnAsync_Click);
            // 
            // lbHotKeys_SmallTab
            // 
            this.lbHotKeys_SmallTab.BackColor = System.Drawing.Color.Transparent;
            this.lbHotKeys_SmallTab.Location = new System.Drawing.Point(7, 66);
            this.lbHotKeys_SmallTab.Name = "lbHotKeys_SmallTab";
            this.lbHotKeys_SmallTab.Size = new System.Drawing.Size(144, 24);
            this.lbHotKeys_SmallTab.TabIndex = 9;
            this.lbHotKeys_SmallTab.Text = "热键";
            this.lbHotKeys_SmallTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbHotKeys_SmallTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.hotKeys_Click);
            // 
            // lbAudio_SmallTab
            // 
            this.lbAudio_SmallTab.BackColor = System.Drawing.Color.Transparent;
            this.lbAudio_SmallTab.Location = new System.Drawing.Point(7, 92);
            this.lbAudio_SmallTab.Name = "lbAudio_SmallTab";
            this.lbAudio_SmallTab.Size = new System.Drawing.Size(144, 24);
            this.lbAudio_SmallTab.TabIndex = 8;
            this.lbAudio_SmallTab.Text = "声音";
            this.lbAudio_SmallTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbAudio_SmallTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.audio_Click);
            // 
            // lbNetSetting_SmallTab
            // 
            this.lbNetSetting_SmallTab.BackColor = System.Drawing.Color.Transparent;
            this.lbNetSetting_SmallTab.Location = new System.Drawing.Point(7, 118);
            this.lbNetSetting_SmallTab.Name = "lbNetSetting_SmallTab";
            this.lbNetSetting_SmallTab.Size = new System.Drawing.Size(144, 24);
            this.lbNetSetting_SmallTab.TabIndex = 7;
            this.lbNetSetting_SmallTab.Text = "网络设置";
            this.lbNetSetting_SmallTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbNetSetting_SmallTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.netSetting_Click);
            // 
            // lbUpdate_SmallTab
            // 
            this.lbUpdate_SmallTab.BackColor = System.Drawing.Color.Transparent;
            this.lbUpdate_SmallTab.Location = new System.Drawing.Point(7, 144);
            this.lbUpdate_SmallTab.Name = "lbUpdate_SmallTab";
            this.lbUpdate_SmallTab.Size = new System.Drawing.Size(144, 24);
            this.lbUpdate_SmallTab.TabIndex = 5;
            this.lbUpdate_SmallTab.Text = "软件更新";
            this.lbUpdate_SmallTab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbUpdate_SmallTab.MouseClick += new System.Windows.Forms.MouseEventHandler(this.update_Click);
            // 
            // plTabs
            // 
            this.plTabs.BackColor = System.Drawing.Color.FromArgb(240, 239, 239);
            this.plTabs.Controls.Add(this.lbUpdate_SmallTab);
            this.plTabs.Controls.Add(this.lbNetSetting_SmallTab);
            this.plTabs.Controls.Add(this.lbAudio_SmallTab);
            this.plTabs.Controls.Add(this.lbHotKeys_SmallTab);
            this.plTabs.Controls.Add(this.lbShowAndSync_SmallTab);
            this.plTabs.Controls.Add(this.lbMessageTip_SmallTab);
            this.plTabs.Controls.Add(this.stateSetting);
            this.plTabs.Controls.Add(this.lbGengral_SmallTab);
            this.plTabs.Controls.Add(this.lbContactHead_BigTab);
            this.plTabs.Controls.Add(this.lbStateAndRemind_BigTab);
            this.plTabs.Controls.Add(this.lbBaseSetting_BigTab);
            this.plTabs.Location = new System.Drawing.Point(4, 40);
            this.plTabs.Name = "plTabs";
            this.plTabs.Size = new System.Drawing.Size(156, 402);
            this.plTabs.TabIndex = 21;
            // 
            // buttonAct
            // 
            this.buttonAct.BackColor = System.Drawing.Color.Transparent;
            this.buttonAct.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonAct.BackImg")));
            this.buttonAct.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonAct.Enabled = false;
            this.buttonAct.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonAct.Location = new System.Drawing.Point(512, 463);
            this.buttonAct.Name = "buttonAct";
            this.buttonAct.Size = new System.Drawing.Size(75, 25);
            this.buttonAct.TabIndex = 22;
            this.buttonAct.Text = "应用";
            this.buttonAct.UseVisualStyleBackColor = false;
            this.buttonAct.Click += new System.EventHandler(this.buttonAct_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonCancel.BackImg")));
            this.buttonCancel.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonCancel.Location = new System.Drawing.Point(417, 463);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 23;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.BackColor = System.Drawing.Color.Transparent;
            this.buttonOk.BackImg = ((System.Drawing.Bitmap)(resources.GetObject("buttonOk.BackImg")));
            this.buttonOk.BacklightLTRB = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.buttonOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonOk.Location = new System.Drawing.Point(323, 463);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            this.buttonOk.TabIndex = 24;
            this.buttonOk.Text = "确定";
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // CommonSetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(600, 507);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAct);
            this.Controls.Add(this.plTabs);
            this.Controls.Add(this.panelSet);
            this.FormSystemBtnSet = FormSystemBtn.Close;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(600, 505);
            this.Name = "CommonSetForm";
            this.ShowICON = true;
            this.ShowText = true;
            this.Text = "系统设置";
            this.Load += new System.EventHandler(this.CommonSetForm_Load);
            this.Controls.SetChildIndex(this.panelSet, 0);
            this.Controls.SetChildIndex(this.plTabs, 0);
            this.Controls.SetChildIndex(this.buttonAct, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.plTabs.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
