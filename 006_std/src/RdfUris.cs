/*
 * Builds RDF predicate URIs by appending a metadata name to the layer base URI, and holds the
 * rdf:type predicate and the RDF/XML format names.
 */
using System.Text;
using System.Security.Permissions;
using Autodesk.Gis.Map3d.Resources;


internal sealed class RdfUris
{
    public const string pmstrRdfType = "http://www.w3.org/1999/02/22-rdf-syntax-ns#type";
    public const string pmstrLayerBaseType = "http://www.mapresources.example/gis/resource/definitions/";
    public const string pmstrRdfMimeType = "application/rdf+xml";
    public const string pmstrRdfXmlType = "rdfxml";

    // special markers
    public const string s_pmstrBaseUriMarker = "*";

	public unsafe static string GetMetaDataString(ResourceManagement.MetaDataType metaDataType)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(pmstrLayerBaseType);
		// Subtracting 2 maps Name (2) through kMDTStream (5) to cases 0 to 3; any other value,
		// e.g. kMDTUser (6) giving 4, appends nothing, so only the base URI is returned.
		switch ((int)metaDataType - 2)
		{
		case 0:
			stringBuilder.Append(new string(Module1.MetaDataName));
			break;
		case 1:
			stringBuilder.Append(new string(Module1.MetaDataIsUrl));
			break;
		case 2:
			stringBuilder.Append(new string(Module1.MetaDataDescription));
			break;
		case 3:
			stringBuilder.Append(new string(Module1.MetaDataStream));
			break;
		}
		return stringBuilder.ToString();
	}
}
