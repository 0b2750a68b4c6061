/*
 * Moves X-Y positions between the source and target systems of a MapGuide transform and rescales Z
 * values between a chosen linear unit and a system's unit. The constructor derives both unit
 * scales and whether a transform is needed. ConvertCoordinate uses the transform only when the
 * system codes differ. ConvertUnits picks the import or export formula from the mode fixed at
 * construction and the unit set through ImportZElevation or ExportZElevation.
 */
using System;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
	public abstract class CoordUnitsConverterBase : ICoordUnitsConverterBase
	{
		private MgCoordinateSystemTransform transform = null;
		private bool needsCoordSysConversion = false;
		private LinearType importZElevation;
		private LinearType exportZElevation;
		//Units scale stays zero if never set;
		//then no unit conversion is performed.
		private double importScale = 0;
		private double exportScale = 0;


		protected abstract MgCoordinateSystemFactory CoordinateSystemFactory
		{
			get;
		}

		public CoordUnitsConverterBase(MgCoordinateSystemTransform transform) : this(transform, true)
		{
		}

		private bool isImport = true;
		public CoordUnitsConverterBase(MgCoordinateSystemTransform transform, bool isImport)
		{
			this.isImport = isImport;
			this.transform = transform;

			MgCoordinateSystem sourceCs = this.transform.GetSource();
			MgCoordinateSystem targetCs = this.transform.GetTarget();

			if (targetCs != null)
			{
				if (targetCs.GetProjectionCode() == 1)
				{
					importScale = 1;
				}
				else
				{
					importScale = targetCs.GetUnitScale();
				}
			}

			if (sourceCs != null)
			{
				if (sourceCs.GetProjectionCode() == 1)
				{
					exportScale = 1;
				}
				else
				{
					exportScale = sourceCs.GetUnitScale();
				}
			}
			// If either system is missing, positions pass through without a transform.
			needsCoordSysConversion = (targetCs != null && sourceCs != null) ? sourceCs.Code != targetCs.Code : false;
		}

		public virtual LinearType ImportZElevation
		{
			get { return importZElevation; }
			set { importZElevation = value; }
		}

		public virtual LinearType ExportZElevation
		{
			get { return exportZElevation; }
			set { exportZElevation = value; }
		}

		public virtual bool NeedsCoordSysConversion
		{
			get { return needsCoordSysConversion; }
		}

		//Convert the left-hand X-Y position
		public virtual double[] ConvertCoordinate(double x, double y)
		{
			if (!NeedsCoordSysConversion)
			{
				return new double[2] { x, y };
			}

			MgCoordinate cn = transform.Transform(x, y);
			if (cn == null)
			{
				throw new Exception(LocalizedStrings.GetString("ExcConversionFailed"));
			}

			return new double[2] { cn.X, cn.Y };
		}

		protected MgCoordinateSystemTransform SystemTransform
		{
			get { return transform; }
		}


		//Convert the Z-units (elevation)
		public virtual bool NeedsUnitsConversion
		{
			get { return true; }
		}

		public virtual double ConvertUnits(double z)
		{
			// A scale still at zero means that system was null, so z comes back unchanged.
			if (isImport && importScale != 0)
			{
				return ConvertUnitsForImport(z);
			}
			else if (!isImport && exportScale != 0)
			{
				return ConvertUnitsForExport(z);
			}

			return z;
		}

		private double ConvertUnitsForImport(double z)
		{
			// Import multiplies z by the unit's length in metres, then divides by the target
			// scale. For example, 2 kilometers with scale 0.3048 gives 2 * 1000 / 0.3048, about
			// 6561.68.
			switch (importZElevation)
			{
				case LinearType.meter:
					return z / importScale;

				case LinearType.kilometer:
					return z * (1000 / importScale);

				case LinearType.foot:
					return z * (0.3048 / importScale);

				case LinearType.mile:
					return z * (1609.344 / importScale);

				case LinearType.centimeter:
					return z * (0.01 / importScale);

				case LinearType.millimeter:
					return z * (0.001 / importScale);

				case LinearType.inch:
					return z * (0.0254 / importScale);

				case LinearType.USSurveyFoot:
					return z * (0.3048006096012192 / importScale);

				case LinearType.chain:
					return z * (20.1168 / importScale);

				default:
					return z;
			}
		}

		private double ConvertUnitsForExport(double z)
		{
			// Export reverses this: z times the source scale gives metres, which are then
			// expressed in the chosen unit. For example, 10 with scale 0.3048 and foot selected
			// stays 10. Unknown units return z unchanged.
			switch (exportZElevation)
			{
				case LinearType.meter:
					return z * exportScale;

				case LinearType.kilometer:
					return z * (exportScale / 1000);

				case LinearType.foot:
					return z * (exportScale / 0.3048);

				case LinearType.mile:
					return z * (exportScale / 1609.344);

				case LinearType.centimeter:
					return z * (exportScale * 100);

				case LinearType.millimeter:
					return z * (exportScale * 1000);

				case LinearType.inch:
					return z * (exportScale * 39.370078740157480);

				case LinearType.USSurveyFoot:
					return z * (exportScale * 3.2808333333333333);

				case LinearType.chain:
					return z * (exportScale / 20.1168);

				default:
					return z;
			}
		}
	}
}
