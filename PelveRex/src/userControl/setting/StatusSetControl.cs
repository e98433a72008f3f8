/*
 * State-setting page of the settings dialog. The dialog keeps its tab hidden and saves nothing
 * from it (the login state is set on the general page), so the page holds only its caption and
 * the change event that the dialog subscribes to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelveRex.userControl.setting
{
    public class StatusSetControl : UserControl
    {
        private Label lbCaption;

        private EventHandler _eventHandlerControlsValueChanged;

        public EventHandler EventHandlerControlsValueChanged
        {
            get { return _eventHandlerControlsValueChanged; }
            set { _eventHandlerControlsValueChanged = value; }
        }

        public StatusSetControl(INIClass iniclass)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbCaption
            // 
            this.lbCaption.AutoSize = true;
            this.lbCaption.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbCaption.Location = new System.Drawing.Point(4, 18);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Text = "状态设置";
            // 
            // StatusSetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.lbCaption);
            this.Name = "StatusSetControl";
            this.Size = new System.Drawing.Size(414, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
