/*
 * Maps one metadata field of a map resource to an RDF triple whose subject, predicate and object
 * strings come from overridable methods. GetStatementFromResource turns those strings into Redland
 * nodes and a Statement. RemoveStatementsForResource asks Module1 to drop statements from a model
 * by subject and predicate. Subclasses choose the predicate, either rdf:type or the base URI plus
 * a metadata name from RdfUris, and decide whether the object is a literal or a URI node.
 */
using System;
using Redland;
using Autodesk.Gis.Map3d.Resources;
using System.Runtime.InteropServices;

namespace ResourceManagement
{
	internal abstract partial class MetaDataHandler : IMetaDataHandler, IDisposable
	{
		protected abstract unsafe string getPredicate(IMapResource* pResource);

		protected abstract unsafe string getObject(IMapResource* pResource);

		protected abstract unsafe void setObject(IMapResource* pResource, std.NativeValueBlock* strObject);

		private void DisposeManaged()
		{
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize((object)this);
		}

		public virtual unsafe Statement GetStatementFromResource(IMapResource* pResource)
		{
			string subject = getSubject(pResource);
			// Without a subject, no statement is built and null is returned.
			if (string.IsNullOrEmpty(subject))
			{
				return null;
			}
			Redland.Uri uri = new Redland.Uri(subject);
			Node subject2 = new Node(uri);
			// Each Uri is disposed only after the Node built from it exists, and the nodes only
			// after the Statement has been created from them.
			uri.Dispose();
			string predicate = getPredicate(pResource);
			Node predicate2 = null;
			// An empty predicate or object leaves that node null, and the null is passed to the
			// Statement as it is.
			if (!string.IsNullOrEmpty(predicate))
			{
				Redland.Uri uri2 = new Redland.Uri(predicate);
				predicate2 = new Node(uri2);
				uri2.Dispose();
			}
			string @object = getObject(pResource);
			Node object2 = null;
			if (!string.IsNullOrEmpty(@object))
			{
				if (isObjectLiteral())
				{
					// Literal objects are created with the language tag "en".
					object2 = new Node(@object, "en", true);
				}
				else
				{
					Redland.Uri uri3 = new Redland.Uri(@object);
					object2 = new Node(uri3);
					uri3.Dispose();
				}
			}
			Statement result = new Statement(subject2, predicate2, object2);
			subject2.Dispose();
			predicate2?.Dispose();
			object2?.Dispose();
			return result;
		}

		public virtual unsafe void RemoveStatementsForResource(Model pModel, IMapResource* pResource)
		{
			string subject = getSubject(pResource);
			if (!string.IsNullOrEmpty(subject))
			{
				string predicate = getPredicate(pResource);
				// The object argument is passed as null; nothing is removed when the subject is
				// empty.
				Module1.RemoveStatements(pModel, subject, predicate, null);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool isObjectLiteral()
		{
			// By default the object is a URI node; the Name, Description, URL and Stream handlers
			// override this to use literals.
			return false;
		}
	}
}
namespace ResourceManagement
{
	internal partial class UriMetaDataHandler : MetaDataHandler
	{
		protected override unsafe string getPredicate(IMapResource* pResource)
		{
			// The same predicate as RdfUris.pmstrRdfType.
			return "http://www.w3.org/1999/02/22-rdf-syntax-ns#type";
		}

		protected override unsafe void setObject(IMapResource* pResource, std.NativeValueBlock* strObject)
		{
		}
	}
}
namespace ResourceManagement
{
	internal partial class NameMetaDataHandler : MetaDataHandler
	{
		protected override unsafe string getPredicate(IMapResource* pResource)
		{
			// The base URI plus the Name string, from case 0 of GetMetaDataString.
			return RdfUris.GetMetaDataString(MetaDataType.Name);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool isObjectLiteral()
		{
			return true;
		}
	}
}
namespace ResourceManagement
{
	internal partial class DescriptionMetaDataHandler : MetaDataHandler
	{
		protected override unsafe string getPredicate(IMapResource* pResource)
		{
			// The base URI plus the Description string, from case 2 of GetMetaDataString.
			return RdfUris.GetMetaDataString(MetaDataType.kMDTDescription);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool isObjectLiteral()
		{
			return true;
		}
	}
}
namespace ResourceManagement
{
	internal partial class URLMetaDataHandler : MetaDataHandler
	{
		protected override unsafe string getPredicate(IMapResource* pResource)
		{
			// The base URI plus the IsUrl string, from case 1 of GetMetaDataString.
			return RdfUris.GetMetaDataString(MetaDataType.kMDTIsURL);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool isObjectLiteral()
		{
			return true;
		}
	}
}
namespace ResourceManagement
{
	internal partial class StreamMetaDataHandler : MetaDataHandler
	{
		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool isObjectLiteral()
		{
			return true;
		}

		protected override unsafe void setObject(IMapResource* pResource, std.NativeValueBlock* strObject)
		{
		}
	}
}
