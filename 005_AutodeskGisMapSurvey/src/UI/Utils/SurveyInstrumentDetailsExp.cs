/*
 * Exposes a survey instrument's settings for editing, with every property mapping one key string,
 * equal to its name, to an entry in the base class's indexer, and SurveyObject handing back the
 * object given to the constructor. The four identifying text properties OriginalId, Model,
 * Manufacturer and SerialNumber carry PropertyOrder 0 to 3 and StringDataConverter. The other
 * fourteen pass 0 as a second category argument and have no PropertyOrder. Thirteen of those use
 * DoubleDataConverter, and ApplyRefractionCoefficient uses BooleanDataConverter. Only OriginalId
 * runs CheckKeyValue before storing.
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
    public class SurveyInstrumentDetailsExp : SurveyBaseExp
    {
        /// <summary>
        /// Typed as plain object, so the constructor accepts any instance, or null, without
        /// checking, and SurveyObject returns it as given.
        /// </summary>
        private object objToExp;

        public SurveyInstrumentDetailsExp ( object svyObj )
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
            // The shown name is looked up under the resource key "SurveyInstrumentDetailsName" and
            // does not depend on the type name.
            return LocalizedStrings.GetString("SurveyInstrumentDetailsName");
        }

        #region Properties

        /// <summary>
        /// The flag is its own entry, separate from RefractionCoefficient; nothing in this class
        /// links them, so setting one leaves the other as it was.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsApplyRefractionCoefficientDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.BooleanDataConverter ) )]
        public SurveyProperty ApplyRefractionCoefficient
        {

            // Getter and setter share one key literal; changing only one of them would make a
            // written value unreadable through this property.
            get { return this["ApplyRefractionCoefficient"]; }
            set { this["ApplyRefractionCoefficient"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsCarrierWavelengthDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty CarrierWavelength
        {

            // Like every numeric setter here, this passes the value to the indexer with no range,
            // sign or null check in this class.
            get { return this["CarrierWavelength"]; }
            set { this["CarrierWavelength"] = value; }
        }

        /// <summary>
        /// EdmAccuracyConstant and EdmAccuracyPPM are kept as two independent entries; this class
        /// does no arithmetic combining them.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsEdmAccuracyConstantDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty EdmAccuracyConstant
        {

            get { return this["EdmAccuracyConstant"]; }
            set { this["EdmAccuracyConstant"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsEdmAccuracyPPMDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty EdmAccuracyPPM
        {

            get { return this["EdmAccuracyPPM"]; }
            set { this["EdmAccuracyPPM"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsEdmVerticalOffsetDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty EdmVerticalOffset
        {

            get { return this["EdmVerticalOffset"]; }
            set { this["EdmVerticalOffset"] = value; }
        }

        /// <summary>
        /// HorizontalAnglePrecision and ZenithAnglePrecision are stored separately, so editing one
        /// never alters the other.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsHorizontalAnglePrecisionDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty HorizontalAnglePrecision
        {

            get { return this["HorizontalAnglePrecision"]; }
            set { this["HorizontalAnglePrecision"] = value; }
        }

        /// <summary>
        /// HorizontalCollimation and VerticalCollimation are likewise two unrelated entries with no
        /// shared validation.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsHorizontalCollimationDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty HorizontalCollimation
        {

            get { return this["HorizontalCollimation"]; }
            set { this["HorizontalCollimation"] = value; }
        }

        /// <summary>
        /// Declared before Model and OriginalId yet carries order 2, so the sequence among the text
        /// properties comes from the order values, not from the source order.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsManufacturerDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(2)]
        public SurveyProperty Manufacturer
        {

            get { return this["Manufacturer"]; }
            set { this["Manufacturer"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsModelDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(1)]
        public SurveyProperty Model
        {
            get { return this["Model"]; }
            set { this["Model"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsOriginalIdDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(0)]
        public SurveyProperty OriginalId
        {
            get { return this["OriginalId"]; }
            set
            {
                // CheckKeyValue is called before the assignment, so if it throws, the stored
                // OriginalId is left unchanged; no other setter here calls it.
                CheckKeyValue(value);
                this["OriginalId"] = value;
            }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsPrismEccentricityDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty PrismEccentricity
        {

            get { return this["PrismEccentricity"]; }
            set { this["PrismEccentricity"] = value; }
        }

        /// <summary>
        /// Stored under its own key and read back independently of the ApplyRefractionCoefficient
        /// flag.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsRefractionCoefficientDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty RefractionCoefficient
        {

            get { return this["RefractionCoefficient"]; }
            set { this["RefractionCoefficient"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsRefractiveIndexDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty RefractiveIndex
        {

            get { return this["RefractiveIndex"]; }
            set { this["RefractiveIndex"] = value; }
        }

        /// <summary>
        /// Order 3 is the highest order value in this class, so SerialNumber comes after
        /// OriginalId, Model and Manufacturer.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsSerialNumberDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter ) )]
        [PropertyOrder( 3 )]
        public SurveyProperty SerialNumber
        {

            get { return this["SerialNumber"]; }
            set { this["SerialNumber"] = value; }
        }

        /// <summary>
        /// Uses the same two-argument category form with 0 as the other numeric properties and
        /// carries no PropertyOrder.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsSphericityDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty Sphericity
        {

            get { return this["Sphericity"]; }
            set { this["Sphericity"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsStadiaFactorDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty StadiaFactor
        {

            get { return this["StadiaFactor"]; }
            set { this["StadiaFactor"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsVerticalCollimationDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty VerticalCollimation
        {

            get { return this["VerticalCollimation"]; }
            set { this["VerticalCollimation"] = value; }
        }

        /// <summary>
        /// The last numeric property; like the rest, its key string must match the one used by its
        /// getter.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyInstrumentDetailsCat", 0)]
        [GlobalizedDescriptionAttribute("SurveyInstrumentDetailsZenithAnglePrecisionDesc")]
        [TypeConverter( typeof( Autodesk.Gis.Map.Survey.UI.Utils.DoubleDataConverter ) )]
        public SurveyProperty ZenithAnglePrecision
        {

            get { return this["ZenithAnglePrecision"]; }
            set { this["ZenithAnglePrecision"] = value; }
        }

       
        #endregion
    }

}
