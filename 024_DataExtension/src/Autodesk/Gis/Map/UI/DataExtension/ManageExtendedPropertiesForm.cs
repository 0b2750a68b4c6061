/*
 * Holds the shared state of the extended-properties dialog: the extension and feature source its
 * handlers act on, plus flags those handlers set.
 */
using System.Windows.Forms;
using Autodesk.Windows;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    public partial class ManageExtendedProperties : System.Windows.Forms.Form
    {
		/// <summary>
		/// True whenever the grid holds no items after a selection change.
		/// </summary>
		private bool m_bDeleteExtensionAfterDialog;
		public bool ExtensionDeleted
        {
			get { return m_bDeleteExtensionAfterDialog; }
        }
		private bool m_bModifyExtensionAfterDialog;
		private string m_sFeatureSource;
		unsafe private MdfModel.Extension* m_pExtension;
		/// <summary>
		/// Set by TDCallback when Delete (button 1001) is pressed; the delete handler clears it
		/// before showing confirmation.
		/// </summary>
		bool isContinueDelete;
    }
}
