/*
 * Looks up localized strings, bitmaps and icons by identifier through a single shared
 * ComponentResourceManager bound to the Resource type; resourceStrings only forwards to
 * Resource.String.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace Autodesk.Gis.Map.UI.DataExtension
{
	/// <summary>
	/// resourceStrings class reads translated strings from the language
	/// dependent resources.
	/// </summary>
	public class Resource
	{
		protected Resource() {}

		public static string String(string sId)
		{
			// ResourceManager.GetString returns null for an unknown identifier, so callers
			// formatting the result may receive null.
			return Manager.GetString(sId);
		}

		public static Bitmap Bitmap(string sId)
		{
			return (Bitmap) Manager.GetObject(sId);
		}

		public static Icon Icon(string sId)
		{
			return (Icon) Manager.GetObject(sId);
		}

		private static ComponentResourceManager Manager =
			new ComponentResourceManager(typeof(Resource));
	}

	public class resourceStrings : Resource
	{
		[Obsolete("Use Resource::String() instead")]
		public static string GetString(string id)
		{
			return Resource.String(id);
		}
	}
}
