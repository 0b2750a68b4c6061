/*
 * Contract for turning one resource's metadata into an RDF statement and for adding it to, or
 * removing it from, a Redland model.
 */
using Redland;

namespace ResourceManagement
{
	internal interface IMetaDataHandler
	{
		unsafe Statement GetStatementFromResource(IMapResource* pResource);

		unsafe void SetMetaDataForResource(Model pModel, IMapResource* pResource);

		unsafe void RemoveStatementsForResource(Model pModel, IMapResource* pResource);
	}
}
