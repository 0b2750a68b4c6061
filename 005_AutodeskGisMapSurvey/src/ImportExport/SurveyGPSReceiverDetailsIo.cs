/*
 * Wraps a SurveyGPSReceiverDetails object so the import and export base class can work with its
 * manufacturer, model, serial number and original id. The object is received untyped and checked
 * in the constructor. Getters and IsNull read straight through, while setters and SetNull call
 * CheckReadOnly before each write. The base is given the kind GPSReceiverDetails and, from the
 * second constructor, the read-only flag. It reaches the wrapped object through SurveyObject and
 * Save.
 */
using System;
using Autodesk.Gis.Map.Survey;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.ImportExport
{
 public sealed class SurveyGPSReceiverDetailsIo : SurveyIoObject
 {/***************************************************************/

    /// <summary>
    /// Assigned only in the constructors and non-null once construction succeeds, because a failed
    /// cast throws.
    /// </summary>
    private SurveyGPSReceiverDetails objBaseIo;

    /// <summary>
    /// Returns the same wrapped instance, widened to object for the base class.
    /// </summary>
    protected override object SurveyObject
    {/**********************************/
       get
       {
          object surveyObj = objBaseIo;
          return surveyObj;
       }
    }/**********************************/

    /// <summary>
    /// Delegates to the wrapped object's Save without its own read-only check.
    /// </summary>
    protected override void Save()
    {/*********************/
       objBaseIo.Save();
    }/******************************/

    /// <summary>
    /// The as cast gives null for a null argument or for an object that is not a
    /// SurveyGPSReceiverDetails. Either case throws System.Exception with the localized
    /// dlInvalidBaseObject text.
    /// </summary>
    public SurveyGPSReceiverDetailsIo(
        object surveyDataObj)
        : base(SurveyObjectType.GPSReceiverDetails)
    {/*****************************************************/
       objBaseIo = surveyDataObj as SurveyGPSReceiverDetails;

       if (objBaseIo == null)
       {/******************************************************/
          throw new System.Exception(
            LocalizedStrings.GetString(
               "dlInvalidBaseObject"));
       }/******************************************************/
    }/*****************************************************/

    /// <summary>
    /// Identical check, but the readOnly flag is forwarded to the base constructor.
    /// </summary>
    public SurveyGPSReceiverDetailsIo(
        object surveyDataObj, bool readOnly)
        : base(SurveyObjectType.GPSReceiverDetails, readOnly)
    {/****************************************************/
       objBaseIo = surveyDataObj as SurveyGPSReceiverDetails;

       if (objBaseIo == null)
       {/******************************************************/
          throw new System.Exception(
            LocalizedStrings.GetString(
               "dlInvalidBaseObject"));
       }/******************************************************/
    }/*****************************************************/

    /// <summary>
    /// Pure read, so no CheckReadOnly call is made.
    /// </summary>
    public override bool IsNull(string propertyName)
    {/*********************************************/
       return objBaseIo.IsNull(propertyName);
    }/*********************************************/

    /// <summary>
    /// The read-only check precedes the clear, so a stopped call leaves the wrapped property as it
    /// was.
    /// </summary>
    public override void SetNull(string propertyName)
    {/***********************************************/
       this.CheckReadOnly();
       objBaseIo.SetNull(propertyName);
    }/***********************************************/

    /// <summary>
    /// Each of the four string properties reads through directly and calls CheckReadOnly before
    /// assigning; null values are passed on unchanged.
    /// </summary>
    public string Manufacturer
    {/*********************/
       get
       {
          return objBaseIo.Manufacturer;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.Manufacturer = value;
       }/*****************************/
    }/*********************/

    public string Model
    {/***************/
       get
       {
          return objBaseIo.Model;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.Model = value;
       }/*****************************/
    }/***************/

    public string SerialNumber
    {/***********************/
       get
       {
          return objBaseIo.SerialNumber;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.SerialNumber = value;
       }/*****************************/
    }/***********************/

    public string OriginalId
    {/**********************/
       get
       {
          return objBaseIo.OriginalId;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.OriginalId = value;
       }/*****************************/
    }/**********************/
 }/**********************************/
}
