using System.Windows.Forms;

namespace Autodesk.AutoCAD.Customization
{
    /// <summary>
    /// The customization editor's main window, as far as its workspace pane goes: the open window
    /// is mainTab, and it switches the pane into and out of populate-workspace mode.
    /// </summary>
    public class MainForm : Form
    {
        public static MainForm mainTab;

        private readonly WorkspaceTreeView workspacePane = new WorkspaceTreeView();

        public MainForm()
        {
            workspacePane.Dock = DockStyle.Fill;
            Controls.Add(workspacePane);
            Text = LocalResources.GetString("DLG_MainForm_Title");
            mainTab = this;
        }

        public WorkspaceTreeView WorkspacePane
        {
            get { return workspacePane; }
        }

        public void PopulateWorkspaceMode()
        {
            workspacePane.EnterPopulateWorkspaceMode(workspacePane.WorkspaceNode);
        }

        public void PopuplateWorkspaceModeDone()
        {
            workspacePane.ExitPopulateWorkspaceMode();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (mainTab == this)
            {
                mainTab = null;
            }
            base.OnFormClosed(e);
        }
    }
}
