/*
 * Exposes a GPS antenna record for editing, with SurveyObject returning the object passed to the
 * constructor and each property reading and writing an entry through the base class's string-keyed
 * indexer under a key equal to its own name. The four identifying text properties use
 * StringDataConverter and carry PropertyOrder values 0 to 3. The five position and height values
 * use DoubleDataConverter and pass 0 as a second category argument instead of an order. Only the
 * OriginalId setter runs CheckKeyValue before storing.
 */
namespace Autodesk.Gis.Map.Survey.UI.Utils
{
	#region using directives

	using System.Data;
    using System.Drawing.Design;
    using System.Text;
	using System.Xml.Serialization;
	using Autodesk.Gis.Map.Survey;
    using Autodesk.Gis.Map.Survey.Resources;
	using System.ComponentModel;

	#endregion

	[TypeConverter( typeof( PropertySorterConverter ) )]
	public class SurveyGPSAntennaDetailsExp : SurveyBaseExp
	{
        /// <summary>
        /// Typed as plain object, so any instance, or null, is accepted and returned unchanged by
        /// SurveyObject.
        /// </summary>
        private object objToExp;

        public SurveyGPSAntennaDetailsExp ( object svyObj )
		{
            this.objToExp = svyObj;
		}

        public override object SurveyObject
        {
            get
            {
                return this.objToExp;                
            }
        }

		/// <summary>
		/// The shown name comes from the resource key "SurveyGPSAntennaDetailsName", not from the
		/// type name, so renaming the class does not change it.
		/// </summary>
		public override string ToString()
		{
			return LocalizedStrings.GetString("SurveyGPSAntennaDetailsName");
		}

		#region Properties

		[GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsAltitudeDesc")]
		[TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
		public SurveyProperty Altitude
		{
            // The setter passes the value straight to the indexer with no range or null check in
            // this class; the other numeric properties do the same.
            get { return this["Altitude"]; }
            set { this["Altitude"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsEllipsiodalHeightDesc")]
		[TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
		public SurveyProperty EllipsiodalHeight
		{

            // The key keeps the property's spelling exactly; changing the property name or the
            // literal alone would make reads and writes use different entries.
            get { return this["EllipsiodalHeight"]; }
            set { this["EllipsiodalHeight"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsLatitudeDesc")]
		[TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
		public SurveyProperty Latitude
		{

            get { return this["Latitude"]; }
            set { this["Latitude"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsLongitudeDesc")]
		[TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
		public SurveyProperty Longitude
		{

            get { return this["Longitude"]; }
            set { this["Longitude"] = value; }
        }

        /// <summary>
        /// Manufacturer is declared before Model and OriginalId but carries order 2, after
        /// OriginalId at 0 and Model at 1; the order values, not the source order, set the sequence
        /// given here.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsManufacturerDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(2)]
        public SurveyProperty Manufacturer
        {

            get { return this["Manufacturer"]; }
            set { this["Manufacturer"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsModelDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(1)]
        public SurveyProperty Model
        {
            get { return this["Model"]; }
            set { this["Model"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsOriginalIdDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(0)]
        public SurveyProperty OriginalId
        {
            get { return this["OriginalId"]; }
            set
            {
                // CheckKeyValue runs before the assignment, so if it throws, the stored OriginalId
                // keeps its earlier value.
                CheckKeyValue(value);
                this["OriginalId"] = value;
            }
        }

		[GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsOrthometricHeightDesc")]
		[TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
		public SurveyProperty OrthometricHeight
		{

            get { return this["OrthometricHeight"]; }
            set { this["OrthometricHeight"] = value; }
		}

        /// <summary>
        /// Order 3 is the highest order value in this class, placing SerialNumber after the other
        /// three text properties.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyGPSAntennaDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSAntennaDetailsSerialNumberDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(3)]
        public SurveyProperty SerialNumber
        {
            get { return this["SerialNumber"]; }
            set { this["SerialNumber"] = value; }
        }
		#endregion
	}

}
