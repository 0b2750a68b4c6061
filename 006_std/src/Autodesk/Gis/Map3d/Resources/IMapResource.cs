/*
 * Read-only description of a map resource: its identifying strings, a URL flag marshalled as a
 * one-byte boolean, and an XML rendering of the resource.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

namespace Autodesk.Gis.Map3d.Resources
{
	public interface IMapResource
	{
		string Uri
		{
			get;
		}

		string Name
		{
			get;
		}

		string Type
		{
			get;
		}

		string TypeString
		{
			get;
		}

		bool IsUrl
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		string Description
		{
			get;
		}

		string ToXml();
	}
}
