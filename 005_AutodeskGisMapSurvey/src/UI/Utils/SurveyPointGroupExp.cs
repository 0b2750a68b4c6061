/*
 * Presents a survey point group in a property grid the same way the point wrapper does. Each
 * SurveyProperty is read and written through the base indexer under a key equal to its name, and
 * the group object is held untyped and returned from SurveyObject. The class-level
 * PropertySorterConverter goes with PropertyOrder values 0, 1 and 2 on Name, Description and
 * State. DTMAttribute, Code and ZoneNumber have no PropertyOrder but pass 0 as a second
 * GlobalizedCategory argument. Only the Name setter calls CheckKeyValue before storing.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.UI.Utils
{
 [TypeConverter(typeof(PropertySorterConverter))]
 public class SurveyPointGroupExp : SurveyBaseExp
 {/****************************************************************************/

    /// <summary>
    /// The group object being shown, kept exactly as passed in with no type or null check.
    /// </summary>
    private Object objToExp;

    /// <summary>
    /// Accepts any object, including null, after running the parameterless base constructor.
    /// </summary>
    public SurveyPointGroupExp(Object surveyPointGroupToExp) : base()
    {/************************************************************/
       objToExp = surveyPointGroupToExp;
    }/************************************************************/

    public override Object SurveyObject
    {/**********************************/
       get
       {
          return objToExp;
       }
    }/**********************************/

    /// <summary>
    /// Returns the localized SurveyPointGroupName label, the same for every group instance.
    /// </summary>
    public override string ToString()
    {/************************************/
       return LocalizedStrings.GetString("SurveyPointGroupName");
    }/************************************/

    /// <summary>
    /// PropertyOrder(0) puts Name first among the three ordered properties for the class-level
    /// PropertySorterConverter.
    /// </summary>
    [TypeConverter( typeof(StringDataConverter)),
    GlobalizedCategory("SurveyPointGroupCat"),
    PropertyOrder(0),
    GlobalizedDescription("SurveyPointGroupNameDesc")]

    public SurveyProperty Name
    {/**********************/
       get
       {
   return this["Name"];
       }
       // CheckKeyValue is given the new value before the indexer stores it, so the check runs
       // ahead of any change to Name. No other setter in this class makes this call.
       set
       {/********************************************/
          CheckKeyValue(value);
          this["Name"] = value;
       }/********************************************/
    }/**********************/

    [TypeConverter( typeof(StringDataConverter)),
    GlobalizedCategory("SurveyPointGroupCat"),
    PropertyOrder(1),
    GlobalizedDescription("SurveyPointGroupDescriptionDesc")]

    public SurveyProperty Description
    {/****************************/
       get
       {
         return this["Description"];
       }
       set
       {/**********************************/
          this["Description"] = value;
       }/**********************************/
    }/****************************/

    /// <summary>
    /// This DTMAttribute word list is identical to the one on SurveyPointExp.DTMAttribute.
    /// </summary>
    [TypeConverter( typeof( EnumStringConverter) ),
    GlobalizedCategory("SurveyPointGroupCat", 0),
    CollectionString("determinebyfeature, donotinclude, spot, spotandbreak, void, drapevoid, breakvoid, island, boundary, contour, feature, ground, xsection, user"),
    GlobalizedDescription("SurveyPointGroupDTMAttributeDesc")]

    public SurveyProperty DTMAttribute
    {/*************************/
       get
       {
   return this["DTMAttribute"];
       }
       set
       {/*********************************/
          this["DTMAttribute"] = value;
       }/*********************************/
    }/*************************/

    [TypeConverter( typeof( StringDataConverter)),
    GlobalizedCategory("SurveyPointGroupCat", 0),
    GlobalizedDescription("SurveyPointGroupCodeDesc")]

    public SurveyProperty Code
    {/**********************/
       get
       {
    return this["Code"];
       }
       set
       {/**********************************/
          this["Code"] = value;
       }/**********************************/
    }/**********************/

    /// <summary>
    /// ZoneNumber uses ShortDataConverter here just as in the point wrapper.
    /// </summary>
    [TypeConverter( typeof(ShortDataConverter)),
    GlobalizedCategory("SurveyPointGroupCat", 0),
    GlobalizedDescription("SurveyPointGroupZoneNumberDesc")]

    public SurveyProperty ZoneNumber
    {/****************************/
       get
       {
   return this["ZoneNumber"];
       }
       set
       {/************************************/
          this["ZoneNumber"] = value;
       }/************************************/
    }/****************************/

    /// <summary>
    /// PropertyOrder(2) places State after Name and Description; its word list matches
    /// SurveyPointExp.State.
    /// </summary>
    [TypeConverter( typeof( EnumStringConverter) ),
    GlobalizedCategory("SurveyPointGroupCat"),
    PropertyOrder(2),
    GlobalizedDescription("SurveyPointGroupStateDesc"),
    CollectionString("abandoned, destroyed, existing, proposed")]

    public SurveyProperty State
    {/******************/
       get
       {
   return this["State"];
       }
       set
       {/****************************/
          this["State"] = value;
       }/****************************/
    }/******************/

 }/****************************************************************************/
}
