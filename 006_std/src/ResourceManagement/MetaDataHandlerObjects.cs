using System;
using Redland;

namespace ResourceManagement
{
    /// <summary>The subject of a resource's statements is its URI; a handler's statement replaces the old one.</summary>
    internal abstract partial class MetaDataHandler
    {
        protected virtual unsafe string getSubject(IMapResource* pResource)
        {
            return pResource->GetUri();
        }

        public virtual unsafe void SetMetaDataForResource(Model pModel, IMapResource* pResource)
        {
            // The old statements go first, so a resource holds at most one statement from this
            // handler. When the new statement turns out incomplete, the old one is still gone.
            RemoveStatementsForResource(pModel, pResource);
            Statement statement = GetStatementFromResource(pResource);
            // A statement without a predicate or an object is not added, and the resource is then
            // left with no statement from this handler.
            if (statement != null && statement.Predicate != null && statement.Object != null)
            {
                pModel.AddStatement(statement);
            }
        }
    }

    /// <summary>The resource's type, as a URI.</summary>
    internal partial class UriMetaDataHandler
    {
        protected override unsafe string getObject(IMapResource* pResource)
        {
            // This must stay equal to MapResource.Type so that both give the same type URI for a
            // resource.
            return RdfUris.pmstrLayerBaseType + pResource->GetTypeString();
        }
    }

    internal partial class NameMetaDataHandler
    {
        protected override unsafe string getObject(IMapResource* pResource)
        {
            return pResource->GetName();
        }

        protected override unsafe void setObject(IMapResource* pResource, std.NativeValueBlock* strObject)
        {
        }
    }

    internal partial class DescriptionMetaDataHandler
    {
        protected override unsafe string getObject(IMapResource* pResource)
        {
            return pResource->GetDescription();
        }

        protected override unsafe void setObject(IMapResource* pResource, std.NativeValueBlock* strObject)
        {
        }
    }

    internal partial class URLMetaDataHandler
    {
        protected override unsafe string getObject(IMapResource* pResource)
        {
            // The flag is stored as the literal text "true" or "false".
            return pResource->IsUrl() ? "true" : "false";
        }

        protected override unsafe void setObject(IMapResource* pResource, std.NativeValueBlock* strObject)
        {
        }
    }

    internal partial class StreamMetaDataHandler
    {
        protected override unsafe string getPredicate(IMapResource* pResource)
        {
            // The predicate is the fixed stream metadata string, whatever the resource.
            return RdfUris.GetMetaDataString(MetaDataType.kMDTStream);
        }

        protected override unsafe string getObject(IMapResource* pResource)
        {
            return pResource->ToXml();
        }
    }
}
