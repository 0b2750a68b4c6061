/*
 * A modal Windows Forms dialog lets the user pick a secondary table, pair its columns with columns
 * of a fixed primary table, and choose a left outer or inner join with one-to-one or one-to-many
 * cardinality. It saves the result through FdoApi and UpdateUiApi. Each use starts with one of the
 * InitializeToDefine, InitializeToAppend or InitializeToEdit overloads, which set
 * PrimaryTableName, the native pExtension pointer and the flags that btnOK_Click reads later.
 * Changes in the table tree, the column grid and the radio buttons set m_bChangeRequiringConfirm
 * and rerun EnableDisableControls or UpdateImages. On OK, a null pExtension creates a new
 * extension holding the join; otherwise the join is added to or modified in the existing
 * extension, then committed when m_bRequiresCommit is set.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Gis.GeoSpatialPlatform.UI;
using static MdfModel;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    public partial class JoinsForm : Form
    {
        /// <summary>
        /// The table the join hangs from. It is fixed by the Initialize methods and never chosen in
        /// the dialog; the tree and the grid both read it.
        /// </summary>
        private DataTableDataName PrimaryTableName;
        /// <summary>
        /// The table picked in the tree. It stays null until a table is chosen, and
        /// EnableDisableControls keeps OK and the join options disabled while it is null.
        /// </summary>
        private DataTableDataName SecondaryTableName;
        /// <summary>
        /// The join being edited or created. It is set by InitializeToEdit, or generated in
        /// btnOK_Click from the secondary table name, and is passed to FdoApi.GetPrimaryTable.
        /// </summary>
        private string JoinName;
        /// <summary>
        /// Stored only by the InitializeToDefine overloads and not read anywhere in this class.
        /// </summary>
        private string LayerHandler;

        #region Dialog Controls

        private Button btnCancel;
        private Button btnHelp;
        private Button btnOK;
        private GroupBox JoinTypeGroupBox;
        private RadioButton InnerJoinRadioButton;
        private RadioButton LeftOuterJoinRadioButton;

        private Label PrimaryTableLabel;
        private Label SecondaryTableLabel;
        private Label LeftOuterLabel;
        private Label InnerJoinLabel;

        private PictureBox InnerJoinImage;
        private PictureBox LeftOuterImage;

        private JoinSecondaryKeyComboBoxGrid JoinSecondaryKeyComboBoxGrid;
        private Label PrimaryColumnsLabel;
        private Label SecondaryColumnsLabel;
        private DataNameComboBoxTree SecondaryDataTableComboBoxTree;

        #endregion

        #region Join Data State

        /// <summary>
        /// Native extension that the join is written into. When it is null, btnOK_Click takes the
        /// path that creates a new extension; when it is set, it edits this one.
        /// </summary>
        unsafe private Extension* pExtension;

        /// <summary>
        /// True for define and append, so OK adds a new join. InitializeToEdit clears it, so OK
        /// modifies the named join.
        /// </summary>
        bool CreateJoin = false;
        // Flag for saying when input something that requires confirming.
        bool m_bChangeRequiringConfirm = false;

        /// <summary>
        /// When set, OK commits the extension after writing the join. The constructor leaves it
        /// false; the overloads that fetch or allocate the extension themselves set it.
        /// </summary>
        bool m_bRequiresCommit = false;
        // This is an upgrade operation.
        bool m_bJustCommitExtension = false;

        #endregion

        private GroupBox RelationshipGroupBox;
        private PictureBox OneToManyImage;
        private PictureBox OneToOneImage;
        private Label OneToManyLabel;
        private Label OneToOneLabel;
        private RadioButton OneToManyRadioButton;
        private RadioButton OneToOneRadioButton;
        private Label LabelPrimaryTable;
        private TextBox PrimaryTableEditControl;
        private LinkLabel LearnMoreLinkLabel;
        private System.ComponentModel.Container components;

        #region ctor()

        /// <summary>
        /// All flags start cleared and pExtension starts null. The handlers are attached after
        /// InitializeComponent because the controls they hang on are created there.
        /// </summary>
        unsafe public JoinsForm()
            : base()
        {
            this.pExtension = null;
            this.CreateJoin = false;
            this.m_bChangeRequiringConfirm = false;
            this.m_bRequiresCommit = false;
            this.m_bJustCommitExtension = false;

            InitializeComponent();

            this.HelpRequested += new HelpEventHandler(JoinsForm_HelpRequested);
            // The bitmap must be set first, so the column width can be determined properly.
            this.JoinSecondaryKeyComboBoxGrid.KeyImage = 
                (Image)Resource.Bitmap("KeyField");
            this.SecondaryDataTableComboBoxTree.InitializeTree();
            this.SecondaryDataTableComboBoxTree.SetImageList();

            // These two grid events are attached only after InitializeComponent has set RowCount
            // to 3, so that initial row count neither resizes the form nor marks a change.
            this.JoinSecondaryKeyComboBoxGrid.AttributeSelectionChanged += new EventHandler(AttributeSelectionChanged);
            this.JoinSecondaryKeyComboBoxGrid.RowCountChanged += 
                new EventHandler(OnComboBoxGrid_RowCountChanged);
        }

        #endregion

        #region New Join

        /// <summary>
        /// Define variant that also fetches the named extension. pExtension is then non-null, so
        /// btnOK_Click goes down its edit path with CreateJoin true, which adds a join.
        /// m_bJustCommitExtension makes that path skip the confirmation prompt and commit through
        /// CommitExtensions.
        /// </summary>
        unsafe public void InitializeToDefine(
            string SelectedFeatureSource, string SelectedSchema,
            string SelectedTable, string LayerHandler, string SelectedExtension)
        {
            QualifiedDataName itemSelected = QualifiedDataName.newQualifiedFdoDataName(
                SelectedFeatureSource, SelectedSchema, SelectedTable, null, null, null, null);
            // Only table-type names are accepted as the primary table. For any other type, the
            // captions and PrimaryTableName stay unset, but the flags and extension below are
            // still assigned.
            if (itemSelected.DataNameType == QualifiedDataName.Type.DataTable ||
                itemSelected.DataNameType == QualifiedDataName.Type.FdoTable)
            {
                this.PrimaryTableName = (DataTableDataName)itemSelected;
                this.Text = Resource.String("DefineJoinCaption");
                this.PrimaryTableEditControl.Text = String.Format(
                    Resource.String("QualifiedTableFormattedName"),
                    this.PrimaryTableName.FeatureSource,
                    this.PrimaryTableName.Schema,
                    this.PrimaryTableName.DataTable);

                // The label may grow to the form width less its left offset on both sides, with
                // height capped at 40. For example, X = 12 on a 500-wide form gives a maximum
                // width of 476.
                int padding = (PrimaryTableLabel.Location.X * 2);
                this.PrimaryTableLabel.MaximumSize = 
                    new Size(this.Size.Width - padding, 40);
                this.PrimaryTableLabel.AutoSize = true;

                this.EnableDisableControls();
                this.SecondaryDataTableComboBoxTree.Focus();
                this.CreateJoin = true;
                this.LayerHandler = LayerHandler;
            }
            // The dialog starts with no pending change, so an OK with nothing touched does not
            // count as a modification.
            this.m_bChangeRequiringConfirm = false;
            this.m_bRequiresCommit = true;
            this.m_bJustCommitExtension = true;
            this.pExtension = FdoApi.AllocAndGetFdoExtension(
                itemSelected.FeatureSource, SelectedExtension);
        }
        /// <summary>
        /// Define variant with no extension. pExtension stays null, so OK creates a brand-new
        /// extension and commits it because m_bRequiresCommit is set.
        /// </summary>
        public void InitializeToDefine(
            string SelectedFeatureSource, string SelectedSchema,
            string SelectedTable, string LayerHandler)
        {
            QualifiedDataName itemSelected = QualifiedDataName.newQualifiedFdoDataName(
                SelectedFeatureSource, SelectedSchema, SelectedTable, null, null, null, null);
            if (itemSelected.DataNameType == QualifiedDataName.Type.DataTable ||
                itemSelected.DataNameType == QualifiedDataName.Type.FdoTable)
            {
                this.PrimaryTableName = (DataTableDataName)itemSelected;
                this.Text = Resource.String("DefineJoinCaption");
                this.PrimaryTableEditControl.Text = String.Format(
                    Resource.String("QualifiedTableFormattedName"),
                    this.PrimaryTableName.FeatureSource,
                    this.PrimaryTableName.Schema,
                    this.PrimaryTableName.DataTable);

                int padding = (PrimaryTableLabel.Location.X * 2);
                this.PrimaryTableLabel.MaximumSize =
                    new Size(this.Size.Width - padding, 40);
                this.PrimaryTableLabel.AutoSize = true;

                this.EnableDisableControls();
                this.SecondaryDataTableComboBoxTree.Focus();
                this.CreateJoin = true;
                this.LayerHandler = LayerHandler;
            }
            this.m_bChangeRequiringConfirm = false;
            this.m_bRequiresCommit = true;
        }
        /// <summary>
        /// Appends to an extension that the caller supplies. The primary table is read back from
        /// that extension. This overload does not change m_bRequiresCommit, so whether OK commits
        /// depends on which path reached it.
        /// </summary>
        unsafe public void InitializeToAppend(
            string SelectedFeatureSource,
            Extension* pExtension)
        {
            this.pExtension = pExtension;
            DataTableDataName runtimePrimaryDefinition =
                FdoApi.GetPrimaryJoinTable(SelectedFeatureSource, pExtension);
            PrimaryTableName = runtimePrimaryDefinition;
            // A null primary definition leaves the dialog with its default captions and CreateJoin
            // false, but pExtension is still kept.
            if (null != runtimePrimaryDefinition)
            {
                this.Text = Resource.String("DefineJoinCaption");
                this.PrimaryTableEditControl.Text = String.Format(
                    Resource.String("QualifiedTableFormattedName"),
                    this.PrimaryTableName.FeatureSource,
                    this.PrimaryTableName.Schema,
                    this.PrimaryTableName.DataTable);
                
                int padding = (PrimaryTableLabel.Location.X * 2);
                this.PrimaryTableLabel.MaximumSize = 
                    new Size(this.Size.Width - padding, 40);
                this.PrimaryTableLabel.AutoSize = true;

                this.EnableDisableControls();
                this.SecondaryDataTableComboBoxTree.Focus();
                this.CreateJoin = true;
            }
            this.m_bChangeRequiringConfirm = false;
        }

        /// <summary>
        /// Fetches the extension itself. It delegates only when the allocation returned a pointer,
        /// and only then asks OK to commit. With a null result, the form is left uninitialized.
        /// </summary>
        unsafe public void InitializeToAppend(
            string SelectedFeatureSource,
            string SelectedExtension)
        {
            Extension* pExtension =
                FdoApi.AllocAndGetFdoExtension(SelectedFeatureSource, SelectedExtension);
            if (IntPtr.Zero != (IntPtr)pExtension)
            {
                this.InitializeToAppend(
                    SelectedFeatureSource,
                    pExtension);

                this.m_bRequiresCommit = true;
            }
        }

        /// <summary>
        /// Loads an existing join into the controls: the primary table, the secondary table in the
        /// tree, the saved column pairs in the grid, the join type and the cardinality. pExtension
        /// is the caller's extension.
        /// </summary>
        unsafe public void InitializeToEdit(
            string SelectedFeatureSource,
            Extension* pExtension,
            string SelectedJoin)
        {
            this.pExtension = pExtension;

            DataTableDataName runtimePrimaryDefinition =
                FdoApi.GetPrimaryJoinTable(SelectedFeatureSource, pExtension);
            this.PrimaryTableName = runtimePrimaryDefinition;
            if (null != runtimePrimaryDefinition)
            {
                this.PrimaryTableEditControl.Text = String.Format(
                    Resource.String("QualifiedTableFormattedName"),
                    this.PrimaryTableName.FeatureSource,
                    this.PrimaryTableName.Schema,
                    runtimePrimaryDefinition.DataTable);
                
                int padding = (PrimaryTableLabel.Location.X * 2);
                this.PrimaryTableLabel.MaximumSize =
                    new Size(this.Size.Width - padding, 40);
                this.PrimaryTableLabel.AutoSize = true;

                this.JoinName = SelectedJoin;
                this.Text = Resource.String("EditJoinCaption");

                DataTableDataName runtimeSecondaryDefinition =
                    FdoApi.GetDataTableName(pExtension, SelectedJoin);
                // SecondaryTableName is assigned before the tree selection. If setting the
                // selection runs ComboBox_SelChanged, that handler then sees an unchanged table
                // and does not reset the grid.
                this.SecondaryTableName = runtimeSecondaryDefinition;
                this.SecondaryDataTableComboBoxTree.SelectedDataName = runtimeSecondaryDefinition;
                ArrayList savedAttributePairs =
                    FdoApi.GetSelectedJoinAttributePairs(pExtension, SelectedJoin);
                // Without saved pairs, the grid stays empty and CreateJoin keeps its prior value,
                // which is false from the constructor.
                if (null != savedAttributePairs)
                {
                    // The grid needs both class definitions and the saved pairs before Reset,
                    // which rebuilds its rows from them.
                    this.JoinSecondaryKeyComboBoxGrid.PrimaryClasses =
                        FdoApi.GetPrimaryTable(this.PrimaryTableName.FeatureSource, pExtension, this.JoinName);
                    this.JoinSecondaryKeyComboBoxGrid.SecondaryClass = FdoApi.GetFdoClass(
                        this.SecondaryTableName.FeatureSource,
                        this.SecondaryTableName.Schema,
                        this.SecondaryTableName.DataTable);
                    this.JoinSecondaryKeyComboBoxGrid.SelectedAttributesPairs =
                        savedAttributePairs;
                    this.JoinSecondaryKeyComboBoxGrid.Reset();

                    this.CreateJoin = false;

                    AttributeRelate* attributeRelate =
                        FdoApi.GetAttributeRelate(pExtension, SelectedJoin);
                    if (null != attributeRelate)
                    {
                        // The two join-type buttons are set from one join-type read. Any type
                        // other than LeftOuter shows as Inner.
                        bool value =
                            (AttributeRelate.RelateType.LeftOuter ==
                             FdoApi.GetJoinType(attributeRelate));
                        this.LeftOuterJoinRadioButton.Checked = value;
                        value =
                            (AttributeRelate.RelateType.LeftOuter !=
                             FdoApi.GetJoinType(attributeRelate));
                        this.InnerJoinRadioButton.Checked = value;
                        // One-to-many is shown whenever the relate is not reported as one-to-one.
                        if (FdoApi.GetCardinalityIsOneToOne(attributeRelate))
                        {
                            this.OneToOneRadioButton.Checked = true;
                        }
                        else
                        {
                            this.OneToManyRadioButton.Checked = true;
                        }
                    }
                }

                this.EnableDisableControls();
                this.SecondaryDataTableComboBoxTree.Focus();
                // Setting the radio buttons above fires their CheckedChanged handlers, which set
                // this flag. Clearing it here means an untouched edit closes without confirming or
                // writing.
                this.m_bChangeRequiringConfirm = false;
            }
        }

        /// <summary>
        /// Edit variant that fetches the extension itself. It marks the result for commit only when
        /// the extension was obtained.
        /// </summary>
        unsafe public void InitializeToEdit(
            string SelectedFeatureSource,
            string SelectedExtension,
            string SelectedJoin)
        {
            Extension* pExtension =
                FdoApi.AllocAndGetFdoExtension(SelectedFeatureSource, SelectedExtension);
            if (IntPtr.Zero != (IntPtr)pExtension)
            {
                this.InitializeToEdit(
                    SelectedFeatureSource,
                    pExtension,
                    SelectedJoin);

                this.m_bRequiresCommit = true;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Recomputes which controls are usable from the current secondary table and grid rows.
        /// Callers run it after any selection change. It always ends with UpdateImages so the
        /// pictures match the enabled state.
        /// </summary>
        protected void EnableDisableControls()
        {
            // With no secondary table there is nothing to pair, so everything join-related is
            // disabled.
            if (null == this.SecondaryTableName)
            {
                this.btnOK.Enabled = false;

                this.JoinSecondaryKeyComboBoxGrid.Enabled = false;

                this.LeftOuterJoinRadioButton.Enabled = false;
                this.InnerJoinRadioButton.Enabled = false;

                this.OneToOneRadioButton.Enabled = false;
                this.OneToManyRadioButton.Enabled = false;

                this.UpdateImages();
                return;
            }

            // The grid and the join options are usable only when both feature sources are
            // relational tables.
            bool bSecondaryRequired = 
                FdoApi.IsRelationalTable(this.PrimaryTableName.FeatureSource) &&
                FdoApi.IsRelationalTable(this.SecondaryTableName.FeatureSource);
            this.JoinSecondaryKeyComboBoxGrid.Enabled = bSecondaryRequired;

            bool bAnySet = false;
            bool bAllRowsComplete = true;
            // Walks the rows: a row counts as set when its primary combo index is above 0. A set
            // row whose secondary index is 0 or less stops the scan. Example: rows (2,1), (0,0),
            // (3,0) give bAnySet true, then the third row clears bAllRowsComplete, so OK stays
            // disabled.
            for (int indexRow = 0; indexRow < this.JoinSecondaryKeyComboBoxGrid.RowCount; indexRow++)
            {
                ComboBoxGridRow row = this.JoinSecondaryKeyComboBoxGrid.GetRow(indexRow);
                if (0 < row.ComboBoxPrimary.SelectedIndex)
                {
                    if (0 >= row.ComboBoxSecondary.SelectedIndex)
                    {
                        // A primary column without its secondary column.
                        bAllRowsComplete = false;
                        break;
                    }
                    bAnySet = true;
                }
            }

            // OK needs relational sources, at least one complete pair, and no half-filled row.
            this.btnOK.Enabled =
                bSecondaryRequired &&
                bAnySet &&
                bAllRowsComplete;

            this.LeftOuterJoinRadioButton.Enabled = bSecondaryRequired;
            this.InnerJoinRadioButton.Enabled = bSecondaryRequired;

            this.OneToOneRadioButton.Enabled = bSecondaryRequired;
            this.OneToManyRadioButton.Enabled = bSecondaryRequired;

            this.UpdateImages();
        }

        /// <summary>
        /// Chooses the bright or the dimmed bitmap for each of the four pictures. The enabled state
        /// of LeftOuterJoinRadioButton stands for all four, since EnableDisableControls enables the
        /// four buttons together.
        /// </summary>
        protected void UpdateImages()
        {
            bool isEnabled = this.LeftOuterJoinRadioButton.Enabled;
            bool isChecked ;
            string type;

            bool isOneToOne;

            isChecked = this.LeftOuterJoinRadioButton.Checked;
            isOneToOne = this.OneToOneRadioButton.Checked;

            // The inner image uses the negation of the left outer check rather than its own
            // button, which relies on the two buttons being one radio pair in JoinTypeGroupBox.
            // One-to-many is handled the same way.
            type = (isEnabled && isChecked ? "join_type_left_outer" : "join_type_left_outer_dim");
            this.LeftOuterImage.Image = (Image)Resource.Bitmap(type);

            type = (isEnabled && !isChecked ? "join_type_inner" : "join_type_inner_dim");
            this.InnerJoinImage.Image = (Image)Resource.Bitmap(type);

            type = (isEnabled && isOneToOne ? "join_relationship_one_to_one" : "join_relationship_one_to_one_dim");
            this.OneToOneImage.Image = (Image)Resource.Bitmap(type);

            type = (isEnabled && !isOneToOne ? "join_relationship_one_to_many" : "join_relationship_one_to_many_dim");
            this.OneToManyImage.Image = (Image)Resource.Bitmap(type);
        }

        /// <summary>
        /// Builds and lays out the controls from the form's resources and wires the designer
        /// events. It then sets the grid to three rows before the constructor attaches
        /// RowCountChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JoinsForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.JoinTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.InnerJoinImage = new System.Windows.Forms.PictureBox();
            this.LeftOuterImage = new System.Windows.Forms.PictureBox();
            this.InnerJoinLabel = new System.Windows.Forms.Label();
            this.LeftOuterLabel = new System.Windows.Forms.Label();
            this.InnerJoinRadioButton = new System.Windows.Forms.RadioButton();
            this.LeftOuterJoinRadioButton = new System.Windows.Forms.RadioButton();
            this.PrimaryTableLabel = new System.Windows.Forms.Label();
            this.SecondaryTableLabel = new System.Windows.Forms.Label();
            this.PrimaryColumnsLabel = new System.Windows.Forms.Label();
            this.SecondaryColumnsLabel = new System.Windows.Forms.Label();
            this.SecondaryDataTableComboBoxTree = new Autodesk.Gis.Map.UI.DataNameComboBoxTree();
            this.JoinSecondaryKeyComboBoxGrid = new Autodesk.Gis.GeoSpatialPlatform.UI.JoinSecondaryKeyComboBoxGrid();
            this.RelationshipGroupBox = new System.Windows.Forms.GroupBox();
            this.OneToManyImage = new System.Windows.Forms.PictureBox();
            this.OneToOneImage = new System.Windows.Forms.PictureBox();
            this.OneToManyLabel = new System.Windows.Forms.Label();
            this.OneToOneLabel = new System.Windows.Forms.Label();
            this.OneToManyRadioButton = new System.Windows.Forms.RadioButton();
            this.OneToOneRadioButton = new System.Windows.Forms.RadioButton();
            this.LabelPrimaryTable = new System.Windows.Forms.Label();
            this.PrimaryTableEditControl = new System.Windows.Forms.TextBox();
            this.LearnMoreLinkLabel = new System.Windows.Forms.LinkLabel();
            this.JoinTypeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InnerJoinImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftOuterImage)).BeginInit();
            this.RelationshipGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OneToManyImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneToOneImage)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // JoinTypeGroupBox
            // 
            resources.ApplyResources(this.JoinTypeGroupBox, "JoinTypeGroupBox");
            this.JoinTypeGroupBox.Controls.Add(this.InnerJoinImage);
            this.JoinTypeGroupBox.Controls.Add(this.LeftOuterImage);
            this.JoinTypeGroupBox.Controls.Add(this.InnerJoinLabel);
            this.JoinTypeGroupBox.Controls.Add(this.LeftOuterLabel);
            this.JoinTypeGroupBox.Controls.Add(this.InnerJoinRadioButton);
            this.JoinTypeGroupBox.Controls.Add(this.LeftOuterJoinRadioButton);
            this.JoinTypeGroupBox.Name = "JoinTypeGroupBox";
            this.JoinTypeGroupBox.TabStop = false;
            // 
            // InnerJoinImage
            // 
            resources.ApplyResources(this.InnerJoinImage, "InnerJoinImage");
            this.InnerJoinImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.InnerJoinImage.Name = "InnerJoinImage";
            this.InnerJoinImage.TabStop = false;
            this.InnerJoinImage.Click += new System.EventHandler(this.imageInnerJoin_Click);
            // 
            // LeftOuterImage
            // 
            resources.ApplyResources(this.LeftOuterImage, "LeftOuterImage");
            this.LeftOuterImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LeftOuterImage.Name = "LeftOuterImage";
            this.LeftOuterImage.TabStop = false;
            this.LeftOuterImage.Click += new System.EventHandler(this.imageLeftOuter_Click);
            // 
            // InnerJoinLabel
            // 
            resources.ApplyResources(this.InnerJoinLabel, "InnerJoinLabel");
            this.InnerJoinLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.InnerJoinLabel.MaximumSize = new System.Drawing.Size(224, 64);
            this.InnerJoinLabel.Name = "InnerJoinLabel";
            // 
            // LeftOuterLabel
            // 
            resources.ApplyResources(this.LeftOuterLabel, "LeftOuterLabel");
            this.LeftOuterLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.LeftOuterLabel.MaximumSize = new System.Drawing.Size(224, 64);
            this.LeftOuterLabel.Name = "LeftOuterLabel";
            // 
            // InnerJoinRadioButton
            // 
            resources.ApplyResources(this.InnerJoinRadioButton, "InnerJoinRadioButton");
            this.InnerJoinRadioButton.Name = "InnerJoinRadioButton";
            this.InnerJoinRadioButton.UseVisualStyleBackColor = true;
            this.InnerJoinRadioButton.MouseLeave += new System.EventHandler(this.InnerJoinRadioButton_MouseLeave);
            this.InnerJoinRadioButton.MouseEnter += new System.EventHandler(this.InnerJoinRadioButton_MouseEnter);
            this.InnerJoinRadioButton.CheckedChanged += new System.EventHandler(this.InnerJoinRadioButton_CheckedChanged);
            // 
            // LeftOuterJoinRadioButton
            // 
            resources.ApplyResources(this.LeftOuterJoinRadioButton, "LeftOuterJoinRadioButton");
            this.LeftOuterJoinRadioButton.Checked = true;
            this.LeftOuterJoinRadioButton.Name = "LeftOuterJoinRadioButton";
            this.LeftOuterJoinRadioButton.TabStop = true;
            this.LeftOuterJoinRadioButton.UseVisualStyleBackColor = true;
            this.LeftOuterJoinRadioButton.MouseEnter += new System.EventHandler(this.LeftOuterRadioButton_MouseEnter);
            this.LeftOuterJoinRadioButton.MouseLeave += new System.EventHandler(this.LeftOuterRadioButton_MouseLeave);
            this.LeftOuterJoinRadioButton.CheckedChanged += new System.EventHandler(this.LeftOuterJoinRadioButton_CheckedChanged);
            // 
            // PrimaryTableLabel
            // 
            resources.ApplyResources(this.PrimaryTableLabel, "PrimaryTableLabel");
            this.PrimaryTableLabel.Name = "PrimaryTableLabel";
            // 
            // SecondaryTableLabel
            // 
            resources.ApplyResources(this.SecondaryTableLabel, "SecondaryTableLabel");
            this.SecondaryTableLabel.Name = "SecondaryTableLabel";
            // 
            // PrimaryColumnsLabel
            // 
            resources.ApplyResources(this.PrimaryColumnsLabel, "PrimaryColumnsLabel");
            this.PrimaryColumnsLabel.Name = "PrimaryColumnsLabel";
            // 
            // SecondaryColumnsLabel
            // 
            resources.ApplyResources(this.SecondaryColumnsLabel, "SecondaryColumnsLabel");
            this.SecondaryColumnsLabel.Name = "SecondaryColumnsLabel";
            // 
            // SecondaryDataTableComboBoxTree
            // 
            resources.ApplyResources(this.SecondaryDataTableComboBoxTree, "SecondaryDataTableComboBoxTree");
            this.SecondaryDataTableComboBoxTree.AbsoluteChildrenSelectableOnly = true;
            this.SecondaryDataTableComboBoxTree.AutoExpand = true;
            this.SecondaryDataTableComboBoxTree.BranchSeparator = null;
            this.SecondaryDataTableComboBoxTree.Expanded = false;
            this.SecondaryDataTableComboBoxTree.FullPathText = true;
            this.SecondaryDataTableComboBoxTree.Imagelist = null;
            this.SecondaryDataTableComboBoxTree.Name = "SecondaryDataTableComboBoxTree";
            this.SecondaryDataTableComboBoxTree.SelectedDataName = null;
            this.SecondaryDataTableComboBoxTree.SelectedNode = null;
            this.SecondaryDataTableComboBoxTree.SelectionChanged += new System.EventHandler(this.ComboBox_SelChanged);
            // 
            // JoinSecondaryKeyComboBoxGrid
            // 
            resources.ApplyResources(this.JoinSecondaryKeyComboBoxGrid, "JoinSecondaryKeyComboBoxGrid");
            this.JoinSecondaryKeyComboBoxGrid.KeyImage = null;
            this.JoinSecondaryKeyComboBoxGrid.Name = "JoinSecondaryKeyComboBoxGrid";
            this.JoinSecondaryKeyComboBoxGrid.SelectedAttributesPairs = ((System.Collections.ArrayList)(resources.GetObject("JoinSecondaryKeyComboBoxGrid.SelectedAttributesPairs")));
            this.JoinSecondaryKeyComboBoxGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // RelationshipGroupBox
            // 
            resources.ApplyResources(this.RelationshipGroupBox, "RelationshipGroupBox");
            this.RelationshipGroupBox.Controls.Add(this.OneToManyImage);
            this.RelationshipGroupBox.Controls.Add(this.OneToOneImage);
            this.RelationshipGroupBox.Controls.Add(this.OneToManyLabel);
            this.RelationshipGroupBox.Controls.Add(this.OneToOneLabel);
            this.RelationshipGroupBox.Controls.Add(this.OneToManyRadioButton);
            this.RelationshipGroupBox.Controls.Add(this.OneToOneRadioButton);
            this.RelationshipGroupBox.Name = "RelationshipGroupBox";
            this.RelationshipGroupBox.TabStop = false;
            // 
            // OneToManyImage
            // 
            resources.ApplyResources(this.OneToManyImage, "OneToManyImage");
            this.OneToManyImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OneToManyImage.Name = "OneToManyImage";
            this.OneToManyImage.TabStop = false;
            this.OneToManyImage.Click += new System.EventHandler(this.imageOneToMany_Click);
            // 
            // OneToOneImage
            // 
            resources.ApplyResources(this.OneToOneImage, "OneToOneImage");
            this.OneToOneImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OneToOneImage.Name = "OneToOneImage";
            this.OneToOneImage.TabStop = false;
            this.OneToOneImage.Click += new System.EventHandler(this.imageOneToOne_Click);
            // 
            // OneToManyLabel
            // 
            resources.ApplyResources(this.OneToManyLabel, "OneToManyLabel");
            this.OneToManyLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.OneToManyLabel.MaximumSize = new System.Drawing.Size(224, 64);
            this.OneToManyLabel.Name = "OneToManyLabel";
            // 
            // OneToOneLabel
            // 
            resources.ApplyResources(this.OneToOneLabel, "OneToOneLabel");
            this.OneToOneLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.OneToOneLabel.MaximumSize = new System.Drawing.Size(224, 64);
            this.OneToOneLabel.Name = "OneToOneLabel";
            // 
            // OneToManyRadioButton
            // 
            resources.ApplyResources(this.OneToManyRadioButton, "OneToManyRadioButton");
            this.OneToManyRadioButton.Name = "OneToManyRadioButton";
            this.OneToManyRadioButton.UseVisualStyleBackColor = true;
            this.OneToManyRadioButton.MouseLeave += new System.EventHandler(this.OneToManyRadioButton_MouseLeave);
            this.OneToManyRadioButton.MouseEnter += new System.EventHandler(this.OneToManyRadioButton_MouseEnter);
            this.OneToManyRadioButton.CheckedChanged += new System.EventHandler(this.OneToManyRadioButton_CheckedChanged);
            // 
            // OneToOneRadioButton
            // 
            resources.ApplyResources(this.OneToOneRadioButton, "OneToOneRadioButton");
            this.OneToOneRadioButton.Checked = true;
            this.OneToOneRadioButton.Name = "OneToOneRadioButton";
            this.OneToOneRadioButton.TabStop = true;
            this.OneToOneRadioButton.UseVisualStyleBackColor = true;
            this.OneToOneRadioButton.MouseLeave += new System.EventHandler(this.OneToOneRadioButton_MouseLeave);
            this.OneToOneRadioButton.MouseEnter += new System.EventHandler(this.OneToOneRadioButton_MouseEnter);
            this.OneToOneRadioButton.CheckedChanged += new System.EventHandler(this.OneToOneRadioButton_CheckedChanged);
            // 
            // LabelPrimaryTable
            // 
            resources.ApplyResources(this.LabelPrimaryTable, "LabelPrimaryTable");
            this.LabelPrimaryTable.Name = "LabelPrimaryTable";
            // 
            // PrimaryTableEditControl
            // 
            resources.ApplyResources(this.PrimaryTableEditControl, "PrimaryTableEditControl");
            this.PrimaryTableEditControl.Name = "PrimaryTableEditControl";
            this.PrimaryTableEditControl.ReadOnly = true;
            this.PrimaryTableEditControl.TabStop = false;
            // 
            // LearnMoreLinkLabel
            // 
            resources.ApplyResources(this.LearnMoreLinkLabel, "LearnMoreLinkLabel");
            this.LearnMoreLinkLabel.Name = "LearnMoreLinkLabel";
            this.LearnMoreLinkLabel.TabStop = true;
            this.LearnMoreLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            this.LearnMoreLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelLearnMore_LinkClicked);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LearnMoreLinkLabel);
            this.Controls.Add(this.PrimaryTableEditControl);
            this.Controls.Add(this.LabelPrimaryTable);
            this.Controls.Add(this.RelationshipGroupBox);
            this.Controls.Add(this.SecondaryColumnsLabel);
            this.Controls.Add(this.PrimaryColumnsLabel);
            this.Controls.Add(this.SecondaryDataTableComboBoxTree);
            this.Controls.Add(this.JoinSecondaryKeyComboBoxGrid);
            this.Controls.Add(this.SecondaryTableLabel);
            this.Controls.Add(this.PrimaryTableLabel);
            this.Controls.Add(this.JoinTypeGroupBox);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JoinsForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.JoinsForm_Load);
            this.JoinTypeGroupBox.ResumeLayout(false);
            this.JoinTypeGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InnerJoinImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftOuterImage)).EndInit();
            this.RelationshipGroupBox.ResumeLayout(false);
            this.RelationshipGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OneToManyImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OneToOneImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            this.JoinSecondaryKeyComboBoxGrid.RowCount = 3;
        }


        #region Help button supprt

        /// <summary>
        /// Full path of the help file, copied from the null-terminated native character buffer that
        /// FdoApi returns.
        /// </summary>
        private unsafe string HelpFile
        {
            get
            {
                char* pHelpFileName = FdoApi.GetHelpFileName();
                string helpFile = new string(pHelpFileName);
                return helpFile;
            }
        }

        /// <summary>
        /// The folder part of HelpFile. For example, a help file path ending in "/help/map.chm"
        /// yields the path ending in "/help".
        /// </summary>
        private string HelpFilePath
        {
            get
            {
                return System.IO.Path.GetDirectoryName(HelpFile);
            }
        }

        /// <summary>
        /// Fixed topic that both F1 and the Help button open.
        /// </summary>
        private string HelpTopic
        {
            get
            {
                string helpTopic = "create_a_join_dialog_box";
                return helpTopic;
            }
        }

        private void ShowHelpForThisDialog()
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(
                this.HelpFile,
                this.HelpTopic);
        }

        private void JoinsForm_HelpRequested(object sender, HelpEventArgs e)
        {
            this.ShowHelpForThisDialog();
        }

        #endregion

        /// <summary>
        /// Raised by the grid when a column pair changes. It marks the join as modified and
        /// rechecks whether OK may be pressed.
        /// </summary>
        private void AttributeSelectionChanged(object sender, EventArgs e)
        {
            this.m_bChangeRequiringConfirm = true;
            this.EnableDisableControls();
        }

        /// <summary>
        /// Writes the join and closes on success. A failed write sets DialogResult None, so the
        /// modal dialog stays open and the user can adjust and retry.
        /// </summary>
        unsafe private void btnOK_Click(object sender, EventArgs e)
        {
            // If Cancel is already the result, the dialog is closing and OK writes nothing.
            if (DialogResult == DialogResult.Cancel)
            {
                return;
            }
            bool bSucceeded = false;

            ArrayList selectedAttributePairs =
                this.JoinSecondaryKeyComboBoxGrid.SelectedAttributesPairs;
            AttributeRelate.RelateType joinType =
                (LeftOuterJoinRadioButton.Checked ?
                 AttributeRelate.RelateType.LeftOuter :
                 AttributeRelate.RelateType.Inner);
            DataTableDataName primaryTable =
                PrimaryTableName;
            DataTableDataName secondaryTable =
                SecondaryTableName;

            Extension* pExtensionMjr = this.pExtension;
            // A null extension comes only from the InitializeToDefine overload without an
            // extension name. A new extension is then built around the join.
            if (IntPtr.Zero == (IntPtr)pExtensionMjr)
            {
                //
                // Append code
                //
                string extensionName = primaryTable.DataTable + "_Joins";
                // The base name is the primary table name plus "_Joins", for example
                // "Parcels_Joins". FdoApi turns it into the extension name actually used.
                string schemaName =
                    FdoApi.GenerateNewExtensionName(primaryTable.FeatureSource, extensionName);

                this.JoinName = FdoApi.GenerateNewJoinName(pExtensionMjr, secondaryTable.DataTable);

                Extension* pNewExtension = UpdateUiApi.hAttachTableData(
                    schemaName,
                    this.JoinName,
                    primaryTable,
                    secondaryTable,
                    selectedAttributePairs,
                    joinType,
                    OneToOneRadioButton.Checked);
                // hAttachTableData reports success by returning a non-null extension.
                bSucceeded = (IntPtr.Zero != (IntPtr)pNewExtension);
                if (bSucceeded && this.m_bRequiresCommit)
                {
                    bSucceeded = FdoApi.CommitNewExtension(primaryTable.FeatureSource, pNewExtension);
                }

                // PostProcessNewExtension runs with the generated name whether or not the attach
                // and commit succeeded.
                PostProcessNewExtension(schemaName);
                DialogResult = (bSucceeded ? DialogResult.OK : DialogResult.None);
            }
            else 
            {
                //
                // Edit code
                //
                if (this.m_bChangeRequiringConfirm)
                {
                    // No confirmation is asked when m_bJustCommitExtension is set. If the user
                    // declines, DialogResult None keeps the dialog open (btnOK carries no
                    // DialogResult of its own).
                    if (!this.m_bJustCommitExtension &&
                        !ConfirmUi.ModifyJoin(
                            primaryTable.FeatureSource,
                            new string(FdoApi.GetStringChars(FdoApi.GetExtensionName(pExtensionMjr))),
                            JoinName))
                    {
                        DialogResult = DialogResult.None;
                        return;
                    }

                    // CreateJoin set on this path means a define or append, so the join is added.
                    // Otherwise the join loaded by InitializeToEdit is rewritten under the same
                    // JoinName.
                    if (CreateJoin)
                    {
                        this.JoinName =
                            FdoApi.GenerateNewJoinName(pExtensionMjr, secondaryTable.DataTable);

                        bSucceeded = UpdateUiApi.hAddDefinedJoin(
                            pExtensionMjr,
                            this.JoinName,
                            primaryTable,
                            secondaryTable,
                            selectedAttributePairs,
                            joinType,
                            OneToOneRadioButton.Checked);
                    }
                    else 
                    {
                        bSucceeded = UpdateUiApi.hModifyDefinedJoin(
                            pExtensionMjr,
                            this.JoinName,
                            primaryTable,
                            secondaryTable,
                            selectedAttributePairs,
                            joinType,
                            OneToOneRadioButton.Checked);
                    }
                    // Commit happens only after a successful write, and only when the dialog was
                    // asked to commit. With m_bJustCommitExtension set, all extensions of the
                    // feature source are committed rather than this one.
                    if (bSucceeded && this.m_bRequiresCommit)
                    {
                        if (!this.m_bJustCommitExtension)
                        {
                            bSucceeded =
                                FdoApi.CommitExtension(
                                    primaryTable.FeatureSource,
                                    pExtensionMjr);
                        }
                        else
                        {
                            bSucceeded =
                                FdoApi.CommitExtensions(primaryTable.FeatureSource);
                        }
                    }

                    DialogResult = (bSucceeded ? DialogResult.OK : DialogResult.None);
                }
                else
                {
                    // Nothing changed: the dialog closes with OK and writes nothing.
                    DialogResult = DialogResult.OK;
                }
            }

            // Only a successful write closes the form here. Failure leaves DialogResult None and
            // the dialog open.
            if (bSucceeded)
            {
                Close();
            }
        }
        
        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.ShowHelpForThisDialog();
        }

        /// <summary>
        /// btnCancel already carries DialogResult.Cancel, so Close ends the dialog with that
        /// result.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clicking a picture selects its radio button. The button's CheckedChanged handler then
        /// refreshes the images; the flag is also set here directly.
        /// </summary>
        private void imageLeftOuter_Click(object sender, EventArgs e)
        {
            this.m_bChangeRequiringConfirm = true;
            this.LeftOuterJoinRadioButton.Checked = true;
        }

        private void imageInnerJoin_Click(object sender, EventArgs e)
        {
            this.m_bChangeRequiringConfirm = true;
            this.InnerJoinRadioButton.Checked = true;
        }

        private void imageOneToOne_Click(object sender, EventArgs e)
        {
            this.m_bChangeRequiringConfirm = true;
            this.OneToOneRadioButton.Checked = true;
        }

        private void imageOneToMany_Click(object sender, EventArgs e)
        {
            this.m_bChangeRequiringConfirm = true;
            this.OneToManyRadioButton.Checked = true;
        }

        private void JoinsForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reacts to a new pick in the secondary-table tree. It asks before joining a table to
        /// itself, loads the class definitions of both tables into the grid when the table really
        /// changed, and then reruns EnableDisableControls.
        /// </summary>
        unsafe private void ComboBox_SelChanged(object sender, EventArgs e)
        {
            QualifiedDataName selection = this.SecondaryDataTableComboBoxTree.SelectedDataName;
            if (null != selection)
            {
                if (selection.DataNameType == QualifiedDataName.Type.DataTable ||
                    selection.DataNameType == QualifiedDataName.Type.FdoTable)
                {
                    // Picking the primary table again needs a Yes. No is the default button, and
                    // answering No restores the previous selection, which may be null.
                    if (selection.Equals(this.PrimaryTableName))
                    {
                        string sCaption = Resource.String("SameTableConfirmationCaption");
                        if (MessageBox.Show(Resource.String("SameTableConfirmationMessage"), 
                            sCaption,
                            MessageBoxButtons.YesNo, 
                            MessageBoxIcon.None, 
                            MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            this.SecondaryDataTableComboBoxTree.SelectedDataName = this.SecondaryTableName;
                            this.SecondaryDataTableComboBoxTree.Focus();
                            this.EnableDisableControls();
                            return;
                        }                        
                    }
                    // Any accepted table pick counts as a change, even if it is the same table as
                    // before.
                    this.m_bChangeRequiringConfirm = true;
                    DataTableDataName newSecondaryDefinition = (DataTableDataName)selection;
                    DataTableDataName priorSecondaryDefinition = this.SecondaryTableName;
                    // The grid is rebuilt only for a different table, so reselecting the current
                    // table keeps the pairs already entered.
                    if (null == priorSecondaryDefinition ||
                        !priorSecondaryDefinition.Equals(newSecondaryDefinition))
                    {
                        // With no extension yet, the grid gets a one-entry dictionary holding the
                        // primary class under an empty key. If that class cannot be found, the
                        // grid keeps its earlier primary classes.
                        if (null == this.pExtension)
                        {
                            ClassDefinition primaryClass =
                                FdoApi.GetFdoClass(
                                    this.PrimaryTableName.FeatureSource,
                                    PrimaryTableName.Schema,
                                    PrimaryTableName.DataTable);
                            if (null != primaryClass)
                            {
                                ClassDefinitionDictionary runtimeClasses =
                                    new ClassDefinitionDictionary();

                                runtimeClasses.Add(String.Empty, primaryClass);
                                this.JoinSecondaryKeyComboBoxGrid.PrimaryClasses = runtimeClasses;
                            }
                        }
                        else
                        {
                            // With an extension, the primary classes come from FdoApi for the
                            // current JoinName.
                            this.JoinSecondaryKeyComboBoxGrid.PrimaryClasses =
                                FdoApi.GetPrimaryTable(this.PrimaryTableName.FeatureSource, this.pExtension, this.JoinName);
                        }
                        this.SecondaryTableName = (DataTableDataName)selection;
                        this.JoinSecondaryKeyComboBoxGrid.SecondaryClass = FdoApi.GetFdoClass(
                            this.SecondaryTableName.FeatureSource,
                            this.SecondaryTableName.Schema,
                            newSecondaryDefinition.DataTable);
                        // Reset rebuilds the grid rows after both class sets are in place, which
                        // drops pairs chosen for the previous table.
                        this.JoinSecondaryKeyComboBoxGrid.Reset();
                    }
                }
                // Runs for every non-null pick, including names that are not tables; those leave
                // SecondaryTableName unchanged.
                this.EnableDisableControls();
            }
        }

        /// <summary>
        /// Grows or shrinks the form by one grid row height per row added or removed. Example: a
        /// grid 90 high with RowCount 4, after going from 3 rows to 4, gives rowHeight 22 with
        /// integer division and rowsInserted 1, so the form gets 22 taller.
        /// </summary>
        private void OnComboBoxGrid_RowCountChanged(object sender, EventArgs e)
        {
            this.m_bChangeRequiringConfirm = true;
            ComboBoxGrid.RowCountChangedArgs countChanges =
                (ComboBoxGrid.RowCountChangedArgs)e;
            int rowsInserted = countChanges.newRowNumber - countChanges.oldRowNumber;

            int rowHeight = this.JoinSecondaryKeyComboBoxGrid.Size.Height /
                this.JoinSecondaryKeyComboBoxGrid.RowCount;

            // AutoSize is turned off so the explicit Size set next is kept.
            this.AutoSize = false;
            Size size = this.Size;
            this.Size = new Size(
                size.Width,
                size.Height + rowHeight * rowsInserted);

            this.PerformLayout();
        }

        /// <summary>
        /// A radio pair raises CheckedChanged on both the button being checked and the one being
        /// cleared. Each switch therefore refreshes the images twice and marks the join as changed.
        /// </summary>
        private void InnerJoinRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateImages();
            this.m_bChangeRequiringConfirm = true;
        }

        private void LeftOuterJoinRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateImages();
            this.m_bChangeRequiringConfirm = true;
        }

        private void OneToOneRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateImages();
            this.m_bChangeRequiringConfirm = true;
        }

        private void OneToManyRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateImages();
            this.m_bChangeRequiringConfirm = true;
        }

        /// <summary>
        /// Opens a fixed topic in a help file that sits in the same folder as HelpFile.
        /// </summary>
        private void LinkLabelLearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string helpFile = System.IO.Path.Combine(this.HelpFilePath, "acad_NFW.chm");
            Help.ShowHelp(this, helpFile, HelpNavigator.Topic, "go.html#mID=MAPJOINS");
        }

        /// <summary>
        /// While the pointer is over an unchecked option, its bright picture is shown as a preview.
        /// MouseLeave restores the normal state through UpdateImages.
        /// </summary>
        private void LeftOuterRadioButton_MouseEnter(object sender, EventArgs e)
        {
            if (!this.LeftOuterJoinRadioButton.Checked)
            {
                this.LeftOuterImage.Image = (Image)Resource.Bitmap("join_type_left_outer");
            }
        }

        private void LeftOuterRadioButton_MouseLeave(object sender, EventArgs e)
        {
            this.UpdateImages();
        }

        private void InnerJoinRadioButton_MouseEnter(object sender, EventArgs e)
        {
            if (!this.InnerJoinRadioButton.Checked)
            {
                this.InnerJoinImage.Image = (Image)Resource.Bitmap("join_type_inner");
            }
        }

        private void InnerJoinRadioButton_MouseLeave(object sender, EventArgs e)
        {
            this.UpdateImages();
        }

        private void OneToOneRadioButton_MouseEnter(object sender, EventArgs e)
        {
            if (!this.OneToOneRadioButton.Checked)
            {
                this.OneToOneImage.Image = (Image)Resource.Bitmap("join_relationship_one_to_one");
            }
        }

        private void OneToOneRadioButton_MouseLeave(object sender, EventArgs e)
        {
            this.UpdateImages();
        }

        private void OneToManyRadioButton_MouseEnter(object sender, EventArgs e)
        {
            if (!this.OneToManyRadioButton.Checked)
            {
                this.OneToManyImage.Image = (Image)Resource.Bitmap("join_relationship_one_to_many");
            }
        }

        private void OneToManyRadioButton_MouseLeave(object sender, EventArgs e)
        {
            this.UpdateImages();
        }
    }
}
