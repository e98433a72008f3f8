/*
 * Draws a strip of sort buttons for the contact list. A left click on a button stores that
 * button's number in SelectedSubState, whose setter repaints the highlight through freshClick. The
 * click then calls the owner's handler for that button, so E1 and E3 must be assigned before the
 * user can click. freshSize repositions the buttons when the strip width changes.
 */
namespace PelveRex.userControl
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class ContactMenuSubControl : CloudRealUserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stored directly at startup, so no button shows the highlight until SelectedSubState is
        /// first assigned.
        /// </summary>
        private int selectedSubState = 1;
        private MenuSubButton msb1 = new MenuSubButton("按姓氏排序", 68, null);
        private MenuSubButton msb2 = new MenuSubButton("按群组排序", 68, null);
        private MenuSubButton msb3 = new MenuSubButton("按归属地排序", 80, null);
        /// <summary>
        /// Shared highlight image; freshClick puts it behind the selected button and clears the
        /// other buttons' backgrounds.
        /// </summary>
        private Image click_image = CloudRealImage.getImage("image/menu/button_click.png");
        private EventHandler _e1 = null;
        private EventHandler _e2 = null;
        private EventHandler _e3 = null;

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
            this.SuspendLayout();
            // 
            // ContactMenuSubControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "ContactMenuSubControl";
            this.Size = new System.Drawing.Size(217, 25);
            this.ResumeLayout(false);
        }

        public int SelectedSubState
        {
            get { return selectedSubState; }
            // Every assignment repaints, even when the value is unchanged.
            set
            {
                selectedSubState = value;
                this.freshClick();
            }
        }

        public EventHandler E1
        {
            get { return _e1; }
            set { _e1 = value; }
        }

        public EventHandler E2
        {
            get { return _e2; }
            set { _e2 = value; }
        }

        public EventHandler E3
        {
            get { return _e3; }
            set { _e3 = value; }
        }

        /// <summary>
        /// The width sets the strip width and places msb3 a third of the way across; for example, a
        /// width of 217 puts it at x = 72 + 10 = 82.
        /// </summary>
        public ContactMenuSubControl(int width)
        {
            InitializeComponent();
            this.Size = new System.Drawing.Size(width, this.Size.Height);

            //sort by name
            msb1.Location = new Point(10, 4);
            msb1.MouseClick += new MouseEventHandler(this.msb1_Click);
            this.Controls.Add(msb1);

            //sort by area
            msb3.Location = new Point(width / 3 + 10, 4);
            msb3.MouseClick += new MouseEventHandler(this.msb3_Click);
            this.Controls.Add(msb3);




        }
        private void msb1_Click(object sender, MouseEventArgs e)
        {
            // Clicks with any other mouse button are ignored and leave the selection as it was.
            if (e.Button != MouseButtons.Left)
                return;
            // The state is updated before the handler runs, so the handler already sees the new
            // SelectedSubState.
            this.SelectedSubState = 1;
            _e1(sender, e);
        }


        private void msb2_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            this.SelectedSubState = 2;
            _e2(sender, e);
        }

        private void msb3_Click(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            this.SelectedSubState = 3;
            _e3(sender, e);
        }




        /// <summary>
        /// Values other than 1, 2 or 3 leave the buttons as they were.
        /// </summary>
        private void freshClick()
        {
            if (selectedSubState == 1)
            {
                this.msb1.IsSelected = true;
                this.msb2.IsSelected = false;
                this.msb3.IsSelected = false;
                this.msb1.BackgroundImage = this.click_image;
                this.msb2.BackgroundImage = null;
                this.msb3.BackgroundImage = null;
            }
            else if (selectedSubState == 2)
            {
                this.msb2.IsSelected = true;
                this.msb1.IsSelected = false;
                this.msb3.IsSelected = false;
                this.msb2.BackgroundImage = this.click_image;
                this.msb1.BackgroundImage = null;
                this.msb3.BackgroundImage = null;
            }
            else if (selectedSubState == 3)
            {
                this.msb3.IsSelected = true;
                this.msb1.IsSelected = false;
                this.msb2.IsSelected = false;
                this.msb3.BackgroundImage = this.click_image;
                this.msb1.BackgroundImage = null;
                this.msb2.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Repeats the constructor's layout without adding the buttons again; for example, a width
        /// of 300 moves msb3 to x = 110.
        /// </summary>
        public void freshSize(int width)
        {
            this.Size = new System.Drawing.Size(width, this.Size.Height);
            //sort by name
            msb1.Location = new Point(10, 4);

            //sort by area
            msb3.Location = new Point(width / 3 + 10, 4);
        }
    }
}
