using System;

namespace Autodesk.Gis.Map.Survey.UI.Controls
{
    /// <summary>
    /// EventArgs class wrapping the text changed event for the dialog.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {

        /// <summary>
        /// Selection Kind.
        /// </summary>
        public enum SelectionType
        {
            None,
            File,
            Folder
        }
       
        //
        // Fields
        //

        private string pathValue;
        private SelectionType selectionType;
        /// <summary>
        /// Starts from the constructor argument. It is the only field that can change after
        /// construction, through EnableOkButton.
        /// </summary>
        private bool enableOkButton;

        //
        // Constructor
        //
        public SelectionChangedEventArgs(string pathValue, SelectionType selectionType, bool enableOkButton)
        {
            // The path is stored as given, with no null or empty check, so handlers must allow for
            // either.
            this.pathValue = pathValue;
            this.selectionType = selectionType;
            this.enableOkButton = enableOkButton;
        }

        /// <summary>
        /// Current Path text in the text box.
        /// </summary>
        public string PathValue
        {
            get { return pathValue; }
        }
        
        /// <summary>
        /// Selection kind - file or folder.
        /// </summary>
        public SelectionType ArgumentType
        {
            get { return selectionType; }
        }

        /// <summary>
        /// Enable/Disable the OK button on dialog.
        /// </summary>
        public bool EnableOkButton
        {
            get { return enableOkButton; }
            // This setter is the only writable member here, so a handler's answer is carried back
            // in the same instance.
            set { enableOkButton = value; }
        }
    }
}
