/*
 * Wraps a SurveyFieldNote object so the import and export base class can read and write its single
 * Note text. The constructor casts the untyped argument and throws if it is not a SurveyFieldNote.
 * The base is told the kind FieldNote and the optional read-only flag. Writes through Note or
 * SetNull call CheckReadOnly first, while reads and IsNull do not.
 */
using System;
using Autodesk.Gis.Map.Survey;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.ImportExport
{
 public sealed class SurveyFieldNoteIo : SurveyIoObject
 {/***********************************************************/

    /// <summary>
    /// Only the constructors assign this, and they throw instead of leaving it null.
    /// </summary>
    private SurveyFieldNote objBaseIo;

    /// <summary>
    /// Returns the wrapped note itself to the base class.
    /// </summary>
    protected override object SurveyObject
    {/**********************************/
       get
       {
          return objBaseIo;
       }
    }/**********************************/

    /// <summary>
    /// Persistence belongs to the wrapped note; no read-only check happens here.
    /// </summary>
    protected override void Save()
    {/*********************/
       objBaseIo.Save();
    }/******************************/

    public SurveyFieldNoteIo(
        object surveyDataObj)
        : base(SurveyObjectType.FieldNote)
    {/*****************************************************/
       // A null argument or an object of another type makes this cast yield null, which is
       // rejected below.
       objBaseIo = surveyDataObj as SurveyFieldNote;

       if (objBaseIo == null)
       {/******************************************************/
          // Throws System.Exception with the localized dlInvalidBaseObject text.
          throw new System.Exception(
             LocalizedStrings.GetString(
                "dlInvalidBaseObject"));
       }/******************************************************/
    }/*****************************************************/

    /// <summary>
    /// Same check, with readOnly passed on to the base constructor.
    /// </summary>
    public SurveyFieldNoteIo(
        object surveyDataObj, bool readOnly)
        : base(SurveyObjectType.FieldNote, readOnly)
    {/****************************************************/
       objBaseIo = surveyDataObj as SurveyFieldNote;

       if (objBaseIo == null)
       {/******************************************************/
          throw new System.Exception(
             LocalizedStrings.GetString(
                "dlInvalidBaseObject"));
       }/******************************************************/
    }/*****************************************************/

    public override bool IsNull(string propertyName)
    {/*********************************************/
       return objBaseIo.IsNull(propertyName);
    }/*********************************************/

    /// <summary>
    /// The read-only check precedes the clear, so a refused call leaves the note untouched.
    /// </summary>
    public override void SetNull(string propertyName)
    {/***********************************************/
       this.CheckReadOnly();
       objBaseIo.SetNull(propertyName);
    }/***********************************************/

    public string Note
    {/**************/
       get
       {
          return objBaseIo.Note;
       }
       // CheckReadOnly runs before the assignment even though it sits on the brace line. The order
       // matches SetNull and the other wrappers' setters.
       set
       {CheckReadOnly();
        objBaseIo.Note = value;}
    }/**************/
 }/**********************************/
}
