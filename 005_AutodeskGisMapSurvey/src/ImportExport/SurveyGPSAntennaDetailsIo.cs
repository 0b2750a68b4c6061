/*
 * Wraps a SurveyGPSAntennaDetails object for import and export. The object arrives as a plain
 * object and its type is checked in the constructor. Each getter and IsNull read straight from the
 * wrapped object. Each setter and SetNull first calls the base class's CheckReadOnly and then
 * writes through. The base receives the object kind GPSAntennaDetails and, from the two-argument
 * constructor, the read-only flag. It reaches the wrapped object through the SurveyObject and Save
 * overrides.
 */
using System;
using Autodesk.Gis.Map.Survey;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.ImportExport
{
 public sealed class SurveyGPSAntennaDetailsIo : SurveyIoObject
 {/**************************************************************/

    /// <summary>
    /// The wrapped details object. Only the constructors assign it, and both throw when the cast
    /// fails, so any constructed wrapper holds a non-null value here.
    /// </summary>
    private SurveyGPSAntennaDetails objBaseIo;

    /// <summary>
    /// Gives the base class the wrapped object typed as object. The local only widens the
    /// reference; the same instance is returned, not a copy.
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
    /// Persistence is delegated wholly to the wrapped object. Being protected, it can only be
    /// reached through the class hierarchy, and it makes no read-only check of its own.
    /// </summary>
    protected override void Save()
    {/*********************/
       objBaseIo.Save();
    }/******************************/

    /// <summary>
    /// Uses the single-argument base constructor, so no read-only flag is passed from here.
    /// </summary>
    public SurveyGPSAntennaDetailsIo(
        object surveyDataObj)
        : base(SurveyObjectType.GPSAntennaDetails)
    {/********************************************************/
       // The as cast yields null both for a null argument and for an object that is not a
       // SurveyGPSAntennaDetails, so the one test below covers both cases.
       objBaseIo = surveyDataObj as SurveyGPSAntennaDetails;

       if (objBaseIo == null)
       {/******************************************************/
          // Fails construction with a general System.Exception carrying the localized
          // dlInvalidBaseObject text. This is why the methods below can use objBaseIo without null
          // checks.
          throw new System.Exception(
            LocalizedStrings.GetString(
               "dlInvalidBaseObject"));
       }/******************************************************/
    }/********************************************************/

    /// <summary>
    /// Same type check as the first constructor, but readOnly is handed on to the base constructor;
    /// setters and SetNull here call CheckReadOnly before every write.
    /// </summary>
    public SurveyGPSAntennaDetailsIo(
        object surveyDataObj, bool readOnly)
        : base(SurveyObjectType.GPSAntennaDetails, readOnly)
    {/**********************************************************/
       objBaseIo = surveyDataObj as SurveyGPSAntennaDetails;

       if (objBaseIo == null)
       {/******************************************************/
          throw new System.Exception(
            LocalizedStrings.GetString(
               "dlInvalidBaseObject"));
       }/******************************************************/
    }/**********************************************************/

    /// <summary>
    /// A read only: it answers from the wrapped object and makes no CheckReadOnly call, so it can
    /// be used on any wrapper.
    /// </summary>
    public override bool IsNull(string propertyName)
    {/*********************************************/
       return objBaseIo.IsNull(propertyName);
    }/*********************************************/

    /// <summary>
    /// CheckReadOnly runs before the wrapped property is cleared, so if it stops the call, the
    /// underlying object is left unchanged.
    /// </summary>
    public override void SetNull(string propertyName)
    {/***********************************************/
       this.CheckReadOnly();
       objBaseIo.SetNull(propertyName);
    }/***********************************************/

    /// <summary>
    /// Every property below follows one pattern: the getter returns the wrapped value and the
    /// setter calls CheckReadOnly and then assigns. Keep the check ahead of the assignment when
    /// adding properties.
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

    /// <summary>
    /// Latitude, Longitude and the height properties after it are passed through as plain doubles;
    /// this class does no range check or unit conversion on them.
    /// </summary>
    public double Latitude
    {/******************/
       get
       {
          return objBaseIo.Latitude;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.Latitude = value;
       }/*****************************/
    }/******************/

    public double Longitude
    {/*******************/
       get
       {
          return objBaseIo.Longitude;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.Longitude = value;
       }/*****************************/
    }/*******************/

    public double EllipsiodalHeight
    {/**********************/
       get
       {
          return objBaseIo.EllipsiodalHeight;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.EllipsiodalHeight = value;
       }/*****************************/
    }/**********************/

    public double Altitude
    {/***************/
       get
       {
          return objBaseIo.Altitude;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.Altitude = value;
       }/*****************************/
    }/***************/

    public double OrthometricHeight
    {/*************************/
       get
       {
          return objBaseIo.OrthometricHeight;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.OrthometricHeight = value;
       }/*****************************/
    }/*************************/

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

    /// <summary>
    /// Assigned as given, null included, with no check in this class beyond CheckReadOnly.
    /// </summary>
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
