/*
 * Builds one editing row from a custom text box, a picture box that works as a kind selector, and
 * two picture-box buttons for add and remove. Kinds are stored as ITEMINFO entries in alDrpItem
 * through SetMenuItem or AddDrpItem. The entry given to SetDefaultItem supplies the selector
 * caption strDefaultShowText, and through SetType it switches the text box to digit-only input for
 * phone and fax kinds. Clicking the selector opens a refilled context menu of the entries; a pick
 * saves the previous kind and the picked entry, then calls the owner's EventHandlerMenuItemClk.
 * Add and remove clicks call the owner's handlers directly, so all three handlers must be set
 * before the user can click, and text edits, picks and clicks all feed IsControlsValueChanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using MelsaRia.VallaZaControl.VallaZaTextBox;
using MenuItemLib;


namespace PelveRex
{
	public class ContactItemCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The text box sits at the row's left edge, and its width decides where Load places the
		/// selector and buttons.
		/// </summary>
		private VallaZaTextBox _mtb = new VallaZaTextBox();
		public PictureBox pbDrp;
		private PictureBox pbAdd;
		private PictureBox pbDel;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds ITEMINFO structs boxed as objects; every reader casts entries back to ITEMINFO, so
		/// nothing else may be added.
		/// </summary>
		private ArrayList alDrpItem = new ArrayList();
		private EventHandler _eventHandlerAdd;
		private EventHandler _eventHandlerDel;
		private EventHandler _eventHandlerMenuItemClk;
		private String strLabelCaption;
		private Point ptLocation;
		private String strCMDropName;
		/// <summary>
		/// Caption drawn on the selector and also the key for finding the current entry by menu
		/// text, both when painting and when graying the current item in the menu; a single space
		/// means no default entry.
		/// </summary>
		public String strDefaultShowText;
		private Color mainPanelClr = Color.FromArgb(247, 247, 247);

		private Color clrAllBkg = Color.White;
		private Color clrCaption = Color.FromArgb(65, 101, 131);
		private Font ftCaption = new Font("宋体", 11);
		private ContextMenu ctm = new ContextMenu();
		private ContextMenu cmDrop = new ContextMenu();
		/// <summary>
		/// Kind the row had just before the latest menu pick, kept so the owner can compare it with
		/// the newly picked entry.
		/// </summary>
		private INFOTYPE itOldType;
		private bool blIfNumOnly = false;
		/// <summary>
		/// Entry matched by the latest menu pick; its item stays null until a pick matches.
		/// </summary>
		private ITEMINFO iiCurrClk;
		private INFOTYPE type;
		/// <summary>
		/// Until SetDefaultItem runs, this struct has a null item, which makes the caption a single
		/// space.
		/// </summary>
		private ITEMINFO iiDefaultItem;
		/// <summary>
		/// Set by typing, menu picks and add or remove clicks, and cleared when the text returns to
		/// the baseline.
		/// </summary>
		private bool _isControlsValueChanged = false;
		/// <summary>
		/// True while a hover button is shifted by 2 pixels; both buttons share this one flag.
		/// </summary>
		private bool blIsMouseMove = false;
		/// <summary>
		/// Text from the last SetTextBoxCon call, which mtb_TextChanged compares with the live
		/// text.
		/// </summary>
		private string _defaultTextBoxText = string.Empty;

		public ContactItemCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Init hooks events on pbDel, so it must run after InitializeComponent has created the
			// picture boxes.
			Init();
		}

		/// <summary>
		/// 重载的构造函数，可省却SetCaptionText,SetName,SetLocation几个步骤
		/// </summary>
		/// <param name="value">控件名称</param>
		public ContactItemCtrl(String value, String drpname, Point loc)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Init runs before ptLocation is assigned, so the Location it sets is the empty point
			// and the lines below set the real position.
			Init();
			strLabelCaption = value;
			ptLocation = loc;
			this.Location = loc;
			strCMDropName = drpname;
			cmDrop.Name = drpname;
		} 

		/// <summary>
		/// 对ContactItemCtrl类中的strLabelCaption进行赋值
		/// </summary>
		/// <param name="value">strLabelCaption获取的值</param>
		public void SetLabelCaption(String value)
		{
			strLabelCaption = value;
		} 

		/// <summary>
		/// 获取strLabelCaption
		/// </summary>
		/// <returns>strLabelCaption</returns>
		public String GetLabelCaption()
		{
			return strLabelCaption;
		} 
		/// <summary>
		/// 设置INFOTYPE类型为type
		/// </summary>
		/// <param name="value">INFOTYPE</param>
		public void SetType(INFOTYPE value)
		{
			type = value;
			// These twelve kinds are the phone and fax kinds; any other kind leaves both text box
			// settings unchanged.
			if(type == ContactItemCtrl.INFOTYPE.CONTACT_ASSI_TELEPHONENUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_FAXNUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_BUSI_TELEPHONENUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_BUSINESS_TELEPHONENUMBER_TWO
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_CARTELEPHONENUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_COMP_TELEPHONENUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_HOME_FAXNUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_HOME_TELEPHONENUMBER_TWO
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_MOBI_TELEPHONENUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_OTHER_TELEPHONENUMBER
				|| type == ContactItemCtrl.INFOTYPE.CONTACT_RADIO_TELEPHONENUMBER)
			{
				_mtb.IfContainsEnter = false;
				_mtb.IfNumOnly = true;
			}
		} 
		/// <summary>
		/// 获取域的类型INFOTYPE type
		/// </summary>
		/// <returns>INFOTYPE type</returns>
		public INFOTYPE GetInfoType()
		{
			return type;
		} 
		public void Init()
		{
			this.BackColor = clrAllBkg;//设置背景
			this.Location = ptLocation;

			//初始化控件
			_mtb.Location = new Point(0,0);
			_mtb.Size = new Size(164, 25);
			_mtb.font = new Font("宋体",12);
			_mtb.TabIndex = 0;
			this.Controls.Add(_mtb);
			// This overwrites the white set above, so the row's final background is the light gray
			// mainPanelClr.
			this.BackColor = mainPanelClr;
			// pbDel gets the same hover handlers that InitializeComponent gives pbAdd, so both
			// buttons shift on hover and share blIsMouseMove.
			pbDel.MouseMove += new MouseEventHandler(pbAdd_MouseMove);
			pbDel.MouseLeave += new System.EventHandler(pbAdd_MouseLeave);
		} 

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void mtb_KeyPress(object sender, KeyPressEventArgs e)
		{
			// A paste is allowed only when the clipboard text is all digits with at least one
			// nonzero digit: "0120" passes, while "000" and "12-3" are blocked. If the clipboard
			// holds no text, the key is left unhandled.
			if(e.KeyChar == 22)//粘贴
			{
				IDataObject iData = (IDataObject)Clipboard.GetDataObject(); 
				if(iData.GetDataPresent(DataFormats.Text))   //数据是否可用        
				{                   
					String str = (String)iData.GetData(DataFormats.Text); //取得数据             
					if (Regex.IsMatch(str,"^[0-9]*[1-9][0-9]*$"))
					{
						e.Handled = false;
					}
					else
					{
						e.Handled = true;
					}
				} 
			}
			else if(e.KeyChar == 1)//全选
			{
				_mtb.SelectAll();
			}
			else if ((e.KeyChar < '0' || e.KeyChar>'9') && (e.KeyChar != 24 && e.KeyChar != 3 && e.KeyChar != 26 && e.KeyChar != 8) && e.KeyChar != '\t')
			{
				e.Handled = true;
			}
		}
		#region 组件设计器生成的代码
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactItemCtrl));
			this.pbDrp = new System.Windows.Forms.PictureBox();
			this.pbAdd = new System.Windows.Forms.PictureBox();
			this.pbDel = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbDrp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbAdd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDel)).BeginInit();
			this.SuspendLayout();
			this.pbDrp.Image = ((System.Drawing.Image)(resources.GetObject("pbDrp.Image")));
			this.pbDrp.Location = new System.Drawing.Point(160, 3);
			this.pbDrp.Name = "pbDrp";
			this.pbDrp.Size = new System.Drawing.Size(66, 25);
			this.pbDrp.TabIndex = 1;
			this.pbDrp.TabStop = false;
			this.pbDrp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbDrp_MouseClick);
			// 
			// pbAdd
			// 
			this.pbAdd.Image = ((System.Drawing.Image)(resources.GetObject("pbAdd.Image")));
			this.pbAdd.Location = new System.Drawing.Point(246, 7);
			this.pbAdd.Name = "pbAdd";
			this.pbAdd.Size = new System.Drawing.Size(16, 16);
			this.pbAdd.TabIndex = 2;
			this.pbAdd.TabStop = false;
			this.pbAdd.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbAdd_MouseClick);
			this.pbAdd.MouseLeave += new System.EventHandler(this.pbAdd_MouseLeave);
			this.pbAdd.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbAdd_MouseMove);
			// 
			// pbDel
			// 
			this.pbDel.Image = ((System.Drawing.Image)(resources.GetObject("pbDel.Image")));
			this.pbDel.Location = new System.Drawing.Point(279, 7);
			this.pbDel.Name = "pbDel";
			this.pbDel.Size = new System.Drawing.Size(16, 16);
			this.pbDel.TabIndex = 3;
			this.pbDel.TabStop = false;
			this.pbDel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbDel_MouseClick);
			// 
			// ContactItemCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.pbDel);
			this.Controls.Add(this.pbAdd);
			this.Controls.Add(this.pbDrp);
			this.Name = "ContactItemCtrl";
			this.Size = new System.Drawing.Size(298, 31);
			this.Load += new System.EventHandler(this.ContactItemCtrl_Load);
			this.SizeChanged += new System.EventHandler(this.ContactItemCtrl_SizeChanged);
			this.Resize += new System.EventHandler(this.ContactItemCtrl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.pbDrp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbAdd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Called on a left click of pbAdd, with this row as sender.
		/// </summary>
		public EventHandler EventHandlerAdd
		{
			set
			{
				_eventHandlerAdd = value;
			}
			get
			{
				return _eventHandlerAdd;
			}
		}
		/// <summary>
		/// Called on a left click of pbDel, with this row as sender.
		/// </summary>
		public EventHandler EventHandlerDel
		{
			set
			{
				_eventHandlerDel = value;
			}
			get
			{
				return _eventHandlerDel;
			}
		}
		/// <summary>
		/// Called after a menu pick, but only when the picked item's parent control is this row.
		/// </summary>
		public EventHandler EventHandlerMenuItemClk
		{
			set
			{
				_eventHandlerMenuItemClk = value;
			}
			get
			{
				return _eventHandlerMenuItemClk;
			}
		}
		private void pbDrop_Click(Object obj, EventArgs e)
		{
		}
		/// <summary>
		/// Copies the entries one by one, so later changes to the caller's list do not affect this
		/// row; an empty list returns before the caption is refreshed.
		/// </summary>
		public void AddDrpItem(ArrayList list)
		{
			if(list.Count == 0)
			{
				return;
			}
				
			for (int i = 0;i < list.Count; i++)
			{
				alDrpItem.Add(list[i]);
			}
				
			if(alDrpItem.Count > 0)
			{
				// Once entries exist, the caption and kind are refreshed from the default entry.
				if(iiDefaultItem.item != null)
				{
					strDefaultShowText = ((CMenuExItem)iiDefaultItem.item).Text;
					SetType(iiDefaultItem.type);
				}
				else
				{
					strDefaultShowText = " " ;
				}
			}
		}
		/// <summary>
		/// 设置默认显示的项
		/// </summary>
		/// <param name="value"></param>
		public void SetDefaultItem(ITEMINFO value)
		{
			// While no entries exist, only the default is stored; the next SetMenuItem or
			// AddDrpItem call applies its caption and kind.
			iiDefaultItem = value;
				
			if(alDrpItem.Count > 0)
			{
				if(iiDefaultItem.item != null)
				{
					strDefaultShowText = ((CMenuExItem)iiDefaultItem.item).Text;
					SetType(iiDefaultItem.type);
				}
				else
				{
					strDefaultShowText = " " ;
				}
			}
		}
		public ITEMINFO GetDefaultItem()
		{
			return iiDefaultItem;
		}

		/// <summary>
		/// INFOTYPE表示属性类型,主要用来区别数据
		/// 如本构件的INFOTYPE的是CONTACT_MOBI_TELEPHONENUMBER表示手机
		/// </summary>
		public enum INFOTYPE
		{
			CONTACT_FAMILYNAME = 0,
			CONTACT_NAME = 1,
			CONTACT_NICKNAME = 2,
			CONTACT_MOBI_TELEPHONENUMBER = 3,
			CONTACT_ASSI_NAME = 4,
			CONTACT_ASSI_TELEPHONENUMBER = 5,
			CONTACT_ANNIVERSARY = 6,
			CONTACT_BIRTHDAY = 7,
			CONTACT_BUSI_ADDR_CITY = 8,
			CONTACT_BUSI_ADDR_COUNTRY = 9,
			CONTACT_BUSI_ADDR_POSTALCODE = 10,
			CONTACT_BUSI_ADDR_STATE = 11,
			CONTACT_BUSI_ADDR_STREET = 12,
			CONTACT_BUSI_FAXNUMBER = 13,
			CONTACT_BUSI_TELEPHONENUMBER = 14,
			CONTACT_BUSINESS_TELEPHONENUMBER_TWO = 15,
			CONTACT_OFFICELOCATION = 16,
			CONTACT_JOBTITLE = 17,
			CONTACT_WEBPAGE = 18,
			CONTACT_CARTELEPHONENUMBER = 19, //手机二
			CONTACT_COMP_NAME = 20,
			CONTACT_COMP_TELEPHONENUMBER = 21,//公司电话
			CONTACT_DEPARTMENT = 22,
			CONTACT_PAGER = 23,
			CONTACT_EMAILADDR = 24,
			CONTACT_EMAILADDR_TWO = 25,
			CONTACT_EMAILADDR_HOME = 26,
			CONTACT_EMAILADDR_WORK = 27,
			CONTACT_EMAILADDR_OTHER = 28,
			CONTACT_HOME_ADDR_CITY = 29,
			CONTACT_HOME_ADDR_COUNTRY = 30,
			CONTACT_HOME_ADDR_POSTALCODE = 31,
			CONTACT_HOME_ADDR_STATE = 32,
			CONTACT_HOME_ADDR_STREET = 33,
			CONTACT_HOME_FAXNUMBER = 34,
			CONTACT_HOME_TELEPHONENUMBER = 35,
			CONTACT_HOME_TELEPHONENUMBER_TWO = 36,
			CONTACT_RADIO_TELEPHONENUMBER = 37,
			CONTACT_OTHER_ADDR_COUNTRY = 38,
			CONTACT_OTHER_ADDR_STATE = 39,
			CONTACT_OTHER_ADDR_CITY = 40,
			CONTACT_OTHER_ADDR_STREET = 41,
			CONTACT_OTHER_ADDR_POSTALCODE = 42,
			CONTACT_SPOUSE = 43,
			CONTACT_IMADDR = 44,
			CONTACT_OTHER_TELEPHONENUMBER = 45,
			CONTACT_NULL = 46,
		} 

		/// <summary>
		/// 下拉菜单项的信息
		/// </summary>
		public struct ITEMINFO
		{
			public string name;
			public INFOTYPE type;
			public CMenuExItem item;
		}

		/// <summary>
		/// 对ContactItemCtrl类中的strLabelCaption进行赋值
		/// </summary>
		/// <param name="caption">strLabelCaption获取的值</param>
		public void setCaptionText(String caption)
		{
			strLabelCaption = caption;
		} 

		/// <summary>
		/// 对ContactItemCtrl类中的clrCaption进行赋值
		/// </summary>
		/// <param name="clr">clrCaption获取的值</param>
		public void SetCaptionClr(Color clr)
		{
			clrCaption = clr;
		} 

		/// <summary>
		/// 对ContactItemCtrl类中的ftCaption进行赋值
		/// </summary>
		/// <param name="ft">ftCaption获取的值</param>
		public void SetCaptionFont(Font ft)
		{
			ftCaption = ft;
		} 
		/// <summary>
		/// 对ContactItemCtrl类中的ptLocation进行赋值
		/// </summary>
		/// <param name="pt">ptLocation获取的值</param>
		public void SetLocation(Point pt)
		{
			ptLocation = pt;
			this.Location = ptLocation;
		} 
		private void ContactItemCtrl_SizeChanged(object sender, EventArgs e)
		{
		}
		private void ContactItemCtrl_Resize(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// 排列子控件并挂接事件
		/// </summary>
		private void ContactItemCtrl_Load(object sender, EventArgs e)
		{
			// With the values set in Init (text box at X 0, width 164), the selector lands at X
			// 175, Y 0. The add button lands at X 175+66+11 = 252, Y 3. The remove button lands at
			// X 252+16+7 = 275, using pbDel's own width as the step.
			pbDrp.Location = new Point(_mtb.Location.X + _mtb.Size.Width + 11, _mtb.Location.Y);
			pbAdd.Location = new Point(pbDrp.Location.X + pbDrp.Size.Width + 11,pbDrp.Location.Y + 3);
			pbDel.Location = new Point(pbAdd.Location.X + pbDel.Size.Width + 7,pbAdd.Location.Y);
			pbDrp.Paint += new PaintEventHandler(pbDrp_Paint); 
			EventHandler ehTextChanged = new System.EventHandler(mtb_TextChanged);
			// mtb_TextChanged is attached only here, so change tracking for typed text starts once
			// Load has run.
			_mtb.SetTextChangedEventHandler(ehTextChanged);
		} 
			
		/// <summary>
		/// 显示正在使用的Menu
		/// </summary>
		private void pbDrp_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			// One menu is emptied and refilled on every click, and the same shared CMenuExItem
			// objects are added to it each time.
			ContextMenu cmDrpBar = cmDrop;
			cmDrpBar.MenuItems.Clear();

			if(alDrpItem.Count == 0)
			{
				// With no entries, a single blank item is shown so the click still opens a menu.
				CMenuExItem mliDrpMenu = new CMenuExItem(" ",60,20);
				cmDrpBar.MenuItems.Add(mliDrpMenu);
				Point ptRelLoc = new Point(0,pbDrp.Height);
				cmDrpBar.Show(pbDrp,ptRelLoc,LeftRightAlignment.Right);  
				return;
			}
			else
			{
				for (int i = 0; i < alDrpItem.Count; i ++)
				{
					ITEMINFO tempItem = (ITEMINFO)alDrpItem[i];
					((CMenuExItem)tempItem.item).Click -= new EventHandler(this.menuExItem_Click);
					((CMenuExItem)tempItem.item).Click += new EventHandler(this.menuExItem_Click);
					// The entry matching the current caption is drawn gray and all others black.
					if(strDefaultShowText == ((CMenuExItem)tempItem.item).Text)
					{
						tempItem.item.SetFontColor(Color.Gray);
					}
					else
					{
						tempItem.item.SetFontColor(Color.Black);
					}
					cmDrpBar.MenuItems.Add(tempItem.item);
				}
				// The menu opens directly below the selector.
				Point ptRelLoc = new Point(0,pbDrp.Height);
				cmDrpBar.Show(pbDrp,ptRelLoc,LeftRightAlignment.Right); 
			}

		}
		/// <summary>
		/// 根据信息返回按下menu的相关信息
		/// </summary>
		public ITEMINFO GetCurrClkItemInfo()
		{
			return iiCurrClk;
		}
		private void menuExItem_Click(Object obj,EventArgs e)
		{
			CMenuExItem mli = (CMenuExItem)obj;
			// The kind before this pick is saved first, so GetOldType returns it once the owner's
			// handler runs.
			SetOldType(GetInfoType());

			for (int i = 0; i < alDrpItem.Count; i ++)
			{
				ITEMINFO tempItem = (ITEMINFO)alDrpItem[i];
				// The clicked item is found by Equals against each entry. Even when nothing
				// matches, the row is still marked changed below.
				if(mli.Equals(tempItem.item))
				{
					iiCurrClk = (ITEMINFO)alDrpItem[i];
					if(iiCurrClk.item.GetParentControl().Equals(this))
					{
						this._eventHandlerMenuItemClk.Invoke(this,e);
					}
					break;
				}
			}
			_isControlsValueChanged = true;
			return;
		}
			
		private void pbDrp_Paint(object obj, PaintEventArgs e)
		{
			if(alDrpItem.Count == 0)
			{
				return;
			}
								
			Graphics g = e.Graphics;
			using (Font ft = new Font("宋体", 10))
			using (SolidBrush sb = new SolidBrush(Color.Black))
			{
				// The caption is drawn at (2,5) on every paint of the selector.
				g.DrawString(strDefaultShowText,ft,sb,new PointF(2,5));
			}
			// Painting also syncs the kind: the first entry whose text equals the caption passes
			// its kind to SetType.
			for (int i = 0; i < alDrpItem.Count; i ++)
			{
				ITEMINFO tempItem = (ITEMINFO)alDrpItem[i];
				if(((CMenuExItem)tempItem.item).Text == strDefaultShowText)
				{
					SetType(tempItem.type);
					break;
				}
			}
			return;
		}
		/// <summary>
		/// 返回所有的menu
		/// </summary>
		/// <returns></returns>
		public ArrayList GetAllMenuItems()
		{
			// Returns the live list rather than a copy, so changes the caller makes alter the menu
			// this row shows.
			return alDrpItem;
		}
		/// <summary>
		/// 按Add键
		/// </summary>
		private void pbAdd_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			// The handler is invoked directly, and the row is then marked changed.
			_eventHandlerAdd.Invoke(this,e);
			//增加一条联系方式
			_isControlsValueChanged = true;
		}
		/// <summary>
		/// 按del 键
		/// </summary>
		private void pbDel_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			_eventHandlerDel.Invoke(this,e);
			//删除该联系方式

			_isControlsValueChanged = true;
		}
		
		/// <summary>
		/// 得到文本框的文本
		/// </summary>
		public string GetTextBoxCon()
		{
			return _mtb.text;
		}
		/// <summary>
		/// 设置文本框的文本
		/// </summary>
		public void SetTextBoxCon(String value)
		{
			_mtb.text = value;
			// The baseline is read back from the text box rather than from value, so later
			// comparisons use the text exactly as the box holds it.
			_defaultTextBoxText = _mtb.text;
		}
		/// <summary>
		/// 设置旧的INFOTYPE类型
		/// </summary>
		/// <param name="value">INFOTYPE</param>
		public void SetOldType(INFOTYPE value)
		{
			itOldType = value;
		} 
		/// <summary>
		/// 获取旧的INFOTYPE
		/// </summary>
		/// <returns>INFOTYPE type</returns>
		public INFOTYPE GetOldType()
		{
			return itOldType;
		} 
			
		/// <summary>
		/// 设置Menu
		/// </summary>
		public void SetMenuItem(String strMenuName,Control parControl,INFOTYPE type)
		{
			ITEMINFO itemInfo;
			// Each call builds a new menu item, so adding the same name twice gives two entries.
			// The parent control set here decides whether menuExItem_Click calls the owner's
			// handler.
			itemInfo.item = new CMenuExItem(strMenuName,60,23);
			itemInfo.name = strMenuName;
			itemInfo.item.SetParentControl(parControl);
			itemInfo.item.SetHLColor(Color.FromArgb(74, 99, 139));
			itemInfo.type = type;
			alDrpItem.Add(itemInfo);
			if(alDrpItem.Count > 0)
			{
				if(iiDefaultItem.item != null)
				{
					strDefaultShowText = ((CMenuExItem)iiDefaultItem.item).Text;
					SetType(iiDefaultItem.type);
				}
				else
				{
					strDefaultShowText = " " ;
				}
			}
		}
		/// <summary>
		/// 获取第一条MENU ITEM
		/// </summary>
		/// <returns>ITEMINFO</returns>
		public ITEMINFO GetFirstMenu()
		{
			// On an empty list the result is a default ITEMINFO: null name and item, and type 0,
			// which is CONTACT_FAMILYNAME.
			ITEMINFO itemInfo = new ITEMINFO();
			if(alDrpItem.Count > 0)
			{
				itemInfo = (ITEMINFO)alDrpItem[0];
			}
			return itemInfo;
		}
		/// <summary>
		/// pbAdd_MouseMove
		/// </summary>
		private void pbAdd_MouseMove(object sender, MouseEventArgs e)
		{
			if(!blIsMouseMove)
			{
				// Shifts the button once per hover, and only after the pointer is past (1,1): a
				// button at (252,3) moves to (254,5), and MouseLeave moves it back.
				if(e.X > 1 && e.Y > 1)
				{
					PictureBox pb = (PictureBox)sender;
					pb.Location = new Point(pb.Location.X + 2, pb.Location.Y + 2);
					blIsMouseMove = !blIsMouseMove;
				}
			}
		}
		/// <summary>
		/// pbAdd_MouseLeave
		/// </summary>
		private void pbAdd_MouseLeave(object sender, EventArgs e)
		{
			if(blIsMouseMove)
			{
				PictureBox pb = (PictureBox)sender;
				pb.Location = new Point(pb.Location.X - 2,pb.Location.Y - 2);
				blIsMouseMove = !blIsMouseMove;
			}
		}
		/// <summary>
		/// 设置控件是否可用
		/// </summary>
		/// <param name="bl"></param>
		public void SetEnAbled(Boolean bl)
		{
			// The buttons are disabled, while the text box is made read-only rather than disabled.
			this.pbDrp.Enabled = bl;
			this.pbAdd.Enabled = bl;
			this.pbDel.Enabled = bl;
			if(bl)
			{
				_mtb.SetReadOnly(false);
			}
			else
			{
				_mtb.SetReadOnly(true);
			}
		}
		/// <summary>
		/// 用来表示对控件的操作
		/// </summary>
		public Boolean IsControlsValueChanged
		{
			// Reading the flag does not reset it; the caller clears it by setting it to false.
			get
			{
				return _isControlsValueChanged;
			}
			set
			{
				_isControlsValueChanged = value;
			}
		}
		/// <summary>
		/// 监视_mtb的值有没有改变
		/// </summary>
		private void mtb_TextChanged(object sender,EventArgs e)
		{
			// The flag is recomputed on every text change, so editing back to the baseline also
			// clears a flag that an earlier pick or button click had set.
			if(_defaultTextBoxText != _mtb.text)
			{
				_isControlsValueChanged = true;
			}
			else
			{
				_isControlsValueChanged = false;
			}
		}
	}
}
