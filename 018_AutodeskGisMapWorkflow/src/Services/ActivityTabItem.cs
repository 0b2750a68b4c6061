using System.Workflow.ComponentModel;
using System.Windows.Controls;
using wf = System.Windows.Forms;
using System.Windows.Input;

namespace Autodesk.Gis.Map.Workflow.Services
{
    /// <summary>
    /// Custom TabItem to handle UI navigation.
    /// </summary>
    /// <remarks>
    /// This class handles up and down arrow clicks to alter the selected tab and also
    /// to set the focus on the return key. 
    /// </remarks>
    internal class ActivityTabItem : TabItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tabControl">
        /// Parent tabControl which has this ActivityTabItem
        /// </param>
        public ActivityTabItem(TabControl tabControl)
        {
            // The parent control is kept so the arrow keys can change its SelectedIndex directly.
            this.m_tabControl = tabControl;
        }

        /// <summary>
        /// Overriding method to define the navigation behavior especially 
        /// interms of tabs
        /// </summary>
        /// <param name="e">
        /// KeyEventArgs - specifying the key pressed by the user
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                // Up stops at the first tab. The key is still marked handled, so TabControl's
                // default arrow handling never runs.
                if (m_tabControl.SelectedIndex != 0)
                    m_tabControl.SelectedIndex--;
                e.Handled = true;
            }

            if (e.Key == Key.Down)
            {
                // Down stops at the last tab. With no items, the bound is -1, so an unselected
                // index of -1 stays where it is.
                if (m_tabControl.SelectedIndex != m_tabControl.Items.Count - 1)
                    m_tabControl.SelectedIndex++;
                e.Handled = true;
            }

            if (e.Key == Key.Return)
            {
                // Return moves focus into the tab's Windows Forms list and selects the first
                // entry. SetListBox must have been called; an empty list only receives focus.
                m_listBox.Focus();
                if (m_listBox.Items.Count > 0)
                    m_listBox.SetSelected(0, true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// method to set the ListBox on the current active tab
        /// </summary>
        /// <param name="listbox">
        /// listbox which represents the Activities in a WorkflowLibrary 
        /// in terms of the managed ListBox
        /// </param>
        public void SetListBox(wf.ListBox listbox)
        {
            m_listBox = listbox;
        }

        /// <summary>
        /// getter method to get the active ListBox
        /// </summary>
        /// <returns></returns>
        public wf.ListBox GetListBox()
        {
            return m_listBox;
        }

        #region Private Fields
        private wf.ListBox m_listBox;
        private TabControl m_tabControl;
        #endregion
    }
}
