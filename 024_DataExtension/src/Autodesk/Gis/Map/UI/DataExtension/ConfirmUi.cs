using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using static MdfModel;

namespace Autodesk.Gis.Map.UI.DataExtension
{
	public partial class ConfirmUi
	{
		/// <summary>
		/// Displays a Yes/No warning message in a message box that notifies the
		/// user that removal of this extension will remove them from all the
		/// currently-loaded layers.  The user must click Yes to continue with
		/// removal of the extension; otherwise, they will be prevented from
		/// removing it.
		/// </summary>
		public unsafe static bool DeleteExtension(string sFeatureSourceName, string sExtensionName)
		{
			// Returns true with no dialog when the extension is missing, so that it can be
			// removed without confirmation.
			if (Module1.FindExtension(sFeatureSourceName, sExtensionName) == null)
			{
				// The extension does not exist in the MDF.  This check is needed because
				// the extension will not exist if the user has defined it but has not added
				// it to the MDF.
				return true;
			}

			// Generate title and message for message box
			string sTitle = Resource.String("ConfirmUi.DeleteExtension.Title");
			string[] saDependentLayers = FindDependentLayers(sFeatureSourceName, sExtensionName);
			string sMessage;

			// The message without dependent layers takes no format arguments and is used just as
			// it is.
			if (saDependentLayers.Length > 0)
			{
				string sLayers = HumanReadableEnumeration(saDependentLayers, "Inline");
				sMessage = string.Format(Resource.String("ConfirmUi.DeleteExtension.Message.WithDependentLayers"),
					sExtensionName, sLayers);
			}
			else
				sMessage = Resource.String("ConfirmUi.DeleteExtension.Message.WithoutDependentLayers");

			// Display message box
			return DialogResult.Yes == System.Windows.Forms.MessageBox.Show(sMessage, sTitle,
				MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button2);
		}

		/// <summary>
		/// Displays a Yes/No warning message in a message box that notifies the
		/// user that addition of a join to this extension will affect the
		/// currently-loaded layers that re-use this extension.  The user must
		/// click Yes to continue with the operation; otherwise, the join will not
		/// even get added in the UI.
		/// </summary>
		public static bool ModifyJoin(string sFeatureSourceName, string sExtensionName, string sJoin)
		{
			string[] saDependentLayers = FindDependentLayers(sFeatureSourceName, sExtensionName);

			// With no dependent layers the change goes ahead with no dialog at all.
			if (saDependentLayers.Length > 0)
			{
				// Generate title and message for message box
				string sTitle = Resource.String("ConfirmUi.ModifyJoin.Caption");
				string sLayers = HumanReadableEnumeration(saDependentLayers, "Inline");
				string sMessage = string.Format(Resource.String("ConfirmUi.ModifyJoin.Message"),
					sExtensionName, sLayers);

				// Display message box
				return DialogResult.Yes == System.Windows.Forms.MessageBox.Show(sMessage, sTitle,
					MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button2);
			}
			else
				return true;
		}

		/// <summary>
		/// Returns a HumanList-style localized human-readable string representing
		/// the supplied array of strings.
		/// </summary>
		/// <param name="saItems">
		/// Strings that need to be converted to human-readable form.
		/// </param>
		/// <param name="sStyle">
		/// The name of the presentation resource to use (e.g., "Inline" or "BulletList").
		/// </param>
		public static string HumanReadableEnumeration(ArrayList saItems, string sStyle)
		{
			// Throws InvalidCastException if the list holds anything other than strings.
			return HumanReadableEnumeration((string[])saItems.ToArray(typeof(string)), sStyle);
		}

		/// <summary>
		/// Returns a HumanList-style localized human-readable string representing
		/// the supplied array of strings.
		/// </summary>
		/// <param name="saItems">
		/// Strings that need to be converted to human-readable form.
		/// </param>
		public static string HumanReadableEnumeration(string[] saItems)
		{
			return HumanReadableEnumeration(saItems, "Inline");
		}

		/// <summary>
		/// Returns a HumanList-style localized human-readable string representing
		/// the supplied array of strings.
		/// </summary>
		/// <param name="saItems">
		/// Strings that need to be converted to human-readable form.
		/// </param>
		/// <param name="sStyle">
		/// The name of the presentation resource to use (e.g., "Inline" or "BulletList").
		/// </param>
		public static string HumanReadableEnumeration(string[] saItems, string sStyle)
		{
			// Format the resource identifier
			sStyle = "HumanList." + sStyle;

			// Retrieve presentation strings
			string sPrefix = Resource.String(sStyle + ".Prefix");
			string sSuffix = Resource.String(sStyle + ".Suffix");
			string sSeparator = Resource.String(sStyle + ".Separator");
			string sSeparatorLast = Resource.String(sStyle + ".SeparatorLast");
			string sSeparator2 = Resource.String(sStyle + ".Separator2");

			// Build human-readable string
			StringBuilder sb = new StringBuilder(sPrefix);
			// An empty array gives only the prefix followed by the suffix.
			int nCount = saItems.Length;

			// One item gets no separator; two items use Separator2; three or more use Separator
			// between the others and SeparatorLast before the last one, so for A, B, C the result
			// is "A" Separator "B" SeparatorLast "C", wrapped in Prefix and Suffix.
			for (int i = 0; i < nCount; i++)
			{
				sb.Append(saItems[i]);
				if (i < nCount - 1)
				{
					if (nCount == 2)
						sb.Append(sSeparator2);
					else
						sb.Append(i < nCount - 2 ? sSeparator : sSeparatorLast);
				}
			}
			sb.Append(sSuffix);

			// Return human-readable String
			return sb.ToString();
		}

		/// <summary>
		/// Given an extension join, returns its a string representing its presentation
		/// (when necessary) and internal names, according to each existence.
		/// </summary>
		public unsafe static string JoinPresentationName(MdfModel.Extension* pExtension, string sInternalName)
		{
			string sKey1, sKey2;
			// The two key outputs are thrown away; only the name that comes back is used.
			sKey1 = sKey2 = null;
			return JoinPresentationName(pExtension, sInternalName, ref sKey1, ref sKey2);
		}
	}
}
