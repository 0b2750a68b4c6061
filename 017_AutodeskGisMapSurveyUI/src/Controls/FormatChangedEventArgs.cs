using System;

namespace Autodesk.Gis.Map.Survey.UI.Controls
{
    /// <summary>
    /// EventArgs class wrapping the selected value changed event for the dialog.
    /// </summary>
    public class FormatChangedEventArgs : EventArgs
    {
        //
        // Fields
        //
        private int newIndexFormat;     
       
        //
        // Constructor
        //
        public FormatChangedEventArgs(int newIndexFormat)
        {   
            // Stored unchecked, so no bound is placed on the index a handler may receive.
            this.newIndexFormat = newIndexFormat;
        }

        /// <summary>
        /// Index of the newly selected format.
        /// </summary>
        public int NewIndexFormat
        {
            get { return newIndexFormat; }
        }      

    }
}
