/*
 * Wraps a SurveyInstrumentDetails object for import and export. It passes the object's
 * identification strings and its numeric settings straight through, with each write guarded by
 * CheckReadOnly. The constructor casts the untyped argument and throws if it is not a
 * SurveyInstrumentDetails. The base class is told the kind InstrumentDetails and the optional
 * read-only flag. It gets the wrapped object back through SurveyObject and persists it through
 * Save. No property here computes, converts or range-checks a value; each double or bool reads and
 * writes the wrapped property of the same name.
 */
using System;
using Autodesk.Gis.Map.Survey;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.ImportExport
{
 public sealed class SurveyInstrumentDetailsIo : SurveyIoObject
 {/***********************************************************/

    /// <summary>
    /// Set only by the constructors, which throw rather than leave it null.
    /// </summary>
    private SurveyInstrumentDetails objBaseIo;

    /// <summary>
    /// Exposes the wrapped instance to the base class as object; no copy is made.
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
    /// Saving is done entirely by the wrapped object; this override adds no read-only check.
    /// </summary>
    protected override void Save()
    {/*********************/
       objBaseIo.Save();
    }/******************************/

    /// <summary>
    /// No read-only flag is passed on; the single-argument base constructor decides that state.
    /// </summary>
    public SurveyInstrumentDetailsIo(
        object surveyDataObj)
        : base(SurveyObjectType.InstrumentDetails)
    {/*****************************************************/
       // The as cast returns null for null input and for any object not of type
       // SurveyInstrumentDetails. Both cases are rejected below.
       objBaseIo = surveyDataObj as SurveyInstrumentDetails;

       if (objBaseIo == null)
       {/******************************************************/
          // Throws a general System.Exception with the localized dlInvalidBaseObject message, so
          // later members never see a null objBaseIo.
          throw new System.Exception(
            LocalizedStrings.GetString(
               "dlInvalidBaseObject"));
       }/******************************************************/
    }/*****************************************************/

    /// <summary>
    /// Same validation as above; readOnly goes to the base, and the setters and SetNull call
    /// CheckReadOnly before they write.
    /// </summary>
    public SurveyInstrumentDetailsIo(
        object surveyDataObj, bool readOnly)
        : base(SurveyObjectType.InstrumentDetails, readOnly)
    {/****************************************************/
       objBaseIo = surveyDataObj as SurveyInstrumentDetails;

       if (objBaseIo == null)
       {/******************************************************/
          throw new System.Exception(
            LocalizedStrings.GetString(
               "dlInvalidBaseObject"));
       }/******************************************************/
    }/*****************************************************/

    /// <summary>
    /// Reads the null state without a read-only check, so it works on read-only wrappers too.
    /// </summary>
    public override bool IsNull(string propertyName)
    {/*********************************************/
       return objBaseIo.IsNull(propertyName);
    }/*********************************************/

    /// <summary>
    /// CheckReadOnly comes first so that a refused call does not clear the wrapped property.
    /// </summary>
    public override void SetNull(string propertyName)
    {/***********************************************/
       this.CheckReadOnly();
       objBaseIo.SetNull(propertyName);
    }/***********************************************/

    /// <summary>
    /// From here on each getter returns the wrapped value and each setter calls CheckReadOnly
    /// before assigning; keep that order for new properties.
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
    /// EdmVerticalOffset, CarrierWavelength and RefractiveIndex are independent doubles; setting
    /// one does not change the others in this class.
    /// </summary>
    public double EdmVerticalOffset
    {/****************************/
       get
       {
          return objBaseIo.EdmVerticalOffset;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.EdmVerticalOffset = value;
       }/*****************************/
    }/****************************/

    public double CarrierWavelength
    {/*****************************/
       get
       {
          return objBaseIo.CarrierWavelength;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.CarrierWavelength = value;
       }/*****************************/
    }/*****************************/

    public double RefractiveIndex
    {/*****************************/
       get
       {
          return objBaseIo.RefractiveIndex;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.RefractiveIndex = value;
       }/*****************************/
    }/*****************************/

    /// <summary>
    /// EdmAccuracyPPM and EdmAccuracyConstant are stored separately; nothing here combines them
    /// into a single accuracy figure.
    /// </summary>
    public double EdmAccuracyPPM
    {/*************************/
       get
       {
          return objBaseIo.EdmAccuracyPPM;             
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.EdmAccuracyPPM = value;
       }/*****************************/
    }/*************************/

    public double EdmAccuracyConstant
    {/*****************************/
       get
       {
          return objBaseIo.EdmAccuracyConstant;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.EdmAccuracyConstant = value;
       }/*****************************/
    }/*****************************/

    public double StadiaFactor
    {/*********************/
       get
       {
          return objBaseIo.StadiaFactor;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.StadiaFactor = value;
       }/*****************************/
    }/*********************/

    /// <summary>
    /// RefractionCoefficient holds the value and ApplyRefractionCoefficient the on/off flag. They
    /// are written independently, so setting the coefficient does not turn the flag on.
    /// </summary>
    public double RefractionCoefficient
    {/*******************************/
       get
       {
          return objBaseIo.RefractionCoefficient;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.RefractionCoefficient = value;
       }/*****************************/
    }/*******************************/

    public bool ApplyRefractionCoefficient
    {/***********************************/
       get
       {
          return objBaseIo.ApplyRefractionCoefficient;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.ApplyRefractionCoefficient = value;
       }/*****************************/
    }/***********************************/

    /// <summary>
    /// Sphericity and PrismEccentricity pass through unchanged, with no default or range applied
    /// here.
    /// </summary>
    public double Sphericity
    {/*******************/
       get
       {
          return objBaseIo.Sphericity;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.Sphericity = value;
       }/*****************************/
    }/*******************/

    public double PrismEccentricity
    {/***************************/
       get
       {
          return objBaseIo.PrismEccentricity;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.PrismEccentricity = value;
       }/*****************************/
    }/***************************/

    /// <summary>
    /// The collimation and precision doubles for the horizontal and zenith directions are each a
    /// separate wrapped property with the same guarded-setter pattern.
    /// </summary>
    public double HorizontalCollimation
    {/********************************/
       get
       {
          return objBaseIo.HorizontalCollimation;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.HorizontalCollimation = value;
       }/*****************************/
    }/********************************/

    public double HorizontalAnglePrecision
    {/***********************************/
       get
       {
          return objBaseIo.HorizontalAnglePrecision;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.HorizontalAnglePrecision = value;
       }/*****************************/
    }/***********************************/

    public double VerticalCollimation
    {/******************************/
       get
       {
          return objBaseIo.VerticalCollimation;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.VerticalCollimation = value;
       }/*****************************/
    }/******************************/

    public double ZenithAnglePrecision
    {/********************************/
       get
       {
          return objBaseIo.ZenithAnglePrecision;
       }
       set
       {/*****************************/
          this.CheckReadOnly();
          objBaseIo.ZenithAnglePrecision = value;
       }/*****************************/
    }/********************************/

    /// <summary>
    /// SerialNumber and OriginalId are strings passed through as given, null included.
    /// </summary>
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
