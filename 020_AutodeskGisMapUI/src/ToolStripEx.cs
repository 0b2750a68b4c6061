using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Gis.Map.UI
{
	/// <summary>
	/// ToolStrip that lets the click which activates its window also reach its items.
	/// </summary>
	public class ToolStripEx : System.Windows.Forms.ToolStrip
	{
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// The values of WM_MOUSEACTIVATE and its MA_ return codes.
        /// </summary>
        private static int kWM_MOUSEACTIVATE = 0x21;
        private static int kMA_ACTIVATE = 1;
        private static int kMA_ACTIVATEANDEAT = 2;
        private static int kMA_NOACTIVATE = 3;
        private static int kMA_NOACTIVATEANDEAT = 4; 

        public ToolStripEx()
        {
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void DisposeManaged()
        {
            if( null != components ) components.Dispose();
        }
        //-----------------------------------------------------------------------------
		private void InitializeComponent()
		{
		}

        /// <summary>
        /// The base handler runs first, then its result is changed: MA_ACTIVATEANDEAT becomes
        /// MA_ACTIVATE, so the click that activates the window also reaches the toolbar items
        /// instead of being discarded.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == kWM_MOUSEACTIVATE)
            {
                if (((int)m.Result) == kMA_ACTIVATEANDEAT)
                {
                    m.Result = (IntPtr)kMA_ACTIVATE;
                }
            }
        }


		#region IDisposable Members
		//-----------------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if( disposing)
			{
				try
				{
                    // Dispose managed objects owned by this object
                    this.DisposeManaged();
                }
                finally // ensure that the base class gets the opportunity to dispose itself
				{
					base.Dispose (true);
				}
            }
            else
            {
                base.Dispose(false); // ensure that the base class gets the opportunity to dispose itself
            }
            return;
        }
		//-----------------------------------------------------------------------------
		#endregion
	}
}
