namespace PelveRex.userControl
{
    class SendFilePreviewBitmap
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendFilePreviewBitmap" /> class.
        /// </summary>
        public SendFilePreviewBitmap()
        {
        }
    }
}
