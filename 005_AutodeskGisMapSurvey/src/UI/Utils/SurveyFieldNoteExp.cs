/*
 * Wraps a survey object so its one note value can be shown and edited, with SurveyObject handing
 * back the wrapped object and Note reading and writing the "Note" entry through the base class's
 * string-keyed indexer. Assigning Note runs CheckKeyValue first, so a value that makes that call
 * throw is never stored.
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
	public class SurveyFieldNoteExp : SurveyBaseExp
	{
        /// <summary>
        /// Typed as plain object, so the constructor takes any instance, or null, without a check.
        /// </summary>
        private object objToExp;

        public SurveyFieldNoteExp ( object svyObj )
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
			return LocalizedStrings.GetString("SurveyFieldNoteName");
		}

		#region Properties

		[GlobalizedCategoryAttribute("SurveyFieldNoteCat")]
		[GlobalizedDescriptionAttribute("SurveyFieldNoteNoteDesc")]
		[PropertyOrder( 0 )]
		[Editor( typeof( Autodesk.Gis.Map.Survey.UI.Utils.StringCollectionEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public SurveyProperty Note
		{

            // Getter and setter must keep the same key literal, or a value written here would not
            // be the one read back.
            get { return this["Note"]; }
            set 
            {
                CheckKeyValue(value);
                this["Note"] = value; 
            }

            
        }

		#endregion
	}

}
