using System;

// this enum gives us unique numbers for various metadata types
namespace ResourceManagement
{
	/// <summary>
	/// The values are fixed integers; GetMetaDataString subtracts 2 from such a value to pick a
	/// suffix.
	/// </summary>
	internal enum MetaDataType
	{
		kMDTUser = 6,
		kMDTStream = 5,
		kMDTDescription = 4,
		kMDTIsURL = 3,
		Name = 2,
		Uri = 1,
		kMDTUnknown = 0
	}
}
