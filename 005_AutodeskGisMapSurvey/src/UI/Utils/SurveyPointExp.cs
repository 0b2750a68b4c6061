/*
 * Presents a survey point in a Windows Forms property grid as SurveyProperty values. Each value is
 * read and written through the base class's string indexer under a key spelled the same as the
 * property name. The point is held untyped and returned from SurveyObject. The attributes on each
 * property pick a type converter or a date-time editor and give category and description keys. The
 * enumerated properties also carry a CollectionString word list. FullyLoaded has only a getter and
 * so appears read-only in a grid; every other property here can be set.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.UI.Utils
{
 public class SurveyPointExp : SurveyBaseExp
 {/****************************************************************************/

    /// <summary>
    /// The point object being shown. It is stored as given, with no type or null check, unlike the
    /// import and export wrappers.
    /// </summary>
    private Object objToExp;

    /// <summary>
    /// Runs the parameterless base constructor and then keeps the argument; any object, or null, is
    /// accepted.
    /// </summary>
    public SurveyPointExp(Object surveyPointToExp) : base()
    {/***************************************************/
  
       objToExp = surveyPointToExp;
    }/***************************************************/

    /// <summary>
    /// Hands back exactly the object passed to the constructor.
    /// </summary>
    public override Object SurveyObject
    {/**********************************/
       get
       {
          return objToExp;
       }
    }/**********************************/

    /// <summary>
    /// Returns the same localized SurveyPointName label for every instance, since nothing about the
    /// particular point goes into the text.
    /// </summary>
    public override string ToString()
    {/************************************/
       return LocalizedStrings.GetString("SurveyPointName");
    }/************************************/

    /// <summary>
    /// The TypeConverter attribute from System.ComponentModel makes the grid convert this value
    /// with DoubleDataConverter. Latitude, Longitude and the error and uncertainty properties all
    /// use it.
    /// </summary>
    [TypeConverter( typeof( DoubleDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointLatitudeDesc")]

    public SurveyProperty Latitude
    {/***************************/
       get
       {
    // Getter and setter use the identical key Latitude. A rename must keep both strings matching,
    // as every property here does.
    return this["Latitude"];
       }
       set
       {/**********************************/
          this["Latitude"] = value;
       }/**********************************/
    }/***************************/

    [TypeConverter( typeof( DoubleDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointLongitudeDesc")]

    public SurveyProperty Longitude
    {/****************************/
       get
       {
    return this["Longitude"];
       }
       set
       {/***********************************/
          this["Longitude"] = value;
       }/***********************************/
    }/****************************/

    /// <summary>
    /// ZoneNumber is the only property in this class that uses ShortDataConverter rather than the
    /// double or string converters.
    /// </summary>
    [TypeConverter( typeof( ShortDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointZoneNumberDesc")]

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
    /// The CollectionString argument is a single comma-separated string. The entry containing a
    /// space is wrapped in escaped double quotes so it stays one item.
    /// </summary>
    [TypeConverter( typeof( EnumStringConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointSurveyPointTypeDesc"),
    CollectionString("monument, control, sideshot, boundary, \"natural boundary\",  traverse, reference, administrative")]

    public SurveyProperty SurveyPointType
    {/********************************/
       get
       {
    return this["SurveyPointType"];
       }
       set
       { /*****************************************/
          this["SurveyPointType"] = value;
       } /*****************************************/
    }/********************************/

    /// <summary>
    /// OriginalObjectId and Description are plain strings handled by StringDataConverter.
    /// </summary>
    [TypeConverter( typeof( StringDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointOriginalObjectIdDesc")]

    public SurveyProperty OriginalObjectId
    {/*********************************/
       get
       {
    return this["OriginalObjectId"];
       }
       set
       {/*************************************/
          this["OriginalObjectId"] = value;
       }/*************************************/
    }/*********************************/

    [TypeConverter( typeof( StringDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointDescriptionDesc")]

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
    /// This word list is character-for-character the same as the one on
    /// SurveyPointGroupExp.DTMAttribute, so the two stay in step only if edited together.
    /// </summary>
    [TypeConverter( typeof( EnumStringConverter)),
    GlobalizedCategory("SurveyPointCat"),
    CollectionString("determinebyfeature, donotinclude, spot, spotandbreak, void, drapevoid, breakvoid, island, boundary, contour, feature, ground, xsection, user"),
    GlobalizedDescription("SurveyPointDTMAttributeDesc")]

    public SurveyProperty DTMAttribute
    {/****************************/
       get
       {
    return this["DTMAttribute"];
       }
       set
       {/**********************************/
          this["DTMAttribute"] = value;
       }/**********************************/
    }/****************************/

    /// <summary>
    /// Code is a string property keyed Code, matching the same key used by the group wrapper.
    /// </summary>
    [TypeConverter( typeof(StringDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointCodeDesc")]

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
    /// EastingStdError, ElevationStdError, PositionalUncertainity, LocalUncertainity and
    /// NorthingStdError all share DoubleDataConverter. Each uses its own property name as the key,
    /// spelling included.
    /// </summary>
    [TypeConverter( typeof(DoubleDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointEastingStdErrorDesc")]

    public SurveyProperty EastingStdError
    {/**************************/
       get
       {
    return this["EastingStdError"];
       }
       set
       {/*************************************/
          this["EastingStdError"] = value; 
       }/*************************************/
    }/**************************/

    [TypeConverter( typeof(DoubleDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointElevationStdErrorDesc")]

       public SurveyProperty ElevationStdError
    {/*****************************/
       get
       {
          return this["ElevationStdError"];
       }
       set
       {/*************************************/
          this["ElevationStdError"] = value; 
       }/*************************************/
    }/*****************************/

    [TypeConverter(typeof(DoubleDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointPositionalUncertainityDesc")]

    public SurveyProperty PositionalUncertainity
    {/**********************************/
       get
       {
    return this["PositionalUncertainity"];
       }
       set
       {/*********************************************/
          this["PositionalUncertainity"] = value;
       }/*********************************************/
    }/**********************************/

    [TypeConverter(typeof(DoubleDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointLocalUncertainityDesc")]

    public SurveyProperty LocalUncertainity
    {/********************************/
       get
       {
    return this["LocalUncertainity"];
       }
       set
       {/**********************************/
          this["LocalUncertainity"] = value; 
       }/**********************************/
    }/********************************/

    [TypeConverter( typeof(DoubleDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointNorthingStdErrorDesc")]

    public SurveyProperty NorthingStdError
    {/***************************/
       get
       {
    return this["NorthingStdError"];
       }
       set
       {/**************************************/
          this["NorthingStdError"] = value; 
       }/**************************************/
    }/***************************/

    /// <summary>
    /// Name is stored under the key Name with no extra check. The group wrapper's Name setter, by
    /// contrast, calls CheckKeyValue first.
    /// </summary>
    [TypeConverter(typeof(StringDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointNameDesc")]

    public SurveyProperty Name
    {/**********************/
       get
       {
    return this["Name"];
       }
       set
       {/**********************************/
          this["Name"] = value;
       }/**********************************/
    }/**********************/
 
    /// <summary>
    /// Four RoleType entries contain spaces and are therefore quoted inside the list string, for
    /// example "to stake out" and "control point".
    /// </summary>
    [TypeConverter(typeof(EnumStringConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointRoleTypeDesc"),
    CollectionString("measured, \"to stake out\", \"staked out\", calculated, \"assistance point\", \"user entered point\", \"control point\"")]

    public SurveyProperty RoleType
    {/*************************/
       get
       {
    return this["RoleType"];
       }
       set
       {/*****************************************/
          this["RoleType"] = value;
       }/*****************************************/
    }/*************************/

    /// <summary>
    /// The State word list matches the one on SurveyPointGroupExp.State.
    /// </summary>
    [TypeConverter(typeof(EnumStringConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointStateDesc"),
    CollectionString("abandoned, destroyed, existing, proposed")]

    public SurveyProperty State
    {/******************/
       get
       {
    return this["State"];
       }
       set
       {/***************************/
          this["State"] = value;
       }/***************************/
    }/******************/

    /// <summary>
    /// SurveyOrder, SurveyHorizontalOrder and SurveyVerticalOrder are each separate string
    /// properties, not derived from one another here.
    /// </summary>
    [TypeConverter( typeof( StringDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointSurveyOrderDesc")]

    public SurveyProperty SurveyOrder
    {/**********************************/
       get
       {
    return this["SurveyOrder"];
       }
       set
       {/**********************************/
          this["SurveyOrder"] = value;
       }/**********************************/
    }/**********************************/

    [TypeConverter( typeof( StringDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointSurveyHorizontalOrderDesc")]

    public SurveyProperty SurveyHorizontalOrder
    {/********************************/
       get
       {
    return this["SurveyHorizontalOrder"];
       }
       set
       {/************************************/
          this["SurveyHorizontalOrder"] = value;
       }/************************************/
    }/********************************/

    [TypeConverter( typeof( StringDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointSurveyVerticalOrderDesc")]

    public SurveyProperty SurveyVerticalOrder
    {/*******************************/
       get
       {
    return this["SurveyVerticalOrder"];
       }
       set
       {/***********************************/
          this["SurveyVerticalOrder"] = value;
       }/***********************************/
    }/*******************************/

    /// <summary>
    /// Editor with UITypeEditor as the base type gives the grid a DateTimeEditor for editing this
    /// value. TimeStamp and DeterminedTimeStamp are the only properties set up this way, with no
    /// TypeConverter attribute.
    /// </summary>
    [Editor(typeof(DateTimeEditor), typeof(UITypeEditor)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointTimeStampDesc")]

    public SurveyProperty TimeStamp
    {/************************/
       get
       {
     return this["TimeStamp"];
       }
       set
       {/************************************/
          this["TimeStamp"] = value; 
       }/************************************/
    }/************************/

    [Editor(typeof(DateTimeEditor), typeof(UITypeEditor)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointDeterminedTimeStampDesc")]

    public SurveyProperty DeterminedTimeStamp
    {/***********************************/
      get
      {
         return this["DeterminedTimeStamp"];
      }
      set
      {/**********************************************/
         this["DeterminedTimeStamp"] = value;
      }/**********************************************/
    }/***********************************/

    /// <summary>
    /// Without a setter, FullyLoaded can be read through the indexer but not assigned through this
    /// class. BooleanDataConverter handles its conversion in the grid.
    /// </summary>
    [TypeConverter(typeof(BooleanDataConverter)),
    GlobalizedCategory("SurveyPointCat"),
    GlobalizedDescription("SurveyPointFullyLoadedDesc")]

    public SurveyProperty FullyLoaded
    {/****************************/
      get
      {
   return this["FullyLoaded"];
      }
    }/****************************/
 }/****************************************************************************/
}
