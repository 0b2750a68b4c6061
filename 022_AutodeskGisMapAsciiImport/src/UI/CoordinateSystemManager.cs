using Autodesk.Gis.Map.AsciiImport.UI;
using Autodesk.Gis.Map.AsciiImport.Utils;
using Autodesk.Gis.Map.Platform;
using MapApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;


namespace Autodesk.Gis.Map.AsciiImport.UI
{
	/// <summary>
	/// Sets the Coordinate System to be used for the active file.
	/// </summary>
	
	public interface ICoordinateSystemManager
	{
		/// <summary>
		/// Receives the coordinate system code chosen for the active file.
		/// </summary>
		void SetCoordinateSystem(string coordSys);
	}

	/// <summary>
	/// Different coordinate systems that can be used for generating the 
	/// ASCII data.
	/// </summary>
	internal enum CoordinateSystemType
	{
		/// <summary>
		/// Values are explicit so each source keeps a fixed number if members are added or
		/// reordered.
		/// </summary>
		None = 0,
		LastUsed = 1,
		DWG = 2,
		DataStore = 3
	}
}
