/*
 * Converts a string into the FDO DataValue subclass that matches a requested DataType, using the
 * standard .NET Parse method for each type. Convert swaps in a fresh CultureInfo built from the
 * current culture's name for the length of the switch. It puts the saved culture back on both the
 * normal and the exception path, so callers see the thread culture unchanged afterwards.
 */
using System;
using System.Text;
using OSGeo.FDO.Expression;
using OSGeo;
using OSGeo.FDO.Schema;
using System.Globalization;
using System.Threading;

namespace Autodesk.GeoSpatialManager.GMSchemaEditor
{
    public class DataValueFactory
    {
        /// <summary>
        /// Each boolean and numeric branch hands value straight to that type's Parse, so null,
        /// badly formatted or out-of-range text surfaces as that method's exception; for example
        /// "40000" with DataType_Int16 throws OverflowException. Only DataType_String accepts null,
        /// and any DataType without a case raises WarningException.
        /// </summary>
        public static DataValue Convert(DataType type, string value)
        {
            DataValue dataValue = null;

            // The original culture is kept here so both exits of the try block can restore it.
            CultureInfo saveCulture = Thread.CurrentThread.CurrentCulture;
            CultureInfo culture = new CultureInfo(Thread.CurrentThread.CurrentCulture.ToString());
            Thread.CurrentThread.CurrentCulture = culture;
            try
            {
                switch (type)
                {
                    case DataType.DataType_Boolean:
                        {
                            Boolean bValue = Boolean.Parse(value);
                            dataValue = new BooleanValue(bValue);
                        }
                        break;
                    case DataType.DataType_Byte:
                        {
                            byte bValue = byte.Parse(value);
                            dataValue = new ByteValue(bValue);
                        }
                        break;
                    case DataType.DataType_DateTime:
                        {
                            // Text naming a DATE, TIME or TIMESTAMP literal goes through the FDO
                            // expression parser; if the parsed expression is not a DateTimeValue,
                            // the as-cast leaves dataValue null and Convert returns null.
                            if (value.Contains("DATE") || value.Contains("TIME") || value.Contains("TIMESTAMP"))
                            {
                                Expression expression = Expression.Parse(value);
                                dataValue = expression as DateTimeValue;
                            }
                            else
                            {
                                // Any other text is read by DateTime.Parse, whose accepted formats
                                // depend on the culture set above.
                                DateTime dValue = DateTime.Parse(value);
                                dataValue = new DateTimeValue(dValue);
                            }
                        }
                        break;
                    case DataType.DataType_Decimal:
                        {
                            double dValue = double.Parse(value);
                            dataValue = new DecimalValue(dValue);
                        }
                        break;
                    case DataType.DataType_Double:
                        {
                            double dValue = double.Parse(value);
                            dataValue = new DoubleValue(dValue);
                        }
                        break;
                    case DataType.DataType_Int16:
                        {
                            Int16 dValue = Int16.Parse(value);
                            dataValue = new Int16Value(dValue);
                        }
                        break;
                    case DataType.DataType_Int32:
                        {
                            Int32 dValue = Int32.Parse(value);
                            dataValue = new Int32Value(dValue);
                        }
                        break;
                    case DataType.DataType_Int64:
                        {
                            Int64 dValue = Int64.Parse(value);
                            dataValue = new Int64Value(dValue);
                        }
                        break;
                    case DataType.DataType_Single:
                        {
                            float dValue = float.Parse(value);
                            dataValue = new SingleValue(dValue);
                        }
                        break;
                    case DataType.DataType_String:
                        {
                            // A null string yields a StringValue built with no argument instead of
                            // an exception.
                            dataValue = (value == null) ? new StringValue() : new StringValue(value);
                        }
                        break;
                    default:
                        throw new WarningException(LocalizedStrings.GetString("DataConverter.UnsupportedDataType"));
                }
                Thread.CurrentThread.CurrentCulture = saveCulture;
            }
            catch (Exception e)
            {
                // Restored before rethrowing so a failed parse does not leave the thread on the
                // temporary culture.
                Thread.CurrentThread.CurrentCulture = saveCulture;
                throw e;
            }

            return dataValue;
        }

        public static byte[] ToLob(string input)
        {
            byte[] bytes = new byte[1];

            return bytes;
        }
    }
}
