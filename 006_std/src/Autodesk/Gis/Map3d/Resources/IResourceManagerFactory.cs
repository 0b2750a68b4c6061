/*
 * Contract for a factory, identified by a string, that hands out a MapResourceManager.
 */
namespace Autodesk.Gis.Map3d.Resources
{
	public interface IResourceManagerFactory
	{
		string Id
		{
			get;
		}

		MapResourceManager Instance
		{
			get;
		}
	}
}
