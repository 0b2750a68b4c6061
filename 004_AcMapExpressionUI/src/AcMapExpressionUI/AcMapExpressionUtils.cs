/*
 * Static helpers that connect FDO native types to their managed counterparts. One maps FDO data
 * types to the managed DataType enumeration. The other turns a qualified feature name into a
 * feature source through a name lookup followed by a second overload.
 */
using OSGeo.FDO.Schema;

namespace AcMapExpressionUI
{
    internal partial class AcMapExpressionUtils
    {
        /// <summary>
        /// The private constructor means the class is used only through its static members and no
        /// outside code can create an instance.
        /// </summary>
        private AcMapExpressionUtils()
        {
        }

        /// <summary>
        /// Ten FDO types map one to one onto the DataType member of the same name. Every other
        /// value, FdoDataType_BLOB included, falls through to DataType_BLOB, so the method never
        /// throws.
        /// </summary>
        internal static DataType FdoDataTypeToManagedType(FdoDataType dataType)
        {
            DataType result;
            switch (dataType)
            {
                case FdoDataType.FdoDataType_Boolean:
                    result = DataType.DataType_Boolean;
                    break;
                case FdoDataType.FdoDataType_Byte:
                    result = DataType.DataType_Byte;
                    break;
                case FdoDataType.FdoDataType_DateTime:
                    result = DataType.DataType_DateTime;
                    break;
                case FdoDataType.FdoDataType_Decimal:
                    result = DataType.DataType_Decimal;
                    break;
                case FdoDataType.FdoDataType_Double:
                    result = DataType.DataType_Double;
                    break;
                case FdoDataType.FdoDataType_Int16:
                    result = DataType.DataType_Int16;
                    break;
                case FdoDataType.FdoDataType_Int32:
                    result = DataType.DataType_Int32;
                    break;
                case FdoDataType.FdoDataType_Int64:
                    result = DataType.DataType_Int64;
                    break;
                case FdoDataType.FdoDataType_Single:
                    result = DataType.DataType_Single;
                    break;
                case FdoDataType.FdoDataType_String:
                    result = DataType.DataType_String;
                    break;
                default:
                    result = DataType.DataType_BLOB;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The qualified name is first converted through Module1.GetFeatureSourceName, then passed
        /// to the other overload.
        /// </summary>
        internal unsafe static IGWSFeatureSource* GetFeatureSource(GWSQualifiedName* name)
        {
            return GetFeatureSource(Module1.GetFeatureSourceName(name));
        }
    }
}
