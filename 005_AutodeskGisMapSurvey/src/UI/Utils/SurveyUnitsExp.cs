/*
 * Exposes a set of unit choices for editing, with each property reading and writing an entry keyed
 * by its own name through the base class's indexer while SurveyObject returns the wrapped object.
 * Every property uses EnumStringConverter and carries a CollectionString that lists unit names as
 * one comma-separated string. ElevationUnit, LinearUnit and AngularUnit carry PropertyOrder 0, 1
 * and 2 with the one-argument category, and the rest pass 0 as a second category argument. Only
 * LinearUnit calls CheckKeyValue before storing.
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
	public class SurveyUnitsExp : SurveyBaseExp
	{
        /// <summary>
        /// Plain object with no type check, returned unchanged by SurveyObject, null included.
        /// </summary>
        private object objToExp;

        public SurveyUnitsExp ( object svyObj )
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

		public override string ToString()
		{
			// The shown name comes from the resource key "SurveyUnitsName", not from the class
			// name.
			return LocalizedStrings.GetString("SurveyUnitsName");
		}

		#region Properties

		/// <summary>
		/// Entries containing a space, such as "decimal degrees", are wrapped in escaped double
		/// quotes so the space stays inside one entry. The same four-entry list is repeated on
		/// DirectionUnit and LatLongAngularUnit, so a change to one list must be copied to the
		/// other two to keep them alike.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat")]
		[GlobalizedDescriptionAttribute("SurveyUnitsAngularUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("radians, grads, \"decimal degrees\", \"decimal dd.mm.ss\"")] 
        [PropertyOrder( 2 )]
		public SurveyProperty AngularUnit
		{

            // The key literal matches the property name; getter and setter must keep it identical.
            get { return this["AngularUnit"]; }
            set { this["AngularUnit"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsAreaUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("acre, squareFoot, squareInch, squareMiles, hectare, squareMeter, squareMillimeter, squareCentimeter")] 
		public SurveyProperty AreaUnit
		{

            get { return this["AreaUnit"]; }
            set { this["AreaUnit"] = value; }
		}

		/// <summary>
		/// Shares its seven-entry list with HeightUnit and WidthUnit; LinearUnit's list has eight
		/// entries because it also contains mile.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsDiameterUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("foot, USSurveyFoot, inch, millimeter, centimeter, meter, kilometer")] 
		public SurveyProperty DiameterUnit
		{

            get { return this["DiameterUnit"]; }
            set { this["DiameterUnit"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsDirectionUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("radians, grads, \"decimal degrees\", \"decimal dd.mm.ss\"")] 
		public SurveyProperty DirectionUnit
		{

            get { return this["DirectionUnit"]; }
            set { this["DirectionUnit"] = value; }
		}

		/// <summary>
		/// This list spells its names differently from the linear lists, using feet and miles
		/// rather than foot and mile, and has only four entries. So foot, which LinearUnit lists,
		/// is not among these strings.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat")]
		[GlobalizedDescriptionAttribute("SurveyUnitsElevationUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [PropertyOrder( 0 )]
        [CollectionString("meter, kilometer, feet, miles")] 
		public SurveyProperty ElevationUnit
		{

            get { return this["ElevationUnit"]; }
            set { this["ElevationUnit"] = value; }
		}

		/// <summary>
		/// Ten entries; the US_ and IMP_ prefixes make the two gallon-per-day and two
		/// gallon-per-minute names distinct strings.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsFlowUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("US_gallonPerDay, IMP_gallonPerDay, cubicFeetDay, US_gallonPerMinute, IMP_gallonPerMinute, acreFeetDay, cubicFeetSecond, cubicMeterSecond, literPerSecond, literPerMinute")] 
		public SurveyProperty FlowUnit
		{

            get { return this["FlowUnit"]; }
            set { this["FlowUnit"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsHeightUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("foot, USSurveyFoot, inch, millimeter, centimeter, meter, kilometer")] 
		public SurveyProperty HeightUnit
		{

            get { return this["HeightUnit"]; }
            set { this["HeightUnit"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsLatLongAngularUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("radians, grads, \"decimal degrees\", \"decimal dd.mm.ss\"")] 
		public SurveyProperty LatLongAngularUnit
		{

            get { return this["LatLongAngularUnit"]; }
            set { this["LatLongAngularUnit"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyUnitsCat")]
		[GlobalizedDescriptionAttribute("SurveyUnitsLinearUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [PropertyOrder( 1 )]
        [CollectionString("foot, USSurveyFoot, inch, mile, millimeter, centimeter, meter, kilometer")] 
		public SurveyProperty LinearUnit
		{

            get { return this["LinearUnit"]; }
            set 
            {
                // Runs before the assignment, so if it throws, the earlier LinearUnit value stays
                // stored; no other unit setter in this class calls it.
                CheckKeyValue(value);            
                this["LinearUnit"] = value; 
            }
		}

		/// <summary>
		/// Six entries kept exactly as written, including both inchHG and inHG, and both mmHG and
		/// millimeterHG, as separate strings.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsPressureUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("inchHG, inHG, HPA, milliBars, mmHG, millimeterHG")] 
		public SurveyProperty PressureUnit
		{

            get { return this["PressureUnit"]; }
            set { this["PressureUnit"] = value; }
		}

		/// <summary>
		/// Three entries; the setter itself stores any value without comparing it to this list.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsTemperatureUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("fahrenheit, kelvin, celsius")] 
		public SurveyProperty TemperatureUnit
		{

            get { return this["TemperatureUnit"]; }
            set { this["TemperatureUnit"] = value; }
		}

		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsVelocityUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("feetPerSecond, milesPerHour, metersPerSecond, kilometersPerHour")] 
		public SurveyProperty VelocityUnit
		{

            get { return this["VelocityUnit"]; }
            set { this["VelocityUnit"] = value; }
		}

		/// <summary>
		/// Nine entries, written in the same camel-case and underscore style as the flow list.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsVolumeUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("US_gallon, IMP_gallon, cubicInch, cubicFeet, cubicYard, acreFeet, cubicMeter, liter, hectareMeter")] 
		public SurveyProperty VolumeUnit
		{

            get { return this["VolumeUnit"]; }
            set { this["VolumeUnit"] = value; }
		}

		/// <summary>
		/// Repeats the list used by DiameterUnit and HeightUnit, so all three must be edited
		/// together to stay identical.
		/// </summary>
		[GlobalizedCategoryAttribute("SurveyUnitsCat", 0)]
		[GlobalizedDescriptionAttribute("SurveyUnitsWidthUnitDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.EnumStringConverter))]
        [CollectionString("foot, USSurveyFoot, inch, millimeter, centimeter, meter, kilometer")]
        public SurveyProperty WidthUnit
        {
            get { return this["WidthUnit"]; }
            set { this["WidthUnit"] = value; }
        }
		#endregion
	}

}
