using System;
using System.Collections;
using System.Windows.Forms;

using static MdfModel;

namespace Autodesk.Gis.Map.UI.DataExtension
{
	/// <summary>
	/// Provides convenience methods that wrap Feature Source Modification APIs.
	/// </summary>
	public class DataExtensionApi
	{
		/// <summary>
		/// Returns an Extension object from the Schema Database for the specified Feature Class.
		/// </summary>
		/// <param name="sFeatureSourceName">
		/// FDO resource name to a feature source, in GetLongName() form (e.g.,
		/// "Library://mySchema.ffs").
		/// </param>
		/// <param name="sExtensionName">Extension name .</param>
		/// <returns> null if nothing was found </returns>
		public unsafe static Extension* GetExtension( string sFeatureSourceName, string sExtensionName )
		{
			if (string.IsNullOrEmpty(sFeatureSourceName))
			{
				throw new ArgumentException("DataExtensionApi::GetExtension - Null or Empty", "sFeatureSourceName");
			}
			if (string.IsNullOrEmpty(sExtensionName))
			{
				throw new ArgumentException("DataExtensionApi::GetExtension - Null or Empty", "sExtensionName");
			}

			return Module1.FindExtension(sFeatureSourceName, sExtensionName);
		}

		/// <summary>
		/// Deletes an Extension from the Schema Database for the specified Feature Class
		/// </summary>
		/// <param name="sFeatureSourceName">
		/// FDO resource name to feature source, in GetLongName() form (e.g.,
		/// "Library://mySchema.ffs").
		/// </param>
		/// <param name="sExtensionName">
		/// Name of an extension to delete.
		/// </param>
		public static void DeleteExtension(string sFeatureSourceName, string sExtensionName)
		{
			if (string.IsNullOrEmpty(sFeatureSourceName))
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtension - Null or Empty", "sFeatureSourceName");
			}
			if (string.IsNullOrEmpty(sExtensionName))
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtension - Null or Empty", "sExtensionName");
			}

			// The wrappers only carry the strings already checked above, so an empty name throws
			// before the native call.
			using (StringGasket sExtName = new StringGasket(sExtensionName))
			{
				using (StringGasket sFeatSrcName = new StringGasket(sFeatureSourceName))
				{
					// A false result from the native delete becomes an exception, so this method
					// never fails silently.
					if (!Module1.DeleteExtension(sFeatSrcName.op_Implicit(), sExtName.op_Implicit()))
					{
						throw new InvalidOperationException("DataExtensionApi::DeleteExtension - Internal Operation failed.");
					}
				}
			}
		}

		/// <summary>
		/// Deletes a join from a given extension.
		/// </summary>
		/// <param name="pExtension">
		/// An Extension of which a join will be deleted
		/// </param>
		/// <param name="sJoinName">
		/// Name of an join to delete.
		/// </param>
		public unsafe static void DeleteExtensionJoin(Extension* pExtension, string sJoinName)
		{
			if (pExtension == null)
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtensionJoins - Null or Empty", "pExtension");
			}
			if (string.IsNullOrEmpty(sJoinName))
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtensionJoin - Null or Empty", "sJoinName");
			}

			if (!Module1.DeleteJoin(pExtension, sJoinName))
			{
				throw new InvalidOperationException("DataExtensionApi::DeleteExtensionJoin - Internal Operation failed.");
			}
		}

		/// <summary>
		/// Delete a join, or multiple joins, from the extension represented by pExtension.
		/// </summary>
		/// <param name="pExtension">
		/// Pointer to an Extension of which joins will be deleted.
		/// </param>
		/// <param name="saJoinName">
		/// Array of strings containing join names to be deleted.
		/// </param>
		public unsafe static void DeleteExtensionJoins(Extension* pExtension, ArrayList saJoinName)
		{
			if (pExtension == null)
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtensionJoins - Null or Empty", "pExtension");
			}
			if (saJoinName == null)
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtensionJoins - Null", "saJoinName");
			}

			// Joins are deleted one at a time; if an entry is invalid or a delete fails, the joins
			// before it are already gone.
			for (int i = 0; i < saJoinName.Count; i++)
			{
				string sJoinName = (string)saJoinName[i];
				if (sJoinName == null || sJoinName.Length == 0)
				{
					throw new ArgumentException("DataExtensionApi::DeleteExtensionJoins - Null or Empty", "saJoinName[i]");
				}

				if (!Module1.DeleteJoin(pExtension, sJoinName))
				{
					throw new InvalidOperationException("DataExtensionApi::DeleteExtensionJoins - Internal Operation failed.");
				}
			}
		}

		/// <summary>
		/// Renames an extension within a FeatureSource. There cannot exist an extension named the same as the new name
		/// </summary>
		/// <param name="sFeatureSourceName">
		/// Name of feature source containing extension to be renamed.
		/// </param>
		/// <param name="sOldExtensionName">
		/// Old name of extension.
		/// </param>
		/// <param name="sNewExtensionName">
		/// New name of extension.
		/// </param>
		public static void RenameExtension(string sFeatureSourceName, string sOldExtensionName, string sNewExtensionName)
		{
			// The messages still name DeleteExtension; the parameter name is what tells which
			// argument failed.
			if (string.IsNullOrEmpty(sFeatureSourceName))
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtension - Null or Empty", "sFeatureSourceName");
			}
			if (string.IsNullOrEmpty(sOldExtensionName))
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtension - Null or Empty", "sOldExtensionName");
			}
			if (string.IsNullOrEmpty(sNewExtensionName))
			{
				throw new ArgumentException("DataExtensionApi::DeleteExtension - Null or Empty", "sNewExtensionName");
			}

			using (StringGasket l_sNewName = new StringGasket(sNewExtensionName))
			{
				using (StringGasket l_sOldName = new StringGasket(sOldExtensionName))
				{
					using (StringGasket l_sFSName = new StringGasket(sFeatureSourceName))
					{
						// The rename fails, and throws, when the new name is already used by
						// another extension.
						if (!Module1.RenameExtension(l_sFSName.op_Implicit(), l_sOldName.op_Implicit(), l_sNewName.op_Implicit()))
						{
							throw new InvalidOperationException("DataExtensionApi::RenameExtension - Internal Operation failed.");
						}
					}
				}
			}
		}

	}
}
