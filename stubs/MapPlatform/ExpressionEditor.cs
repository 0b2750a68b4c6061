// Stand-in for the host's generic expression editor component (Autodesk.Gis.UI.ExpressionEditor),
// plain: the evaluator context the host side derives from, the simple reader contract and the
// provider's spatial operations with their definitions.
using System;
using System.Collections.Generic;
using OSGeo.FDO.Filter;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    public enum SelectionType
    {
        JustEncompletelyWithin,
        IgnoreHoles,
        JustPartiallyWithin,
    }

    public enum BoundaryType
    {
        NoSpecifiedBoundary,
        PartiallyInBoundary,
        CompletelyWithinBoundary,
        NotInBoundary,
        CompletelyDisjointOfBoundary,
        NotInNotCompletelyWithinBoundary,
        CommonAreaOrCompletelyDisjointOfBoundary,
        NotInOrCommonAreaBoundary,
        NotInCompletelyWithinOrCommonAreaBoundary,
    }

    public class SpatialOperationDefinition
    {
        public SpatialOperationDefinition(SelectionType selectionType, BoundaryType boundaryType)
        {
            SelectionType = selectionType;
            BoundaryType = boundaryType;
        }

        public SelectionType SelectionType { get; }
        public BoundaryType BoundaryType { get; }
    }

    /// <summary>The spatial operations a provider supports and the definitions the editor offers for them.</summary>
    public class ExtendedFdoCapability
    {
        public ExtendedFdoCapability(IEnumerable<SpatialOperations> spatialOperations)
        {
            SpatialOperations = new List<SpatialOperations>(spatialOperations);
        }

        public List<SpatialOperations> SpatialOperations { get; }
        public List<SpatialOperationDefinition> DefinedSpatialOperations { get; } = new List<SpatialOperationDefinition>();
    }

    public interface ISimpleDataReader
    {
        bool ReadNext();
        object ReadValue();
        void Close();
    }

    public abstract class EvaluatorContextBase : IDisposable
    {
        /// <summary>The host's callback (0 for none).</summary>
        protected int mCallbackFunction;

        public virtual void Preview(string expression)
        {
        }

        public virtual string ActiveCoordinateSystem
        {
            get { return ""; }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
