using System;

namespace Autodesk.Gis.Map.Survey.UI.Controls
{
    /// <summary>
    /// EventArgs class wrapping the selected value changed event for the dialog.
    /// </summary>
    public class TypeChangedEventArgs : EventArgs
    {
        //
        // Fields
        //
        private int oldIndexType;
        private int newIndexType;
     
       
        //
        // Constructor
        //
        public TypeChangedEventArgs(int oldIndexType, int newIndexType)
        {   
            // Both indices are kept so a handler can compare the previous and new selection.
            // Neither is range checked.
            this.oldIndexType = oldIndexType;
            this.newIndexType = newIndexType;
        }

        /// <summary>
        /// Index of the newly selected type.
        /// </summary>
        public int NewIndexType
        {
            get { return newIndexType; }
        }

        /// <summary>
        /// Index of the previously selected type.
        /// </summary>
        public int OldIndexType
        {
            get { return oldIndexType; }
        }

    }
}
