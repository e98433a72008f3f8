/*
 * Two-layer progress bar over DualProgressBar, with a silver master layer, a gold progress layer
 * and custom border and background painters.
 */
namespace PelveRex.userControl.ProgressBar
{
    [System.Drawing.ToolboxBitmap(typeof(RarProgressBar), "Icons.RarProgressBar.ico")]
    public class RarProgressBar : DualProgressBar
    {
        public RarProgressBar()
        {
            MasterPainter = new RarProgressPainter(RarProgressPainter.RarProgressType.Silver);
            ((RarProgressPainter)MasterPainter).ShowEdge = false;

            ProgressPainter = new RarProgressPainter(RarProgressPainter.RarProgressType.Gold);
            ((RarProgressPainter)ProgressPainter).ShowEdge = true;

            BorderPainter = new RarBorderPainter();
            BackgroundPainter = new RarBackgroundPainter();

            PaintMasterFirst = true;

            OnValueChanged += new System.EventHandler(this.onValueChanged);
            OnMasterValueChanged += new System.EventHandler(this.onValueChanged);
        }

        /// <summary>
        /// Both value events arrive here, so the edge follows whichever layer is longer:
        /// MasterValue 80 with Value 30 edges only the silver layer, while equal values edge only
        /// the gold layer.
        /// </summary>
        private void onValueChanged(object sender, System.EventArgs e)
        {
            var showMasterEdge = false;
            if (MasterValue > Value)   // master 颜色为底色，进度条显示时需要高亮边框
                showMasterEdge = true;      
                  
            ((RarProgressPainter)MasterPainter).ShowEdge = showMasterEdge;
            ((RarProgressPainter)ProgressPainter).ShowEdge = !showMasterEdge;
        }
    }
}
