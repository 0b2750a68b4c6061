/*
 * Resolves an extension by feature source and extension name through Module1.FindExtension, then
 * reads or edits its calculated properties. Most public methods return false when the lookup finds
 * nothing. A calculated property counts as a real calculation only when its expression is
 * non-empty and differs from its own name. Properties whose expression just repeats the name are
 * passthroughs and are ignored by IsCalculatedProperty, RemoveAllCalculatedProperties and the
 * extension-deletion check. Methods that change calculations call
 * Module1.NotifyCalculationsChanged after a successful change, except when the whole extension was
 * deleted.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using static MdfModel;

namespace Autodesk.Gis.Map.UI.DataExtension
{
	public partial class AcMapCalculationHelper
	{
		/// <summary>
		/// On success the collection is written through the caller's pointer and true is returned;
		/// when the extension is not found, *pCalcProps is left as it was and false is returned.
		/// </summary>
		public unsafe static bool GetCalculatedPropertiesAsCollection( string featureSourceName, string extensionName, global::FdoIdentifierCollection** pCalcProps )
		{
			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			bool ret = false;
			
			if (extension != null)
			{
				ret = true;
				*pCalcProps = GetCalculatedPropertiesAsCollection( extension );
			}
	
			return ret;
		}

		public unsafe static bool AddCalculatedProperty( string featureSourceName, string extensionName )
		{
			bool			ret;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			ret = AddCalculatedProperty( featureSourceName, extension );
			if (ret)
			{
				// Listeners are notified only when the addition reports success, so a cancelled or
				// failed addition triggers no refresh.
				Module1.NotifyCalculationsChanged(featureSourceName);
			}

			return ret;
		}

		/// <summary>
		/// Returns false without touching anything when the extension is not found; otherwise the
		/// pointer overload decides whether the extension is deleted.
		/// </summary>
		public unsafe static bool RemoveExtensionIfIsTheCase( string featureSourceName, string extensionName )
		{
			bool	ret = false;
			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			if (extension != null)
			{
				ret = RemoveExtensionIfIsTheCase( featureSourceName, extension );
			}
			return ret;
		}

		/// <summary>
		/// Deletes the extension only when it holds no real calculation and no join. For example, a
		/// property named "Area" with expression "Area" is skipped, while "Area" with expression
		/// "Length*Width" makes the method return false at once.
		/// </summary>
		internal unsafe static bool RemoveExtensionIfIsTheCase( string featureSourceName, Extension* extension )
		{
			int		i;
			string	value;
			string	propName;
			// The name is read up front because the deletion below goes through DataExtensionApi,
			// which identifies the extension by name rather than by pointer.
			string	extName = new string(Module1.GetStringChars(Module1.GetExtensionName(extension)));

			MdfModel.CalculatedPropertyCollection* pCalcColl = Module1.GetCalculatedProperties(extension);

			// loop while the next property is not a calculared on an actual property
			for( i=0; i< Module1.GetCalculatedPropertyCount(pCalcColl); i++)
			{
				MdfModel.CalculatedProperty* pCalcProperty = Module1.GetCalculatedProperty(pCalcColl, i);
				propName = new string(Module1.GetStringChars(Module1.GetCalculatedPropertyName(pCalcProperty)));
				value = new string(Module1.GetStringChars(Module1.GetCalculatedPropertyExpression(pCalcProperty)));		

				if( value != null && value.Length > 0 && value != propName )
				{
					return false;
				}
			}

			// The extension has no join and no (Calculated)properties
			if (Module1.GetJoinCount(Module1.GetJoins(extension)) != 0)
			{
				return false;
			}
			else
			{
				// DataExtensionApi.DeleteExtension throws InvalidOperationException if the
				// underlying deletion fails, so reaching the return means the extension is gone.
				DataExtensionApi.DeleteExtension(featureSourceName, extName);
	
				return true;
			}
		}

		public unsafe static bool AddCalculatedSurveyProperties( string featureSourceName, string extensionName )
		{
			bool			ret;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			ret = AddCalculatedSurveyProperties( featureSourceName, extension );
			if (ret)
			{
				// Notification follows only a successful addition of survey properties.
				Module1.NotifyCalculationsChanged(featureSourceName);
			}

			return ret;
		}

		public unsafe static bool RemoveCalculatedProperty(string featureSourceName, string extensionName, string propName)
		{
			bool ret = false;
			IEnumerator myEnumerator;
			Hashtable otherCalcProperties;
			Hashtable originalProperties;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);

			if (extension != null)
			{
				// The list starts with just the requested name, and the two tables start empty.
				// ConfirmUi.DeleteCalculatedProperties then works on all three in place, and their
				// contents afterwards drive both the dialog text and the removal loop below.
				ArrayList propsToRemove = new ArrayList();
				propsToRemove.Add(propName);
				otherCalcProperties = new Hashtable();
				originalProperties = new Hashtable();

				// A calculation contained in propsToRemove can have its operands in other calculations
				ConfirmUi.DeleteCalculatedProperties(featureSourceName, extension, propsToRemove, otherCalcProperties, 
																					originalProperties);
				// there is message to confirm
				if (propsToRemove.Count != 0)
				{
					string dependentCalcs = "";
					string dependentProperties;
					string message;

					// With no dependent calculations, the dialog lists only the names to remove
					// and dependentCalcs stays empty. Otherwise it lists the keys of
					// originalProperties and, separately, the keys of otherCalcProperties. In the
					// format string, {0} is the extension name, {1} is dependentProperties and {2}
					// is dependentCalcs.
					if (otherCalcProperties.Count == 0)
					{
						message		=    Resource.String("ConfirmUi.DeleteCalculation.Message.WithoutDependentCalculations");
						dependentProperties =  ConfirmUi.HumanReadableEnumeration(propsToRemove, "BulletList");
					}
					else
					{
						message		     =	Resource.String("ConfirmUi.DeleteCalculation.Message.WithtDependentCalculations");

						string[] calcs = new string[originalProperties.Count];
						originalProperties.Keys.CopyTo(calcs, 0);
						dependentProperties =  ConfirmUi.HumanReadableEnumeration(calcs, "BulletList");

						string[] props = new string[otherCalcProperties.Count];
						otherCalcProperties.Keys.CopyTo(props, 0);

						dependentCalcs = ConfirmUi.HumanReadableEnumeration(props, "BulletList");
					}

					string title	= Resource.String("ConfirmUi.DeleteCalculation.Title");
					string origName = new string(Module1.GetStringChars(Module1.GetExtensionName(extension)));

					// The second button (No) is the default, so pressing Enter or answering
					// anything but Yes returns false with nothing removed.
					if (MessageBox.Show(string.Format(message, origName, dependentProperties, dependentCalcs),
						title, MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button2)
						!= DialogResult.Yes)
					{
						return false;
					}
				}
				// If the list ended up empty, no dialog was shown and nothing is removed here, but
				// the extension-deletion check below still runs.
				myEnumerator = propsToRemove.GetEnumerator();
				while (myEnumerator.MoveNext() )
				{
					string nameOrig = (string)myEnumerator.Current;
					Module1.RemoveCalculatedProperty(extension, nameOrig);
				}
				if (!RemoveExtensionIfIsTheCase(featureSourceName, extension))
				{
					// if the extension wasn't deleted must fire a calculation update
					Module1.NotifyCalculationsChanged(featureSourceName);
				}
				// Reported as success even when the list was empty and nothing was removed.
				ret = true;
			}
			return ret;
		}

		public unsafe static bool EditCalculatedProperty( string featureSourceName, string extensionName, string propName )
		{
			bool			ret = false;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);

			if (extension != null)
			{
				// Notification happens only when the edit reports success.
				ret = ModifyCalculatedProperty( featureSourceName, extension, propName );

				if (ret)
				{
					Module1.NotifyCalculationsChanged(featureSourceName);
				}
			}
			return ret;
		}

		/// <summary>
		/// True only when propName names a real calculation. A property "Area" whose expression is
		/// "Area" returns false, and so does any name that is not found.
		/// </summary>
		public unsafe static bool IsCalculatedProperty( string featureSourceName, string extensionName, string propName )
		{
			bool	ret = false;
			int	i;
			string value;
			string origValue;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			if (extension != null )
			{
				MdfModel.CalculatedPropertyCollection* pCalcColl = Module1.GetCalculatedProperties(extension);

				for (i=0;i<Module1.GetCalculatedPropertyCount(pCalcColl);i++) 
				{
					// loop while the next property is not a calculared on an actual property
					MdfModel.CalculatedProperty* calcProperty = Module1.GetCalculatedProperty(pCalcColl, i);
					origValue = new string(Module1.GetStringChars(Module1.GetCalculatedPropertyName(calcProperty)));
					value = new string(Module1.GetStringChars(Module1.GetCalculatedPropertyExpression(calcProperty)));		
				
					if( value != null && value.Length > 0 && value != origValue )
					{
						if( propName == origValue )
						{
							ret = true;
							break;
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// False both when the extension is missing and when it has zero joins.
		/// </summary>
		public unsafe static bool IsExtensionWithJoin( string featureSourceName, string extensionName)
		{
			bool			ret = false;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			if ((extension != null) 
				&& (Module1.GetJoinCount(Module1.GetJoins(extension)) != 0))
			{
				ret = true;
			} 
			return ret;
		}

		/// <summary>
		/// Counts every calculated property, passthroughs included, so this can be true even when
		/// IsCalculatedProperty is false for every name.
		/// </summary>
		public unsafe static bool IsExtensionWithCalculation( string featureSourceName, string extensionName)
		{
			bool			ret = false;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			if ((extension != null) && Module1.GetCalculatedPropertyCount(Module1.GetCalculatedProperties(extension)) != 0)
			{
					ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Names are gathered in a first pass and removed in a second, so the index loop over the
		/// collection is not disturbed by removals. No notification is sent and the extension is
		/// never deleted here. The result is true only when at least one real calculation was
		/// found.
		/// </summary>
		public unsafe static bool RemoveAllCalculatedProperties( string featureSourceName, string extensionName)
		{
			bool ret = false;
			int	i;
			string value;
			string origValue;
			ArrayList			propsToDelete;

			Extension* extension = Module1.FindExtension(featureSourceName, extensionName);
			if (extension != null) 
			{
				propsToDelete = new ArrayList();
				MdfModel.CalculatedPropertyCollection* calcPropColl = Module1.GetCalculatedProperties(extension);

				for(i=0; i< Module1.GetCalculatedPropertyCount(calcPropColl); i++)
				{
					// loop while the next property is not a calculared on an actual property
					MdfModel.CalculatedProperty* calcProperty = Module1.GetCalculatedProperty(calcPropColl, i);
					origValue = new string(Module1.GetStringChars(Module1.GetCalculatedPropertyName(calcProperty)));
					value = new string(Module1.GetStringChars(Module1.GetCalculatedPropertyExpression(calcProperty)));		
				
					if( value != null && value.Length > 0 && value != origValue )
					{
						propsToDelete.Add(origValue);
					}
				

				}
				if( propsToDelete.Count != 0)
				{
					ret = true;
					IEnumerator myEnum = propsToDelete.GetEnumerator();
					while( myEnum.MoveNext() )
					{
						string propName = (string)myEnum.Current;
						Module1.RemoveCalculatedProperty(extension, propName);
					}
				}
			}

			return ret;
		}
	}
}
