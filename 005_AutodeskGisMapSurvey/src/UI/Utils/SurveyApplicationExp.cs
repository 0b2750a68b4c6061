/*
 * Exposes one survey application object as a set of categorized, described SurveyProperty values.
 * The constructor keeps the wrapped object, and SurveyObject hands it back. Each property reads
 * and writes the slot of the base class's string-keyed indexer that has the property's own name.
 * Attributes on each property pick its converter or editor, its localized category and
 * description, and its order value for property browsing.
 */
using System.ComponentModel;
using System.Text;
using Autodesk.Gis.Map.Survey.UI.Utils;
using Autodesk.Gis.Map.Survey;

namespace Autodesk.Gis.Map.Survey.UI.Utils
{
    [TypeConverter(typeof(PropertySorterConverter))]
    public class SurveyApplicationExp : SurveyBaseExp
    {
        /// <summary>
        /// Set only by the constructor and never reassigned, so SurveyObject returns this same
        /// reference for the wrapper's whole life, null included.
        /// </summary>
        private object objToExp;

        public SurveyApplicationExp(object o)
        {
            this.objToExp = o;
        }

        public override object SurveyObject
        {
            get { return this.objToExp; }
        }

        /// <summary>
        /// The display text comes from the resource key SurveyApplicationName, so it is the same
        /// for every instance whatever object is wrapped.
        /// </summary>
        public override string ToString()
        {
            string localizedName = Resources.LocalizedStrings.GetString("SurveyApplicationName");
            return localizedName;
        }


        [GlobalizedCategory("SurveyApplicationCat", NameSort.P1)]
        [GlobalizedDescription("SurveyApplicationVersionInfoDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty VersionInfo
        {
            // The as cast yields null whenever the slot's value is not a SurveyProperty, and every
            // getter in this class behaves the same way.
            get { return this["VersionInfo"] as SurveyProperty; }
            set { this["VersionInfo"] = value; }
        }

        /// <summary>
        /// TimeStamp is the only property here with a UITypeEditor and no TypeConverter. Name,
        /// Description and TimeStamp carry order values 0, 1 and 2; the other three pass
        /// NameSort.P1 instead.
        /// </summary>
        [GlobalizedCategory("SurveyApplicationCat")]
        [GlobalizedDescription("SurveyApplicationTimeStampDesc")]
        [PropertyOrder(2)]
        [System.ComponentModel.Editor(typeof(DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public SurveyProperty TimeStamp
        {
            get { return this["TimeStamp"] as SurveyProperty; }
            set { this["TimeStamp"] = value; }
        }

        [GlobalizedCategory("SurveyApplicationCat")]
        [GlobalizedDescription("SurveyApplicationNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(0)]
        public SurveyProperty Name
        {
            get { return this["Name"] as SurveyProperty; }
            set 
            {
                // The key check runs before the store, so if it throws, the previous Name stays.
                // Name is the only setter in this class with a check.
                CheckKeyValue(value);
                this["Name"] = value; 
            }
        }

        [GlobalizedCategory("SurveyApplicationCat", NameSort.P1)]
        [GlobalizedDescription("SurveyApplicationManufacturerUrlDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty ManufacturerUrl
        {
            get { return this["ManufacturerUrl"] as SurveyProperty; }
            set { this["ManufacturerUrl"] = value; }
        }

        [GlobalizedCategory("SurveyApplicationCat", NameSort.P1)]
        [GlobalizedDescription("SurveyApplicationManufacturerDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty Manufacturer
        {
            get { return this["Manufacturer"] as SurveyProperty; }
            set { this["Manufacturer"] = value; }
        }

        [GlobalizedCategory("SurveyApplicationCat")]
        [GlobalizedDescription("SurveyApplicationDescriptionDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(1)]
        public SurveyProperty Description
        {
            get { return this["Description"] as SurveyProperty; }
            set { this["Description"] = value; }
        }

    }
}
