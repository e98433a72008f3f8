/*
 * Keeps a selected-state number for a two-button mode bar and mirrors it onto the buttons. The
 * constructor and freshSize place the buttons, the second at a third of the width plus ten. A left
 * click sets SelectedSubState, whose setter calls freshClick to mark the chosen button and clear
 * the other, and then calls the host's E1 or E2 delegate. The host must assign E1 and E2 before
 * the user clicks, because the handlers call them directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;


namespace PelveRex.userControl
{
    public class MessageMenuSubControl : CloudRealUserControl
    {
        private IContainer components = null;
        private EventHandler _e1;
        private EventHandler _e2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
        #region Variable
        /// <summary>
        /// Starts at 1, so the first button shows as selected once the constructor runs freshClick.
        /// </summary>
        private int selectedSubState = 1;
        private MenuSubButton msb1 = new MenuSubButton("会话模式", 57, null);
        private MenuSubButton msb2 = new MenuSubButton("传统模式", 57, null);

        private Image click_image = CloudRealImage.getImage("image/menu/button_click.png");


        /// <summary>
        /// 当前选中的状态
        /// </summary>
        public int SelectedSubState
        {
            get
            {
                return selectedSubState;
            }
            set
            {
                // The field is stored first because freshClick reads it to decide which button to
                // highlight.
                selectedSubState = value;
                freshClick();
            }
        }
        public MessageMenuSubControl(int width)
        {
            InitializeComponent();
            this.Size = new Size(width, this.Size.Height);
            msb1.Location = new Point(10, 4);
            msb1.MouseClick += new MouseEventHandler(msb1_Click);
            this.Controls.Add(msb1);
            // Example: a width of 300 places the second button at x = 300 / 3 + 10 = 110.
            msb2.Location = new Point(width / 3 + 10, 4);
            msb2.MouseClick += new MouseEventHandler(msb2_Click);
            this.Controls.Add(msb2);
            freshClick();
        }

        public EventHandler E1
        {
            get
            {
                return _e1;
            }
            set
            {
                _e1 = value;
            }
        }

        public EventHandler E2
        {
            get
            {
                return _e2;
            }

            set
            {
                _e2 = value;
            }
        }

        private void msb1_Click(object sender, MouseEventArgs e)
        {
            // Right and middle clicks return here, so neither the state nor the host delegate
            // changes.
            if (e.Button != MouseButtons.Left)
                return;
            // Setting the property rather than the field runs freshClick first, so the highlight
            // is already updated when E1 runs.
            SelectedSubState = 1;
            _e1(sender, e);
        }
        private void msb2_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            SelectedSubState = 2;
            _e2(sender, e);
        }

        /// <summary>
        /// Value 3 clears both buttons; any value other than 1, 2 or 3 leaves the buttons as they
        /// were.
        /// </summary>
        private void freshClick()
        {
            if (selectedSubState == 1)
            {
                msb1.IsSelected = true;
                msb2.IsSelected = false;
                msb1.BackgroundImage = click_image;
                msb2.BackgroundImage = null;
            }
            else if (selectedSubState == 2)
            {
                msb2.IsSelected = true;
                msb1.IsSelected = false;
                msb2.BackgroundImage = click_image;
                msb1.BackgroundImage = null;
            }
            else if (selectedSubState == 3)
            {
                msb1.IsSelected = false;
                msb2.IsSelected = false;
                msb1.BackgroundImage = null;
                msb2.BackgroundImage = null;
            }

        }
        /// <summary>
        /// Repeats the constructor's layout so that a resize keeps the same positions relative to
        /// the new width.
        /// </summary>
        public void freshSize(Int32 width)
        {
            this.Size = new Size(width, this.Size.Height);
            msb1.Location = new Point(10, 4);
            msb2.Location = new Point(width / 3 + 10, 4);
        }
        #endregion
    }
}
