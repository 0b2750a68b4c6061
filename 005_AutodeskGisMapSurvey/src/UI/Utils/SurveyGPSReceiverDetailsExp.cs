/*
 * Exposes a GPS receiver record for editing through four text properties, each reading and writing
 * an entry in the base class's string-keyed indexer under a key equal to its name, while
 * SurveyObject returns the object given to the constructor. All four use StringDataConverter and
 * carry PropertyOrder 0 to 3, giving the sequence OriginalId, Model, Manufacturer, SerialNumber.
 * Only the OriginalId setter calls CheckKeyValue before storing.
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

    [TypeConverter(typeof(PropertySorterConverter))]
    public class SurveyGPSReceiverDetailsExp : SurveyBaseExp
    {
        /// <summary>
        /// Plain object with no type check, so SurveyObject returns whatever was passed in, null
        /// included.
        /// </summary>
        private object objToExp;

        public SurveyGPSReceiverDetailsExp(object svyObj)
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
            // The name comes from the resource key "SurveyGPSReceiverDetailsName" rather than from
            // the type name.
            return LocalizedStrings.GetString("SurveyGPSReceiverDetailsName");
        }

        #region Properties

        /// <summary>
        /// Declared first but ordered third by its PropertyOrder value of 2.
        /// </summary>
        [GlobalizedCategoryAttribute("SurveyGPSReceiverDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSReceiverDetailsManufacturerDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(2)]
        public SurveyProperty Manufacturer
        {

            get { return this["Manufacturer"]; }
            set { this["Manufacturer"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyGPSReceiverDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSReceiverDetailsModelDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(1)]
        public SurveyProperty Model
        {
            get { return this["Model"]; }
            set { this["Model"] = value; }
        }

        [GlobalizedCategoryAttribute("SurveyGPSReceiverDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSReceiverDetailsOriginalIdDesc")]
        [TypeConverter(typeof(Autodesk.Gis.Map.Survey.UI.Utils.StringDataConverter))]
        [PropertyOrder(0)]
        public SurveyProperty OriginalId
        {
            get { return this["OriginalId"]; }
            set
            {
                // Called before the indexer assignment, so if it throws, the earlier OriginalId
                // stays in place.
                CheckKeyValue(value);
                this["OriginalId"] = value;
            }
        }

        [GlobalizedCategoryAttribute("SurveyGPSReceiverDetailsCat")]
        [GlobalizedDescriptionAttribute("SurveyGPSReceiverDetailsSerialNumberDesc")]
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
