using System.Windows.Forms;
using Autodesk.Gis.Map.Platform;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
        public enum PropertyIdType
        {
            /// <summary>
            /// None marks a column with no role. The other roles are numbered from 0 in declaration
            /// order, so reordering them changes their values.
            /// </summary>
            None = -1,
            X = 0,
            Y,
            ELEV,
            PNAME,
            PDESC,
        }

    /// <summary>
    /// The values are implicit and follow declaration order, so inserting or moving an entry
    /// renumbers every entry after it.
    /// </summary>
    public enum LinearType
    {
        meter,
        kilometer,
        foot,
        USSurveyFoot,
        inch,
        mile,
        millimeter,
        centimeter,
        chain
    }

    public interface ICancelHandler
    {
        bool IsOperationCanceled
        {
            get;
        }
    }

    /// <summary>
    /// Each row from GetRowValues lines up with the PropertyNames columns.
    /// </summary>
    public interface IPreviewDataReader
    {
        ColumnDescriptor[] PropertyNames
        {
            get;
        }
        /// <summary>
        /// The return value tells whether another row is available; GetRowValues is then read for
        /// that row.
        /// </summary>
        bool ReadNext();
        object[] GetRowValues();
    }


    public interface ICoordUnitsConverterBase
    {
        /// <summary>
        /// When false, ConvertCoordinate is not needed for this source and target pair.
        /// </summary>
        bool NeedsCoordSysConversion { get; }

        /// <summary>
        /// Converts the coordinate given in the 'source system' to the 'target system'
        /// </summary>
        /// <param name="x">Source system x-val</param>
        /// <param name="y">Source system y-val</param>
        /// <returns>Target System Coordinate</returns>
        double[] ConvertCoordinate(double x, double y);

        /// <summary>
        /// Does the Elevation value needs to converted from source to target system
        /// Even if this is not the same this will be false for Meters to Map Units
        /// </summary>
        bool NeedsUnitsConversion { get; }

        /// <summary>
        /// Converts the Elevation value in from 'source units' to the 'target units'
        /// This is usually from Meters to Drawing Units
        /// </summary>
        /// <param name="z">Source Elevation value</param>
        /// <returns>Target System Elevation value</returns>
        double ConvertUnits(double z);
    }
}
