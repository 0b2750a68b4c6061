using System;

namespace Autodesk.AutoCAD.Customization
{
    /// <summary>
    /// Arguments for the events of the Property Dialog Box
    /// </summary>
    public class PropertyEventArgs : System.EventArgs
    {
        private PropertyEventAction m_action;
        private UidPair m_uidPair;

        /// <summary>
        /// The resolver and uid are wrapped together at construction; the pair is fixed afterwards.
        /// </summary>
        public PropertyEventArgs(PropertyEventAction action, CustomizationSection resolver, string uid)
        {
            m_action = action;
            m_uidPair = new UidPair(resolver, uid);
        }

        /// <summary>
        /// The action to indicate which button is clicked
        /// </summary>
        public PropertyEventAction Action
        {
            get { return m_action; }
        }

        /// <summary>
        /// Section ID and UID pair
        /// </summary>
        public UidPair UidPair
        {
            get { return m_uidPair; }
        }

        /// <summary>
        /// Shows only the action, not the item it concerns.
        /// </summary>
        public override string ToString()
        {
            return m_action.ToString();
        }
    }
}
