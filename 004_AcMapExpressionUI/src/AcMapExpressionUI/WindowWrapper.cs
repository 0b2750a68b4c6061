namespace AcMapExpressionUI
{
    using System.Windows.Forms;

    /// <summary>
    /// This adapts a raw native window handle so it can be passed as an owner to Windows Forms
    /// dialogs.
    /// </summary>
    internal class WindowWrapper : IWin32Window
    {
        private System.IntPtr _hwnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="AcMapExpressionUI.WindowWrapper"/> class.
        /// </summary>
        /// <param name="handle">The native window handle</param>
        public WindowWrapper(System.IntPtr handle)
        {
            _hwnd = handle;
        }
    
        /// <summary>
        /// Retrieves the handle associated with this window.
        /// </summary>
        public virtual System.IntPtr Handle
        {
            get
            {
                return this._hwnd;
            }
        }
    }
}
