/*
 * Gives the expression editor a host-side evaluation context. It reports the destination
 * coordinate system, adds spatial operation definitions according to the FDO provider name,
 * prompts the command line for a keyword and repaints the drawing window. The source coordinate
 * system names sit in a native vector. The vector either comes from the first constructor or is
 * allocated by SetupCoordinateSystem, and mNeedsDeleteVector records the second case. With the
 * parameterless constructor the destination pointer starts null, so ActiveCoordinateSystem returns
 * an empty string until SetupCoordinateSystem has supplied one. A constructor that throws part way
 * is unwound through base.Dispose(true).
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Autodesk.Gis.UI.ExpressionEditor;
using OSGeo.FDO.Filter;

namespace AcMapExpressionUI
{
    public partial class AcMapEvaluatorContextImp : EvaluatorContextBase
    {
        private unsafe void *mPtrCaller;

        private Hashtable mCachedGWSSessions;

        private Hashtable mCachedConnections;

        private StringHolder mGeometryPropName;

        /// <summary>
        /// Vector of source coordinate system names. It is either borrowed from the first
        /// constructor or built by SetupCoordinateSystem.
        /// </summary>
        private unsafe std.NameVector *mCSnames;

        private unsafe GWSCoordinateSystem *mDstcsname;

        /// <summary>
        /// False while mCSnames is null or belongs to the caller. SetupCoordinateSystem sets it to
        /// true once it has put its own vector in mCSnames.
        /// </summary>
        private bool mNeedsDeleteVector;

        /// <summary>
        /// Keeps both caller pointers as given, without copying them. The caller's vector is never
        /// cleared here, because SetupCoordinateSystem allocates a fresh vector while
        /// mNeedsDeleteVector is false.
        /// </summary>
        public unsafe AcMapEvaluatorContextImp(std.NameVector* csnames, GWSCoordinateSystem* dstcsname)
        {
            this.mCSnames = csnames;
            this.mDstcsname = dstcsname;
            // The flag turns true only after every initialisation step has run. If any step
            // throws, the finally block disposes the partly built base object.
            bool isUnsafe = false;
            try
            {
                this.mGeometryPropName = new StringHolder("DUMMYGEOM");
                this.mCachedGWSSessions = new Hashtable();
                this.mCachedConnections = new Hashtable();
                this.mCallbackFunction = 0;
                this.mNeedsDeleteVector = false;
                isUnsafe = true;
            }
            finally
            {
                if (!isUnsafe)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Leaves mCSnames null and mDstcsname at its default null. ActiveCoordinateSystem
        /// therefore yields an empty string until SetupCoordinateSystem runs.
        /// </summary>
        public unsafe AcMapEvaluatorContextImp()
        {
            this.mCSnames = null;
            bool isUnsafe = false;
            try
            {
                this.mGeometryPropName = new StringHolder("DUMMYGEOM");
                this.mCachedGWSSessions = new Hashtable();
                this.mCachedConnections = new Hashtable();
                this.mCallbackFunction = 0;
                this.mNeedsDeleteVector = false;
                isUnsafe = true;
            }
            finally
            {
                if (!isUnsafe)
                    base.Dispose(true);
            }
        }

        private void DestroyContext()
        {
            this.cia();
        }

        /// <summary>
        /// Overridden with an empty body, so calling Preview on this context has no effect.
        /// </summary>
        public override void Preview(string exprVal)
        {
        }

        /// <summary>
        /// Returns "" when no destination system is set or the set one is empty. Otherwise it
        /// returns the text that Module1.GetCoordinateSystemText gives for it.
        /// </summary>
        public override unsafe string ActiveCoordinateSystem
        {
            get
            {
                StringHolder stringHolder = new StringHolder("");
                GWSCoordinateSystem* mDstcsname = this.mDstcsname;
                if (mDstcsname != null && !Module1.IsCoordinateSystemEmpty(mDstcsname))
                {
                    stringHolder = new StringHolder(Module1.GetCoordinateSystemText(this.mDstcsname));
                }
                return stringHolder.NewManagedString;
            }
        }

        /// <summary>
        /// Adds the spatial operations the provider supports to the extended capabilities.
        /// </summary>
        /// <param name="extCap">The extended FDO capabilities.</param>
        /// <param name="provName">The provider name.</param>
        public void SetSpatialOperations(ExtendedFdoCapability extCap, string provName)
        {
            bool isMySql;
            bool isSDF;
            // The prefixes are matched with case-sensitive StartsWith, so a null provName throws
            // before any definition is added.
            bool isODBC = provName.StartsWith("OSGeo.ODBC");
            isMySql = provName.StartsWith("OSGeo.MySQL");
            isSDF = provName.StartsWith("OSGeo.SDF");
            // Providers other than ODBC and MySQL get the full set: up to 5 Intersects, 3 Inside
            // and 4 Within definitions, which is 12 when all three operations are supported. SDF
            // skips the Within group and gets at most 8.
            if (!isODBC && !isMySql)
            {
                if (extCap.SpatialOperations.Contains(SpatialOperations.SpatialOperations_Intersects))
                {
                    SpatialOperationDefinition operation = new SpatialOperationDefinition(SelectionType.JustEncompletelyWithin, BoundaryType.NoSpecifiedBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.JustEncompletelyWithin, BoundaryType.PartiallyInBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.JustEncompletelyWithin, BoundaryType.CompletelyWithinBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.JustEncompletelyWithin, BoundaryType.NotInBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.JustEncompletelyWithin, BoundaryType.CompletelyDisjointOfBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);
                }

                if (extCap.SpatialOperations.Contains(SpatialOperations.SpatialOperations_Inside))
                {
                    SpatialOperationDefinition operation = new SpatialOperationDefinition(SelectionType.IgnoreHoles, BoundaryType.NoSpecifiedBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.IgnoreHoles, BoundaryType.CompletelyWithinBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.IgnoreHoles, BoundaryType.PartiallyInBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);
                }

                // Within definitions are added only for providers that do not start with
                // "OSGeo.SDF".
                if (extCap.SpatialOperations.Contains(SpatialOperations.SpatialOperations_Within) && !isSDF)
                {
                    SpatialOperationDefinition operation = new SpatialOperationDefinition(SelectionType.JustPartiallyWithin, BoundaryType.NotInNotCompletelyWithinBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.JustPartiallyWithin, BoundaryType.CommonAreaOrCompletelyDisjointOfBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.JustPartiallyWithin, BoundaryType.NotInOrCommonAreaBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);

                    operation = new SpatialOperationDefinition(SelectionType.JustPartiallyWithin, BoundaryType.NotInCompletelyWithinOrCommonAreaBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);
                }
            }
            else
            {
                // ODBC and MySQL get a reduced set: one definition per supported operation. MySQL
                // also gets a second Intersects and a second Within definition. With all three
                // operations supported, that is 5 definitions for MySQL and 3 for ODBC.
                if (extCap.SpatialOperations.Contains(SpatialOperations.SpatialOperations_Intersects))
                {
                    SpatialOperationDefinition operation = new SpatialOperationDefinition(SelectionType.JustEncompletelyWithin, BoundaryType.NoSpecifiedBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);
                    if (isMySql)
                    {
                        operation = new SpatialOperationDefinition(SelectionType.JustEncompletelyWithin, BoundaryType.CompletelyDisjointOfBoundary);
                        extCap.DefinedSpatialOperations.Add(operation);
                    }
                }

                if (extCap.SpatialOperations.Contains(SpatialOperations.SpatialOperations_Inside))
                {
                    SpatialOperationDefinition operation = new SpatialOperationDefinition(SelectionType.IgnoreHoles, BoundaryType.NoSpecifiedBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);
                }

                if (extCap.SpatialOperations.Contains(SpatialOperations.SpatialOperations_Within))
                {
                    SpatialOperationDefinition operation = new SpatialOperationDefinition(SelectionType.JustPartiallyWithin, BoundaryType.NotInCompletelyWithinOrCommonAreaBoundary);
                    extCap.DefinedSpatialOperations.Add(operation);
                    if (isMySql)
                    {
                        operation = new SpatialOperationDefinition(SelectionType.JustPartiallyWithin, BoundaryType.CommonAreaOrCompletelyDisjointOfBoundary);
                        extCap.DefinedSpatialOperations.Add(operation);
                    }
                }
            }
        }

        /// <summary>
        /// Prompts for a keyword. It returns -2 when the prompt call reports -5002, and defOption
        /// on an empty reply unless the status is 5100. Otherwise it returns 1 when intParam ends
        /// with the reply and 0 when it does not.
        /// </summary>
        public unsafe int GetUserSelection(string extParam, string intParam, int defOption)
        {
            StringHolder sintParam = new StringHolder(intParam);
            StringHolder sextParam = new StringHolder(extParam);
            StringHolder sresult = new StringHolder(string.Empty);
            // When there is no default (defOption -1), the first argument is 1; otherwise it is 0.
            // intParam supplies the accepted keyword list.
            Module1.acedInitGet(defOption == -1 ? 1 : 0, sintParam.ToUnmanagedString());
            // sresult.GetBuffer hands the call a fresh 512-byte buffer to fill with the reply;
            // sresult then reads it back.
            int num = Module1.acedGetKword(sextParam.ToUnmanagedString(), sresult.GetBuffer());
            if (num == -5002)
            {
                return -2;
            }
            if (5100 != num && 0 == sresult.ToManagedString().Length)
            {
                return defOption;
            }
            // Example: with intParam "Yes No", the reply "No" gives 1 and "Yes" gives 0. An empty
            // reply under status 5100 gives 1, since every string ends with "".
            num = intParam.EndsWith(sresult.ToManagedString()) ? 1 : 0;
            return num;
        }

        public unsafe void RedrawAcadWindow()
        {
            HWND__* hwnd = Module1.adsw_acadDocWnd();
            // UpdateWindow first flushes any pending paint. InvalidateRect with a null rectangle
            // and erase set to 1 then marks the whole client area for repainting.
            Module1.UpdateWindow(hwnd);
            Module1.InvalidateRect(hwnd, null, 1);
        }

        /// <summary>
        /// Walks a native vector of 16-byte elements and draws each one as a line string, in order.
        /// </summary>
        public unsafe void DrawContours(std.ContourVector *contours)
        {
            int idx;
            int batch;
            uint idx1;

            idx1 = 0;
            // The element count is the difference between the ints at byte offsets 16 and 12,
            // shifted right by 4. Example: a gap of 48 bytes gives 3 elements.
            batch = (*(int *) ((byte *) contours + 16) - *(int *) ((byte *) contours + 12) >> 4);
            if (idx1 < (uint) batch)
            {
                idx = 0;
                do
                {
                    if (idx1 >= (uint) batch)
                    {
                        Module1._invalid_parameter_noinfo();
                    }
                    // Passes the address of element idx1: the base int at offset 12 plus 16 bytes
                    // for each element already drawn.
                    this.DrawLineString(*(int *) ((byte *) contours + 12) + idx);
                    idx1++;
                    idx += 16;
                    // The count is read again after each draw, so the loop bound follows the
                    // vector's current contents.
                    batch = (*(int *) ((byte *) contours + 16) - *(int *) ((byte *) contours + 12) >> 4);
                }
                while (idx1 < (uint) batch);
            }
        }

        /// <summary>
        /// Does nothing unless both handles are non-zero. Otherwise it makes mCSnames hold exactly
        /// the one source system csname and points mDstcsname at dstcsname. Both pointers are kept,
        /// not copied.
        /// </summary>
        public unsafe void SetupCoordinateSystem(IntPtr csname, IntPtr dstcsname)
        {
            if (csname != IntPtr.Zero && dstcsname != IntPtr.Zero)
            {
                // A new 24-byte vector is built on the first call, and also whenever mCSnames is
                // null or still the caller's. Later calls reuse the vector they built.
                if (!this.mNeedsDeleteVector || this.mCSnames == null)
                {
                    std.NameVector* allocated = (std.NameVector*) Module1.@new(24u);
                    std.NameVector* constructedVector;
                    bool isUnsafe = false;
                    try
                    {
                        if (allocated != null)
                        {
                            constructedVector = Module1.ConstructNameVector(allocated);
                        }
                        else
                        {
                            constructedVector = null;
                        }
                        isUnsafe = true;
                    }
                    finally
                    {
                        // If ConstructNameVector throws, the raw block is released so it does not
                        // outlive the failed construction.
                        if (!isUnsafe)
                            Module1.delete((void*) allocated);
                    }
                    this.mCSnames = constructedVector;
                }
                std.NameVector* mCSnames = this.mCSnames;
                // Marks the vector as this object's own before it is cleared. The clear means that
                // repeated calls replace the source system instead of piling up names.
                this.mNeedsDeleteVector = true;
                Module1.ClearNameVector(mCSnames);
                Module1.AddToNameVector(mCSnames, (GWSCoordinateSystem*) csname.ToPointer());
                this.mDstcsname = (GWSCoordinateSystem*) dstcsname.ToPointer();
            }
        }

        /// <summary>
        /// Both branches call cia (for true, through DestroyContext) and then base.Dispose with the
        /// same flag. The try/finally makes base disposal run even if cia throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
        {
            if (p)
            {
                try
                {
                    this.DestroyContext();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.cia();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
