/*
 * Wraps a survey object for editing through System.ComponentModel type converters and editors.
 * SurveyExp keeps the object given to its constructor and returns it through SurveyObject. Each
 * scalar property reads and writes a SurveyProperty through the base class indexer, keyed by its
 * own name. The composite members ask the base GetCurstomValue for a target type and key.
 * FieldNotes wraps the field-note array in a SurveyFieldNoteExpBase subclass chosen by the array's
 * length and caches that wrapper. SurveyFieldNoteExpBase, in the Internals namespace, holds that
 * array and gives indexed access that returns null past its end.
 */
namespace Autodesk.Gis.Map.Survey.UI.Utils
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Autodesk.Gis.Map.Survey.UI.Utils.Internals;
    using Autodesk.Gis.Map.Survey.UI.Resources;
    using Autodesk.Gis.Map.Survey.Resources;

    /// <summary>
    /// Every value below comes from SurveyBaseExp's indexer or its GetCurstomValue. This class
    /// stores only the wrapped object and the cached field-note wrapper. The
    /// PropertySorterConverter named here is also named on Units, CoordinateSystem and Equipment.
    /// </summary>
    [TypeConverter(typeof(PropertySorterConverter))]
    public class SurveyExp: SurveyBaseExp
    {
        /// <summary>
        /// Assigned only in the constructor and returned unchanged by SurveyObject.
        /// </summary>
        object objToExp;
        /// <summary>
        /// Cache for FieldNotes. It stays null until that getter finds a non-empty array. The field
        /// is private and assigned nowhere else, so once it is set the same wrapper is returned for
        /// the life of this object.
        /// </summary>
        SurveyFieldNoteExpBase objCustomFieldNotes;

        /// <summary>
        /// The argument is stored without a null check, so a null survey makes SurveyObject return
        /// null. base() gets no arguments, so the wrapped object reaches the base only through the
        /// SurveyObject override.
        /// </summary>
        public SurveyExp(object objSurvey)
            : base()
        {
            objToExp = objSurvey;
        }

        /// <summary>
        /// Overrides the base member so base code that reads SurveyObject sees the object passed to
        /// the constructor.
        /// </summary>
        public override object SurveyObject
        {
            get
            {
                return this.objToExp;
            }
        }


        /// <summary>
        /// Looks up the localized string under the key "SurveyName" on every call. Every instance
        /// therefore shows the same text, whatever survey it wraps.
        /// </summary>
        public override string ToString()
        {
            string value = Autodesk.Gis.Map.Survey.Resources.LocalizedStrings.GetString("SurveyName");
            return value;
        }

        /// <summary>
        /// Each scalar property from here through ApplyAtmosphericCorrection follows one pattern.
        /// Get and set pass through the base indexer, using a key string equal to the property's
        /// name. Renaming a property without changing its key string, or the reverse, sends reads
        /// and writes to a different entry. The members differ in their description key, converter
        /// or editor, and on some in CollectionString or PropertyOrder.
        /// </summary>
        [GlobalizedCategory("SurveyCat")]
        [GlobalizedDescription("SurveyVerticalAccuracyDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty VerticalAccuracy
        {
            get
            {
                return this["VerticalAccuracy"];
            }
            set
            {
                this["VerticalAccuracy"] = value;
            }
        }
        /// <summary>
        /// CollectionString supplies one literal holding three comma-separated values, "compiled",
        /// "computed" and "surveyed", for use alongside EnumStringConverter. Editing the literal
        /// changes the listed choices, not the stored key.
        /// </summary>
        [GlobalizedDescription("SurveyTypeDesc")]
        [TypeConverter(typeof(EnumStringConverter))]
        [CollectionString("compiled, computed, surveyed")]
        [GlobalizedCategory("SurveyCat")]
        public SurveyProperty Type
        {
            get
            {
                return this["Type"];
            }
            set
            {
                this["Type"] = value;
            }
        }
        /// <summary>
        /// DoubleDataConverter appears on five properties: this one, SeaLevelCorrectionFactor,
        /// ScaleFactor, Pressure and CombinedFactor.
        /// </summary>
        [GlobalizedCategory("SurveyCat")]
        [GlobalizedDescription("SurveyTemperatureDesc")]
        [TypeConverter(typeof(DoubleDataConverter))]
        public SurveyProperty Temperature
        {
            get
            {
                return this["Temperature"];
            }
            set
            {
                this["Temperature"] = value;
            }
        }
        /// <summary>
        /// The property name, the key string "SuveyorFirm" and the description key
        /// "SurveySuveyorFirmDesc" all share this spelling. Changing one of them alone breaks the
        /// match between the property and its stored entry or its description.
        /// </summary>
        [GlobalizedDescription( "SurveySuveyorFirmDesc")]
        [TypeConverter( typeof( StringDataConverter ))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty SuveyorFirm
        {
            get
            {
                return this[ "SuveyorFirm"];
            }
            set
            {
                this[ "SuveyorFirm"] = value;
            }
        }
        [GlobalizedDescription( "SurveySurveyorRegistrationDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty SurveyorRegistration
        {
            get
            {
                return this[ "SurveyorRegistration"];
            }
            set
            {
                this[ "SurveyorRegistration"] = value;
            }
        }
        [GlobalizedDescription( "SurveySurveyorReferenceDesc")]
        [TypeConverter( typeof(StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty SurveyorReference
        {
            get
            {
                return this[ "SurveyorReference"];
            }
            set
            {
                this[ "SurveyorReference"] = value;
            }
        }
        [GlobalizedDescription( "SurveySurveyorDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty Surveyor
        {
            get
            {
                return this[ "Surveyor"];
            }
            set
            {
                this[ "Surveyor"] = value;
            }
        }
        [GlobalizedDescription( "SurveySurveyStatusDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty SurveyStatus
        {
            get
            {
                return this[ "SurveyStatus"];
            }
            set
            {
                this[ "SurveyStatus"] = value;
            }
        }
        [GlobalizedDescription( "SurveySurveyPurposeDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty SurveyPurpose
        {
            get
            {
                return this[ "SurveyPurpose"];
            }
            set
            {
                this[ "SurveyPurpose"] = value;
            }
        }
        [GlobalizedDescription( "SurveySurveyFormatDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty SurveyFormat
        {
            get
            {
                return this[ "SurveyFormat"];
            }
            set
            {
                this[ "SurveyFormat"] = value;
            }
        }
        /// <summary>
        /// Carries no TypeConverter attribute. It names DateTimeEditor as its UITypeEditor instead,
        /// as StartTime, EndTime and DateTime also do.
        /// </summary>
        [GlobalizedDescription( "SurveySubmissionDateDesc")]
        [GlobalizedCategory( "SurveyCat")]
        [Editor( typeof( DateTimeEditor), typeof( UITypeEditor))]
        public SurveyProperty SubmissionDate
        {
            get
            {
                return this[ "SubmissionDate"];
            }
            set
            {
                this[ "SubmissionDate"] = value;
            }
        }
        /// <summary>
        /// Four choices come from the CollectionString literal. PropertyOrder 2 puts it third among
        /// the ordered members: Name 0, Description 1, State 2, StartTime 3, EndTime 4.
        /// </summary>
        [GlobalizedDescription( "SurveyStateDesc")]
        [TypeConverter( typeof(EnumStringConverter))]
        [GlobalizedCategory( "SurveyCat")]
        [CollectionString( "abandoned, destroyed, existing, proposed")]
        [PropertyOrder( 2)]
        public SurveyProperty State
        {
            get
            {
                return this[ "State"];
            }
            set
            {
                this[ "State"] = value;
            }
        }
        /// <summary>
        /// PropertyOrder 3 places it after State and before EndTime.
        /// </summary>
        [GlobalizedDescription( "SurveyStartTimeDesc")]
        [GlobalizedCategory( "SurveyCat")]
        [PropertyOrder( 3)]
        [Editor( typeof( DateTimeEditor), typeof( UITypeEditor))]
        public SurveyProperty StartTime
        {
            get
            {
                return this[ "StartTime"];
            }
            set
            {
                this[ "StartTime"] = value;
            }
        }
        /// <summary>
        /// Stored under its own key. Nothing in this class ties it to the ApplySeaLevelCorrection
        /// flag.
        /// </summary>
        [GlobalizedDescription( "SurveySeaLevelCorrectionFactorDesc")]
        [TypeConverter( typeof( DoubleDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty SeaLevelCorrectionFactor
        {
            get
            {
                return this[ "SeaLevelCorrectionFactor"];
            }
            set
            {
                this[ "SeaLevelCorrectionFactor"] = value;
            }
        }
        [GlobalizedDescription( "SurveyScaleFactorDesc")]
        [TypeConverter( typeof( DoubleDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty ScaleFactor
        {
            get
            {
                return this[ "ScaleFactor"];
            }
            set
            {
                this[ "ScaleFactor"] = value;
            }
        }
        /// <summary>
        /// A fixed list of fourteen choices, from "normal" to "asbuilt", for use with
        /// EnumStringConverter. This is not the same property as SurveyPurpose, which is a free
        /// string. Their description keys also differ: "SurveyPurposeDesc" here and
        /// "SurveySurveyPurposeDesc" there.
        /// </summary>
        [TypeConverter( typeof( EnumStringConverter))]
        [CollectionString( "normal, check, backsight, foresight, traverse, sideshot, resection, levelLoop, digitalLevel, remoteElevation, recipricalObservation, topo, cutSheets, asbuilt")]
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyPurposeDesc")]
        public SurveyProperty Purpose
        {
            get
            {
                return this[ "Purpose"];
            }
            set
            {
                this[ "Purpose"] = value;
            }
        }
        [GlobalizedDescription( "SurveyPressureDesc")]
        [TypeConverter( typeof(DoubleDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty Pressure
        {
            get
            {
                return this[ "Pressure"];
            }
            set
            {
                this[ "Pressure"] = value;
            }
        }
        /// <summary>
        /// PropertyOrder 0 is the lowest of the explicit order values in this class.
        /// </summary>
        [PropertyOrder( 0)]
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyNameDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        public SurveyProperty Name
        {
            get
            {
                return this[ "Name"];
            }
            set
            {
                // The only setter here that calls CheckKeyValue, and it does so before the store.
                // If the check throws, the indexer assignment is skipped and the previous Name
                // stays in place.
                this.CheckKeyValue( value);
                this[ "Name"] = value;
            }
        }
        [GlobalizedDescription( "SurveyJurisdictionDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty Jurisdiction
        {
            get
            {
                return this[ "Jurisdiction"];
            }
            set
            {
                this[ "Jurisdiction"] = value;
            }
        }
        [GlobalizedCategory( "SurveyCat")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedDescription( "SurveyHorizontalAccuracyDesc")]
        public SurveyProperty HorizontalAccuracy
        {
            get
            {
                return this[ "HorizontalAccuracy"];
            }
            set
            {
                this[ "HorizontalAccuracy"] = value;
            }
        }
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyHeadOfPowerDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        public SurveyProperty HeadOfPower
        {
            get
            {
                return this[ "HeadOfPower"];
            }
            set
            {
                this[ "HeadOfPower"] = value;
            }
        }
        /// <summary>
        /// PropertyOrder 4 is the highest of the small order values, so EndTime follows StartTime.
        /// </summary>
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyEndTimeDesc")]
        [Editor( typeof( DateTimeEditor), typeof( UITypeEditor))]
        [PropertyOrder( 4)]
        public SurveyProperty EndTime
        {
            get
            {
                return this[ "EndTime"];
            }
            set
            {
                this[ "EndTime"] = value;
            }
        }
        [GlobalizedDescription( "SurveyDocumentStatusDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty DocumentStatus
        {
            get
            {
                return this[ "DocumentStatus"];
            }
            set
            {
                this[ "DocumentStatus"] = value;
            }
        }
        /// <summary>
        /// PropertyOrder 1 places it right after Name.
        /// </summary>
        [GlobalizedDescription( "SurveyDescriptionDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [PropertyOrder( 1)]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty Description
        {
            get
            {
                return this[ "Description"];
            }
            set
            {
                this[ "Description"] = value;
            }
        }
        [GlobalizedDescription( "SurveyDateTimeDesc")]
        [GlobalizedCategory( "SurveyCat")]
        [Editor( typeof( DateTimeEditor), typeof( UITypeEditor))]
        public SurveyProperty DateTime
        {
            get
            {
                return this[ "DateTime"];
            }
            set
            {
                this[ "DateTime"] = value;
            }
        }
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyCountyDesc")]
        public SurveyProperty County
        {
            get
            {
                return this[ "County"];
            }
            set
            {
                this[ "County"] = value;
            }
        }
        /// <summary>
        /// The only property that uses IntDataConverter.
        /// </summary>
        [GlobalizedDescription( "SurveyCommunityTitleSchemeNoDesc")]
        [GlobalizedCategory( "SurveyCat")]
        [TypeConverter( typeof(IntDataConverter))]
        public SurveyProperty CommunityTitleSchemeNo
        {
            get
            {
                return this[ "CommunityTitleSchemeNo"];
            }
            set
            {
                this[ "CommunityTitleSchemeNo"] = value;
            }
        }
        [GlobalizedDescription( "SurveyCommunityTitleSchemeNameDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyProperty CommunityTitleSchemeName
        {
            get
            {
                return this[ "CommunityTitleSchemeName"];
            }
            set
            {
                this[ "CommunityTitleSchemeName"] = value;
            }
        }
        [GlobalizedDescription( "SurveyCombinedFactorDesc")]
        [GlobalizedCategory( "SurveyCat")]
        [TypeConverter( typeof( DoubleDataConverter))]
        public SurveyProperty CombinedFactor
        {
            get
            {
                return this[ "CombinedFactor"];
            }
            set
            {
                this[ "CombinedFactor"] = value;
            }
        }
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyClassDesc")]
        [TypeConverter( typeof( StringDataConverter))]
        public SurveyProperty Class
        {
            get
            {
                return this[ "Class"];
            }
            set
            {
                this[ "Class"] = value;
            }
        }
        /// <summary>
        /// BooleanDataConverter appears on two properties, this one and ApplyAtmosphericCorrection.
        /// Each flag is stored under its own key.
        /// </summary>
        [TypeConverter( typeof( BooleanDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyApplySeaLevelCorrectionDesc")]
        public SurveyProperty ApplySeaLevelCorrection
        {
            get
            {
                return this[ "ApplySeaLevelCorrection"];
            }
            set
            {
                this[ "ApplySeaLevelCorrection"] = value;
            }
        }
        [TypeConverter( typeof( BooleanDataConverter))]
        [GlobalizedCategory( "SurveyCat")]
        [GlobalizedDescription( "SurveyApplyAtmosphericCorrectionDesc")]
        public SurveyProperty ApplyAtmosphericCorrection
        {
            get
            {
                return this[ "ApplyAtmosphericCorrection"];
            }
            set
            {
                this[ "ApplyAtmosphericCorrection"] = value;
            }
        }

        /// <summary>
        /// Read-only, with no caching. Each get calls GetCurstomValue again, unlike FieldNotes.
        /// PropertyOrder Int32.MaxValue is shared by Units, CoordinateSystem, FieldNotes and
        /// Equipment, so these four have no order among themselves from this attribute.
        /// </summary>
        [PropertyOrder( Int32.MaxValue)]
        [TypeConverter( typeof( PropertySorterConverter))]
        [GlobalizedDescription("SurveyUnitsDesc")]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyUnitsExp Units
        {
            get
            {
                // The as cast returns null both when nothing is found and when the returned value
                // is some other type.
                SurveyUnitsExp units = this.GetCurstomValue( typeof( SurveyUnitsExp), "Units") as SurveyUnitsExp;
                return units;
            }
        }
        /// <summary>
        /// Follows the same pattern as Units: a fresh GetCurstomValue call on every get, with the
        /// key "CoordinateSystem".
        /// </summary>
        [PropertyOrder( Int32.MaxValue)]
        [TypeConverter( typeof(PropertySorterConverter))]
        [GlobalizedDescription( "SurveyCoordinateSystemDesc")]
        [GlobalizedCategory( "SurveyCat")]
        public SurveyCoordinateSystemExp CoordinateSystem
        {
            get
            {
                // If the value is not a SurveyCoordinateSystemExp, the cast turns it into null
                // rather than throwing.
                SurveyCoordinateSystemExp coord = this.GetCurstomValue( typeof( SurveyCoordinateSystemExp), "CoordinateSystem") as SurveyCoordinateSystemExp;
                return coord;
            }
        }
        /// <summary>
        /// The property itself has no TypeConverter attribute. The returned SurveyFieldNoteExpBase
        /// class declares PropertySorterConverter on itself.
        /// </summary>
        [GlobalizedCategory( "SurveyCat")]
        [PropertyOrder( Int32.MaxValue)]
        [GlobalizedDescription( "SurveyFieldNotesDesc")]
        public SurveyFieldNoteExpBase FieldNotes
        {
            get
            {
                // Only a non-null wrapper is cached. If the lookup finds nothing or an empty
                // array, every later get calls GetCurstomValue again until an array with notes
                // appears.
                if( this.objCustomFieldNotes == null)
                {
                    // A value of any type other than SurveyFieldNoteExp[] becomes null here, so
                    // the getter returns null.
                    SurveyFieldNoteExp[] fieldNotes = this.GetCurstomValue( typeof( SurveyFieldNoteExp[]), "FieldNotes") as SurveyFieldNoteExp[];
                    if( fieldNotes != null)
                    {
                        int length = fieldNotes.Length;

                        // An empty array leaves the cache null, and null is returned.
                        if( length != 0)
                        {
                            // These are separate if statements, not else-if, so each one is
                            // tested. Their conditions cannot overlap (==1 through ==50, then
                            // >50), so at most one assigns. For example, three notes select
                            // SurveyFieldNoteExpBase3, built over all three.
                            if( length == 1)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase1( fieldNotes);
                            }
                            if( length == 2)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase2( fieldNotes);
                            }
                            if( length == 3)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase3( fieldNotes);
                            }
                            if( length == 4)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase4( fieldNotes);
                            }
                            if( length == 5)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase5( fieldNotes);
                            }
                            if( length == 6)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase6( fieldNotes);
                            }
                            if( length == 7)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase7( fieldNotes);
                            }
                            if( length == 8)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase8( fieldNotes);
                            }
                            if( length == 9)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase9( fieldNotes);
                            }
                            if( length == 10)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase10( fieldNotes);
                            }
                            if( length == 11)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase11( fieldNotes);
                            }
                            if( length == 12)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase12( fieldNotes);
                            }
                            if( length == 13)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase13( fieldNotes);
                            }
                            if( length == 14)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase14( fieldNotes);
                            }
                            if( length == 15)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase15( fieldNotes);
                            }
                            if( length == 16)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase16( fieldNotes);
                            }
                            if( length == 17)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase17( fieldNotes);
                            }
                            if( length == 18)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase18( fieldNotes);
                            }
                            if( length == 19)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase19( fieldNotes);
                            }
                            if( length == 20)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase20( fieldNotes);
                            }
                            if( length == 21)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase21( fieldNotes);
                            }
                            if( length == 22)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase22( fieldNotes);
                            }
                            if( length == 23)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase23( fieldNotes);
                            }
                            if( length == 24)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase24( fieldNotes);
                            }
                            if( length == 25)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase25( fieldNotes);
                            }
                            if( length == 26)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase26( fieldNotes);
                            }
                            if( length == 27)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase27( fieldNotes);
                            }
                            if( length == 28)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase28( fieldNotes);
                            }
                            if( length == 29)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase29( fieldNotes);
                            }
                            if( length == 30)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase30( fieldNotes);
                            }
                            if( length == 31)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase31( fieldNotes);
                            }
                            if( length == 32)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase32( fieldNotes);
                            }
                            if( length == 33)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase33( fieldNotes);
                            }
                            if( length == 34)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase34( fieldNotes);
                            }
                            if( length == 35)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase35( fieldNotes);
                            }
                            if( length == 36)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase36( fieldNotes);
                            }
                            if( length == 37)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase37( fieldNotes);
                            }
                            if( length == 38)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase38( fieldNotes);
                            }
                            if( length == 39)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase39( fieldNotes);
                            }
                            if( length == 40)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase40( fieldNotes);
                            }
                            if( length == 41)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase41( fieldNotes);
                            }
                            if( length == 42)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase42( fieldNotes);
                            }
                            if( length == 43)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase43( fieldNotes);
                            }
                            if( length == 44)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase44( fieldNotes);
                            }
                            if( length == 45)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase45( fieldNotes);
                            }
                            if( length == 46)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase46( fieldNotes);
                            }
                            if( length == 47)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase47( fieldNotes);
                            }
                            if( length == 48)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase48( fieldNotes);
                            }
                            if( length == 49)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase49( fieldNotes);
                            }
                            if( length == 50)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase50( fieldNotes);
                            }
                            // Arrays longer than 50 fall back to the length-50 type, which still
                            // receives the whole array. For example, 60 notes build
                            // SurveyFieldNoteExpBase50 over all 60 elements.
                            if( length > 50)
                            {
                                this.objCustomFieldNotes = new SurveyFieldNoteExpBase50( fieldNotes);
                            }
                        }
                    }
                }
                // Returns the cached wrapper, or null when no notes were found.
                return this.objCustomFieldNotes;
            }
        }

        /// <summary>
        /// Typed as object because the result can be any of three detail wrapper types, or null.
        /// Nothing is cached, so each get repeats the lookups.
        /// </summary>
        [PropertyOrder( Int32.MaxValue)]
        [TypeConverter( typeof( PropertySorterConverter))]
        [GlobalizedDescription( "SurveyEquipmentDesc")]
        [GlobalizedCategory( "SurveyCat")]
        public object Equipment
        {
            get
            {
                // The lookups run in a fixed order: GPS antenna details first, then receiver
                // details, then instrument details. The first non-null result wins, and the later
                // lookups are skipped.
                object detail = this.GetCurstomValue( typeof( SurveyGPSAntennaDetailsExp), "GPSAntennaDetails") as SurveyGPSAntennaDetailsExp;

                if( detail == null)
                {
                    // Reached only when the antenna lookup returned null or a value of another
                    // type.
                    detail = this.GetCurstomValue( typeof( SurveyGPSReceiverDetailsExp), "GPSReceiverDetails") as SurveyGPSReceiverDetailsExp;

                    if( detail == null)
                    {
                        // The last fallback. If instrument details are also absent, Equipment
                        // returns null.
                        detail = this.GetCurstomValue( typeof( SurveyInstrumentDetailsExp), "InstrumentDetails") as SurveyInstrumentDetailsExp;
                    }
                }
                return detail;
            }
        }
    }
}
namespace Autodesk.Gis.Map.Survey.UI.Utils.Internals
{
    using System;
    using System.ComponentModel;
    using Autodesk.Gis.Map.Survey.Resources;

    /// <summary>
    /// Holds the field-note array that SurveyExp.FieldNotes wraps. The length-specific types that
    /// SurveyExp constructs take the same array, and this class gives indexed access to it.
    /// </summary>
    [TypeConverter( typeof(PropertySorterConverter))]
    public class SurveyFieldNoteExpBase
    {
        /// <summary>
        /// Assigned once, in the constructor. It may be null if a caller passes null, and both
        /// Values and the indexer allow for that.
        /// </summary>
        SurveyFieldNoteExp[] objToExpColl;

        /// <summary>
        /// Keeps the array reference it is given. Array assignment does not copy, so element
        /// changes made through the caller's reference show up in Values and the indexer.
        /// </summary>
        public SurveyFieldNoteExpBase( SurveyFieldNoteExp[] listSurvey)
            : base()
        {
            objToExpColl = listSurvey;
        }
        /// <summary>
        /// Returns an empty string, unlike SurveyExp.ToString, which returns a localized name.
        /// </summary>
        public override string ToString()
        {
            string value = "";
            return value;
        }

        /// <summary>
        /// Browsable(false) hides this member from property browsing. It returns the stored array
        /// itself, which can be null.
        /// </summary>
        [Browsable( false)]
        public SurveyFieldNoteExp[] Values
        {
            get
            {
                return this.objToExpColl;
            }
        }
        /// <summary>
        /// Also hidden with Browsable(false). Read-only access by position into the stored array.
        /// </summary>
        [Browsable( false)]
        public SurveyFieldNoteExp this[ Int32 index]
        {
            get
            {
                // Returns null when the array is null or the index is not below its length. With
                // three notes, index 2 returns the third note and index 3 returns null.
                SurveyFieldNoteExp value = this.objToExpColl != null && this.objToExpColl.Length > index ? this.objToExpColl[ index] : null;
                return value;
            }
        }
    }
}
