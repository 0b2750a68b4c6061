/*
 * Declares the unmanaged entry points for a native resource manager, layer definitions, feature
 * sources and their parsers, and works directly on the native structures those calls use through
 * raw byte offsets. A string vector is three 32-bit pointers at offsets 12, 16 and 20 with 28-byte
 * elements. A document set is a balanced search tree whose head node pointer sits at offset 24 and
 * whose size sits at offset 28. GCHandle values stored in the first word of native structs let
 * native memory refer to managed controls and message strings. The remaining members run module
 * lifetime: a counted lock object, exit lists in unmanaged memory, staged startup that records a
 * failure message before each step, and exit handling guarded by Interlocked counters.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Autodesk.Map.MapDebugger.Common;
using Autodesk.Map.MapDebugger.RMDebugger;

[SuppressUnmanagedCodeSecurity]
internal partial class Module1
{
	/// <summary>
	/// Set to 1 by the first OnAppDomainExit call that gets past its RegistrationCount check,
	/// through Interlocked.Exchange, so later calls skip the exit work until ResetExitSignal stores
	/// 0 again. The attribute keeps this static at one address for its whole lifetime, as it does
	/// for every field below.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitSignaled;

	/// <summary>
	/// Progress state that ResetStartupProgress returns to Uninitialized; ShutdownProgress,
	/// LoadProgress and UnloadProgress below are reset the same way by their own Reset methods.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State StartupProgress;

	/// <summary>
	/// Cleared to false by ResetUnloadHooked.
	/// </summary>
	[FixedAddressValueType]
	internal static bool UnloadHooked;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ShutdownProgress;

	/// <summary>
	/// OnAppDomainExit does nothing while this is 0, the value ResetRegistrationCount stores.
	/// </summary>
	[FixedAddressValueType]
	internal static int RegistrationCount;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State LoadProgress;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State UnloadProgress;

	/// <summary>
	/// Capacity of the app-domain exit list in entries; _initatexit_app_domain sets 32 for a
	/// 128-byte block, which is 4 bytes per function pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit list, kept in the form _encode_pointer returns rather than as
	/// the raw address.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void> * __onexitbegin_app_domain;

	/// <summary>
	/// End of the filled part of that list; _initatexit_app_domain sets it equal to the start, so
	/// begin equal to end means the list is empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void> * __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle pointer that GetHandleValue turns back into a GCHandle; null means no handle,
	/// and both SetHandleValue and EnsureHandle clear it before passing an object to bsl.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* ValueHandle;

	/// <summary>
	/// Nesting count for the lock object: EnsureHandle adds one on each call, first restarting from
	/// 0 when it creates a new object, and ReleaseLock or ReleaseLockAlt subtract one and call bsn
	/// when it reaches 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int LockDepth;

	/// <summary>
	/// With CallingConvention.ThisCall the first argument is passed as the native object the member
	/// function acts on, so every ThisCall import in this class takes that object pointer as A_0.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int GetNameStringPairCount(MdfModel.NameStringPairCollection* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.NameStringPair* GetNameStringPairAt(MdfModel.NameStringPairCollection* A_0, int A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int GetExtensionCount(MdfModel.ExtensionCollection* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.Extension* GetExtensionAt(MdfModel.ExtensionCollection* A_0, int A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int GetSpatialContextInfoCount(MdfModel.SupplementalSpatialContextInfoCollection* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.SupplementalSpatialContextInfo* GetSpatialContextInfoAt(MdfModel.SupplementalSpatialContextInfoCollection* A_0, int A_1);

	/// <summary>
	/// The C runtime memset: writes the low byte of A_1 into A_2 bytes starting at A_0 and returns
	/// A_0.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void* memset(void* A_0, int A_1, uint A_2);

	/// <summary>
	/// Builds a narrow string in place at A_0 from a zero-terminated char buffer; the overload
	/// further down copies another narrow string instead.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.NarrowString* ConstructNarrowString(std.NarrowString* A_0, sbyte* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.exception* ConstructException(std.exception* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.NarrowString* ConstructNarrowString(std.NarrowString* A_0, std.NarrowString* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyNarrowString(std.NarrowString* A_0);

	/// <summary>
	/// Returns the character buffer of a narrow string; GetLogicErrorMessage and
	/// GetRuntimeErrorMessage read exception messages through it.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern sbyte* GetNarrowCString(std.NarrowString* A_0);

	/// <summary>
	/// ElementAt, IteratorEquals, StepBackward, StepForward and ConstructConstIterator call this
	/// when one of their preconditions fails.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _invalid_parameter_noinfo();

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* ConstructWideString(std.WideString* A_0, char* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void SetStreamResourceContent(OpaqueStreamResource* A_0, std.WideString* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void SetLayerDefinition(LayerDefinitionResource* A_0, MdfModel.LayerDefinition* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.LayerDefinition* DetachLayerDefinition(MdfParser.SAX2Parser* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void ParseLayerDefinitionString(MdfParser.SAX2Parser* A_0, char* A_1, uint A_2);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroySax2Parser(MdfParser.SAX2Parser* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfParser.SAX2Parser* ConstructSax2Parser(MdfParser.SAX2Parser* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void SetFeatureSource(FeatureSourceResource* A_0, MdfModel.FeatureSource* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.FeatureSource* GetFeatureSource(FeatureSourceResource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.FeatureSource* DetachFeatureSource(MdfParser.FSDSAX2Parser* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void ParseFeatureSourceString(MdfParser.FSDSAX2Parser* A_0, char* A_1, uint A_2);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyFsdParser(MdfParser.FSDSAX2Parser* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfParser.FSDSAX2Parser* ConstructFsdParser(MdfParser.FSDSAX2Parser* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void SetOpacity(MdfModel.LayerDefinition* A_0, double A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern double GetOpacity(MdfModel.LayerDefinition* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetLayerResourceId(MdfModel.LayerDefinition* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.LayerDefinition* GetLayerDefinition(LayerDefinitionResource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetSpatialContextName(MdfModel.SupplementalSpatialContextInfo* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetCoordinateSystem(MdfModel.SupplementalSpatialContextInfo* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.SupplementalSpatialContextInfoCollection* GetSupplementalSpatialContextInfos(MdfModel.FeatureSource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.ExtensionCollection* GetExtensions(MdfModel.FeatureSource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetPairName(MdfModel.NameStringPair* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetPairValue(MdfModel.NameStringPair* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.NameStringPairCollection* GetParameters(MdfModel.FeatureSource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetProvider(MdfModel.FeatureSource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetConfigurationDocument(MdfModel.FeatureSource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetLongTransaction(MdfModel.FeatureSource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern MdfModel.FeatureSource* GetFeatureSourceConst(FeatureSourceResource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetExtensionName(MdfModel.Extension* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* GetExtensionFeatureClass(MdfModel.Extension* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern short GetResourceType(ResourceManagement.MapResource* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus GetResourceData(ResourceManagement.ResourceManager* A_0, byte** A_1, int* A_2, std.WideString* A_3, std.WideString* A_4, std.WideString* A_5);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern char* GetWideCString(std.WideString* A_0);

	/// <summary>
	/// Takes two std.WideStringVector pointers, the layout that ElementCount, ElementAt,
	/// ReserveVector and ClearVector handle by raw offsets.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus EnumerateResources(ResourceManagement.ResourceManager* A_0, std.WideString* A_1, std.WideStringVector* A_2, std.WideStringVector* A_3);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.ResourceManager* GetResourceManager(char* A_0);

	/// <summary>
	/// The C++ runtime helper behind dynamic_cast on native objects.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void* __RTDynamicCast(void* A_0, int A_1, void* A_2, void* A_3, int A_4);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern FdoStringP* CopyFdoString(FdoStringP* A_0, FdoStringP* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyFdoString(FdoStringP* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.exception* ConstructException(std.exception* A_0, sbyte** A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyException(std.exception* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.exception* ConstructException(std.exception* A_0, std.exception* A_1);

	/// <summary>
	/// Native operator new taking a byte count; RegisterFacet asks it for 8 bytes, one list node.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void* @new(uint A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void _CxxThrowException(void* A_0, _s__ThrowInfo* A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyWideString(std.WideString* A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void FreeMemory(void* A_0);

	/// <summary>
	/// Native operator delete; DeallocateBlock, DeallocateNode, FreeContainerAux, DeleteWideString
	/// and DeleteFacetNode all free through it and ignore any element count they are given.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void delete(void* A_0);

	/// <summary>
	/// Assignment operator for FdoStringsP: passes both operands to bix as their common collection
	/// base, then returns the destination so assignments can chain.
	/// </summary>
	[SpecialName]
	internal unsafe static FdoStringsP* AssignFdoStrings(FdoStringsP* A_0, FdoStringsP* A_1)
	{
		bix((FdoStringCollectionBase*)A_0, (FdoStringCollectionBase*)A_1);
		return A_0;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus SetResourceData(ResourceManagement.ResourceManager* A_0, std.WideString* A_1, std.WideString* A_2, std.WideString* A_3, byte* A_4, int A_5);

	/// <summary>
	/// Copies the first two 32-bit words directly and leaves the object at offset 8 to bjd, so a
	/// CFsmStatus is two ints followed by a messages object; returns the destination.
	/// </summary>
	[SpecialName]
	internal unsafe static CFsmStatus* AssignFsmStatus(CFsmStatus* A_0, CFsmStatus* A_1)
	{
		*(int*)A_0 = *(int*)A_1;
		*(int*)((nint)A_0 + 4) = *(int*)((nint)A_1 + 4);
		bjd((FsmStatusMessages*)((nint)A_0 + 8), (FsmStatusMessages*)((nint)A_1 + 8));
		return A_0;
	}

	/// <summary>
	/// GetResource, FindResource and GetRootResource take a ResourceObject** slot, the kind
	/// GetResourceAddress returns from a ResourcePtr.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus GetResource(ResourceManagement.ResourceManager* A_0, ResourceManagement.ResourceObject** A_1, std.WideString* A_2);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus GetRootResource(ResourceManagement.ResourceManager* A_0, ResourceManagement.ResourceObject** A_1);

	/// <summary>
	/// Counts elements as the distance from the begin pointer at offset 12 to the end pointer at
	/// offset 16, divided by the 28-byte element size. Example: begin 0x1000 and end 0x1054 are 84
	/// bytes apart, so the result is 3.
	/// </summary>
	internal unsafe static uint ElementCount(std.WideStringVector* A_0)
	{
		uint result = (uint)((*(int*)((nint)A_0 + 16) - *(int*)((nint)A_0 + 12)) / 28);
		return result;
	}

	/// <summary>
	/// Returns the address of element A_1 as begin plus A_1 times 28. An index at or past
	/// ElementCount reaches _invalid_parameter_noinfo first. Example: index 2 with begin 0x1000
	/// gives 0x1038.
	/// </summary>
	internal unsafe static std.WideString* ElementAt(std.WideStringVector* A_0, uint A_1)
	{
		if (A_1 >= ElementCount(A_0))
		{
			_invalid_parameter_noinfo();
		}
		std.WideString* result = (std.WideString*)(*(int*)((nint)A_0 + 12) + (int)A_1 * 28);
		return result;
	}

	/// <summary>
	/// The result crosses as a one-byte bool; the overload further down compares a wide string with
	/// a zero-terminated char buffer instead of another wide string.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool WideStringEquals(std.WideString* A_0, std.WideString* A_1);

	/// <summary>
	/// Passes the vector value to bjj as its base type.
	/// </summary>
	internal unsafe static void ReleaseVector(std.WideStringVectorValue* A_0)
	{
		bjj((std.WideStringVectorBase*)A_0);
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus FindResource(ResourceManagement.ResourceManager* A_0, ResourceManagement.ResourceObject** A_1, std.WideString* A_2);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.WideString* ConstructWideString(std.WideString* A_0, std.WideString* A_1);

	/// <summary>
	/// Sets up an empty vector with room for A_1 elements. Begin, end and capacity end, at offsets
	/// 12, 16 and 20, are zeroed first, so every path leaves them either zero or pointing into a
	/// new block.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveVector(std.WideStringVector* A_0, uint A_1)
	{
		*(int*)((nint)A_0 + 12) = 0;
		*(int*)((nint)A_0 + 16) = 0;
		*(int*)((nint)A_0 + 20) = 0;
		bool result;
		// A request for zero elements allocates nothing and reports false, leaving the vector
		// empty.
		if (A_1 == 0)
		{
			result = false;
		}
		else
		{
			// A request above GetAllocatorCapacity, which is 153391689, goes to bjp instead of
			// allocating, and the three pointers stay zero. Otherwise begin and end both point at
			// the new block and the capacity end lies A_1 times 28 bytes further: 4 elements give
			// begin + 112.
			if (GetAllocatorCapacity(A_0) < A_1)
			{
				bjp();
			}
			else
			{
				*(int*)((nint)A_0 + 12) = (int)AllocateBuffer((std.StreamBuffer*)((nint)A_0 + 8), A_1);
				*(int*)((nint)A_0 + 16) = *(int*)((nint)A_0 + 12);
				*(int*)((nint)A_0 + 20) = *(int*)((nint)A_0 + 12) + (int)A_1 * 28;
			}
			result = true;
		}
		return result;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool WideStringEquals(std.WideString* A_0, char* A_1);

	/// <summary>
	/// Destroys the stored strings, frees the block and zeroes all three pointers. When begin is
	/// already zero it only rewrites the zeros, so calling it twice does no further work.
	/// </summary>
	internal unsafe static void ClearVector(std.WideStringVector* A_0)
	{
		if (*(int*)((nint)A_0 + 12) != 0)
		{
			DestroyRange(A_0, (std.WideString*)*(int*)((nint)A_0 + 12), (std.WideString*)*(int*)((nint)A_0 + 16));
			// The block size is measured up to the capacity end at offset 20, not the used end at
			// 16, so the count covers the whole allocation.
			DeallocateBlock((std.StreamBuffer*)((nint)A_0 + 8), (std.WideString*)*(int*)((nint)A_0 + 12), (uint)((*(int*)((nint)A_0 + 20) - *(int*)((nint)A_0 + 12)) / 28));
		}
		*(int*)((nint)A_0 + 12) = 0;
		*(int*)((nint)A_0 + 16) = 0;
		*(int*)((nint)A_0 + 20) = 0;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus RemoveEventListener(ResourceManagement.ResourceManager* A_0, ResourceManagement.IRMEventListener* A_1);

	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	internal unsafe static std.StreamBuffer* GetAllocator(std.StreamBuffer* A_0)
	{
		return A_0;
	}

	/// <summary>
	/// Copies nothing and returns the destination. Every other Assign method below whose body only
	/// returns A_0 behaves the same way.
	/// </summary>
	[SpecialName]
	internal unsafe static std.StreamBuffer* AssignAllocator(std.StreamBuffer* A_0, std.StreamBuffer* A_1)
	{
		return A_0;
	}

	internal unsafe static void FreeContainerAux(std.AuxAllocator* A_0, std._Aux_cont* A_1, uint A_2)
	{
		delete(A_1);
	}

	/// <summary>
	/// Asks the allocator at offset 8 of the vector for its limit; MaxAllocationCount does not read
	/// it and returns a constant.
	/// </summary>
	internal unsafe static uint GetAllocatorCapacity(std.WideStringVector* A_0)
	{
		uint result = MaxAllocationCount((std.StreamBuffer*)((nint)A_0 + 8));
		return result;
	}

	/// <summary>
	/// Passes the half-open range [A_1, A_2) and the vector's allocator at offset 8 to blc.
	/// </summary>
	internal unsafe static void DestroyRange(std.WideStringVector* A_0, std.WideString* A_1, std.WideString* A_2)
	{
		blc(A_1, A_2, (std.StreamBuffer*)((nint)A_0 + 8));
	}

	internal unsafe static void DeallocateBlock(std.StreamBuffer* A_0, std.WideString* A_1, uint A_2)
	{
		delete(A_1);
	}

	/// <summary>
	/// Asks ble for A_1 elements with a second argument of 0 and returns the block as its first
	/// element; ReserveVector places the following elements 28 bytes apart.
	/// </summary>
	internal unsafe static std.WideString* AllocateBuffer(std.StreamBuffer* A_0, uint A_1)
	{
		std.WideString* result = ble(A_1, 0u);
		return result;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.ResourceManager* GetDocumentResourceManager(DefaultRMFactory* A_0, AcApDocument* A_1);

	[SpecialName]
	internal unsafe static std.JumpTable* AssignJumpTable(std.JumpTable* A_0, std.JumpTable* A_1)
	{
		return A_0;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ResourceManagement.RMStatus AddEventListener(ResourceManagement.ResourceManager* A_0, ResourceManagement.IRMEventListener* A_1, int A_2);

	/// <summary>
	/// Asks blf for A_1 containers with a second argument of 0.
	/// </summary>
	internal unsafe static std._Aux_cont* AllocateAux(std.AuxAllocator* A_0, uint A_1)
	{
		std._Aux_cont* result = blf(A_1, 0u);
		return result;
	}

	/// <summary>
	/// The constant is positive, so the fallback of 1 is never taken and the result is 153391689;
	/// A_0 is not read.
	/// </summary>
	internal unsafe static uint MaxAllocationCount(std.StreamBuffer* A_0)
	{
		uint num = 153391689u;
		uint result;
		if (0u < num)
		{
			result = num;
		}
		else
		{
			result = 1u;
		}
		return result;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern DefaultRMFactory* GetDefaultFactory();

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern AcApDocManager* acDocManagerPtr();

	[SpecialName]
	internal unsafe static std.RootNode* AssignRootNode(std.RootNode* A_0, std.RootNode* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.RuleSet* AssignRuleSet(std.RuleSet* A_0, std.RuleSet* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.SizeInfo* AssignSizeInfo(std.SizeInfo* A_0, std.SizeInfo* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.StringStream* AssignStringStream(std.StringStream* A_0, std.StringStream* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.TypeCache* AssignTypeCache(std.TypeCache* A_0, std.TypeCache* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.TokenNode* AssignTokenNode(std.TokenNode* A_0, std.TokenNode* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.TextRange* AssignTextRange(std.TextRange* A_0, std.TextRange* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.UnitHandle* AssignUnitHandle(std.UnitHandle* A_0, std.UnitHandle* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.UriReference* AssignUriReference(std.UriReference* A_0, std.UriReference* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.VertexBuffer* AssignVertexBuffer(std.VertexBuffer* A_0, std.VertexBuffer* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.ValueList* AssignValueList(std.ValueList* A_0, std.ValueList* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.VariantValue* AssignVariantValue(std.VariantValue* A_0, std.VariantValue* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.WorkFrame* AssignWorkFrame(std.WorkFrame* A_0, std.WorkFrame* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.WritePath* AssignWritePath(std.WritePath* A_0, std.WritePath* A_1)
	{
		return A_0;
	}

	[SpecialName]
	internal unsafe static std.WizardState* AssignWizardState(std.WizardState* A_0, std.WizardState* A_1)
	{
		return A_0;
	}

	/// <summary>
	/// Returns the destination and reads nothing from A_1.
	/// </summary>
	internal unsafe static std.AuxAllocator* ConstructAuxAllocator(std.AuxAllocator* A_0, std.StreamBuffer* A_1)
	{
		return A_0;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void __CxxUnregisterExceptionObject(void* A_0, int A_1);

	/// <summary>
	/// Returns a default tag value without reading either pointer.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag GetIteratorCategory(std.WideString** A_0, std.WideString** A_1)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern int __CxxQueryExceptionSize();

	/// <summary>
	/// Destroys every string from A_0 up to, but not including, A_1 by stepping 28 bytes at a time.
	/// A_1 must lie a whole number of steps after A_0, and A_3 is not read.
	/// </summary>
	internal unsafe static void DestroyElements(std.WideString* A_0, std.WideString* A_1, std.StreamBuffer* A_2, std._Nonscalar_ptr_iterator_tag A_3)
	{
		while (A_0 != A_1)
		{
			DestroyElement(A_2, A_0);
			A_0 = (std.WideString*)((nint)A_0 + 28);
		}
	}

	/// <summary>
	/// The allocator argument is not read; the string is destroyed where it lies.
	/// </summary>
	internal unsafe static void DestroyElement(std.StreamBuffer* A_0, std.WideString* A_1)
	{
		DestroyWideStringAt(A_1);
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __CxxDetectRethrow(void* A_0);

	/// <summary>
	/// Passes flag 0, so DeleteWideString runs the destructor but leaves the 28-byte slot in place,
	/// because the slot belongs to the vector's block.
	/// </summary>
	internal unsafe static void DestroyWideStringAt(std.WideString* A_0)
	{
		DeleteWideString(A_0, 0u);
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __CxxRegisterExceptionObject(void* A_0, void* A_1);

	/// <summary>
	/// Runs the string destructor, then frees the memory as well only when bit 0 of A_1 is set.
	/// Example: flag 1 destroys and frees, flag 0 only destroys. The original pointer is returned
	/// either way.
	/// </summary>
	internal unsafe static void* DeleteWideString(std.WideString* A_0, uint A_1)
	{
		std.WideString* ptr = (std.WideString*)(void*)A_0;
		DestroyWideString(ptr);
		if ((A_1 & 1) != 0)
		{
			delete(A_0);
		}
		std.WideString* ptr2 = (std.WideString*)(void*)A_0;
		return ptr2;
	}

	/// <summary>
	/// Stores the container pointer in the first word. AdoptContainer later copies a container's
	/// first word into an iterator, and SameContainer compares those words.
	/// </summary>
	internal unsafe static std._Aux_cont* ConstructAuxContainer(std._Aux_cont* A_0, std._Container_base_aux* A_1)
	{
		*(int*)A_0 = (int)A_1;
		return A_0;
	}

	/// <summary>
	/// Placement delete: does nothing, because placement new below allocates nothing.
	/// </summary>
	internal unsafe static void delete(void* A_0, void* A_1)
	{
	}

	/// <summary>
	/// Placement new: returns A_1 unchanged; ConstructPointerValue uses it with a size of 4 to
	/// build a pointer inside storage that already exists.
	/// </summary>
	internal unsafe static void* @new(uint A_0, void* A_1)
	{
		void* ptr;
		void* ptr2 = (ptr = A_1);
		return ptr2;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __CxxExceptionFilter(void* A_0, void* A_1, int A_2, void* A_3);

	internal unsafe static std._Container_base_aux* ConstructContainerBase(std._Container_base_aux* A_0)
	{
		return A_0;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.ArchiveHandle* CopyArchiveHandle(std.ArchiveHandle* A_0, std.ArchiveHandle* A_1);

	/// <summary>
	/// Reads the narrow message string stored at offset 12 of the exception object and returns its
	/// character buffer.
	/// </summary>
	internal unsafe static sbyte* GetLogicErrorMessage(std.logic_error* A_0)
	{
		sbyte* result = GetNarrowCString((std.NarrowString*)((nint)A_0 + 12));
		return result;
	}

	internal unsafe static void DestroyContainerBase(std._Container_base_aux* A_0)
	{
	}

	[DllImport("", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _getFiberPtrId();

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _amsg_exit(int A_0);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	/// <summary>
	/// A ResourcePtr is a single 32-bit pointer word, and a new one starts out null.
	/// </summary>
	internal unsafe static ResourceManagement.ResourcePtr* ConstructResourcePtr(ResourceManagement.ResourcePtr* A_0)
	{
		*(int*)A_0 = 0;
		return A_0;
	}

	/// <summary>
	/// A null word is skipped; otherwise the stored pointer goes to blz. The word is not cleared
	/// afterwards.
	/// </summary>
	internal unsafe static void ReleaseResourcePtr(ResourceManagement.ResourcePtr* A_0)
	{
		if (0 != *(int*)A_0)
		{
			blz(*(int*)A_0);
		}
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint A_0);

	/// <summary>
	/// Reads the stored pointer without changing ownership.
	/// </summary>
	internal unsafe static ResourceManagement.ResourceObject* GetResourcePointer(ResourceManagement.ResourcePtr* A_0)
	{
		ResourceManagement.ResourceObject* result = (ResourceManagement.ResourceObject*)*(int*)A_0;
		return result;
	}

	/// <summary>
	/// Returns the address of the pointer word itself, so a call taking ResourceObject** can write
	/// into the ResourcePtr directly.
	/// </summary>
	internal unsafe static ResourceManagement.ResourceObject** GetResourceAddress(ResourceManagement.ResourcePtr* A_0)
	{
		ResourceManagement.ResourceObject** result = (ResourceManagement.ResourceObject**)A_0;
		return result;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void ThrowModuleLoadException(string A_0, Exception A_1);

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void ThrowModuleLoadException(string A_0);

	/// <summary>
	/// Passes the holder to bns as the set it contains.
	/// </summary>
	internal unsafe static void DestroyDocSetHolder(std.DocSetHolder* A_0)
	{
		bns((std.DocSet*)A_0);
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void InitializeModuleDomain();


	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void ThrowNestedModuleLoadException(Exception A_0, Exception A_1);




	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _cexit();

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* A_0);








	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void abort();






	internal unsafe static void ResetListener(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0)
	{
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void RegisterModuleUninitializer(EventHandler A_0);

	internal unsafe static void HandleDocumentChanged(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, AcApDocument* A_1)
	{
	}

	/// <summary>
	/// Allocates a GCHandle with no target and stores its value as a 32-bit word at the start of
	/// the native struct; SetControlRootTarget can then attach a Control to that handle without
	/// allocating again.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ControlRoot* AllocControlRoot(ControlRoot* A_0)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)A_0 = (int)value.ToPointer();
		return A_0;
	}

	/// <summary>
	/// Frees the handle and zeroes the word, so no freed handle value stays in the struct.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeControlRoot(ControlRoot* A_0)
	{
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Free();
		*(int*)A_0 = 0;
	}

	/// <summary>
	/// Replaces the handle's target in place; the word in the struct does not change, so any native
	/// copy of it now reaches the new Control.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ControlRoot* SetControlRootTarget(ControlRoot* A_0, System.Windows.Forms.Control A_1)
	{
		ControlRoot* result;
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Target = A_1;
		result = A_0;
		return result;
	}

	/// <summary>
	/// A null target gives null; a target that is not a Control makes the cast throw
	/// InvalidCastException.
	/// </summary>
	internal unsafe static System.Windows.Forms.Control GetControlRootTarget(ControlRoot* A_0)
	{
		System.Windows.Forms.Control result;
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		result = (System.Windows.Forms.Control)gCHandle.Target;
		return result;
	}


	/// <summary>
	/// Same teardown as FreeControlRoot: frees the GCHandle stored in the first word and zeroes
	/// that word.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeEventNodeRoot(EventNodeRoot* A_0)
	{
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Free();
		*(int*)A_0 = 0;
	}




	/// <summary>
	/// End is the head node stored at offset 24 of the set, so an iterator there is one past the
	/// largest element.
	/// </summary>
	internal unsafe static std.DocSet.iterator* DocumentSetEnd(std.DocSet* A_0, std.DocSet.iterator* A_1)
	{
		ConstructIterator(A_1, *(std.DocTree._Node**)((nint)A_0 + 24), A_0);
		std.DocSet.iterator* result = A_1;
		return result;
	}

	/// <summary>
	/// Checks that the first iterator belongs to a container and that both belong to the same one,
	/// then compares the node pointers at offset 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorEquals(std.DocSet.const_iterator* A_0, std.DocSet.const_iterator* A_1)
	{
		if (!HasContainer((std._Iterator_base_aux*)A_0) || !SameContainer((std._Iterator_base_aux*)A_0, (std._Iterator_base_aux*)A_1))
		{
			_invalid_parameter_noinfo();
		}
		int num;
		if (*(int*)((nint)A_0 + 4) == *(int*)((nint)A_1 + 4))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// Each Destroy method in this chain forwards to the next base type, ending in bom.
	/// </summary>
	internal unsafe static void DestroyDocSetTree(std.DocSetTree* A_0)
	{
		DestroyDocTreeBase((std.DocTreeBase*)A_0);
	}

	internal unsafe static void DestroyDocTreeBase(std.DocTreeBase* A_0)
	{
		DestroyDocTree((std.DocTree*)A_0);
	}

	internal unsafe static void DestroyDocTree(std.DocTree* A_0)
	{
		DestroyDocTreeVal((std.DocTreeVal*)A_0);
	}

	internal unsafe static void DestroyDocTreeVal(std.DocTreeVal* A_0)
	{
		bom((std.DocTreeAux*)A_0);
	}

	/// <summary>
	/// Node layout used throughout: left child at 0, parent at 4, right child at 8, the document
	/// pointer at 12, a color byte at 16 and a nil flag byte at 17. Returns the flag's address, so
	/// callers can both test it and set it.
	/// </summary>
	internal unsafe static sbyte* NodeIsNil(std.DocTree._Node* A_0)
	{
		sbyte* result = (sbyte*)((nint)A_0 + 17);
		return result;
	}

	/// <summary>
	/// The key is the stored document pointer itself, so KeyOf returns the value slot unchanged.
	/// </summary>
	internal unsafe static AcApDocument** NodeKey(std.DocTree._Node* A_0)
	{
		AcApDocument** result = KeyOf(NodeValue(A_0));
		return result;
	}

	internal unsafe static std.DocTree._Node** NodeLeft(std.DocTree._Node* A_0)
	{
		std.DocTree._Node** result = (std.DocTree._Node**)A_0;
		return result;
	}

	internal unsafe static std.DocTree._Node** NodeRight(std.DocTree._Node* A_0)
	{
		std.DocTree._Node** result = (std.DocTree._Node**)((nint)A_0 + 8);
		return result;
	}

	/// <summary>
	/// Begin is the leftmost node recorded in the head node; in an empty set that slot holds the
	/// head itself, so begin equals end.
	/// </summary>
	internal unsafe static std.DocSet.iterator* DocumentSetBegin(std.DocSet* A_0, std.DocSet.iterator* A_1)
	{
		ConstructIterator(A_1, *LeftmostNode(A_0), A_0);
		std.DocSet.iterator* result = A_1;
		return result;
	}

	/// <summary>
	/// Wraps the node found by LowerBoundNode in an iterator bound to this set.
	/// </summary>
	internal unsafe static std.DocSet.iterator* DocumentSetLowerBound(std.DocSet* A_0, std.DocSet.iterator* A_1, AcApDocument** A_2)
	{
		ConstructIterator(A_1, LowerBoundNode(A_0, A_2), A_0);
		std.DocSet.iterator* result = A_1;
		return result;
	}

	/// <summary>
	/// The head node at offset 24 keeps the root in its parent slot, the leftmost node in its left
	/// slot and the rightmost node in its right slot. Returns the slot so callers can overwrite the
	/// root.
	/// </summary>
	internal unsafe static std.DocTree._Node** TreeRoot(std.DocSet* A_0)
	{
		std.DocTree._Node** result = NodeParent(*(std.DocTree._Node**)((nint)A_0 + 24));
		return result;
	}

	internal unsafe static AcApDocument** KeyOf(AcApDocument** A_0)
	{
		AcApDocument** result = A_0;
		return result;
	}

	internal unsafe static std.NativeValue* GetNativeValue(std.NativeValue* A_0)
	{
		return A_0;
	}

	/// <summary>
	/// Orders documents by their pointer values compared as unsigned 32-bit numbers, so the set is
	/// sorted by address. Example: 0x2000 before 0x3000 gives true, and equal pointers give false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareDocuments(std.DocLess* A_0, AcApDocument** A_1, AcApDocument** A_2)
	{
		int num;
		if ((uint)(*(int*)A_1) < (uint)(*(int*)A_2))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// Builds the const iterator part in place and returns it as the mutable iterator type.
	/// </summary>
	internal unsafe static std.DocSet.iterator* ConstructIterator(std.DocSet.iterator* A_0, std.DocTree._Node* A_1, std.DocSet* A_2)
	{
		ConstructConstIterator((std.DocSet.const_iterator*)A_0, A_1, A_2);
		return A_0;
	}

	internal unsafe static std.DocSet.iterator* DecrementIterator(std.DocSet.iterator* A_0)
	{
		DecrementConstIterator((std.DocSet.const_iterator*)A_0);
		std.DocSet.iterator* result = A_0;
		return result;
	}

	/// <summary>
	/// The node pointer is the second word of an iterator; the first word identifies its container.
	/// </summary>
	internal unsafe static std.DocTree._Node* IteratorNode(std.DocSet.const_iterator* A_0)
	{
		std.DocTree._Node* result = *(std.DocTree._Node**)((nint)A_0 + 4);
		return result;
	}

	/// <summary>
	/// Returns the address of the color byte so callers can read or change it.
	/// </summary>
	internal unsafe static sbyte* NodeColor(std.DocTree._Node* A_0)
	{
		sbyte* result = (sbyte*)((nint)A_0 + 16);
		return result;
	}

	internal unsafe static std.DocTree._Node** NodeParent(std.DocTree._Node* A_0)
	{
		std.DocTree._Node** result = (std.DocTree._Node**)((nint)A_0 + 4);
		return result;
	}

	internal unsafe static AcApDocument** NodeValue(std.DocTree._Node* A_0)
	{
		AcApDocument** result = (AcApDocument**)((nint)A_0 + 12);
		return result;
	}

	/// <summary>
	/// Reads the limit from the value at offset 20 through MaxNodeCount, which returns 1073741823.
	/// </summary>
	internal unsafe static uint DocumentSetMaxSize(std.DocSet* A_0)
	{
		uint result = MaxNodeCount((std.NativeValue*)((nint)A_0 + 20));
		return result;
	}

	/// <summary>
	/// Creates an empty set: bpe supplies the head node, which is marked nil and then recorded as
	/// root, leftmost and rightmost, and the size at offset 28 becomes 0.
	/// </summary>
	internal unsafe static void InitializeDocumentSet(std.DocSet* A_0)
	{
		*(std.DocTree._Node**)((nint)A_0 + 24) = bpe(A_0);
		*NodeIsNil(*(std.DocTree._Node**)((nint)A_0 + 24)) = 1;
		*TreeRoot(A_0) = *(std.DocTree._Node**)((nint)A_0 + 24);
		*LeftmostNode(A_0) = *(std.DocTree._Node**)((nint)A_0 + 24);
		*RightmostNode(A_0) = *(std.DocTree._Node**)((nint)A_0 + 24);
		*(int*)((nint)A_0 + 28) = 0;
	}

	/// <summary>
	/// Finds the first node whose key is not less than A_1. The walk goes right past smaller keys,
	/// and otherwise records the node and goes left. If no key qualifies, the head node is
	/// returned, which is end. Example: keys 10, 20 and 30 with A_1 = 20 return the node 20, while
	/// A_1 = 35 returns the head.
	/// </summary>
	internal unsafe static std.DocTree._Node* LowerBoundNode(std.DocSet* A_0, AcApDocument** A_1)
	{
		std.DocTree._Node* ptr = *TreeRoot(A_0);
		std.DocTree._Node* ptr2 = *(std.DocTree._Node**)((nint)A_0 + 24);
		while (*NodeIsNil(ptr) == 0)
		{
			if (CompareDocuments((std.DocLess*)((nint)A_0 + 8), NodeKey(ptr), A_1))
			{
				ptr = *NodeRight(ptr);
				continue;
			}
			ptr2 = ptr;
			ptr = *NodeLeft(ptr);
		}
		std.DocTree._Node* result = ptr2;
		return result;
	}

	/// <summary>
	/// Returns the head node's left slot, which holds the smallest node.
	/// </summary>
	internal unsafe static std.DocTree._Node** LeftmostNode(std.DocSet* A_0)
	{
		std.DocTree._Node** result = NodeLeft(*(std.DocTree._Node**)((nint)A_0 + 24));
		return result;
	}

	/// <summary>
	/// Lifts the right child of A_1 into its place, makes A_1 that child's left child, and moves
	/// the child's old left subtree to become A_1's right subtree. The in-order sequence stays the
	/// same.
	/// </summary>
	internal unsafe static void RotateLeft(std.DocSet* A_0, std.DocTree._Node* A_1)
	{
		std.DocTree._Node* ptr = *NodeRight(A_1);
		*NodeRight(A_1) = *NodeLeft(ptr);
		// A nil child is skipped, so no nil node has its parent slot rewritten.
		if (*NodeIsNil(*NodeLeft(ptr)) == 0)
		{
			*NodeParent(*NodeLeft(ptr)) = A_1;
		}
		*NodeParent(ptr) = *NodeParent(A_1);
		// When A_1 was the root, the lifted node becomes the root stored in the head node;
		// otherwise it takes A_1's place in A_1's parent.
		if (A_1 == *TreeRoot(A_0))
		{
			*TreeRoot(A_0) = ptr;
		}
		else if (A_1 == *NodeLeft(*NodeParent(A_1)))
		{
			*NodeLeft(*NodeParent(A_1)) = ptr;
		}
		else
		{
			*NodeRight(*NodeParent(A_1)) = ptr;
		}
		*NodeLeft(ptr) = A_1;
		*NodeParent(A_1) = ptr;
	}

	/// <summary>
	/// Returns the head node's right slot, which holds the largest node.
	/// </summary>
	internal unsafe static std.DocTree._Node** RightmostNode(std.DocSet* A_0)
	{
		std.DocTree._Node** result = NodeRight(*(std.DocTree._Node**)((nint)A_0 + 24));
		return result;
	}

	/// <summary>
	/// Mirror of RotateLeft: lifts the left child of A_1 into its place and moves that child's
	/// right subtree under A_1 as its left subtree.
	/// </summary>
	internal unsafe static void RotateRight(std.DocSet* A_0, std.DocTree._Node* A_1)
	{
		std.DocTree._Node* ptr = *NodeLeft(A_1);
		*NodeLeft(A_1) = *NodeRight(ptr);
		if (*NodeIsNil(*NodeRight(ptr)) == 0)
		{
			*NodeParent(*NodeRight(ptr)) = A_1;
		}
		*NodeParent(ptr) = *NodeParent(A_1);
		if (A_1 == *TreeRoot(A_0))
		{
			*TreeRoot(A_0) = ptr;
		}
		else if (A_1 == *NodeRight(*NodeParent(A_1)))
		{
			*NodeRight(*NodeParent(A_1)) = ptr;
		}
		else
		{
			*NodeLeft(*NodeParent(A_1)) = ptr;
		}
		*NodeRight(ptr) = A_1;
		*NodeParent(A_1) = ptr;
	}

	[SpecialName]
	internal unsafe static std.NativeValue* AssignNativeValue(std.NativeValue* A_0, std.NativeValue* A_1)
	{
		return A_0;
	}

	/// <summary>
	/// Frees the node through delete; the count A_2 is not read.
	/// </summary>
	internal unsafe static void DeallocateNode(std.DocNodeAllocator* A_0, std.DocTree._Node* A_1, uint A_2)
	{
		delete(A_1);
	}

	internal unsafe static void DestroyNodePointer(std.DocNodePtrAllocator* A_0, std.DocTree._Node** A_1)
	{
		DestroyPointerValue(A_1);
	}

	/// <summary>
	/// Clears the owner word, stores the node at offset 4, then binds the iterator to the set. A
	/// null set reaches _invalid_parameter_noinfo before the binding step.
	/// </summary>
	internal unsafe static std.DocSet.const_iterator* ConstructConstIterator(std.DocSet.const_iterator* A_0, std.DocTree._Node* A_1, std.DocSet* A_2)
	{
		ConstructTreeIterator((std.DocTreeIterator*)A_0);
		*(std.DocTree._Node**)((nint)A_0 + 4) = A_1;
		if (A_2 == null)
		{
			_invalid_parameter_noinfo();
		}
		AdoptContainer((std._Iterator_base_aux*)A_0, (std._Container_base_aux*)A_2);
		return A_0;
	}

	/// <summary>
	/// Moves to the predecessor in key order and returns the same iterator.
	/// </summary>
	internal unsafe static std.DocSet.const_iterator* DecrementConstIterator(std.DocSet.const_iterator* A_0)
	{
		StepBackward(A_0);
		std.DocSet.const_iterator* result = A_0;
		return result;
	}

	internal unsafe static std.DocTreeIterator* ConstructTreeIterator(std.DocTreeIterator* A_0)
	{
		ConstructTreeIteratorBase((std.DocTreeIteratorBase*)A_0);
		return A_0;
	}

	internal unsafe static std.DocTreeIteratorBase* ConstructTreeIteratorBase(std.DocTreeIteratorBase* A_0)
	{
		ConstructIteratorBase((std._Iterator_base_aux*)A_0);
		return A_0;
	}

	/// <summary>
	/// Frees every node reachable from the root, then returns the head node to the empty state that
	/// InitializeDocumentSet produces, with size 0 and root, leftmost and rightmost all set to the
	/// head.
	/// </summary>
	internal unsafe static void ClearDocumentSet(std.DocSet* A_0)
	{
		EraseSubtree(A_0, *TreeRoot(A_0));
		*TreeRoot(A_0) = *(std.DocTree._Node**)((nint)A_0 + 24);
		*(int*)((nint)A_0 + 28) = 0;
		*LeftmostNode(A_0) = *(std.DocTree._Node**)((nint)A_0 + 24);
		*RightmostNode(A_0) = *(std.DocTree._Node**)((nint)A_0 + 24);
	}

	/// <summary>
	/// The constant is positive, so the fallback of 1 is never taken and the result is 1073741823;
	/// A_0 is not read.
	/// </summary>
	internal unsafe static uint MaxNodeCount(std.NativeValue* A_0)
	{
		uint num = 1073741823u;
		uint result;
		if (0u < num)
		{
			result = num;
		}
		else
		{
			result = 1u;
		}
		return result;
	}

	/// <summary>
	/// Asks bqh for A_1 nodes with a second argument of 0.
	/// </summary>
	internal unsafe static std.DocTree._Node* AllocateNode(std.DocNodeAllocator* A_0, uint A_1)
	{
		std.DocTree._Node* result = bqh(A_1, 0u);
		return result;
	}

	/// <summary>
	/// Negates IteratorEquals, so the same container checks apply.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotEquals(std.DocSet.const_iterator* A_0, std.DocSet.const_iterator* A_1)
	{
		int num;
		if (!IteratorEquals(A_0, A_1))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// Moves the iterator to the previous node in key order, after checking that it belongs to a
	/// container.
	/// </summary>
	internal unsafe static void StepBackward(std.DocSet.const_iterator* A_0)
	{
		if (!HasContainer((std._Iterator_base_aux*)A_0))
		{
			_invalid_parameter_noinfo();
		}
		// From end, which is the head node, the predecessor is the rightmost node held in the
		// head's right slot. In an empty set that slot holds the head itself, which is nil, so the
		// step is rejected.
		if (*NodeIsNil(*(std.DocTree._Node**)((nint)A_0 + 4)) != 0)
		{
			*(std.DocTree._Node**)((nint)A_0 + 4) = *NodeRight(*(std.DocTree._Node**)((nint)A_0 + 4));
			if (*NodeIsNil(*(std.DocTree._Node**)((nint)A_0 + 4)) != 0)
			{
				_invalid_parameter_noinfo();
			}
		}
		else if (*NodeIsNil(*NodeLeft(*(std.DocTree._Node**)((nint)A_0 + 4))) == 0)
		{
			*(std.DocTree._Node**)((nint)A_0 + 4) = MaxNode(*NodeLeft(*(std.DocTree._Node**)((nint)A_0 + 4)));
		}
		else
		{
			// With no left subtree, the walk climbs while the current node is a left child; the
			// first parent reached from a right child is the predecessor.
			std.DocTree._Node* ptr;
			while (true)
			{
				ptr = *NodeParent(*(std.DocTree._Node**)((nint)A_0 + 4));
				if (*NodeIsNil(ptr) != 0 || *(std.DocTree._Node**)((nint)A_0 + 4) != *NodeLeft(ptr))
				{
					break;
				}
				*(std.DocTree._Node**)((nint)A_0 + 4) = ptr;
			}
			// The check tests the current node, not the parent found, and the iterator moves to
			// that parent when the current node is real.
			if (*NodeIsNil(*(std.DocTree._Node**)((nint)A_0 + 4)) != 0)
			{
				_invalid_parameter_noinfo();
			}
			else
			{
				*(std.DocTree._Node**)((nint)A_0 + 4) = ptr;
			}
		}
	}

	/// <summary>
	/// Fills a node in place: left A_1, parent A_2, right A_3, the document pointer read through
	/// A_4 and color A_5. The nil flag starts cleared; InitializeDocumentSet is where the head
	/// node's flag is set.
	/// </summary>
	internal unsafe static std.DocTree._Node* ConstructNode(std.DocTree._Node* A_0, std.DocTree._Node* A_1, std.DocTree._Node* A_2, std.DocTree._Node* A_3, AcApDocument** A_4, sbyte A_5)
	{
		*(std.DocTree._Node**)A_0 = A_1;
		*(std.DocTree._Node**)((nint)A_0 + 4) = A_2;
		*(std.DocTree._Node**)((nint)A_0 + 8) = A_3;
		*(AcApDocument**)((nint)A_0 + 12) = *A_4;
		*(sbyte*)((nint)A_0 + 16) = A_5;
		*(sbyte*)((nint)A_0 + 17) = 0;
		return A_0;
	}

	/// <summary>
	/// Frees a subtree: recursion handles each right subtree while the loop walks down the left
	/// spine. The left child is read into ptr before the node is freed, because the node's memory
	/// cannot be read afterwards. Example: root 20 with children 10 and 30 erases 30 first, frees
	/// 20, then repeats with 10.
	/// </summary>
	internal unsafe static void EraseSubtree(std.DocSet* A_0, std.DocTree._Node* A_1)
	{
		std.DocTree._Node* ptr = A_1;
		while (*NodeIsNil(ptr) == 0)
		{
			EraseSubtree(A_0, *NodeRight(ptr));
			ptr = *NodeLeft(ptr);
			DestroyNodeValue((std.DocNodeAllocator*)((nint)A_0 + 12), A_1);
			DeallocateNode((std.DocNodeAllocator*)((nint)A_0 + 12), A_1, 1u);
			A_1 = ptr;
		}
	}

	/// <summary>
	/// Follows right links from a real node until the next right child is nil, which gives the
	/// largest key in that subtree.
	/// </summary>
	internal unsafe static std.DocTree._Node* MaxNode(std.DocTree._Node* A_0)
	{
		while (*NodeIsNil(*NodeRight(A_0)) == 0)
		{
			A_0 = *NodeRight(A_0);
		}
		std.DocTree._Node* result = A_0;
		return result;
	}

	/// <summary>
	/// Follows left links until the next left child is nil, which gives the smallest key in the
	/// subtree.
	/// </summary>
	internal unsafe static std.DocTree._Node* MinNode(std.DocTree._Node* A_0)
	{
		while (*NodeIsNil(*NodeLeft(A_0)) == 0)
		{
			A_0 = *NodeLeft(A_0);
		}
		std.DocTree._Node* result = A_0;
		return result;
	}

	/// <summary>
	/// DestroyNodeAt does nothing, so erasing a node frees its memory without touching the
	/// AcApDocument it points to.
	/// </summary>
	internal unsafe static void DestroyNodeValue(std.DocNodeAllocator* A_0, std.DocTree._Node* A_1)
	{
		DestroyNodeAt(A_1);
	}

	internal unsafe static void ConstructNodePointer(std.DocNodePtrAllocator* A_0, std.DocTree._Node** A_1, std.DocTree._Node** A_2)
	{
		ConstructPointerValue(A_1, A_2);
	}

	/// <summary>
	/// Moves to the successor in key order and returns the same iterator.
	/// </summary>
	internal unsafe static std.DocSet.const_iterator* IncrementConstIterator(std.DocSet.const_iterator* A_0)
	{
		StepForward(A_0);
		std.DocSet.const_iterator* result = A_0;
		return result;
	}

	/// <summary>
	/// Moves the iterator to the next node in key order, after checking that it belongs to a
	/// container.
	/// </summary>
	internal unsafe static void StepForward(std.DocSet.const_iterator* A_0)
	{
		if (!HasContainer((std._Iterator_base_aux*)A_0))
		{
			_invalid_parameter_noinfo();
		}
		// Stepping forward from end, the nil head node, is rejected; otherwise a right subtree, if
		// present, supplies its smallest node.
		if (*NodeIsNil(*(std.DocTree._Node**)((nint)A_0 + 4)) != 0)
		{
			_invalid_parameter_noinfo();
		}
		else if (*NodeIsNil(*NodeRight(*(std.DocTree._Node**)((nint)A_0 + 4))) == 0)
		{
			*(std.DocTree._Node**)((nint)A_0 + 4) = MinNode(*NodeRight(*(std.DocTree._Node**)((nint)A_0 + 4)));
		}
		else
		{
			// With no right subtree, the walk climbs while the current node is a right child. The
			// parent reached then is the successor; from the largest node that parent is the head,
			// so the iterator becomes end.
			std.DocTree._Node* ptr;
			while (true)
			{
				ptr = *NodeParent(*(std.DocTree._Node**)((nint)A_0 + 4));
				if (*NodeIsNil(ptr) != 0 || *(std.DocTree._Node**)((nint)A_0 + 4) != *NodeRight(ptr))
				{
					break;
				}
				*(std.DocTree._Node**)((nint)A_0 + 4) = ptr;
			}
			*(std.DocTree._Node**)((nint)A_0 + 4) = ptr;
		}
	}

	internal unsafe static void DestroyPointerValue(std.DocTree._Node** A_0)
	{
	}

	/// <summary>
	/// Swaps two bytes; when both pointers are the same address it does nothing.
	/// </summary>
	internal unsafe static void SwapChars(sbyte* A_0, sbyte* A_1)
	{
		if (A_0 != A_1)
		{
			sbyte b = *A_0;
			*A_0 = *A_1;
			*A_1 = b;
		}
	}

	internal unsafe static std.DocNodePtrAllocator* ConstructNodePointerAllocator(std.DocNodePtrAllocator* A_0, std.NativeValue* A_1)
	{
		return A_0;
	}

	internal unsafe static std.DocNodeAllocator* ConstructNodeAllocator(std.DocNodeAllocator* A_0, std.NativeValue* A_1)
	{
		return A_0;
	}

	internal unsafe static void DestroyNodeAt(std.DocTree._Node* A_0)
	{
	}

	/// <summary>
	/// Builds a pointer in the existing storage at A_0 through placement new and copies *A_1 into
	/// it. The null check never fails here, because placement new returns A_0.
	/// </summary>
	internal unsafe static void ConstructPointerValue(std.DocTree._Node** A_0, std.DocTree._Node** A_1)
	{
		std.DocTree._Node** ptr = (std.DocTree._Node**)@new(4u, A_0);
		if (ptr != null)
		{
			*ptr = *A_1;
		}
	}

	internal unsafe static std.AuxAllocator* ConstructAuxAllocatorFrom(std.AuxAllocator* A_0, std.NativeValue* A_1)
	{
		return A_0;
	}

	/// <summary>
	/// Copies the container's first word, set by ConstructAuxContainer, into the iterator's owner
	/// word.
	/// </summary>
	internal unsafe static void AdoptContainer(std._Iterator_base_aux* A_0, std._Container_base_aux* A_1)
	{
		*(int*)A_0 = *(int*)A_1;
	}

	/// <summary>
	/// A zero owner word means the iterator is not bound to any container, which HasContainer
	/// reports as false.
	/// </summary>
	internal unsafe static std._Iterator_base_aux* ConstructIteratorBase(std._Iterator_base_aux* A_0)
	{
		*(int*)A_0 = 0;
		return A_0;
	}

	/// <summary>
	/// Two iterators share a container when their owner words are equal, including when both are
	/// zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SameContainer(std._Iterator_base_aux* A_0, std._Iterator_base_aux* A_1)
	{
		int num;
		if (*(int*)A_0 == *(int*)A_1)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// True when the owner word is non-zero, meaning AdoptContainer has bound the iterator.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasContainer(std._Iterator_base_aux* A_0)
	{
		int num;
		if (*(int*)A_0 != 0)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	[SpecialName]
	internal unsafe static std._Container_base_aux* AssignContainerBase(std._Container_base_aux* A_0, std._Container_base_aux* A_1)
	{
		return A_0;
	}

	/// <summary>
	/// Same layout as logic_error: the message string sits at offset 12 and its character buffer is
	/// returned.
	/// </summary>
	internal unsafe static sbyte* GetRuntimeErrorMessage(std.runtime_error* A_0)
	{
		sbyte* result = GetNarrowCString((std.NarrowString*)((nint)A_0 + 12));
		return result;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	/// <summary>
	/// uint.MaxValue marks that no DllMain reason was recorded; any other value counts as a
	/// recorded reason.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasDllMainReason()
	{
		int result;
		if (__native_dllmain_reason == uint.MaxValue)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// 1 is the Windows DLL_PROCESS_ATTACH reason code.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessAttach()
	{
		return (byte)((__native_dllmain_reason == 1) ? 1 : 0) != 0;
	}

	/// <summary>
	/// 0 is the Windows DLL_PROCESS_DETACH reason code.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessDetach()
	{
		return (byte)((__native_dllmain_reason == 0) ? 1 : 0) != 0;
	}

	/// <summary>
	/// The same uint.MaxValue marker, applied to the vcclrit reason.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasVcclritReason()
	{
		int result;
		if (__native_vcclrit_reason == uint.MaxValue)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* A_0);

	/// <summary>
	/// Returns true when no DllMain reason is recorded, or when a vcclrit reason is recorded.
	/// Otherwise it returns true only for a DllMain reason other than process attach (1) or process
	/// detach (0). Example: reason 2 with no vcclrit reason gives true, and reason 1 gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsOutsideLoaderLock()
	{
		int num;
		if (__native_dllmain_reason == uint.MaxValue)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		if ((byte)num == 0)
		{
			return true;
		}
		int num2;
		if (__native_vcclrit_reason == uint.MaxValue)
		{
			num2 = 0;
		}
		else
		{
			num2 = 1;
		}
		if ((byte)num2 != 0)
		{
			return true;
		}
		int result;
		if ((byte)((__native_dllmain_reason == 1) ? 1 : 0) == 0 && (byte)((__native_dllmain_reason == 0) ? 1 : 0) == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Returns 0 whatever cookie it gets; the call to GC.KeepAlive boxes int.MaxValue and keeps
	/// that box reachable until this point.
	/// </summary>
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encode_pointer(void* A_0);

	/// <summary>
	/// True when brd() holds while bht is false, or when bre() holds while bhv is false and the
	/// native startup state is still 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		int result;
		if ((brd() && !bht) || (bre() && !bhv && (int)__native_startup_state == 0))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitialized()
	{
		return bhu;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encoded_null();

	/// <summary>
	/// Storing 0 makes OnAppDomainExit skip its body again.
	/// </summary>
	internal static void ResetRegistrationCount()
	{
		RegistrationCount = 0;
	}

	/// <summary>
	/// Re-arms the one-shot guard, so the next OnAppDomainExit that passes its count check runs its
	/// body.
	/// </summary>
	internal static void ResetExitSignal()
	{
		ExitSignaled = 0;
	}

	internal static void ResetUnloadHooked()
	{
		UnloadHooked = false;
	}

	internal static void ResetLoadProgress()
	{
		LoadProgress = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void ResetShutdownProgress()
	{
		ShutdownProgress = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void ResetUnloadProgress()
	{
		UnloadProgress = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void ResetStartupProgress()
	{
		StartupProgress = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.locale.facet* ReleaseFacet(std.locale.facet* A_0);

	/// <summary>
	/// Records the failure message in the handle before calling brh, so a later GetHandleTarget on
	/// the same LanguageSupport, as RunStartup's handlers do, reports this stage if brh fails.
	/// </summary>
	internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* A_0)
	{
		SetHandleTarget((StringRoot*)A_0, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		brh();
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void LockSection(int A_0);

	/// <summary>
	/// Records its own failure message first, then registers OnAppDomainExit as the module's
	/// uninitializer.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* A_0)
	{
		SetHandleTarget((StringRoot*)A_0, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(OnAppDomainExit));
	}

	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void UnlockSection(int A_0);

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback and clears bht. Only when bie is set does it call _cexit, reset the
	/// native startup state to 0 and clear bie. bhv is cleared in every case, and the result is
	/// always 0.
	/// </summary>
	internal unsafe static int OnProcessExitCleanup(void* A_0)
	{
		_exit_callback();
		bht = false;
		if (bie)
		{
			_cexit();
			__native_startup_state = (__enative_startup_state)0;
			bie = false;
		}
		bhv = false;
		return 0;
	}

	/// <summary>
	/// Runs the exit work at most once per arming of ExitSignaled, and only while RegistrationCount
	/// is non-zero.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnAppDomainExit(object A_0, EventArgs A_1)
	{
		if (RegistrationCount != 0 && Interlocked.Exchange(ref ExitSignaled, 1) == 0)
		{
			// The counter result is taken before the callback runs. Example: bhw 2 becomes 1, the
			// callback runs and bry is not called; bhw 1 becomes 0, so bry follows the callback.
			bool num = Interlocked.Decrement(ref bhw) == 0;
			_app_exit_callback();
			if ((byte)(num ? 1 : 0) != 0)
			{
				bry();
			}
		}
	}

	/// <summary>
	/// Turns the stored pointer back into a GCHandle with GCHandle.FromIntPtr and returns it boxed
	/// as a ValueType, or null when no pointer is stored.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType GetHandleValue()
	{
		if (ValueHandle != null)
		{
			nint value = new IntPtr(ValueHandle);
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		return null;
	}

	/// <summary>
	/// Clears the stored handle pointer before giving the new object to bsl.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void SetHandleValue(object value)
	{
		ValueHandle = null;
		bsl(value);
	}

	/// <summary>
	/// True when bsm() returns a lock object.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasHandle()
	{
		int result;
		if (bsm() != null)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Creates and registers a lock object through bsl only when none exists, resetting LockDepth
	/// to 0 at that point. Each call then adds one to the depth, so the first call leaves it at 1
	/// and each nested call adds another.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void EnsureHandle()
	{
		if (!HasHandle())
		{
			object value = new object();
			ValueHandle = null;
			bsl(value);
			LockDepth = 0;
		}
		LockDepth = LockDepth + 1;
	}

	/// <summary>
	/// Undoes RunStartup's increment of bhw and runs the app exit callback, calling bry when the
	/// counter reaches 0. Any exception raised while doing this is reported together with the
	/// original one through ThrowNestedModuleLoadException.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void ReportDelegateFailure(CrtImplementationDetails.LanguageSupport* A_0, Exception innerException)
	{
		try
		{
			bool num = Interlocked.Decrement(ref bhw) == 0;
			RunAppExitCallback();
			if (num)
			{
				bry();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Must pair with an earlier EnsureHandle; the call that brings LockDepth back to 0 hands
	/// cleanup to bsn.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseLock()
	{
		LockDepth = LockDepth - 1;
		if (LockDepth == 0)
		{
			bsn();
		}
	}

	/// <summary>
	/// Unlike TryEnterLock it does not check HasHandle first, and Monitor.Enter throws
	/// ArgumentNullException if bsm() returns null.
	/// </summary>
	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		Monitor.Enter(bsm());
	}

	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(bsm());
	}

	/// <summary>
	/// Runs module startup through brv with a failure message already recorded in the handle. On
	/// any failure it first undoes the bhw increment through ReportDelegateFailure, then throws a
	/// module load exception carrying the most recently recorded message and the cause.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void RunStartup(CrtImplementationDetails.LanguageSupport* A_0)
	{
		int num = 0;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleTarget((StringRoot*)A_0, "The C++ module failed to load.\n");
			// The increment sits in the finally of an empty try, so a thread abort cannot separate
			// it from setting num, and num tells the handlers whether there is an increment to
			// undo.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref bhw);
				num = 1;
			}
			brv(A_0);
		}
		catch (Exception ex)
		{
			// The increment is undone only if it actually happened.
			if (num != 0)
			{
				ReportDelegateFailure(A_0, ex);
			}
			ThrowModuleLoadException(GetHandleTarget((StringRoot*)A_0), ex);
		}
		catch
		{
			// A catch with no type also receives exceptions that do not derive from Exception;
			// since no exception object is available there, null is passed on.
			if (num != 0)
			{
				ReportDelegateFailure(A_0, null);
			}
			ThrowModuleLoadException(GetHandleTarget((StringRoot*)A_0), null);
		}
	}

	/// <summary>
	/// Enters the monitor only when a lock object exists, and reports whether it did.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (HasHandle())
		{
			Monitor.Enter(bsm());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Exits the monitor only when a lock object exists; the result says whether it did.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (HasHandle())
		{
			Monitor.Exit(bsm());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Reports whether a lock object exists after EnsureHandle, which also raises LockDepth by one
	/// on each call.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnsureHandle()
	{
		EnsureHandle();
		return HasHandle();
	}

	/// <summary>
	/// Same steps as ReleaseLock: lowers LockDepth and calls bsn at 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseLockAlt()
	{
		LockDepth = LockDepth - 1;
		if (LockDepth == 0)
		{
			bsn();
		}
	}

	/// <summary>
	/// Gives the struct a fresh GCHandle in its first word, which SetHandleTarget later points at
	/// failure messages; DestroyLanguageSupport frees that handle.
	/// </summary>
	internal unsafe static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* A_0)
	{
		AllocHandle((StringRoot*)A_0);
		return A_0;
	}

	/// <summary>
	/// Sets up the module exit list and returns 1, or returns 0 without allocating when no lock
	/// object can be obtained.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool num = true;
		int result = 0;
		if (TryEnsureHandle() == num)
		{
			// 128 bytes hold 32 four-byte entries, matching the capacity of 32 set below, and the
			// list starts empty with end equal to begin.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			ExitListBegin = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			ExitListEnd = ExitListBegin;
			ExitListCapacity = 32u;
			result = 1;
		}
		return result;
	}

	internal unsafe static void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* A_0)
	{
		FreeHandle((StringRoot*)A_0);
	}

	/// <summary>
	/// Same setup as _initatexit_m for the app-domain list, but it returns 1 even when no lock
	/// object is obtained and nothing is allocated.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (TryEnsureHandle() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Allocates a target-less GCHandle and stores its value as the struct's first 32-bit word.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static StringRoot* AllocHandle(StringRoot* A_0)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)A_0 = (int)value.ToPointer();
		return A_0;
	}

	/// <summary>
	/// Points the existing handle at A_1 without changing the stored word, and returns the struct
	/// for chaining.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static StringRoot* SetHandleTarget(StringRoot* A_0, string A_1)
	{
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Target = A_1;
		return A_0;
	}

	/// <summary>
	/// A null target gives null; any other non-string target makes the cast throw
	/// InvalidCastException.
	/// </summary>
	internal unsafe static string GetHandleTarget(StringRoot* A_0)
	{
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Registers A_0 in the app-domain exit list; a non-zero result from the registration ends the
	/// process through abort.
	/// </summary>
	internal unsafe static void _AtModuleExit_m(delegate*<void> A_0)
	{
		if (_atexit_m_appdomain(A_0) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// Node layout: next node at offset 0, facet pointer at offset 4.
	/// </summary>
	internal unsafe static std._Fac_node* ConstructFacetNode(std._Fac_node* A_0, std._Fac_node* A_1, std.locale.facet* A_2)
	{
		*(std._Fac_node**)A_0 = A_1;
		*(std.locale.facet**)((nint)A_0 + 4) = A_2;
		return A_0;
	}

	/// <summary>
	/// Empties the facet list under lock section 0, deleting each node together with what it owns.
	/// </summary>
	internal unsafe static void _Fac_tidy_m()
	{
		std._Fac_node* ptr = (std._Fac_node*)null;
		int num = 0;
		bool flag = false;
		num = 0;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The lock is taken inside a finally, so taking it and setting flag cannot be split by
			// a thread abort; the outer finally unlocks only when flag shows the lock was taken.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				LockSection(num);
				flag = true;
			}
			// Pops from the head until the list is empty, reading the next pointer at offset 0
			// before DeleteFacetNode frees the node.
			while (bip != null)
			{
				ptr = bip;
				bip = *(std._Fac_node**)bip;
				DeleteFacetNode(ptr, 1u);
			}
		}
		finally
		{
			if (flag)
			{
				UnlockSection(num);
			}
		}
	}

	/// <summary>
	/// Runs bsy on the node, then frees it only when bit 0 of A_1 is set; _Fac_tidy_m passes 1.
	/// </summary>
	internal unsafe static void* DeleteFacetNode(std._Fac_node* A_0, uint A_1)
	{
		bsy(A_0);
		if ((A_1 & 1) != 0)
		{
			delete(A_0);
		}
		return A_0;
	}

	/// <summary>
	/// Frees the GCHandle and zeroes the stored word.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(StringRoot* A_0)
	{
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Free();
		*(int*)A_0 = 0;
	}

	/// <summary>
	/// Pushes a new node holding A_0 onto the front of the facet list headed by bip.
	/// </summary>
	internal unsafe static void RegisterFacet(std.locale.facet* A_0)
	{
		// The first registration, made while the list is empty, schedules _Fac_tidy_m to run at
		// module exit.
		if (bip == null)
		{
			_AtModuleExit_m(&_Fac_tidy_m);
		}
		// 8 bytes: the next pointer at 0 and the facet at 4, the same layout ConstructFacetNode
		// writes.
		std._Fac_node* ptr = (std._Fac_node*)@new(8u);
		bool flag = false;
		std._Fac_node* value;
		try
		{
			if (ptr != null)
			{
				*(std._Fac_node**)ptr = bip;
				*(std.locale.facet**)((nint)ptr + 4) = A_0;
				value = ptr;
			}
			else
			{
				value = null;
			}
			flag = true;
		}
		finally
		{
			// flag stays false only when an exception leaves the try early, and in that case the
			// new node is freed.
			if (!flag)
			{
				delete(ptr);
			}
		}
		// Publishes the new node as the head of the list.
		bip = value;
	}

	[SpecialName]
	internal unsafe static std.BitmapMask* AssignBitmapMask(std.BitmapMask* A_0, std.BitmapMask* A_1)
	{
		return A_0;
	}

	/// <summary>
	/// Returns the handle of the module that defines ThisModule, which ResolveMethodPointer
	/// resolves tokens against.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetModuleHandle()
	{
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the bits of A_0 as a method metadata token, resolves that token to a method in this
	/// module, and returns the method's native entry point as a function pointer.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void *> ResolveMethodPointer(delegate*<void *> A_0)
	{
		IntPtr functionPointer = GetModuleHandle().ResolveMethodHandle((int)(void*)A_0).GetFunctionPointer();
		return (delegate*<void *>)functionPointer.ToPointer();
	}
}
