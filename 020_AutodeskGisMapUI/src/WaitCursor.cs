using System;
using System.Windows.Forms;

namespace Autodesk.Gis.Map.UI
{
	/// <summary>
	/// Use inside a using block: it sets the cursor on construction and restores the earlier one on
	/// disposal.
	/// </summary>
	public class WaitCursor : IDisposable
	{
		/// <summary>
		/// Captured before either constructor body runs, so the cursor restored is the one in
		/// effect before the change.
		/// </summary>
		private Cursor m_oldCursor = Cursor.Current;

		public WaitCursor(Cursor cursor)
			{
				// The cursor is changed only when a current cursor exists.
				if ((System.Windows.Forms.Cursor)null != Cursor.Current)
					Cursor.Current = cursor;
		}

		public WaitCursor() 
		{
			if((System.Windows.Forms.Cursor)null != Cursor.Current)
			{
				Cursor.Current = Cursors.WaitCursor;
			}
		}

		private void Cleanup()
		{
			if(m_oldCursor != (System.Windows.Forms.Cursor)null)
			{
				System.Windows.Forms.Cursor.Current = m_oldCursor;
				// Cleared so a second Dispose does not restore the cursor again.
				m_oldCursor = (System.Windows.Forms.Cursor)null;
			}
		}

		#region Implement a Dispose method

		//Implement IDisposable.
		//Do not make this method virtual.		
		//A derived class should not be able to override this method.
		public void Dispose() 
		{
			//True: It is explicitly called.
			Dispose(true); 

			// Take this object off the finalization queue and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this); 
		}       

		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code and the previous cursor is restored.
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Dispose managed resources.
				this.Cleanup();
			}
		}

		#endregion
	}
}
