/*
 * Runs a bulk copy of features from a chosen source to a chosen target connection. The source can
 * be a feature connection, a map layer or a set of survey points, and this form edits how the
 * source schema maps onto the target. Picking a source builds a checkbox source tree and clones
 * its shape into an editable target tree. It also fills ExtraInfoManager entries with the target's
 * schemas, classes and properties. Renames in the target tree, typed or picked from the drop-down,
 * are written back to those entries by UpdateExtraInfoNode. Start Copy checks names, builds the
 * BulkCopy from both trees, and runs it on a timer tick on the UI thread, where ObjectAdded pumps
 * messages so the progress dialog can cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using OSGeo.FDO.Schema;
using OSGeo.FDO.Common;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Commands.LongTransaction;
using Autodesk.Fdo.Fdo.Utilities.BulkCopy;
using OSGeo.FDO.Connections;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.GeospatialManager;
using Autodesk.Gis.Map.BulkCopyManager.Properties;
using Autodesk.Gis.Map.UI;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using OSGeo.Map.BulkCopyManager.Dialog;
using OSGeo.Map.BulkCopyManager.Component;
using Autodesk.Gis.Map.Platform;
using OSGeo.MapGuide;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using System.IO;
using System.Drawing.Drawing2D;
using Autodesk.Gis.Map.Survey;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Exception = System.Exception;

namespace OSGeo.Map.BulkCopyManager
{
    public class BulkCopyForm : Form
    {
        /// <summary>
        /// Supplies the help file path for button5_Click; when no handler is attached, an empty
        /// path is passed to InvokeHelp.
        /// </summary>
        public delegate string GetHelp();
        public event GetHelp GetHelpPath;

        /// <summary>
        /// Layer and Survey sources give target-tree paths that differ from source-tree paths, so
        /// every lookup between the trees goes through pathMapping. With Connection the two trees
        /// share paths. Unselected blocks Start Copy.
        /// </summary>
        public enum SelectedSource
        {
            Unselected,
            Connection,
            Layer,
            Survey,
        }

        /// <summary>
        /// Mirrors the native window message record used by the P/Invoke declarations below. The
        /// field order and sizes define the marshalled layout, so fields must not be reordered.
        /// </summary>
        public struct Msg
        {
            public IntPtr handle;
            public uint msg;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public System.Drawing.Point p;
        }

        [DllImport("user32.dll", EntryPoint = "TranslateMessage", CharSet = CharSet.Unicode)]
        public static extern bool TranslateMessage(ref Msg mMsg);

        [DllImport("user32.dll", EntryPoint = "DispatchMessage", CharSet = CharSet.Unicode)]
        public static extern bool DispatchMessage(ref Msg mMsg);

        [DllImport("user32.dll", EntryPoint = "PeekMessage", CharSet = CharSet.Unicode)]
        public static extern int PeekMessage(out Msg mMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);

        /// <summary>
        /// Values stored in a target node's Tag. Enabled nodes can be renamed and get a drop-down
        /// arrow. Disabled nodes, or nodes with a null Tag, have their label edits cancelled.
        /// </summary>
        private const string TREENODE_DISABLED = "Disabled";
        private const string TREENODE_ENABLED = "Enabled";
        private Color TREENODE_DISABLED_COLOR = Color.Gray;
        private Color TREENODE_ENABLED_COLOR = Color.Black;
        /// <summary>
        /// Applied to bulkCopy once when the form is built and again before every Start Copy.
        /// </summary>
        private const int DEFAULT_TRANSACTION_SIZE = 200;

        private IGWS gws;
        private BulkCopy bulkCopy;

        private static string NewSchemaText = LocalizedStrings.GetString("BulckCopyForm.NewSchemaText");
        private static string NewClassText = LocalizedStrings.GetString("BulckCopyForm.NewClassText");
        private static string NewPropertyText = LocalizedStrings.GetString("BulckCopyForm.NewPropertyText");

        /// <summary>
        /// Name length limits indexed by tree level as ValidateName uses them: 0 schema (30), 1
        /// class (200), 2 property (200). For an SHP target, MAX_NAME_SHP replaces the property
        /// limit, so a 15-character property name such as "ParcelOwnerName" passes elsewhere but
        /// fails on SHP.
        /// </summary>
        private int[] MAX_NAME = { 30, 200, 200 };
        private int MAX_NAME_SHP = 12;
        private string SHP_PROVIDER_NAME = "OSGEO.SHP";
        /// <summary>
        /// Format string filled by CheckNames with the reserved characters as the first argument
        /// and the length limit as the second.
        /// </summary>
        private string InvalidTargetName = LocalizedStrings.GetString("BulkCopyForm.InvalidTargetName");

        private BackgroundWorker worker;
        private BulkCopyProgressDialog progressDialog;
        /// <summary>
        /// Set from the progress dialog's cancel event and read on every ObjectAdded callback,
        /// which then tells the copy to stop.
        /// </summary>
        private bool copyCancelled;
        private bool copySucceed = true;
        private int copiedNum;

        /// <summary>
        /// True while a copy runs; FormClosing refuses to close the form while it is set.
        /// </summary>
        private bool copying;
        private Exception exceptionCausedByCopy;

        /// <summary>
        /// Enable states of the two version combos, saved when controls are disabled for a copy and
        /// restored afterwards. Only the version combos need this, because their enabled state
        /// depends on whether the connection supports long transactions.
        /// </summary>
        private bool sourceVersionEnableState;
        private bool targetVersionEnableState;

        /// <summary>
        /// showAgain keeps the start-warning dialog's choice for the life of the form.
        /// _isFirstCallback makes the first ObjectAdded of each run call StartCopyData once; Start
        /// Copy resets it.
        /// </summary>
        private bool showAgain = true;
        private bool _isFirstCallback = true;

        /// <summary>
        /// Drop-down listing candidate target names for the selected target node; it is shown under
        /// the node when its arrow is clicked.
        /// </summary>
        private PopupWindow options;

        /// <summary>
        /// Text of the last source entry applied. Choosing the same entry again is ignored, and for
        /// connection sources this text names the feature source whose spatial contexts are read at
        /// copy time.
        /// </summary>
        private string selectedText;
        private string sourceConnection;
        private string targetConnection;
        private FeatureSchemaCollection sourceSchemas;
        private FeatureSchemaCollection targetSchemas;
        /// <summary>
        /// Passed into the spatial context wrappers at copy time. The target override is recreated
        /// each time the target connection changes.
        /// </summary>
        private CoordinateSystemOverride sourceCoordSystemOverride;
        private CoordinateSystemOverride targetCoordSystemOverride;
        private Extension extensions;
        /// <summary>
        /// Layer chosen for a layer or survey source; features are selected from it at copy time
        /// and it is passed to GetBulkCopyFromTree.
        /// </summary>
        private MgLayerBase currentLayer;
        /// <summary>
        /// Static, so the static IsValidBulkCopySetting can read sourceType. Only one form's
        /// selection is kept at a time.
        /// </summary>
        public static PathMapping pathMapping;
        public static SelectedSource sourceType;
        private BulkCopyConfiguration configuration;
        /// <summary>
        /// Names of connections that passed ValidateSourceConnection, filled by IntializeConnection
        /// and shown in the source combo on load.
        /// </summary>
        private List<string> mConnectionNames;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Button startCopyButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label label7;
        private BulkCopyDataNameComboBoxTree sourceConnectionName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox targetConnectionName;
        private System.Windows.Forms.ComboBox targetVersion;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ComboBox sourceVersion;
        private System.Windows.Forms.ContextMenuStrip DestinationContextMenu;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private CheckBoxTreeView sourceTreeView;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label label4;
        private SyncTreeView targetTreeView;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Timer _scheduleTimer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox IgnoreInsertErrors;
        private System.Windows.Forms.CheckBox IgnoreUnmatchedData;
        private System.Windows.Forms.CheckBox IgnoreCoordinateSystem;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label classLayerLabel;
        private System.Windows.Forms.Label sourceCoordSysLabel;
        private System.Windows.Forms.Label filterInfoLabel;
        private System.Windows.Forms.Label targetCoordSysLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label12;

        public BulkCopyConfiguration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        /// <summary>
        /// Reads the layer's feature source resource as XML and rebuilds extensions. It collects
        /// calculated property names, taken only when the first child element is Name, and join
        /// name and delimiter pairs from AttributeRelate elements. A missing Name or delimiter
        /// leaves an empty string. For example, an AttributeRelate with Name "Owner" and delimiter
        /// "." gives a join that lets UpdateTargetNode turn "Owner.Street" into "Street".
        /// </summary>
        private void PopulateExtensions(MgLayerBase layer)
        {
            MgResourceService resourceService = AcMapServiceFactory.GetService(MgServiceType.ResourceService) as MgResourceService;
            MgResourceIdentifier res = new MgResourceIdentifier(layer.GetFeatureSourceId());
            string layerDef = resourceService.GetResourceContent(res).ToString();

            XmlDocument layerDoc = new XmlDocument();
            layerDoc.LoadXml(layerDef);

            XmlNodeList extensionTags = layerDoc.GetElementsByTagName("Extension");
            extensions = new Extension();
            foreach (XmlNode extensionNode in extensionTags)
            {

                string extName = extensionNode.InnerText;

                foreach (XmlNode curExtension in extensionNode.ChildNodes)
                {
                    if (curExtension.Name == "CalculatedProperty")
                    {
                        if (curExtension.FirstChild.Name == "Name")
                        {
                            extensions.CalculatedProperties.Add(curExtension.FirstChild.InnerText);
                        }
                    }
                    else if (curExtension.Name == "AttributeRelate")
                    {
                        string attrDelimiters = "";
                        string attrName = "";
                        foreach (XmlNode curAttr in curExtension.ChildNodes)
                        {
                            if (curAttr.Name == "Name")
                            {
                                attrName = curAttr.InnerText;
                            }
                            else if (curAttr.Name == "AttributeNameDelimiter")
                            {
                                attrDelimiters = curAttr.InnerText;
                            }
                        }
                        JoinData join = new JoinData();
                        join.Name = attrName;
                        join.Delimiters = attrDelimiters;
                        extensions.Joins.Add(join);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the thread culture before InitializeComponent, so the resource manager loads
        /// strings for that culture.
        /// </summary>
        public BulkCopyForm()
        {
            // Get Activated Language DLL's Lang ID
            try
            {
                string productRootKey = HostApplicationServices.Current.RegistryProductRootKey;
                // Takes the text after the last ':' of the registry key and parses it as a
                // hexadecimal locale id. For example, a key ending in ":409" gives 0x409 = 1033,
                // which is en-US. With no ':' the whole key is parsed. Any parse or culture
                // failure is swallowed and the culture is left unchanged.
                int index = productRootKey.LastIndexOf(':');
                string pre = productRootKey.Substring(index + 1);
                int i = Convert.ToInt32("0x" + pre, 16);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(i);
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            }
            catch (Exception)
            { }
            
            InitializeComponent();
            Icon = Resources.Title;
            InitializeMemeber();
        }

        /// <summary>
        /// Creates the popup, the shared BulkCopy and the background worker. It must run after
        /// InitializeComponent because the popup handler later reads targetTreeView.
        /// </summary>
        private void InitializeMemeber()
        {
            options = new PopupWindow();
            options.SelectedValueChanged += new EventHandler(options_SelectedValueChanged);
            bulkCopy = new BulkCopy();
            bulkCopy.TransactionSize = DEFAULT_TRANSACTION_SIZE;
            EnableDefaultValueSetting = false;

            sourceType = SelectedSource.Unselected;

            // The worker runs worker_DoWork with the BulkCopy passed as its argument and closes
            // the progress dialog when finished.
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        private void progressDialog_CopyCancelled(object sender, EventArgs e)
        {
            copyCancelled = true;
        }

        /// <summary>
        /// Closing the dialog ends the modal ShowDialog in ShowBulkCopyProgressDialog, which then
        /// re-enables the form and reports the result.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            HideBulkCopyProgressDialog();
            return;
        }

        /// <summary>
        /// Counterpart to StartCopy. It re-enables the controls, clears copying, logs the copied
        /// count or pushes the stored exception, and shows the log file if one was written.
        /// </summary>
        private void FinishCopy()
        {
            EnableControls(true);

            UseWaitCursor = false;
            copying = false;
            if (copySucceed)
            {
                ExceptionHandler.Handler.LogMessage(string.Format(LocalizedStrings.GetString("BulkCopyForm.CopyCompleteMessge"), copiedNum));
            }
            else
            {
                ExceptionHandler.Handler.Push(exceptionCausedByCopy);
            }

            // Display log file
            if (!LogFileHelper.Instance.IsEmpty)
            {
                DisplayLogFile();
            }
        }

        /// <summary>
        /// Runs on the worker thread. BeginInvoke queues the modal progress dialog on the UI
        /// thread, so the dialog opens while Execute runs here.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(ShowBulkCopyProgressDialog));
            copiedNum = 0;
            copySucceed = true;
            exceptionCausedByCopy = null;
            
            copying = true;

            try
            {
                // Uses the BulkCopy handed to RunWorkerAsync rather than the field.
                BulkCopy bulkCopy = (BulkCopy)e.Argument;

                copiedNum = bulkCopy.Execute();

                // Close and reopen MGFeatureConnection to force regenerate index in the SDF
                string providerName = bulkCopy.TargetConnection.ConnectionInfo.ProviderName;
                // The provider test is a case-insensitive substring match, so any provider name
                // containing SDF or SHP triggers the reopen.
                string providerNameUpper = providerName.ToUpper();
                if (providerNameUpper.Contains("SDF") ||
                    providerNameUpper.Contains("SHP"))
                {
                    bulkCopy.TargetConnection.Close();
                    bulkCopy.TargetConnection.Open();
                }
            }
            catch (Exception ex)
            {
                exceptionCausedByCopy = ex;
                copySucceed = false;
            }
        }

        /// <summary>
        /// Same steps as worker_DoWork, but it copies with the bulkCopy field instead of an
        /// argument.
        /// </summary>
        private void tester_DoWork()
        {
            this.BeginInvoke(new MethodInvoker(ShowBulkCopyProgressDialog));
            copiedNum = 0;
            copySucceed = true;
            exceptionCausedByCopy = null;

            copying = true;

            try
            {
                copiedNum = bulkCopy.Execute();

                // Close and reopen MGFeatureConnection to force regenerate index in the SDF
                string providerName = bulkCopy.TargetConnection.ConnectionInfo.ProviderName;
                string providerNameUpper = providerName.ToUpper();
                if (providerNameUpper.Contains("SDF") ||
                    providerNameUpper.Contains("SHP"))
                {
                    bulkCopy.TargetConnection.Close();
                    bulkCopy.TargetConnection.Open();
                }
            }
            catch (Exception ex)
            {
                exceptionCausedByCopy = ex;
                copySucceed = false;
            }
        }
        
        /// <summary>
        /// Runs the copy synchronously on the calling thread. It leaves the controls disabled and
        /// copying set; FinishCopy restores them and reports the outcome.
        /// </summary>
        private void StartCopy()
        {
            UseWaitCursor = true;

            EnableControls(false);

            copiedNum = 0;
            copySucceed = true;
            exceptionCausedByCopy = null;
            
            copying = true;

            try
            {
                copiedNum = bulkCopy.Execute();

                // Close and reopen MGFeatureConnection to force regenerate index in the SDF
                string providerName = bulkCopy.TargetConnection.ConnectionInfo.ProviderName;
                string providerNameUpper = providerName.ToUpper();
                if (providerNameUpper.Contains("SDF") ||
                    providerNameUpper.Contains("SHP"))
                {
                    bulkCopy.TargetConnection.Close();
                    bulkCopy.TargetConnection.Open();
                }
            }
            catch (Exception ex)
            {
                exceptionCausedByCopy = ex;
                copySucceed = false;
            }
        }

        /// <summary>
        /// Applies a value picked from the drop-down to the selected target node and its mapping
        /// entry. An empty pick or the current name changes nothing, and the popup is hidden in
        /// every case.
        /// </summary>
        private void options_SelectedValueChanged(object sender, EventArgs e)
        {
            if ("" != options.SelectedValue &&
                options.SelectedValue != targetTreeView.SelectedNode.Text)
            {
                targetTreeView.SelectedNode.Text = options.SelectedValue;
                UpdateExtraInfoNode(targetTreeView.SelectedNode, options.SelectedValue);
            }
            options.Hide();
        }

        /// <summary>
        /// A null label means the edit ended with no change. An empty or whitespace-only label is
        /// cancelled, so the node keeps its old text and mapping. Otherwise the new text becomes
        /// the target name.
        /// </summary>
        private void targetTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (e.Label.Trim().Length > 0)
                {
                    UpdateExtraInfoNode(e.Node, e.Label);

                    return;
                }
                else
                {
                    e.CancelEdit = true;
                }
            }
        }

        /// <summary>
        /// Only nodes tagged Enabled can be renamed; nodes with no tag yet are blocked as well.
        /// </summary>
        private void targetTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Tag == null || e.Node.Tag.Equals(TREENODE_DISABLED))
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Draws a small downward triangle in the square to the right of an enabled node that has
        /// candidate names. For node bounds X=10, Y=20, W=60, H=16 the square is (70,20,16,16), and
        /// the triangle is (74,25), (82,25), (78,29).
        /// </summary>
        private void targetTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (e.Node.Tag != null && e.Node.Tag.Equals(TREENODE_ENABLED))
            {
                if (GetTargetNodeValues(e.Node).Count > 0)
                {
                    Rectangle r = DownArrowBounds(e.Node);
                    Point p1 = new Point(r.X + r.Width / 4, r.Y + r.Height / 3);
                    Point p2 = new Point(p1.X, p1.Y);
                    p2.Offset(r.Width / 2, 0);
                    Point p3 = new Point(p1.X, p1.Y);
                    p3.Offset(r.Width / 4, r.Height / 4);

                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.FillPolygon(Brushes.Black, new Point[] { p1, p2, p3, p1 });
                }
            }

            e.Graphics.SmoothingMode = SmoothingMode.None;

            // While editing, the text and arrow area is blanked so the edit box sits on a clean
            // background.
            if (e.Node.IsEditing)
            {
                e.Graphics.FillRectangle(Brushes.White, NodeBounds(e.Node));
                e.DrawDefault = false;

                return;
            }

            // With focus the default drawing shows the selection highlight. Without focus the text
            // is drawn directly in the node's own color, so a selected node does not show a
            // highlight.
            if (e.Node.TreeView.ContainsFocus)
            {
                e.DrawDefault = true;

                return;
            }

            e.DrawDefault = false;

            System.Drawing.Color c = e.Node.ForeColor;
            // The alpha is dropped, so the node color is drawn fully opaque.
            SolidBrush b = new SolidBrush(Color.FromArgb(c.R, e.Node.ForeColor.G, e.Node.ForeColor.B));

            e.Graphics.DrawString(e.Node.Text, e.Node.TreeView.Font, b, (new Point(e.Node.Bounds.X, e.Node.Bounds.Y)));
        }

        /// <summary>
        /// The popup is a separate window, so it is hidden explicitly when focus leaves the tree.
        /// </summary>
        private void targetTreeView_Leave(object sender, EventArgs e)
        {
            if (options.Visible)
            {
                options.Hide();
            }
        }

        /// <summary>
        /// Left click selects the node under the cursor. A click inside the arrow square opens the
        /// popup only when the matching source node is checked or partly checked and the candidate
        /// list is not empty. A click elsewhere on a node hides the popup.
        /// </summary>
        private void targetTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            TreeNode node = this.targetTreeView.GetNodeAt(e.X, e.Y);
            if (null == node)
            {
                return;
            }

            this.targetTreeView.SelectedNode = node;

            Rectangle r = DownArrowBounds(node);
            if (r.Contains(e.X, e.Y))
            {
                string path = SyncTree.Utility.GetNodePath(this.targetTreeView, node);
                if (sourceType == BulkCopyForm.SelectedSource.Layer ||
                    sourceType == BulkCopyForm.SelectedSource.Survey)
                {
                    // The tree gives a target path; layer and survey sources key their source
                    // nodes and mapping entries by source path.
                    path = pathMapping.TargetToSrcPathMapping[path];
                }
                CheckBoxTreeNode sourceNode = SyncTree.Utility.FindNode(this.sourceTreeView, path) as CheckBoxTreeNode;
                if (sourceNode != null && sourceNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                {
                    ExtraInfoNode extraInfoNode = ExtraInfoManager.Manager.Find(path);

                    InitDropDown(extraInfoNode);

                    if (options.Values.Length > 0)
                    {
                        Point p = new Point(node.Bounds.X, node.Bounds.Y + node.Bounds.Height);
                        options.Location = targetTreeView.PointToScreen(p);

                        options.Show(false);

                        return;
                    }
                }
            }
            else
            {
                options.Hide();
            }
        }

        private void targetTreeView_MouseLeave(object sender, EventArgs e)
        {
        }

        private void targetTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        private void targetTreeView_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Fills the target version combo for the selected target and reads its schemas. It then
        /// gives every top-level target node that schema collection as its candidates. It does
        /// nothing while no target is chosen or its connection cannot be obtained.
        /// </summary>
        private void InitExtraInfoNodes()
        {
            if (targetConnectionName.SelectedIndex != -1)
            {
                IConnection connection = GetTargetConnection();
                if (connection == null)
                {
                    return;
                }

                // Enable the version property
                if (connection.ConnectionCapabilities.SupportsLongTransactions())
                {
                    InitVersion(targetVersion, connection);
                    targetVersion.Enabled = true;
                }
                else
                {
                    targetVersion.Items.Clear();
                    targetVersion.Enabled = false;
                }

                targetSchemas = CopyManager.GetSchemas(connection);
                foreach (TreeNode node in targetTreeView.Nodes)
                {
                    CopyManager.ApplySchemaCollection(node, targetSchemas);
                }
            }

        }

        /// <summary>
        /// Walks the whole source tree and resets each mirrored target node's mapping entry to the
        /// source node's name, whatever its check state. It is used right after a new source is
        /// loaded, so that entries start with source names.
        /// </summary>
        private void ForceUpdateAllExtraInfoNodesBySourceTree(TreeNode node)
        {
            CheckBoxTreeNode checkboxTreeNode = node as CheckBoxTreeNode;
            if (checkboxTreeNode != null)
            {
                string path = SyncTree.Utility.GetNodePath(this.sourceTreeView, checkboxTreeNode);
                if (sourceType == BulkCopyForm.SelectedSource.Layer ||
                    sourceType == BulkCopyForm.SelectedSource.Survey)
                {
                    path = pathMapping.SrcToTargetPathMapping[path];
                }

                TreeNode targetNode = SyncTree.Utility.FindNode(this.targetTreeView, path);
                if (targetNode != null)
                {
                    UpdateExtraInfoNode(targetNode, checkboxTreeNode.Text);
                }
            }

            foreach (TreeNode childNode in checkboxTreeNode.Nodes)
            {
                ForceUpdateAllExtraInfoNodesBySourceTree(childNode);
            }
        }

        /// <summary>
        /// Wired to the combo's DropDownClosed. It rebuilds both trees when a different source
        /// entry is picked. Top-level entries have no parent and only group the choices, so picking
        /// one does nothing.
        /// </summary>
        private void SourceConnectionName_SelectedIndexChanged(object sender, EventArgs e)
        {
            BulkCopyDataNameComboBoxTree comboBoxTree = (BulkCopyDataNameComboBoxTree)sender;
            if (comboBoxTree.SelectedNode == null)
            {
                return;
            }

            if (comboBoxTree.SelectedNode.Text != "" && selectedText != comboBoxTree.SelectedNode.Text)
            {
                if (comboBoxTree.SelectedNode.Parent == null)
                {
                    return;
                }

                QualifiedDataName dataName = comboBoxTree.SelectedDataName;
                // A new source: its schemas are read again when asked for.
                sourceSchemas = null;

                // Survey points: the matching layer is the one whose feature source id equals the
                // resource id built from the data name's feature source. Version selection does
                // not apply to layers.
                if (dataName != null && dataName is SurveyPointsDataName)
                {
                    SurveyPointsDataName surveyPtDataName = dataName as SurveyPointsDataName;
                    sourceType = SelectedSource.Survey;
                    MgLayerCollection layers = AcMapMap.GetCurrentMap().GetLayers();
                    foreach (MgLayerBase layer in layers)
                    {
                        string fdid = layer.FeatureSourceId;
                        string targetFdid = "Library://" + ((QualifiedDataName)surveyPtDataName).FeatureSource + ".FeatureSource";
                        if (fdid.Equals(targetFdid))
                        {
                            PopulateExtensions(layer);
                            pathMapping = new PathMapping();
                            CopyManager.GenerateSurveySourceTreeView(layer, sourceTreeView, targetTreeView, extensions, pathMapping);
                            sourceVersion.Items.Clear();
                            sourceVersion.Enabled = false;

                            currentLayer = layer;
                            break;
                        }
                    }
                }
                else if (comboBoxTree.SelectedNode.Parent.Text == LocalizedStrings.GetString("BulkCopyForm.Layers"))
                {
                    sourceType = SelectedSource.Layer;

                    MgLayerCollection layers = AcMapMap.GetCurrentMap().GetLayers();
                    foreach (MgLayerBase layer in layers)
                    {
                        if (layer.Name == comboBoxTree.SelectedNode.Text)
                        {
                            PopulateExtensions(layer);
                            pathMapping = new PathMapping();
                            CopyManager.GenerateSourceTreeView(layer, sourceTreeView, targetTreeView, extensions, pathMapping);
                            sourceVersion.Items.Clear();
                            sourceVersion.Enabled = false;

                            currentLayer = layer;
                            break;
                        }
                    }
                }
                else
                {
                    sourceType = SelectedSource.Connection;
                    sourceConnection = comboBoxTree.SelectedNode.Text;
                    // A null connection returns before selectedText is updated, so picking the
                    // same entry again retries.
                    IConnection connection = GetSourceConnection();
                    if (connection == null)
                    {
                        return;
                    }

                    if (connection.ConnectionCapabilities.SupportsLongTransactions())
                    {
                        InitVersion(sourceVersion, connection);
                        sourceVersion.Enabled = true;
                    }
                    else
                    {
                        sourceVersion.Items.Clear();
                        sourceVersion.Enabled = false;
                    }

                    CopyManager.GenerateSourceTreeView(connection, sourceTreeView, targetTreeView);
                }

                // The target tree is cloned from the source tree only after the source branch has
                // built it. The mapping entries are then filled for the new target.
                SyncTree.Utility.CloneStructure(sourceTreeView, targetTreeView);
                sourceTreeView.ExpandAll();

                if(sourceTreeView.Nodes.Count > 0)
                {
                    sourceTreeView.SelectedNode = sourceTreeView.Nodes[0];
                }

                InitExtraInfoNodes();
                foreach (TreeNode node in sourceTreeView.Nodes)
                {
                    ForceUpdateAllExtraInfoNodesBySourceTree(node);
                }

                // Recorded last, so only a fully applied selection suppresses a repeat pick.
                selectedText = comboBoxTree.SelectedNode.Text;
            }
        }
        
        /// <summary>
        /// Reloads target schemas and version, then refreshes the target text of checked source
        /// nodes. It also records the target name, rebuilds the coordinate system override and
        /// label, and repaints so the drop-down arrows match the new candidates.
        /// </summary>
        private void TargetConnectionName_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            if (comboBox.SelectedIndex != -1)
            {
                InitExtraInfoNodes();

                foreach (TreeNode node in sourceTreeView.Nodes)
                {
                    UpdateAllExtraInfoNodes(node);
                }

                string targetConnName = targetConnectionName.Items[targetConnectionName.SelectedIndex].ToString();
                targetConnection = targetConnName;
                targetCoordSystemOverride = new CoordinateSystemOverride();

                string targetCoordinateSystemLabel = LocalizedStrings.GetString("BulkCopyForm.TargetCoordinateSystem");
                targetCoordSystemOverride = new CoordinateSystemOverride();
                string targetCoordinateSystemValue = SyncTree.GetCoordinateSystemName(targetConnection, targetSchemas, targetCoordSystemOverride, GetTargetConnection());
                // The label shows the coordinate system name only when one was found; otherwise
                // just the caption is shown.
                if (targetCoordinateSystemValue != "")
                {
                    targetCoordinateSystemLabel = targetCoordinateSystemLabel + " " + targetCoordinateSystemValue;
                }
                targetCoordSysLabel.Text = targetCoordinateSystemLabel;

                targetTreeView.Invalidate();
            }
        }

        /// <summary>
        /// Recursively refreshes target nodes for checked or partly checked source nodes. It still
        /// descends under unchecked nodes, so checked descendants are refreshed too.
        /// </summary>
        private void UpdateAllExtraInfoNodes(TreeNode node)
        {
            CheckBoxTreeNode checkboxTreeNode = node as CheckBoxTreeNode;
            if (checkboxTreeNode != null && checkboxTreeNode.State != CheckBoxTreeNode.CheckState.Unchecked)
            {
                UpdateTargetNode(checkboxTreeNode);
            }

            foreach (TreeNode childNode in checkboxTreeNode.Nodes)
            {
                UpdateAllExtraInfoNodes(childNode);
            }
        }

        /// <summary>
        /// The popup is its own window and is closed here along with the form.
        /// </summary>
        private void BulkCopyForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            sourceTreeView.Nodes.Clear();
            targetTreeView.Nodes.Clear();

            options.Close();
        }

        /*
         * This is used to update the target tree node based on the
         * information in the source tree panel.
         */
        private void UpdateTargetNode(CheckBoxTreeNode sourceNode)
        {
            string path = SyncTree.Utility.GetNodePath(sourceTreeView, sourceNode);
            string sourceNodePath = path;

            // Layer and survey trees use different path strings on each side, so the source path
            // is translated before the target node is looked up.
            if (sourceType == BulkCopyForm.SelectedSource.Layer ||
                    sourceType == BulkCopyForm.SelectedSource.Survey)
            {
                path = pathMapping.SrcToTargetPathMapping[path];
            }

            TreeNode targetNode = SyncTree.Utility.FindNode(targetTreeView, path);
            if (targetNode != null)
            {
                // The source check state picks the target node's look and name. Checked derives a
                // suggested name, PatialChecked copies the source text, and Unchecked disables the
                // node with a placeholder.
                switch (sourceNode.State)
                {
                    case CheckBoxTreeNode.CheckState.Checked:
                        {
                            string nodeName = "";

                            ExtraInfoNode extraInfoNode = ExtraInfoManager.Manager.Find(sourceNodePath);

                            // Join nodes are shown disabled even when checked, so they cannot be
                            // renamed; only the properties under them are copied.
                            if (extraInfoNode.Type != NodeType.Join)
                            {
                                targetNode.ForeColor = TREENODE_ENABLED_COLOR;
                                targetNode.Tag = TREENODE_ENABLED;
                            }
                            else
                            {
                                targetNode.ForeColor = TREENODE_DISABLED_COLOR;
                                targetNode.Tag = TREENODE_DISABLED;
                            }

                            // Layer and survey containers take the name of the target's first
                            // schema, or the localized default when the target has none.
                            if (extraInfoNode.Type == NodeType.LayerHolder || extraInfoNode.Type == NodeType.Survey)
                            {
                                if (extraInfoNode.Schemas != null && extraInfoNode.Schemas.Count > 0)
                                {
                                    targetNode.Text = extraInfoNode.Schemas[0].Name;
                                }
                                else
                                {
                                    targetNode.Text = LocalizedStrings.GetString("BulkCopyForm.DefaultSchemaName");
                                }
                                nodeName = targetNode.Text;
                            }
                            else if (extraInfoNode.Type == NodeType.LayerProperty ||
                                     extraInfoNode.Type == NodeType.LayerGeometryProperty)
                            {
                                // For a layer property coming from a join, the first join whose
                                // name plus delimiter prefixes the text is stripped. For example,
                                // with join "Owner" and delimiter ".", "Owner.Street" becomes
                                // "Street".
                                string propertyName = "";
                                bool isDuplicate = false;

                                /*Strip the join prefix from the property name*/
                                foreach (JoinData join in extensions.Joins)
                                {
                                    string prefixString = string.Concat(join.Name, join.Delimiters);
                                    if (string.Compare(prefixString, 0, sourceNode.Text, 0, prefixString.Length) == 0)
                                    {
                                        propertyName = sourceNode.Text.Substring(prefixString.Length);
                                        break;
                                    }
                                }

                                if (propertyName != "")
                                {
                                    /*Compare with the sibling nodes for duplicated names */
                                    TreeNodeCollection cols = sourceTreeView.Nodes[0].Nodes[0].Nodes;
                                    // The stripped name is compared with the children of the first
                                    // class under the first source node. If it collides, "_1" is
                                    // appended, so a joined "Name" becomes "Name_1" when the class
                                    // already has a "Name" property.
                                    isDuplicate = false;

                                    foreach (TreeNode node in cols)
                                    {
                                        if (node.Text == propertyName)
                                        {
                                            isDuplicate = true;
                                            break;
                                        }
                                    }

                                    if (isDuplicate)
                                    {
                                        targetNode.Text = string.Concat(propertyName, "_1");
                                    }
                                    else
                                    {
                                        targetNode.Text = propertyName;
                                    }

                                    nodeName = targetNode.Text;
                                }
                                else
                                {
                                    targetNode.Text = sourceNode.Text;
                                    nodeName = targetNode.Text;
                                }
                            }
                            else
                            {
                                targetNode.Text = sourceNode.Text;
                                nodeName = targetNode.Text;
                            }

                            UpdateExtraInfoNode(targetNode, nodeName);
                            break;
                        }
                    case CheckBoxTreeNode.CheckState.PatialChecked:
                        {
                            ExtraInfoNode extraInfoNode = ExtraInfoManager.Manager.Find(sourceNodePath);

                            if (extraInfoNode.Type != NodeType.Join)
                            {
                                targetNode.ForeColor = TREENODE_ENABLED_COLOR;
                                targetNode.Tag = TREENODE_ENABLED;
                            }
                            else
                            {
                                targetNode.ForeColor = TREENODE_DISABLED_COLOR;
                                targetNode.Tag = TREENODE_DISABLED;
                            }

                            targetNode.Text = sourceNode.Text;
                            UpdateExtraInfoNode(targetNode, sourceNode.Text);
                            break;
                        }
                    // Unchecked nodes are greyed and get the placeholder text for their level:
                    // schema-like, class-like or property-like.
                    case CheckBoxTreeNode.CheckState.Unchecked:
                        {
                            targetNode.ForeColor = TREENODE_DISABLED_COLOR;
                            targetNode.Tag = TREENODE_DISABLED;

                            switch (sourceNode.Type)
                            {
                                case NodeType.Schema:
                                case NodeType.LayerHolder:
                                case NodeType.Survey:
                                    targetNode.Text = SyncTree.Utility.DefaultSchemaText;
                                    break;
                                case NodeType.Table:
                                case NodeType.Class:
                                case NodeType.Layer:
                                case NodeType.SurveyPointClass:
                                    targetNode.Text = SyncTree.Utility.DefaultClassText;
                                    break;
                                case NodeType.Property:
                                case NodeType.Geometry:
                                case NodeType.LayerProperty:
                                case NodeType.Join:
                                case NodeType.Calculated:
                                case NodeType.LayerGeometryProperty:
                                    targetNode.Text = SyncTree.Utility.DefaultPropertyText;
                                    break;
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Skips the refresh when neither node.State nor e.State is Unchecked, for example a move
        /// between Checked and PatialChecked. Any change that involves Unchecked rewrites the
        /// target node.
        /// </summary>
        private void sourceTreeView_AfterNodeCheckStateChange(object sender, CheckBoxTreeNodeStateChangeEventArgs e)
        {
            CheckBoxTreeNode node = e.Node;

            if(node.State != CheckBoxTreeNode.CheckState.Unchecked && e.State != CheckBoxTreeNode.CheckState.Unchecked)
            {
                return;
            }

            UpdateTargetNode(node);
        }

        public bool EnableDefaultValueSetting
        {
            set
            {
            }
        }

        /// <summary>
        /// The sender must be a Control, or the cast throws; x and y are relative to that control.
        /// </summary>
        public void PopupMenu(object sender, int x, int y)
        {
            this.DestinationContextMenu.Show((Control)sender, x, y);
        }

        public void SetPopupMenu(object sender)
        {
            ((Control)sender).ContextMenuStrip = this.DestinationContextMenu;
        }

        public CheckBox GetIgnoreInsertErrors()
        {
            return IgnoreInsertErrors;
        }

        public CheckBox GetIgnoreUnmatchedData()
        {
            return IgnoreUnmatchedData;
        }

        public CheckBox GetIgnoreCoordinateSystem()
        {
            return IgnoreCoordinateSystem;
        }
        
        /// <summary>
        /// Loads the source names kept by IntializeConnection. The target combo lists each
        /// registered feature source that passes ValidateTargetConnection and is not a survey data
        /// store. A session is started for every source to test it.
        /// </summary>
        private void InitConnection()
        {
            // Put the connection Names
            sourceConnectionName.Populate(mConnectionNames);

            IGWSFeatureSourceCollection fsc = gws.FeatureSourceCollection;

            targetConnectionName.Items.Clear();
            foreach (string connectionName in fsc.Names)
            {
                IConnection conn = fsc.Find(connectionName).StartSession().Connection;
                if (ValidateTargetConnection(conn))
                {
                    if (SurveyEngine.IsValidSurveyDataStore(conn))
                    {
                        continue;
                    }
                    targetConnectionName.Items.Add(connectionName);
                }
            }
        }

        /// <summary>
        /// Must run before the form loads, because InitConnection reads gws and mConnectionNames.
        /// Names and connections are parallel lists of equal length. Every connection is registered
        /// and connected under its name, but only those passing ValidateSourceConnection are
        /// offered as sources.
        /// </summary>
        public IGWS IntializeConnection(List<string> connectionNames, List<IConnection> connections)
        {
            mConnectionNames = new List<string>();
            int cnt = 0;
            foreach(IConnection connection in connections)
            {
                if(ValidateSourceConnection(connection))
                {
                    mConnectionNames.Add(connectionNames[cnt]);
                }
                cnt++;
            }

            gws = new IGWS();
            IGWSFeatureSourceCollection fsc = gws.FeatureSourceCollection;
            for (int i = 0; i < connectionNames.Count; i++)
            {
                IGWSFeatureSource source = IGWSFeatureSource.Create(connections[i]);
                source.Connect();
                fsc.Add(connectionNames[i], source);
            }

            return gws;
        }

        /// <summary>
        /// Fills the popup with the candidate names for the node's level: schema names, class names
        /// or property names. Join nodes and any other type leave the list empty, so no popup is
        /// shown.
        /// </summary>
        private void InitDropDown(ExtraInfoNode node)
        {
            List<string> items = new List<string>();
            switch (node.Type)
            {
                case NodeType.Schema:
                case NodeType.LayerHolder:
                case NodeType.Survey:
                    if (node.Schemas != null)
                    {
                        foreach (FeatureSchema schema in node.Schemas)
                        {
                            items.Add(schema.Name);
                        }
                    }
                    break;
                case NodeType.Table:
                case NodeType.Class:
                case NodeType.Layer:
                case NodeType.SurveyPointClass:
                    if (node.Classes != null)
                    {
                        foreach (ClassDefinition cls in node.Classes)
                        {
                            items.Add(cls.Name);
                        }
                    }
                    break;
                case NodeType.Property:
                case NodeType.Geometry:
                case NodeType.LayerProperty:
                case NodeType.Calculated:
                case NodeType.LayerGeometryProperty:
                    if (node.Properties != null)
                    {
                        foreach (PropertyDefinition prop in node.Properties)
                        {
                            items.Add(prop.Name);
                        }
                    }
                    break;
            }
            options.Values = items.ToArray();
        }

        /// <summary>
        /// Same candidate lists as InitDropDown but tolerant of a missing entry or an empty path.
        /// DrawNode uses the count to decide whether to draw the arrow.
        /// </summary>
        private List<string> GetTargetNodeValues(TreeNode targetNode)
        {
            string path = SyncTree.Utility.GetNodePath(this.targetTreeView, targetNode);
            if (sourceType == BulkCopyForm.SelectedSource.Layer || 
                sourceType == BulkCopyForm.SelectedSource.Survey)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    path = pathMapping.TargetToSrcPathMapping[path];
                }
            }
            ExtraInfoNode extraInfoNode = ExtraInfoManager.Manager.Find(path);

            List<string> values = new List<string>();
            if (extraInfoNode != null)
            {
                switch (extraInfoNode.Type)
                {
                    case NodeType.Schema:
                    case NodeType.LayerHolder:
                    case NodeType.Survey:
                        if (extraInfoNode.Schemas != null)
                        {
                            foreach (FeatureSchema schema in extraInfoNode.Schemas)
                            {
                                values.Add(schema.Name);
                            }
                        }
                        break;
                    case NodeType.Table:
                    case NodeType.Class:
                    case NodeType.Layer:
                    case NodeType.SurveyPointClass:
                        if (extraInfoNode.Classes != null)
                        {
                            foreach (ClassDefinition cls in extraInfoNode.Classes)
                            {
                                values.Add(cls.Name);
                            }
                        }
                        break;
                    case NodeType.Property:
                    case NodeType.Geometry:
                    case NodeType.LayerProperty:
                    case NodeType.Calculated:
                    case NodeType.LayerGeometryProperty:
                        if (extraInfoNode.Properties != null)
                        {
                            foreach (PropertyDefinition prop in extraInfoNode.Properties)
                            {
                                values.Add(prop.Name);
                            }
                        }
                        break;
                }
            }

            return values;
        }

        /// <summary>
        /// Close goes through FormClosing, which keeps the form open while a copy runs.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns null when no source entry text is set. Otherwise it looks up the feature source
        /// by the selected text and returns its session's connection.
        /// </summary>
        private IConnection GetSourceConnection()
        {
            if (sourceConnectionName.SelectedNode.Text == "")
            {
                return null;
            }

            IGWSFeatureSourceCollection fsc = gws.FeatureSourceCollection;
            IGWSFeatureSource source = fsc.Find(((ComboBoxTree)sourceConnectionName).SelectedNode.Text);
            IGWSFeatureSourceSession sess = source.StartSession();
            IConnection conn = sess.Connection;

            return conn;
        }

        /// <summary>
        /// Returns null while no target is chosen; the lookup uses the combo item text, which is
        /// the registered feature source name.
        /// </summary>
        private IConnection GetTargetConnection()
        {
            if (targetConnectionName.SelectedIndex == -1)
            {
                return null;
            }

            IGWSFeatureSourceCollection fsc = gws.FeatureSourceCollection;
            IGWSFeatureSource source = fsc.Find(targetConnectionName.Items[targetConnectionName.SelectedIndex].ToString());
            IGWSFeatureSourceSession sess = source.StartSession();
            IConnection conn = sess.Connection;

            return conn;
        }

        /// <summary>
        /// Disconnects and starts a fresh session on the selected target, if one is chosen and
        /// registered.
        /// </summary>
        private void ReopenTargetConnection()
        {
            IGWSFeatureSourceCollection fsc = gws.FeatureSourceCollection;
            if (targetConnectionName.SelectedIndex != -1)
            {
                IGWSFeatureSource source = fsc.Find(targetConnectionName.Items[targetConnectionName.SelectedIndex].ToString());
                if (source != null)
                {
                    source.Disconnect();
                    source.StartSession();
                }
            }
        }

        /// <summary>
        /// Disabling saves the version combos' current states before turning them off, and enabling
        /// restores those saved states. A disable must come before the matching enable, or the
        /// combos return to stale or default values.
        /// </summary>
        private void EnableControls(bool enable)
        {
            if (enable)
            {
                sourceVersion.Enabled = sourceVersionEnableState;
                targetVersion.Enabled = targetVersionEnableState;
                
            }
            else
            {
                sourceVersionEnableState = sourceVersion.Enabled;
                targetVersionEnableState = targetVersion.Enabled;
                sourceVersion.Enabled = enable;
                targetVersion.Enabled = enable;
            }

            sourceConnectionName.Enabled = enable;
            targetConnectionName.Enabled = enable;
            startCopyButton.Enabled = enable;
        }

        /// <summary>
        /// The log file is deleted after its window closes, so each run's log is shown once.
        /// </summary>
        private void DisplayLogFile()
        {
            LogFileWindow logWindow = new LogFileWindow();
            logWindow.Log = LogFileHelper.Instance.Content;
            logWindow.ShowDialog();

            File.Delete(LogFileHelper.Instance.LogFilename);
        }

        /// <summary>
        /// Static check on a built BulkCopy, using the static sourceType. Layer and survey sources
        /// read through a feature reader, so they may have no source connection. It fails when the
        /// target is missing, no mappings exist, or several schemas go to a single-schema target.
        /// The same connection string on both sides only warns, and the copy goes ahead if the user
        /// accepts.
        /// </summary>
        public static bool IsValidBulkCopySetting(BulkCopy bulkCopy)
        {
            IConnection sourceConnection = bulkCopy.SourceConnection;
            IConnection targetConnection = bulkCopy.TargetConnection;

            if ((sourceConnection == null && (sourceType != SelectedSource.Layer && sourceType != SelectedSource.Survey)) || targetConnection == null)
            {
                ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.LayerAndConnectionNotSetErrorMsg"));
                return false;
            }

            if (bulkCopy.MappingSchemas.Count == 0)
            {
                ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.NoItemSelected"));
                return false;
            }

            if (!targetConnection.SchemaCapabilities.SupportsMultipleSchemas && bulkCopy.MappingSchemas.Count > 1)
            {
                ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.NotSupportMultipleSchemasCopy"));
                return false;
            }

            if (null != sourceConnection && sourceConnection.ConnectionString.Equals(targetConnection.ConnectionString))
            {
                return ExceptionHandler.Handler.Warn(LocalizedStrings.GetString("BulkCopyForm.SourceTargetDuplicate"));
            }

            return true;
        }

        #region Public function

        public void SetClassLayerLabel(string value)
        {
            classLayerLabel.Text = value;
        }

        public void SetSourceCoordSys(string value)
        {
            sourceCoordSysLabel.Text = value;
        }

        public void SetFilterInfo(string value)
        {
            filterInfoLabel.Text = value;
        }

        public void SetTargetCoordSys(string value)
        {
            targetCoordSysLabel.Text = value;
        }

        #endregion

        #region Public Members

        public MgLayerBase CurrentLayer
        {
            get { return currentLayer; }
        }

        public string SourceConnection
        {
            get { return sourceConnection; }
        }

        public string TargetConnection
        {
            get { return targetConnection; }
        }

        /// <summary>
        /// Read lazily from the source connection and cached until another source is picked.
        /// </summary>
        public FeatureSchemaCollection SourceSchemas
        {
            get {
                if (sourceSchemas == null)
                {
                    sourceSchemas = CopyManager.GetSchemas(GetSourceConnection());
                }
                return sourceSchemas;
            }
        }

        public FeatureSchemaCollection TargetSchemas
        {
            get { return targetSchemas; }
        }

        public CoordinateSystemOverride SourceCoordSystemOverride
        {
            get { return sourceCoordSystemOverride; }
            set { sourceCoordSystemOverride = value; }
        }

        public CoordinateSystemOverride TargetCoordSystemOverride
        {
            get { return targetCoordSystemOverride; }
            set { targetCoordSystemOverride = value; }
        }
        #endregion

        /// <summary>
        /// Checks one target name against the target's rules; level 0 is schema, 1 class, 2
        /// property. It also returns, by reference, the length limit and reserved characters used,
        /// for the error message. A null name is accepted. An empty name fails, but limits are
        /// still computed so the message has values.
        /// </summary>
        private bool ValidateName(string name, int maxIndex, IConnection connection, ref int maxLen, ref string reservedChars)
        {
            bool ret = true;

            if (name == null)
            {
                return true;
            }

            maxLen = -1;
            reservedChars = "";

            string nameUpper = name;
            int nameLen = nameUpper.Length;
            if (nameLen <= 0)
            {
                ret = false;
            }
            // Only property names on an SHP target use the shorter limit. For example,
            // "StreetNumber" (12) passes and "StreetNumbers" (13) fails.
            if (2 == maxIndex && connection.ConnectionInfo.ProviderName.ToUpper().Contains(SHP_PROVIDER_NAME))
            {
                maxLen = MAX_NAME_SHP;
            }
            else
            {
                maxLen = MAX_NAME[maxIndex];
            }

            if (nameLen > maxLen)
            {
                ret = false;
            }

            reservedChars = connection.SchemaCapabilities.ReservedCharactersForName;
            // For class names on an SHP target, characters invalid in file names join the reserved
            // list, except NUL, CR and LF. A class "a/b" therefore fails on a '/'.
            if (connection.ConnectionInfo.ProviderName.ToUpper().Contains("OSGEO.SHP") && (1 == maxIndex))
            {
                char[] chars = Path.GetInvalidFileNameChars();
                foreach (char c in chars)
                {
                    if (c == '\0' || c == '\r' || c == '\n')
                    {
                        continue;
                    }

                    if (!reservedChars.Contains(c.ToString()))
                    {
                        reservedChars += c;
                    }
                }
            }

            if (reservedChars != null)
            {
                for (int i = 0; i < nameLen; i++)
                {
                    if (reservedChars.Contains(nameUpper[i].ToString()))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            else
            {
                reservedChars = "";
            }

            return ret;
        }

        /// <summary>
        /// Walks schemas, then classes, then properties of the source tree. Only checked or partly
        /// checked nodes are validated, using the target name in their mapping entry and the
        /// matching level. The first bad name stops the walk, logs the limit and reserved
        /// characters, and opens that target node for editing.
        /// </summary>
        private bool CheckNames(IConnection connection)
        {
            bool ret = true;
            int mIndex = -1;
            string reservedChars = "";
            TreeNode errorNode = null;

            foreach (CheckBoxTreeNode scheNode in sourceTreeView.Nodes)
            {
                if (scheNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                {
                    // These checks carry a failure found in an inner loop out through the outer
                    // loops.
                    if (!ret)
                    {
                        break;
                    }

                    string sNodePath = SyncTree.Utility.GetNodePath(sourceTreeView, scheNode);
                    ExtraInfoNode extraInfoNode = ExtraInfoManager.Manager.Find(sNodePath);
                    if (!ValidateName(extraInfoNode.TargetName, 0, connection, ref mIndex, ref reservedChars))
                    {
                        errorNode = SyncTree.Utility.FindNode(targetTreeView, sNodePath);
                        ret = false;
                        break;
                    }

                    foreach (CheckBoxTreeNode classNode in scheNode.Nodes)
                    {
                        if (classNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                        {
                            if (!ret)
                            {
                                break;
                            }

                            sNodePath = SyncTree.Utility.GetNodePath(sourceTreeView, classNode);
                            extraInfoNode = ExtraInfoManager.Manager.Find(sNodePath);
                            if (!ValidateName(extraInfoNode.TargetName, 1, connection, ref mIndex, ref reservedChars))
                            {
                                errorNode = SyncTree.Utility.FindNode(targetTreeView, sNodePath);
                                ret = false;
                                break;
                            }

                            foreach (CheckBoxTreeNode propertyNode in classNode.Nodes)
                            {
                                if (propertyNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                                {
                                    sNodePath = SyncTree.Utility.GetNodePath(sourceTreeView, propertyNode);
                                    extraInfoNode = ExtraInfoManager.Manager.Find(sNodePath);

                                    if (!ValidateName(extraInfoNode.TargetName, 2, connection, ref mIndex, 
                                                        ref reservedChars))
                                    {
                                        errorNode = SyncTree.Utility.FindNode(targetTreeView, sNodePath);
                                        ret = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (!ret)
            {
                // mIndex holds the length limit returned by ValidateName, not a level.
                string message = string.Format(InvalidTargetName, reservedChars, mIndex);
                ExceptionHandler.Handler.LogMessage(message);

                if (errorNode != null)
                {
                    targetTreeView.SelectedNode = errorNode;
                    errorNode.BeginEdit();
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the target and source, then fills the shared BulkCopy from the form's state.
        /// Connection sources read directly; layer and survey sources read through a feature reader
        /// over the checked properties. The target's spatial contexts, options and mapping come
        /// from the trees. The copy starts on the timer's next tick, after this handler returns to
        /// the message loop.
        /// </summary>
        private void startCopyButton_Click(object sender, EventArgs e)
        {
            IConnection target = GetTargetConnection();
            if (target == null || sourceType == BulkCopyForm.SelectedSource.Unselected)
            {
                ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.ConnectionNotSetErrorMsg"));
                return;
            }
            if (!CheckNames(target))
            {
                return;
            }

            // Each run writes to a new log file, which the result handling later shows and
            // deletes.
            bulkCopy.LogFile = LogFileHelper.Instance.NewLogFileName;

            #region For connection

            // The reader and the connection are cleared first so an earlier run's source is not
            // reused when this run's source is of the other kind.
            bulkCopy.SourceFeatureReader = null;
            bulkCopy.SourceConnection = null;

            MgFeatureService featuresvc = AcMapServiceFactory.GetService(MgServiceType.FeatureService) as MgFeatureService;
            if (sourceType == BulkCopyForm.SelectedSource.Connection)
            {
                // The source spatial contexts come from the feature source named by the selected
                // entry, with the user's coordinate system override.
                MgResourceIdentifier re = new MgResourceIdentifier("Library://" + selectedText + ".FeatureSource");
                MgSpatialContextReader scr = featuresvc.GetSpatialContexts(re, false);
                SpatialContextReaderWrapper reader = new SpatialContextReaderWrapper(scr, sourceCoordSystemOverride, null);
                bulkCopy.SourceSpatialContexts = reader;
                bulkCopy.SourceConnection = GetSourceConnection();
            }
            else
            {
                // Only checked properties are requested from the layer. For a join node, its
                // checked children are requested instead of the join itself.
                MgFeatureQueryOptions options = new MgFeatureQueryOptions();
                foreach (CheckBoxTreeNode schNode in sourceTreeView.Nodes)
                {
                    if (schNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                    {
                        foreach (CheckBoxTreeNode clsNode in schNode.Nodes)
                        {
                            if (clsNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                            {
                                foreach (CheckBoxTreeNode propNode in clsNode.Nodes)
                                {
                                    if (propNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                                    {
                                        if (propNode.Type == NodeType.Join)
                                        {
                                            foreach (CheckBoxTreeNode tNode in propNode.Nodes)
                                            {
                                                if (tNode.State != CheckBoxTreeNode.CheckState.Unchecked)
                                                {
                                                    options.AddFeatureProperty(tNode.Text);
                                                }
                                            }
                                            continue;
                                        }

                                        options.AddFeatureProperty(propNode.Text);
                                    }
                                }
                            }
                        }
                    }
                }
                // Survey sources restrict the selection to the chosen points with an IN filter on
                // the point object id.
                if (sourceType == BulkCopyForm.SelectedSource.Survey)
                {
                    QualifiedDataName dataName = sourceConnectionName.SelectedDataName;
                    if (dataName != null && dataName is SurveyPointsDataName)
                    {
                        string filter = BuildFilterFromQualifiedDataName(dataName as SurveyPointsDataName);
                        if (!String.IsNullOrEmpty(filter))
                        {
                            options.SetFilter(filter);
                        }
                    }
                }

                MgFeatureReader fr = currentLayer.SelectFeatures(options);
                FeatureReaderWrapper reader = new FeatureReaderWrapper(fr);
                bulkCopy.SourceFeatureReader = reader;

                MgResourceIdentifier re = new MgResourceIdentifier(currentLayer.GetFeatureSourceId());
                MgSpatialContextReader scr = featuresvc.GetSpatialContexts(re, false);
                // Layer contexts also get the current map's coordinate system, unlike the
                // connection and target readers, which get null there.
                SpatialContextReaderWrapper scReader = new SpatialContextReaderWrapper(scr, sourceCoordSystemOverride, AcMapMap.GetCurrentMap().GetMapSRS());
                bulkCopy.SourceSpatialContexts = scReader;
            }

            #endregion

            string targetConnName = targetConnectionName.Items[targetConnectionName.SelectedIndex].ToString();
            MgResourceIdentifier reId = new MgResourceIdentifier("Library://" + targetConnName + ".FeatureSource");
            MgSpatialContextReader Reader = featuresvc.GetSpatialContexts(reId, false);
            SpatialContextReaderWrapper targetReader = new SpatialContextReaderWrapper(Reader, targetCoordSystemOverride, null);
            bulkCopy.TargetSpatialContexts = targetReader;
            bulkCopy.TargetConnection = GetTargetConnection();

            bulkCopy.Options = (int)CopyManager.SetOptions(IgnoreInsertErrors.Checked, IgnoreUnmatchedData.Checked, IgnoreCoordinateSystem.Checked);
            bulkCopy.TransactionSize = DEFAULT_TRANSACTION_SIZE;
            // Passing true builds the mapping for a copy run; saving passes false.
            bulkCopy = CopyManager.GetBulkCopyFromTree(bulkCopy, sourceTreeView, targetTreeView, currentLayer, true);

            if (!IsValidBulkCopySetting(bulkCopy))
            {
                return;
            }

            // Closing the warning without OK aborts this run but still records the dialog's
            // show-again choice.
            if (showAgain)
            {
                BulkCopyStartWarningDialog warningDialog = new BulkCopyStartWarningDialog();
                if (warningDialog.ShowDialog() != DialogResult.OK)
                {
                    showAgain = warningDialog.ShowAgain;
                    return;
                }
                showAgain = warningDialog.ShowAgain;
            }

            progressDialog = new BulkCopyProgressDialog();

            progressDialog.CopyCancelled += new EventHandler(progressDialog_CopyCancelled);
            // The dialog is shown modeless so the UI thread stays free for the timer tick that
            // runs the copy.
            _isFirstCallback = true;

            progressDialog.Show();
            _scheduleTimer.Enabled = true;
        }

        /* This function takes the QualifiedDataName and builds an FDO Filter
         * for the survey points using the QualifiedDataName and returns the 
         * FDO Filter string.
         */
        private string BuildFilterFromQualifiedDataName(SurveyPointsDataName dataName)
        {
            SurveyEngine theEngine = null;
            List<SurveyEngine> engines = SurveyEngine.SurveyEngines;
            foreach (SurveyEngine engine in engines)
            {
                if (engine.FeatureSourceId.Name == ((QualifiedDataName)dataName).FeatureSource)
                {
                    theEngine = engine;
                    break;
                }
            }
            if (theEngine == null)
            {
                throw new Exception(LocalizedStrings.GetString("BulkCopyForm.InvalidSurveyEngine"));
            }

            SurveyProject project = null;
            if (!String.IsNullOrEmpty(dataName.Project))
            {
                project = theEngine.Project(dataName.Project);
            }

            Autodesk.Gis.Map.Survey.Survey survey = null;
            if (!String.IsNullOrEmpty(dataName.Survey))
            {
                survey = theEngine.Survey(dataName.Survey, project.ObjectId);
            }

            SurveyPointGroup ptgp = null;
            if (!String.IsNullOrEmpty(dataName.PointGroup))
            {
                if (survey != null)
                {
                    ptgp = theEngine.PointGroup(dataName.PointGroup, project.ObjectId, survey.ObjectId);
                }
                else
                {
                    ptgp = theEngine.PointGroup(dataName.PointGroup, project.ObjectId);
                }
            }

            SurveyPointCollection spts = null;
            if (dataName.ShowUnclassifiedPoints)
            {
                if (project == null)
                {
                    spts = theEngine.UnclassifiedPoints;
                }
                else if (survey == null)
                {
                    SurveyPointGroup prjUnclassPtGrp = project.UnclassifiedPointGroup;
                    spts = prjUnclassPtGrp.Points;
                }
                else
                {
                    SurveyPointGroup survUnclassPtGrp = survey.UnclassifiedPointGroup;
                    spts = survUnclassPtGrp.Points;
                }
            }
            else if (ptgp != null)
            {
                spts = ptgp.Points;
            }
            else if (project == null)
            {
                spts = theEngine.Points;
            }
            else if (survey == null)
            {
                spts = project.Points;
            }
            else
            {
                spts = survey.Points;
            }

            // Every chosen point's object id becomes an IN value, so ids 5 and 9 give a condition
            // on the object id column listing 5 and 9. With no points, -1 is added so the IN list
            // is never empty.
            InCondition inCond = new InCondition();
            OSGeo.FDO.Expression.Identifier propName = new OSGeo.FDO.Expression.Identifier(SurveyEngine.OBJECT_ID_COL_NAME);
            inCond.PropertyName = propName;
            ValueExpressionCollection vec = inCond.Values;

            if (spts != null && spts.Count > 0)
            {
                foreach (SurveyPoint pt in spts)
                {
                    DataValue vExpr = new DataValue(pt.ObjectId);
                    vec.Add(vExpr);
                }
            }
            else
            {
                // Add a default value.
                DataValue vExpr = new DataValue(-1);
                vec.Add(vExpr);
            }

            if (inCond != null)
            {
                return inCond.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The timer is turned off first so it fires once per Start Copy. The copy and its wrap-up
        /// then run back to back on the UI thread.
        /// </summary>
        private void _scheduleTimer_Tick(object sender, EventArgs e)
        {
            _scheduleTimer.Enabled = false;
            SynchronizeBulkCopyStart();
            SynchronizeBulkCopyEnd();
        }

        private void SynchronizeBulkCopyStart()
        {
            copyCancelled = false;
            UseWaitCursor = true;

            EnableControls(false);

            copiedNum = 0;
            copySucceed = true;
            exceptionCausedByCopy = null;

            copying = true;

            // begin Bulk Copy
            try
            {
                // The progress handler is attached only for this run and detached on both the
                // success and failure paths, so handlers do not pile up across runs.
                bulkCopy.ObjectAdded += new ObjectAddedEventHandler(bulkCopy_ObjectAdded);
                copiedNum = bulkCopy.Execute(10);
                bulkCopy.ObjectAdded -= new ObjectAddedEventHandler(bulkCopy_ObjectAdded);

                // Close and reopen MGFeatureConnection to force regenerate index in the SDF
                string providerName = bulkCopy.TargetConnection.ConnectionInfo.ProviderName;
                string providerNameUpper = providerName.ToUpper();
                if (providerNameUpper.Contains("SDF") ||
                    providerNameUpper.Contains("SHP"))
                {
                    bulkCopy.TargetConnection.Close();
                    bulkCopy.TargetConnection.Open();
                }
            }
            catch (Exception ex)
            {
                exceptionCausedByCopy = ex;
                copySucceed = false;

                bulkCopy.ObjectAdded -= new ObjectAddedEventHandler(bulkCopy_ObjectAdded);
            }
        }

        /// <summary>
        /// Unhooks and closes the progress dialog, re-enables the form and reports the outcome. A
        /// cancelled run also shows the result dialog with the count reached; other failures push
        /// the stored exception.
        /// </summary>
        private void SynchronizeBulkCopyEnd()
        {
            if (progressDialog != null)
            {
                progressDialog.CopyCancelled -= new EventHandler(progressDialog_CopyCancelled);
                progressDialog.Close();
            }
            EnableControls(true);

            UseWaitCursor = false;
            copying = false;
            if (copySucceed || copyCancelled)
            {
                BulkCopyResultInfoDialog dialog = new BulkCopyResultInfoDialog();
                dialog.CopiedNum = copiedNum;
                dialog.ShowDialog();
            }
            else
            {
                ExceptionHandler.Handler.Push(exceptionCausedByCopy);
            }

            // After copying from a connection, a survey engine is started for the target feature
            // source in the document of the working database.
            if (sourceType == BulkCopyForm.SelectedSource.Connection)
            {
                string targetConnName = targetConnectionName.Items[targetConnectionName.SelectedIndex].ToString();

                Document tempDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.GetDocument(HostApplicationServices.WorkingDatabase);
                MgResourceIdentifier resId = new MgResourceIdentifier("Library://" + targetConnName + ".FeatureSource");
                SurveyEngine.StartANewEngine(resId, tempDoc);
            }
        }

        /// <summary>
        /// Called by BulkCopy for each added object. The first call switches the progress dialog
        /// into its copying state.
        /// </summary>
        private void bulkCopy_ObjectAdded(IProgressArgs args)
        {
            if (_isFirstCallback)
            {
                if (progressDialog != null)
                {
                    progressDialog.StartCopyData();
                }
                _isFirstCallback = false;
            }

            // Runs during the synchronous copy on the UI thread. Pending window messages are
            // processed here so the progress dialog keeps painting and its cancel button can still
            // set copyCancelled. Without this the form would freeze until Execute returns.
            System.Windows.Forms.Application.DoEvents();

            // Cancellation is passed back through the progress arguments, which the copy reads
            // after the callback returns.
            if (copyCancelled)
            {
                args.Status = ProgressStatus.Cancel;
            }
            
        }

        /// <summary>
        /// A source must offer Select, DescribeSchema and GetSpatialContexts, and its provider must
        /// pass ValidateSourceProvider. The scan stops as soon as all three commands are seen.
        /// </summary>
        public static bool ValidateSourceConnection(IConnection connection)
        {
            bool ret = false;
            bool supportSelect = false;
            bool supportDescribeSchema = false;
            bool supportSpatialContexts = false;

            foreach (int cb in connection.CommandCapabilities.Commands)
            {
                CommandType ct = (CommandType)cb;
                if (ct == CommandType.CommandType_Select)
                {
                    supportSelect = true;
                }

                if (CommandType.CommandType_DescribeSchema == ct)
                {
                    supportDescribeSchema = true;
                }

                if (CommandType.CommandType_GetSpatialContexts == ct)
                {
                    supportSpatialContexts = true;
                }

                if (supportSelect)
                {
                    if (supportDescribeSchema)
                    {
                        if (supportSpatialContexts)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            if (!ret)
            {
                return false;
            }

            // Check provider
            string providerName = connection.ConnectionInfo.ProviderName;
            return ValidateSourceProvider(providerName);
        }

        /// <summary>
        /// Case-insensitive substring test. "osgeo.wms" becomes "OSGEO.WMS" and is rejected; any
        /// other name passes.
        /// </summary>
        public static bool ValidateSourceProvider(string providerName)
        {
            string temp = providerName.ToUpper();
            if (temp.Contains("OSGEO.WMS") || temp.Contains("AUTODESK.RASTER"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A target needs Insert as well as Select, DescribeSchema and GetSpatialContexts. The
        /// provider is not checked.
        /// </summary>
        public static bool ValidateTargetConnection(IConnection connection)
        {
            bool ret = false;
            bool supportSelect = false;
            bool supportInsert = false;
            bool supportDescribeSchema = false;
            bool supportSpatialContexts = false;

            foreach (int cb in connection.CommandCapabilities.Commands)
            {
                CommandType ct = (CommandType)cb;
                if (ct == CommandType.CommandType_Select)
                {
                    supportSelect = true;
                }

                if (CommandType.CommandType_Insert == ct)
                {
                    supportInsert = true;
                }

                if (CommandType.CommandType_DescribeSchema == ct)
                {
                    supportDescribeSchema = true;
                }

                if (CommandType.CommandType_GetSpatialContexts == ct)
                {
                    supportSpatialContexts = true;
                }

                if (supportSelect)
                {
                    if (supportInsert)
                    {
                        if (supportDescribeSchema)
                        {
                            if (supportSpatialContexts)
                            {
                                ret = true;
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Opens the bulk copy topic in the help file returned by GetHelpPath, or in the default
        /// help when no handler supplies one.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            string helpPath = "";
            if (GetHelpPath != null)
            {
                helpPath = GetHelpPath();
            }

            // Open help page of BulkCopy
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(helpPath, "bulk_copy_dialog_box");
        }

        /// <summary>
        /// Builds the mapping from the current trees before the file dialog opens, so bulkCopy is
        /// updated even if saving is cancelled. A read-only existing file is refused, and write
        /// errors are shown as warnings.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = LocalizedStrings.GetString("BulkCopyForm.XMLFileDescription");
            dialog.DefaultExt = "xml";

            bulkCopy.Options = (int)CopyManager.SetOptions(IgnoreInsertErrors.Checked, IgnoreUnmatchedData.Checked, IgnoreCoordinateSystem.Checked);
            bulkCopy = CopyManager.GetBulkCopyFromTree(bulkCopy, sourceTreeView, targetTreeView, currentLayer, false);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (System.IO.File.Exists(dialog.FileName) && ((System.IO.File.GetAttributes(dialog.FileName) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly))
                {
                    MessageBox.Show(LocalizedStrings.GetString("SaveMapping.FileReadOnly"), LocalizedStrings.GetString("MessageBox.WarningTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                try
                {
                    bulkCopy.WriteXml(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, LocalizedStrings.GetString("MessageBox.WarningTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Loads a saved mapping into bulkCopy and applies it to the trees and the option
        /// checkboxes. A file that cannot be read or has no mappings is rejected. A source and
        /// target must already be chosen. The trees are collapsed and updates suspended while the
        /// mapping is applied, and a partial apply only logs a message.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = LocalizedStrings.GetString("BulkCopyForm.XMLFileDescription");
            dialog.DefaultExt = "xml";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    bulkCopy.ReadXml(dialog.FileName);
                }
                catch (Exception)
                {
                    ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.XMLFileErrorMsg"));
                    return;
                }

                if (bulkCopy.MappingSchemas.Count == 0)
                {
                    ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.XMLFileErrorMsg"));
                    return;
                }

                IConnection sourceConnection = null;
                if (sourceType == BulkCopyForm.SelectedSource.Connection)
                {
                    sourceConnection = GetSourceConnection();
                }
                IConnection targetConnection = GetTargetConnection();

                if ((sourceConnection == null && (sourceType != SelectedSource.Layer && sourceType != SelectedSource.Survey)) || targetConnection == null)
                {
                    ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.LayerAndConnectionNotSetErrorMsg"));
                    return;
                }

                sourceTreeView.BeginUpdate();
                targetTreeView.BeginUpdate();
                sourceTreeView.CollapseAll();
                targetTreeView.CollapseAll();

                bool ret = CopyManager.ApplyBulkCopyToTree(bulkCopy, sourceTreeView, targetTreeView);
                // The option dictionary uses the same keys that CopyManager.GetOptions returns for
                // the three checkboxes.
                Dictionary<string, bool> options = CopyManager.GetOptions((BulkCopyOptions)bulkCopy.Options);

                IgnoreInsertErrors.Checked = options["ignore_insert_errors"];
                IgnoreUnmatchedData.Checked = options["ignore_unmatched_data"];
                IgnoreCoordinateSystem.Checked = options["ignore_coordinate_system"];

                sourceTreeView.EndUpdate();
                targetTreeView.EndUpdate();

                if (!ret)
                {
                    ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.ApplyXMLFileErrorMsg"));
                }
            }
        }

        /// <summary>
        /// Lists the connection's long transaction names; the previous entries are cleared first.
        /// </summary>
        private void InitVersion(ComboBox combo, IConnection connection)
        {
            combo.Items.Clear();

            ILongTransactionReader reader = CopyManager.GetVersions(connection);
            while (reader.ReadNext())
            {
                combo.Items.Add(reader.GetName());
            }
        }

        /// <summary>
        /// Activates the chosen long transaction on the source connection; clearing the selection
        /// (index -1) does nothing.
        /// </summary>
        private void sourceVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            if (combo.SelectedIndex >= 0)
            {
                IConnection connection = GetSourceConnection();
                if (connection != null)
                {
                    CopyManager.ActiveVersion(connection, combo.Items[combo.SelectedIndex].ToString());
                }
            }
        }

        /// <summary>
        /// Activates the chosen long transaction on the target connection; clearing the selection
        /// does nothing.
        /// </summary>
        private void targetVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            if (combo.SelectedIndex >= 0)
            {
                IConnection connection = GetTargetConnection();
                if (connection != null)
                {
                    CopyManager.ActiveVersion(connection, combo.Items[combo.SelectedIndex].ToString());
                }
            }
        }

        /// <summary>
        /// Links the two trees through SyncTree, fills the combos, then applies any preset
        /// configuration before expanding and selecting the first source node.
        /// </summary>
        private void BulkCopyForm_Load(object sender, EventArgs e)
        {
            SyncTree SynTree = new SyncTree(sourceTreeView, targetTreeView, this);

            InitConnection();

            InitConfiguration();

            sourceTreeView.ExpandAll();
            if (sourceTreeView.Nodes.Count > 0)
            {
                sourceTreeView.SelectedNode = sourceTreeView.Nodes[0];
            }
        }

        private void BulkCopyForm_Shown(object sender, EventArgs e)
        {
            sourceTreeView.Focus();
        }

        /// <summary>
        /// Checks the classes named by a preset configuration. Schemas and classes are matched by
        /// node key, and names not found in the source tree are skipped. With no configuration
        /// nothing changes.
        /// </summary>
        private void InitConfiguration()
        {
            if (configuration == null)
            {
                return;
            }

            int index = -1;
            foreach (BulkCopyItem item in configuration.Items)
            {
                index = sourceTreeView.Nodes.IndexOfKey(item.Schema);
                if (index != -1)
                {
                    TreeNode schemaNode = sourceTreeView.Nodes[index];
                    schemaNode.Expand();
                    foreach (string c in item.Classes)
                    {
                        index = schemaNode.Nodes.IndexOfKey(c);
                        if (index != -1)
                        {
                            TreeNode clsNode = schemaNode.Nodes[index];
                            sourceTreeView.SetState(clsNode as CheckBoxTreeNode, CheckBoxTreeNode.CheckState.Checked);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closing is refused while a copy runs, since the copy still uses the form's trees and
        /// connections.
        /// </summary>
        private void BulkCopyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (copying)
            {
                e.Cancel = true;

                return;
            }

            e.Cancel = false;
        }

        #region Help

        /// <summary>
        /// F1 opens the same help topic as the help button.
        /// </summary>
        private void BulkCopyForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            button5_Click(sender, hlpevent);
        }

        #endregion

        private void btnAddProperty_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke from the worker. ShowDialog blocks until
        /// HideBulkCopyProgressDialog closes it. Then the form is re-enabled and the result
        /// reported, and answering Yes on the result dialog shows the log or a no-log message.
        /// </summary>
        private void ShowBulkCopyProgressDialog()
        {
            if(progressDialog == null)
            {
                progressDialog = new BulkCopyProgressDialog();
            }

            if (progressDialog.ShowDialog() == DialogResult.Cancel)
            {
                MessageBox.Show("Cancel operation hasn't been implemented due to the absence of BulkCopy API support.");
            }

            EnableControls(true);

            UseWaitCursor = false;
            copying = false;
            if (copySucceed)
            {
                BulkCopyResultInfoDialog dialog = new BulkCopyResultInfoDialog();
                dialog.CopiedNum = copiedNum;
                if (dialog.ShowDialog() == DialogResult.Yes)
                {
                    if (!LogFileHelper.Instance.IsEmpty)
                    {
                        DisplayLogFile();
                    }
                    else
                    {
                        ExceptionHandler.Handler.LogMessage(LocalizedStrings.GetString("BulkCopyForm.NoLogMessage"));
                    }
                }
            }
            else
            {
                ExceptionHandler.Handler.Push(exceptionCausedByCopy);
            }
        }

        /// <summary>
        /// Setting OK before closing makes the modal ShowDialog return OK rather than Cancel.
        /// </summary>
        private void HideBulkCopyProgressDialog()
        {
            progressDialog.DialogResult = DialogResult.OK;
            progressDialog.Close();
        }

        /// <summary>
        /// A square with the node's height as its side, placed right after the node's text bounds.
        /// For bounds (10,20,60,16) it is (70,20,16,16).
        /// </summary>
        private Rectangle DownArrowBounds(TreeNode node)
        {
            Rectangle bounds = node.Bounds;

            return new Rectangle(bounds.X + node.Bounds.Width, node.Bounds.Y, node.Bounds.Height, node.Bounds.Height);
        }

        /// <summary>
        /// Covers the text and the arrow square, so blanking during an edit also clears the arrow.
        /// </summary>
        private Rectangle NodeBounds(TreeNode node)
        {
            Rectangle bounds = node.Bounds;
            bounds = Rectangle.Union(bounds, DownArrowBounds(node));

            return bounds;
        }

        /// <summary>
        /// Stores a target name in the node's mapping entry and updates the candidate lists below
        /// it. A schema-level name selects the target schema whose classes and properties become
        /// the children's candidates. A class-level name selects the class whose properties become
        /// its children's candidates. For example, naming a class "Roads" when the target has a
        /// class Roads gives its property nodes Roads' properties as drop-down choices.
        /// </summary>
        private void UpdateExtraInfoNode(TreeNode node, string text)
        {
            if (node != null)
            {
                string path = SyncTree.Utility.GetNodePath(node.TreeView, node);
                if (sourceType == BulkCopyForm.SelectedSource.Layer ||
                    sourceType == BulkCopyForm.SelectedSource.Survey)
                {
                    path = pathMapping.TargetToSrcPathMapping[path];
                }

                ExtraInfoNode extraInfoNode = ExtraInfoManager.Manager.Find(path);
                extraInfoNode.TargetName = text;

                switch (extraInfoNode.Type)
                {
                    case NodeType.Schema:
                    case NodeType.LayerHolder:
                    case NodeType.Survey:
                        {
                            FeatureSchema schema;
                            // Plain schema nodes look up the schema by the entered name. Layer and
                            // survey containers always take the target's first schema and
                            // overwrite the entered name with it, or with the localized default
                            // when the target has no schema.
                            if (extraInfoNode.Type == NodeType.Schema)
                            {
                                schema = CopyManager.GetSchema(extraInfoNode.Schemas, extraInfoNode.TargetName);
                            }
                            else if (extraInfoNode.Schemas != null && extraInfoNode.Schemas.Count > 0)
                            {
                                schema = extraInfoNode.Schemas[0];
                                if (extraInfoNode.Type == NodeType.LayerHolder ||
                                    extraInfoNode.Type == NodeType.Survey)
                                {
                                    extraInfoNode.TargetName = schema.Name;
                                }
                            }
                            else
                            {
                                schema = null;
                                if (extraInfoNode.Type == NodeType.LayerHolder ||
                                    extraInfoNode.Type == NodeType.Survey)
                                {
                                    extraInfoNode.TargetName = LocalizedStrings.GetString("BulkCopyForm.DefaultSchemaName");
                                }
                            }

                            if (schema != null)
                            {
                                foreach (TreeNode childNode in node.Nodes)
                                {
                                    CopyManager.ApplyClassCollection(childNode, schema.Classes);
                                    TreeNode copyFromChild = childNode;
                                    // When the node belongs to the source tree, class names are
                                    // read from its mirrored target node so the target's chosen
                                    // class name is used.
                                    if (childNode.TreeView == sourceTreeView)
                                    {
                                        copyFromChild = SyncTree.Utility.FindNode(targetTreeView, SyncTree.Utility.GetNodePath(sourceTreeView, childNode));
                                    }

                                    foreach (TreeNode grandChildNode in childNode.Nodes)
                                    {
                                        ClassDefinition cls = CopyManager.GetClass(schema.Classes, copyFromChild.Text);
                                        // Property candidates are given only when the target class
                                        // exists and the class node is enabled; otherwise they are
                                        // cleared.
                                        if (cls != null && childNode.Tag != null && childNode.Tag.Equals(TREENODE_ENABLED))
                                        {
                                            CopyManager.ApplyPropertyCollection(grandChildNode, cls.Properties);
                                        }
                                        else
                                        {
                                            CopyManager.ApplyPropertyCollection(grandChildNode, null);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (TreeNode childNode in node.Nodes)
                                {
                                    CopyManager.ApplyClassCollection(childNode, null);
                                    foreach (TreeNode grandChildNode in childNode.Nodes)
                                    {
                                        CopyManager.ApplyPropertyCollection(grandChildNode, null);
                                    }
                                }
                            }

                            break;
                        }
                    case NodeType.Table:
                    case NodeType.Class:
                    case NodeType.Layer:
                    case NodeType.SurveyPointClass:
                        {
                            ClassDefinition cls = CopyManager.GetClass(extraInfoNode.Classes, extraInfoNode.TargetName);
                            if (cls != null)
                            {
                                foreach (TreeNode childNode in node.Nodes)
                                {
                                    CopyManager.ApplyPropertyCollection(childNode, cls.Properties);
                                }
                            }
                            else
                            {
                                foreach (TreeNode childNode in node.Nodes)
                                {
                                    CopyManager.ApplyPropertyCollection(childNode, null);
                                }
                            }

                            break;
                        }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the handlers. The source combo reacts on DropDownClosed, the
        /// two trees are bound to each other, and only the target tree allows label editing. The
        /// save, load, close and help buttons run button2_Click, button1_Click, button4_Click and
        /// button5_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BulkCopyForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.sourceConnectionName = new BulkCopyDataNameComboBoxTree();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.sourceVersion = new System.Windows.Forms.ComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.sourceTreeView = new CheckBoxTreeView();
            this.targetTreeView = new SyncTreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.targetConnectionName = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.targetVersion = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.IgnoreInsertErrors = new System.Windows.Forms.CheckBox();
            this.IgnoreUnmatchedData = new System.Windows.Forms.CheckBox();
            this.IgnoreCoordinateSystem = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.loadButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.closeButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.startCopyButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.classLayerLabel = new System.Windows.Forms.Label();
            this.sourceCoordSysLabel = new System.Windows.Forms.Label();
            this.filterInfoLabel = new System.Windows.Forms.Label();
            this.targetCoordSysLabel = new System.Windows.Forms.Label();
            this.DestinationContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._scheduleTimer = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel6);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel8, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel9, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.splitContainer1, 0, 2);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // tableLayoutPanel8
            // 
            resources.ApplyResources(this.tableLayoutPanel8, "tableLayoutPanel8");
            this.tableLayoutPanel8.Controls.Add(this.label7, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.sourceConnectionName, 1, 0);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // sourceConnectionName
            // 
            resources.ApplyResources(this.sourceConnectionName, "sourceConnectionName");
            this.sourceConnectionName.Name = "sourceConnectionName";
            this.sourceConnectionName.DropDownClosed += new System.EventHandler(this.SourceConnectionName_SelectedIndexChanged);
            // 
            // tableLayoutPanel9
            // 
            resources.ApplyResources(this.tableLayoutPanel9, "tableLayoutPanel9");
            this.tableLayoutPanel9.Controls.Add(this.label8, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.sourceVersion, 1, 0);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // sourceVersion
            // 
            resources.ApplyResources(this.sourceVersion, "sourceVersion");
            this.sourceVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sourceVersion.FormattingEnabled = true;
            this.sourceVersion.Name = "sourceVersion";
            this.sourceVersion.SelectedIndexChanged += new System.EventHandler(this.sourceVersion_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.sourceTreeView);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // sourceTreeView
            // 
            this.sourceTreeView.BindTreeView = this.targetTreeView;
            this.sourceTreeView.CheckBoxes = true;
            resources.ApplyResources(this.sourceTreeView, "sourceTreeView");
            this.sourceTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.sourceTreeView.FullRowSelect = true;
            this.sourceTreeView.HideSelection = false;
            this.sourceTreeView.ImageList = this.imageList1;
            this.sourceTreeView.Name = "sourceTreeView";
            this.sourceTreeView.AfterNodeCheckStateChange += new CheckBoxTreeNodeStateChangeHandler(this.sourceTreeView_AfterNodeCheckStateChange);
            // 
            // targetTreeView
            // 
            this.targetTreeView.BindTreeView = this.sourceTreeView;
            resources.ApplyResources(this.targetTreeView, "targetTreeView");
            this.targetTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.targetTreeView.ForeColor = System.Drawing.Color.Gray;
            this.targetTreeView.FullRowSelect = true;
            this.targetTreeView.HideSelection = false;
            this.targetTreeView.ItemHeight = 16;
            this.targetTreeView.LabelEdit = true;
            this.targetTreeView.Name = "targetTreeView";
            this.targetTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.targetTreeView_DrawNode);
            this.targetTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.targetTreeView_AfterLabelEdit);
            this.targetTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.targetTreeView_MouseUp);
            this.targetTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.targetTreeView_AfterSelect);
            this.targetTreeView.Leave += new System.EventHandler(this.targetTreeView_Leave);
            this.targetTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.targetTreeView_MouseDown);
            this.targetTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.targetTreeView_BeforeLabelEdit);
            this.targetTreeView.MouseLeave += new System.EventHandler(this.targetTreeView_MouseLeave);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "schema_14x14.ico");
            this.imageList1.Images.SetKeyName(1, "data_table.ico");
            this.imageList1.Images.SetKeyName(2, "feature_class_14x14.ico");
            this.imageList1.Images.SetKeyName(3, "property_14x14.ico");
            this.imageList1.Images.SetKeyName(4, "property_geometry_14x14.ico");
            this.imageList1.Images.SetKeyName(5, "survey_data_store_node_14x14.ico");
            this.imageList1.Images.SetKeyName(6, "points_node_14x14.ico");
            this.imageList1.Images.SetKeyName(7, "layer_16x16.ico");
            this.imageList1.Images.SetKeyName(8, "property_from_join_14x14.ico");
            this.imageList1.Images.SetKeyName(9, "calculation_field_14x14.ico");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutPanel7);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.splitContainer2, 0, 2);
            this.tableLayoutPanel7.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.label4);
            this.splitContainer2.Panel2.Controls.Add(this.targetTreeView);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.targetConnectionName);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // targetConnectionName
            // 
            resources.ApplyResources(this.targetConnectionName, "targetConnectionName");
            this.targetConnectionName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.targetConnectionName.FormattingEnabled = true;
            this.targetConnectionName.Name = "targetConnectionName";
            this.targetConnectionName.Sorted = true;
            this.targetConnectionName.SelectedIndexChanged += new System.EventHandler(this.TargetConnectionName_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label12);
            this.panel2.Controls.Add(this.targetVersion);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // targetVersion
            // 
            resources.ApplyResources(this.targetVersion, "targetVersion");
            this.targetVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.targetVersion.FormattingEnabled = true;
            this.targetVersion.Name = "targetVersion";
            this.targetVersion.SelectedIndexChanged += new System.EventHandler(this.targetVersion_SelectedIndexChanged);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.IgnoreInsertErrors, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.IgnoreUnmatchedData, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.IgnoreCoordinateSystem, 0, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // IgnoreInsertErrors
            // 
            resources.ApplyResources(this.IgnoreInsertErrors, "IgnoreInsertErrors");
            this.IgnoreInsertErrors.Name = "IgnoreInsertErrors";
            this.IgnoreInsertErrors.UseVisualStyleBackColor = true;
            // 
            // IgnoreUnmatchedData
            // 
            resources.ApplyResources(this.IgnoreUnmatchedData, "IgnoreUnmatchedData");
            this.IgnoreUnmatchedData.Name = "IgnoreUnmatchedData";
            this.IgnoreUnmatchedData.UseVisualStyleBackColor = true;
            // 
            // IgnoreCoordinateSystem
            // 
            resources.ApplyResources(this.IgnoreCoordinateSystem, "IgnoreCoordinateSystem");
            this.IgnoreCoordinateSystem.Name = "IgnoreCoordinateSystem";
            this.IgnoreCoordinateSystem.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.groupBox4, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.saveButton);
            this.groupBox4.Controls.Add(this.loadButton);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.button2_Click);
            // 
            // loadButton
            // 
            resources.ApplyResources(this.loadButton, "loadButton");
            this.loadButton.Name = "loadButton";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.closeButton, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.helpButton, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.startCopyButton, 1, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.button4_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.button5_Click);
            // 
            // startCopyButton
            // 
            resources.ApplyResources(this.startCopyButton, "startCopyButton");
            this.startCopyButton.Name = "startCopyButton";
            this.startCopyButton.UseVisualStyleBackColor = true;
            this.startCopyButton.Click += new System.EventHandler(this.startCopyButton_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.tableLayoutPanel1.SetColumnSpan(this.label5, 2);
            this.label5.Name = "label5";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.tableLayoutPanel3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.classLayerLabel, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.sourceCoordSysLabel, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.filterInfoLabel, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.targetCoordSysLabel, 0, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // classLayerLabel
            // 
            resources.ApplyResources(this.classLayerLabel, "classLayerLabel");
            this.classLayerLabel.Name = "classLayerLabel";
            // 
            // sourceCoordSysLabel
            // 
            resources.ApplyResources(this.sourceCoordSysLabel, "sourceCoordSysLabel");
            this.sourceCoordSysLabel.Name = "sourceCoordSysLabel";
            // 
            // filterInfoLabel
            // 
            resources.ApplyResources(this.filterInfoLabel, "filterInfoLabel");
            this.filterInfoLabel.Name = "filterInfoLabel";
            this.filterInfoLabel.UseMnemonic = false;
            // 
            // targetCoordSysLabel
            // 
            resources.ApplyResources(this.targetCoordSysLabel, "targetCoordSysLabel");
            this.targetCoordSysLabel.Name = "targetCoordSysLabel";
            // 
            // DestinationContextMenu
            // 
            this.DestinationContextMenu.Name = "DestinationContextMenu";
            resources.ApplyResources(this.DestinationContextMenu, "DestinationContextMenu");
            // 
            // _scheduleTimer
            // 
            this._scheduleTimer.Tick += new System.EventHandler(this._scheduleTimer_Tick);
            // 
            // BulkCopyForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BulkCopyForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.BulkCopyForm_Load);
            this.Shown += new System.EventHandler(this.BulkCopyForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BulkCopyForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BulkCopyForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BulkCopyForm_HelpRequested);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
