using System;
using System.Windows.Forms;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    /// <summary>
    /// The dialog works on a copy of the extension: OK deletes the extension when nothing is left
    /// in it, else commits the copy if it was changed.
    /// </summary>
    public partial class ManageExtendedProperties
    {
        public unsafe ManageExtendedProperties(string featureSource, string extension)
        {
            InitializeComponent();
            m_sFeatureSource = featureSource;
            m_pExtension = FdoApi.AllocAndGetFdoExtension(featureSource, extension);
            HelpRequested += ManageExtendedProperties_HelpRequested;
            FillExtensionTable();
        }

        private unsafe void m_btnOk_Click(object sender, EventArgs e)
        {
            if (m_bDeleteExtensionAfterDialog)
            {
                DataExtensionApi.DeleteExtension(m_sFeatureSource, FdoApi.GetExtensionName(m_pExtension));
            }
            else if (m_bModifyExtensionAfterDialog)
            {
                FdoApi.CommitExtension(m_sFeatureSource, m_pExtension);
            }
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>One row per join in group 0; its Tag is the join's name.</summary>
        private unsafe void FillExtensionTableWithJoins()
        {
            int i = 0;
            foreach (System.Xml.Linq.XElement relate in MdfModel.FromNative(m_pExtension).Elements("AttributeRelate"))
            {
                string name = (string)relate.Element("Name");
                ListViewItem item = m_gridExtensions.Items.Add("" + (++i));
                item.ImageIndex = 1;
                item.Group = m_gridExtensions.Groups[0];
                item.SubItems.Add(ConfirmUi.JoinPresentationName(m_pExtension, name));
                item.Tag = name;
                item.SubItems.Add(ResX("Extension.Join"));
                item.SubItems.Add((string)relate.Element("RelateType"));
                item.SubItems.Add((string)relate.Element("AttributeClass"));
            }
            if (m_gridExtensions.Items.Count > 0)
            {
                m_gridExtensions.Items[0].Selected = true;
            }
        }
    }
}
