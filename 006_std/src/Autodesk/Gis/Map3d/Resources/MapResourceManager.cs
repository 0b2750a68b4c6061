/*
 * Thin managed wrappers that each keep one raw native pointer: a resource manager, a native map
 * resource and a native enumerator. The manager can only be built through GetInstance, because its
 * constructor is private.
 */
using System;
using System.Collections;
using Autodesk.Gis.Map3d.Resources;

namespace Autodesk.Gis.Map3d.Resources
{
	public partial class MapResourceManager : IEnumerable
	{
		/// <summary>
		/// Native manager pointer as returned by Module1.GetResourceManager(0), stored unchanged.
		/// </summary>
		private IntPtr m_pUnmgd;

		/// <summary>
		/// Each call wraps the native instance from GetResourceManager(0) in a new managed object.
		/// </summary>
		public static unsafe MapResourceManager GetInstance()
		{
			IntPtr intPtr = new IntPtr((void*)Module1.GetResourceManager(0));
			return new MapResourceManager(intPtr);
		}

		private MapResourceManager(IntPtr unmgd)
		{
			m_pUnmgd = unmgd;
		}
	}

	internal partial class MapResource : IMapResource
	{
		private unsafe ResourceManagement.IMapResource* m_pMR;

		public unsafe MapResource(ResourceManagement.IMapResource* pMR)
		{
			m_pMR = pMR;
		}
	}
}

internal partial class MapResourceEnumerator : IEnumerator
{
	/// <summary>
	/// Native enumerator pointer, stored exactly as passed to the constructor.
	/// </summary>
	private unsafe ResourceManagement.NativeEnumerator* m_pEnum;

	public unsafe MapResourceEnumerator(ResourceManagement.NativeEnumerator* pEnum)
	{
		m_pEnum = pEnum;
	}

	public virtual void Reset()
	{
	}
}
