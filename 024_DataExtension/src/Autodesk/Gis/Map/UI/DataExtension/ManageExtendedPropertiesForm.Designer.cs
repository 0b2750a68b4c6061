using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace Autodesk.Gis.Map.UI.DataExtension
{
	partial class ManageExtendedProperties
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if( disposing )
				{
					m_toolbtnNew?.Dispose();
					m_joinToolStripMenuItem?.Dispose();
					m_calculationToolStripMenuItem?.Dispose();
					m_toolbtnEdit?.Dispose();
					m_toolbtnDelete?.Dispose();
					m_toolStrip?.Dispose();
					m_grcolOrder?.Dispose();
					m_grcolName?.Dispose();
					m_grcolSourceInformation?.Dispose();
					m_grcolType?.Dispose();
					m_grcolDetails?.Dispose();
					m_gridExtensions?.Dispose();
					m_btnOk?.Dispose();
					m_btnCancel?.Dispose();
					m_btnHelp?.Dispose();
					m_labelMain?.Dispose();

					if( components != null )
					{
						components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose( disposing );
			}
		}

		#region Windows Form Designer generated code

		protected string ResX(string sId)
		{
			return Autodesk.Gis.Map.UI.DataExtension.Resource.String( sId );
		}

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageExtendedProperties));
			this.m_labelMain = new System.Windows.Forms.Label();
			this.m_gridExtensions = new System.Windows.Forms.ListView();
			this.m_grcolOrder = new System.Windows.Forms.ColumnHeader();
			this.m_grcolName = new System.Windows.Forms.ColumnHeader();
			this.m_grcolType = new System.Windows.Forms.ColumnHeader();
			this.m_grcolDetails = new System.Windows.Forms.ColumnHeader();
			this.m_grcolSourceInformation = new System.Windows.Forms.ColumnHeader();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnHelp = new System.Windows.Forms.Button();
			this.m_toolStrip = new System.Windows.Forms.ToolStrip();
			this.m_toolbtnNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.m_joinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_calculationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_toolbtnEdit = new System.Windows.Forms.ToolStripButton();
			this.m_toolbtnDelete = new System.Windows.Forms.ToolStripButton();
			this.m_labelDeleteWarning = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_linkLearnMore = new System.Windows.Forms.LinkLabel();
			this.m_toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_labelMain
			// 
			resources.ApplyResources(this.m_labelMain, "m_labelMain");
			this.m_labelMain.Name = "m_labelMain";
			// 
			// m_gridExtensions
			// 
			resources.ApplyResources(this.m_gridExtensions, "m_gridExtensions");
			this.m_gridExtensions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_grcolOrder,
            this.m_grcolName,
            this.m_grcolType,
            this.m_grcolDetails,
            this.m_grcolSourceInformation});
			this.m_gridExtensions.FullRowSelect = true;
			this.m_gridExtensions.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("m_gridExtensions.Groups"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("m_gridExtensions.Groups1")))});
			this.m_gridExtensions.Name = "m_gridExtensions";
			this.m_gridExtensions.ShowItemToolTips = true;
			this.m_gridExtensions.UseCompatibleStateImageBehavior = false;
			this.m_gridExtensions.View = System.Windows.Forms.View.Details;
			this.m_gridExtensions.SelectedIndexChanged += new System.EventHandler(this.gridExtensions_SelectedIndexChanged);
			this.m_gridExtensions.DoubleClick += new System.EventHandler(this.gridExtensions_DoubleClick);
			// 
			// m_grcolOrder
			// 
			resources.ApplyResources(this.m_grcolOrder, "m_grcolOrder");
			// 
			// m_grcolName
			// 
			resources.ApplyResources(this.m_grcolName, "m_grcolName");
			// 
			// m_grcolType
			// 
			resources.ApplyResources(this.m_grcolType, "m_grcolType");
			// 
			// m_grcolDetails
			// 
			resources.ApplyResources(this.m_grcolDetails, "m_grcolDetails");
			// 
			// m_grcolSourceInformation
			// 
			resources.ApplyResources(this.m_grcolSourceInformation, "m_grcolSourceInformation");
			// 
			// m_btnOk
			// 
			resources.ApplyResources(this.m_btnOk, "m_btnOk");
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.UseVisualStyleBackColor = true;
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnHelp
			// 
			resources.ApplyResources(this.m_btnHelp, "m_btnHelp");
			this.m_btnHelp.Name = "m_btnHelp";
			this.m_btnHelp.UseVisualStyleBackColor = true;
			this.m_btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// m_toolStrip
			// 
			resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
			this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolbtnNew,
            this.m_toolbtnEdit,
            this.m_toolbtnDelete});
			this.m_toolStrip.Name = "m_toolStrip";
			this.m_toolStrip.Stretch = true;
			// 
			// m_toolbtnNew
			// 
			this.m_toolbtnNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_joinToolStripMenuItem,
            this.m_calculationToolStripMenuItem});
			resources.ApplyResources(this.m_toolbtnNew, "m_toolbtnNew");
			this.m_toolbtnNew.Name = "m_toolbtnNew";
			// 
			// m_joinToolStripMenuItem
			// 
			resources.ApplyResources(this.m_joinToolStripMenuItem, "m_joinToolStripMenuItem");
			this.m_joinToolStripMenuItem.Name = "m_joinToolStripMenuItem";
			this.m_joinToolStripMenuItem.Click += new System.EventHandler(this.m_joinToolStripMenuItem_Click);
			// 
			// m_calculationToolStripMenuItem
			// 
			resources.ApplyResources(this.m_calculationToolStripMenuItem, "m_calculationToolStripMenuItem");
			this.m_calculationToolStripMenuItem.Name = "m_calculationToolStripMenuItem";
			this.m_calculationToolStripMenuItem.Click += new System.EventHandler(this.m_calculationToolStripMenuItem_Click);
			// 
			// m_toolbtnEdit
			// 
			resources.ApplyResources(this.m_toolbtnEdit, "m_toolbtnEdit");
			this.m_toolbtnEdit.Name = "m_toolbtnEdit";
			this.m_toolbtnEdit.Click += new System.EventHandler(this.toolbtnEdit_Click);
			// 
			// m_toolbtnDelete
			// 
			resources.ApplyResources(this.m_toolbtnDelete, "m_toolbtnDelete");
			this.m_toolbtnDelete.Name = "m_toolbtnDelete";
			this.m_toolbtnDelete.Click += new System.EventHandler(this.toolbtnDelete_Click);
			// 
			// m_labelDeleteWarning
			// 
			resources.ApplyResources(this.m_labelDeleteWarning, "m_labelDeleteWarning");
			this.m_labelDeleteWarning.Name = "m_labelDeleteWarning";
			// 
			// m_btnCancel
			// 
			resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_linkLearnMore
			// 
			resources.ApplyResources(this.m_linkLearnMore, "m_linkLearnMore");
			this.m_linkLearnMore.Name = "m_linkLearnMore";
			this.m_linkLearnMore.TabStop = true;
			this.m_linkLearnMore.VisitedLinkColor = System.Drawing.Color.Blue;
			this.m_linkLearnMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelLearnMore_LinkClicked);
			// 
			// ManageExtendedProperties
			// 
			this.AcceptButton = this.m_btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.Controls.Add(this.m_linkLearnMore);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_labelDeleteWarning);
			this.Controls.Add(this.m_toolStrip);
			this.Controls.Add(this.m_btnHelp);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_gridExtensions);
			this.Controls.Add(this.m_labelMain);
			this.KeyPreview = true;
			this.MinimizeBox = false;
			this.Name = "ManageExtendedProperties";
			this.ShowInTaskbar = false;
			this.m_toolStrip.ResumeLayout(false);
			this.m_toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		void ManageExtendedProperties_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			ShowHelpForThisDialog();
		}

		private unsafe string HelpFile
		{
			get
			{
				return new string(MdfModel.AcMapGetAppHelpFilePath());
			}
		}

		private string HelpFilePath
		{
			get
			{
				return System.IO.Path.GetDirectoryName( HelpFile );
			}
		}

		private string HelpTopic
		{
			get
			{
				return "manage_extended_properties_dialog_box";
			}
		}

		private void ShowHelpForThisDialog()
		{
			Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp( HelpFile, HelpTopic );
		}

		private unsafe void toolbtnEdit_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection itemCollection = m_gridExtensions.SelectedItems;
			string sName = (string) itemCollection[0].Tag;

			if( itemCollection[0].Group == m_gridExtensions.Groups[0] )
			{
				JoinsForm joinsform = new JoinsForm();
				joinsform.InitializeToEdit( m_sFeatureSource, m_pExtension, sName );
				if( System.Windows.Forms.DialogResult.OK == joinsform.ShowDialog() )
				{
					m_bModifyExtensionAfterDialog = true;
					FillExtensionTable();
				}
				joinsform.Dispose();
			}
			else
			{
				if( AcMapCalculationHelper.ModifyCalculatedProperty( m_sFeatureSource, m_pExtension, sName ) )
				{
					m_bModifyExtensionAfterDialog = true;
					FillExtensionTable();
				}
			}
		}

		private unsafe void toolbtnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				int count = m_gridExtensions.SelectedItems.Count;
				System.Collections.ArrayList calculatedPropertiesToDelete = new System.Collections.ArrayList();
				System.Collections.ArrayList joinsToDelete = new System.Collections.ArrayList();

				// init delete list
				for( int i = 0; i < count; ++i )
				{
					if( m_gridExtensions.SelectedItems[i].Group == m_gridExtensions.Groups[0] )
					{
						joinsToDelete.Add( (string) m_gridExtensions.SelectedItems[i].Tag );
					}
					else
					{
						calculatedPropertiesToDelete.Add( (string) m_gridExtensions.SelectedItems[i].Tag );
					}
				}

				// delete calculated properties, if any
				string totalMessage = "";
				string featclass = new string(MdfModel.AcMapExtensionClassGetFeatClass( m_pExtension ));
				if( calculatedPropertiesToDelete.Count > 0 )
				{
					System.Collections.Hashtable calculatedPropertiesHavingDependents = new System.Collections.Hashtable();
					System.Collections.Hashtable namesOfDependentCalculations = new System.Collections.Hashtable();

					ConfirmUi.DeleteCalculatedProperties( m_sFeatureSource, m_pExtension, calculatedPropertiesToDelete, calculatedPropertiesHavingDependents, namesOfDependentCalculations );

					string msg;
					string sNamesOfCalculations="";
					string sNamesOfDependentCalculations="";

					string langResourceSuffix;
					if ( 0 == calculatedPropertiesHavingDependents.Count )
					{
						langResourceSuffix = ".WithoutDependentCalculations2";
						sNamesOfCalculations = ConfirmUi.HumanReadableEnumeration( calculatedPropertiesToDelete, "BulletList" );
					}
					else
					{
						langResourceSuffix = ".WithtDependentCalculations2";
						string[] names = new string[namesOfDependentCalculations.Count];
						namesOfDependentCalculations.Keys.CopyTo( names, 0 );
						sNamesOfCalculations = ConfirmUi.HumanReadableEnumeration( names, "BulletList" );

						string[] names2 = new string[calculatedPropertiesHavingDependents.Count];
						calculatedPropertiesHavingDependents.Keys.CopyTo( names2, 0 );
						sNamesOfDependentCalculations = ConfirmUi.HumanReadableEnumeration( names2, "BulletList" );
					}

					msg = string.Format( Resource.String("ConfirmUi.DeleteCalculation.Message" + langResourceSuffix), featclass, sNamesOfCalculations, sNamesOfDependentCalculations );
					totalMessage = totalMessage + msg + System.Environment.NewLine;
				}

				// delete joins, if any
				if( joinsToDelete.Count > 0 )
				{
					System.Collections.ArrayList listOfJoinsBeingDeleted = new System.Collections.ArrayList();
					System.Collections.ArrayList listOfJoinsDependentOnJoinBeingDeleted = new System.Collections.ArrayList();
					System.Collections.ArrayList listOfDependedOnLayers = new System.Collections.ArrayList();

					ConfirmUi.DeleteJoins( m_sFeatureSource, m_pExtension, joinsToDelete, listOfJoinsBeingDeleted, listOfJoinsDependentOnJoinBeingDeleted, listOfDependedOnLayers );

					string msg = null;
					if( 0 != listOfJoinsBeingDeleted.Count )
					{
						string strNamesOfDeletedJoins = ConfirmUi.HumanReadableEnumeration( listOfJoinsBeingDeleted, "BulletList" );
						string strCombinedMessage = "";
						if( listOfJoinsDependentOnJoinBeingDeleted.Count > 0 )
						{
							string strJoinsDependentWarning = ConfirmUi.HumanReadableEnumeration( listOfJoinsDependentOnJoinBeingDeleted, "BulletList" );
							strCombinedMessage = string.Format( Resource.String("ConfirmUi.DeleteJoin.OptionalMessage.DependentJoins"), strJoinsDependentWarning );
						}

						if( listOfDependedOnLayers.Count > 0 )
						{
							string strLayersDependentWarning = ConfirmUi.HumanReadableEnumeration( listOfDependedOnLayers, "BulletList" );
							msg = string.Format( Resource.String("ConfirmUi.DeleteJoin.Message.WithDependentLayers2"), featclass, strNamesOfDeletedJoins, strCombinedMessage, strLayersDependentWarning );
						}
						else
						{
							msg = string.Format( Resource.String("ConfirmUi.DeleteJoin.Message.WithoutDependentLayers2"), featclass, strNamesOfDeletedJoins, strCombinedMessage );
						}
					}

					totalMessage += msg;
				}

				// have the user confirm the deletion, if there's anything to delete
				if( joinsToDelete.Count > 0 || calculatedPropertiesToDelete.Count > 0 )
				{
					Autodesk.Windows.TaskDialog dialog =
						Autodesk.Windows.TaskDialog.CreateFromFile(
							new System.Uri( "/Autodesk.Map.TaskDialogs;component/TaskDialogs.xaml", System.UriKind.RelativeOrAbsolute ),
							// This is the section in the xaml file, that contains your dialogs.
							"DataExtensionUI.ConfirmDelete",
							null);
					dialog.ExpandedText = totalMessage;

					Autodesk.Windows.TaskDialogCallback callback =
						new Autodesk.Windows.TaskDialogCallback( TDCallback );
					dialog.Callback = callback;
					dialog.CallbackData = this;

					// Show the dialog.
					isContinueDelete = false;
					dialog.Show();

					// now actually perform all the deletions
					if( isContinueDelete )
					{
						if( joinsToDelete.Count != 0 )
						{
							DataExtensionApi.DeleteExtensionJoins( m_pExtension, joinsToDelete );
							FillExtensionTable();
							m_bModifyExtensionAfterDialog = true;
						}

						if( calculatedPropertiesToDelete.Count != 0 )
						{
							foreach( string oneItem in calculatedPropertiesToDelete )
							{
								MdfModel.AcMapExtensionClassDeleteProperty( m_pExtension, oneItem );
							}
							FillExtensionTable();
							m_bModifyExtensionAfterDialog = true;
						}
					}
				}
			}
			catch( System.Exception error )
			{
				System.Windows.Forms.MessageBox.Show( error.Message, "ManageExtendedProperties::toolbtnDelete_Click exception" );
			}
		}

		private unsafe void gridExtensions_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			int iCountSelected = m_gridExtensions.SelectedItems.Count;
			m_bDeleteExtensionAfterDialog = ( m_gridExtensions.Items.Count == 0 ? true : false );
			m_labelDeleteWarning.Visible = ( m_gridExtensions.Items.Count == 0 ? true : false );

			bool isConnected = MdfModel.AcMapIsAnyFdoConnection( m_sFeatureSource, m_pExtension, "" );
			m_toolbtnNew.Enabled = isConnected;
			m_toolbtnEdit.Enabled = ( 1 == iCountSelected && isConnected );
			m_toolbtnDelete.Enabled = ( iCountSelected > 0 && isConnected );
			if( !isConnected )
			{
				string strDisconnectTip = ResX( "DisconnectedToolTip" );
				m_toolbtnDelete.ToolTipText = strDisconnectTip;
				m_toolbtnNew.ToolTipText = strDisconnectTip;
				if( 1 == iCountSelected )
				{
					m_toolbtnEdit.ToolTipText = strDisconnectTip;
				}
			}
		}

		private unsafe void gridExtensions_DoubleClick(object sender, System.EventArgs e)
		{
			if( m_gridExtensions.SelectedItems.Count == 1 && MdfModel.AcMapIsAnyFdoConnection( m_sFeatureSource, m_pExtension, "" ) )
			{
				toolbtnEdit_Click( null, null );
			}
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			ShowHelpForThisDialog();
		}


		private unsafe void FillExtensionTable()
		{
			if( m_pExtension != null )
			{
				m_gridExtensions.Items.Clear();
				FillExtensionTableWithJoins();
				FillExtensionTableWithCalculatedProps();
				gridExtensions_SelectedIndexChanged( this, null );
			}
		}

		private unsafe void FillExtensionTableWithCalculatedProps()
		{
			bool bDoSelectFirstItem = true;
			if( m_gridExtensions.Items.Count > 0 )
			{
				bDoSelectFirstItem = false;
			}

			MdfModel.CalculatedPropertyCollection *pCalcProperties = MdfModel.AcMapExtensionClassGetCalculatedProperties( m_pExtension );
			for( int i = 0; i < MdfModel.AcMapCalculatedPropertiesGetCount( pCalcProperties ); ++i )
			{
				MdfModel.CalculatedProperty *prop = MdfModel.AcMapCalculatedPropertiesGetItem( pCalcProperties, i );
				string propname = new string(MdfModel.AcMapCalculatedPropertyGetName( prop ));
				string displayname = new string(MdfModel.AcMapCalculatedPropertyGetDisplayName( prop ));
				if( propname != null && propname.Length > 0 && propname != displayname )
				{
					System.Windows.Forms.ListViewItem lviCalculation = m_gridExtensions.Items.Add("" + ( i + 1 ));
					lviCalculation.ImageIndex = 2;
					lviCalculation.Group = m_gridExtensions.Groups[1];
					lviCalculation.SubItems.Add( displayname );
					lviCalculation.Tag = new string(MdfModel.AcMapCalculatedPropertyGetDisplayName( prop ));
					lviCalculation.SubItems.Add( ResX( "Extension.CalculatedProperty" ) );
					lviCalculation.SubItems.Add( propname );
				}
			}
			if( bDoSelectFirstItem && m_gridExtensions.Items.Count > 0 )
			{
				m_gridExtensions.Items[0].Selected = true;
			}
		}

		private void LinkLabelLearnMore_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			string strChmFile = System.IO.Path.Combine( HelpFilePath, "acad_NFW.chm" );
			Help.ShowHelp( this, strChmFile, HelpNavigator.Topic,
						   "go.html#mID=MAPJOINSMANAGE" );
		}

		private unsafe void m_calculationToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if( (true) == AcMapCalculationHelper.AddCalculatedProperty( m_sFeatureSource, m_pExtension ) )
			{
				m_bModifyExtensionAfterDialog = true;
				m_bDeleteExtensionAfterDialog = false;
				FillExtensionTable();
			}
		}

		private unsafe void m_joinToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			JoinsForm joinsform = new JoinsForm();
			joinsform.InitializeToAppend( m_sFeatureSource, m_pExtension );
			if( System.Windows.Forms.DialogResult.OK == joinsform.ShowDialog() )
			{
				m_bModifyExtensionAfterDialog = true;
				FillExtensionTable();
			}
			joinsform.Dispose();
			
		}

		private bool TDCallback(Autodesk.Windows.ActiveTaskDialog taskDialog, Autodesk.Windows.TaskDialogCallbackArgs args, object mpCallbackData)
		{
			// handle the event

			switch( args.ButtonId )
			{
				case 1001: // Delete
					isContinueDelete = true;
					break;
				case 1002: // Cancel
					isContinueDelete = false;
					break;
			}

			// return false to close the dialog, return true to keep the dialog open
			return false;
		}

		private Label m_labelMain;
		private Label m_labelDeleteWarning;
		private LinkLabel m_linkLearnMore;
		private ListView m_gridExtensions;
		private ColumnHeader m_grcolName;
		private ColumnHeader m_grcolSourceInformation;
		private ColumnHeader m_grcolType;
		private ColumnHeader m_grcolOrder;
		private ColumnHeader m_grcolDetails;
		ToolStrip m_toolStrip;
		ToolStripDropDownButton m_toolbtnNew;
		ToolStripMenuItem m_joinToolStripMenuItem;
		ToolStripMenuItem m_calculationToolStripMenuItem;
		ToolStripButton m_toolbtnEdit;
		ToolStripButton m_toolbtnDelete;
		Button m_btnOk;
		Button m_btnCancel;
		Button m_btnHelp;
	}
}
