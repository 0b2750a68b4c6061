/*
 * Holds the interop layer and runtime support for a module that mixes managed and native code. It
 * declares extern entry points into native string, stream, exception, GIS and FDO routines, and it
 * has hand-written helpers that read native objects at fixed byte offsets. It also keeps the
 * module's load, unload and at-exit bookkeeping. Native vectors are read as three pointer words at
 * offsets 12, 16 and 20 (begin, last used, end of storage), and the helpers that size or copy them
 * divide byte gaps by four, so pointers are stored and read as 32-bit ints. Start-up runs through
 * Initialize, which counts the module in blx and keeps a stage message in a GCHandle.
 * OnAppDomainUnload and ExitCallbackHandler handle the teardown.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.MapDebugger.GWSVIEWER;
using b;
using static b.Progress;
using Common = Autodesk.Map.MapDebugger.Common;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps this static at one address for the life of the app domain, so
	/// native code may hold a pointer to it. OnAppDomainUnload swaps it from 0 to 1 with
	/// Interlocked.Exchange, so the unload work runs at most once even if the event is raised twice
	/// or from two threads. ResetExitGuard puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitGuard;

	/// <summary>
	/// ResetStartupProgress returns this to State.NotStarted; like the other fixed-address fields
	/// it keeps a stable address.
	/// </summary>
	[FixedAddressValueType]
	internal static State StartupProgress;

	/// <summary>
	/// ResetUnloadRegistered clears this back to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool UnloadRegistered;

	/// <summary>
	/// ResetShutdownProgress returns this to State.NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static State ShutdownProgress;

	/// <summary>
	/// While this stays 0, OnAppDomainUnload returns at once without taking ExitGuard, decrementing
	/// blx or running exit callbacks. ResetExitCallbackCount sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitCallbackCount;

	/// <summary>
	/// ResetLoadProgress returns this to State.NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static State LoadProgress;

	/// <summary>
	/// ResetUnloadProgress returns this to State.NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static State UnloadProgress;

	/// <summary>
	/// Capacity of the app-domain exit list, counted in entries. _initatexit_app_domain sets it to
	/// 32 because the block it allocates is 128 bytes and each entry is a four-byte function
	/// pointer: 128 / 4 = 32.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Holds the value returned by _encode_pointer for the start of the 128-byte app-domain exit
	/// block, not the raw block address.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// _initatexit_app_domain sets this equal to __onexitbegin_app_domain, so no entries lie
	/// between the two when the list is first set up.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value that GetManagedHandleValue turns back into a handle. Null means no handle
	/// is stored. SetManagedHandleValue and EnsureManagedHandle both clear it before calling cfu.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* ManagedHandleSlot;

	/// <summary>
	/// Counts EnsureManagedHandle calls since the handle was last created. ReleaseInitReference and
	/// ReleaseInitReferenceAgain call cfw when it falls back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitRefCount;

	/// <summary>
	/// In the ThisCall externs below, the native object pointer is the first argument. SetLastError
	/// = true lets Marshal.GetLastWin32Error report the native error after a call.
	/// SuppressUnmanagedCodeSecurity skips the per-call security stack walk of the .NET Framework.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.dn* WStringAssign(std.dn* self, std.dn* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.qj* StringConstruct(std.qj* self, sbyte* text);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ExceptionConstruct(std.exception* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.qj* StringConstruct(std.qj* self, std.qj* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StringDestroy(std.qj* self);

	/// <summary>
	/// LogicErrorWhat and RuntimeErrorWhat call this on the string member that sits 12 bytes into
	/// the exception object, and return its result as the message text.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* StringCStr(std.qj* self);

	/// <summary>
	/// The iterator constructors, IteratorEquals, the distance helpers and the element-access
	/// helpers call this when a pointer lies outside its container's range, when iterators come
	/// from different containers, or when an index is at or past the size.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _invalid_parameter_noinfo();

	/// <summary>
	/// CopyFeatureMapEntry calls this for the status object 24 bytes into each entry. The status
	/// then goes through its own assignment routine instead of a raw byte copy.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void GwsStatusAssign(CGwsStatus* self, CGwsStatus* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void GwsStatusDestroy(CGwsStatus* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CGwsStatus* GwsStatusConstruct(CGwsStatus* self);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern FdoException* CreateFdoException(char* message);

	/// <summary>
	/// CopyInts, UninitializedCopyInts, CopyFeatureSessions and CopyLayerSessions pass the same
	/// byte count as both destinationSize and count. The memmove semantics of this CRT routine
	/// allow the source and destination ranges to overlap.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int memmove_s(void* destination, uint destinationSize, void* source, uint count);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ExceptionConstruct(std.exception* self, sbyte** message);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ExceptionDestroy(std.exception* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ExceptionConstruct(std.exception* self, std.exception* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.dn* WStringConstruct(std.dn* self, std.dn* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WStringDestroy(std.dn* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.dn* WStringConstruct(std.dn* self);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

	/// <summary>
	/// RegisterFacet calls this to get each eight-byte facet list node.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* @new(uint size);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DeleteArray(void* ptr);

	/// <summary>
	/// DeallocateInts, DeallocateAuxCont, DeallocateFeatureSessions, DeallocateLayerSessions,
	/// DeleteFacetNode and the RegisterFacet cleanup release blocks through this overload and pass
	/// only the block pointer.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void delete(void* ptr);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void __CxxUnregisterExceptionObject(void* exceptionObject, int rethrow);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int __CxxQueryExceptionSize();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxDetectRethrow(void* exceptionInfo);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxRegisterExceptionObject(void* exceptionInfo, void* storage);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxExceptionFilter(void* exceptionInfo, void* type, int adjectives, void* buildObject);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* GetCoordinateSystemText(GWSCoordinateSystem* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern _EGwsCSType GetCoordinateSystemType(GWSCoordinateSystem* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void CoordinateSystemDestroy(GWSCoordinateSystem* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern GWSCoordinateSystem* CoordinateSystemCopy(GWSCoordinateSystem* self, GWSCoordinateSystem* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* GetStringAt(FdoStringCollection* self, int index);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int QualifiedNameToString(GWSQualifiedName* self, char* buffer, int size);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void FileStreamDestroy(std.sk* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.dn* WStringAssign(std.dn* self, char* text);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.sk* FileStreamConstruct(std.sk* self, char* fileName, int mode, int protection, int flags);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool FileStreamIsOpen(std.sk* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void FileStreamClose(std.sk* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StreamBufPutN(std.sz* self, sbyte* text, int count);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte StreamFill(std.tb* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StreamWidth(std.ios_base* self, int width);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StreamWidth(std.ios_base* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StreamBufLock(std.sz* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.sl* StreamTie(std.tb* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool StreamGood(std.ios_base* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StreamBufUnlock(std.sz* self);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public extern static bool UncaughtException();

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StreamFlags(std.ios_base* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void OStreamFlush(std.sl* self);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool CompareInts(int* left, int* right);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StreamBufPutC(std.sz* self, sbyte ch);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int StreamEof();

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.sz* StreamRdBuf(std.tb* self);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint StringLength(sbyte* text);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StreamSetState(std.tb* self, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.sl* OStreamSuffix(std.sl* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.dn* WStringConstruct(std.dn* self, char* text);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ConvertToMultiByte(sbyte* destination, int destinationSize, char* source, int sourceLength, [MarshalAs(UnmanagedType.U1)] bool flag);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* strncpy(sbyte* destination, sbyte* source, uint count);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* wcscat(char* destination, char* source);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* wcscpy(char* destination, char* source);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void _wsplitpath(char* path, char* drive, char* directory, char* fileName, char* extension);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint GetModuleFileNameW(HINSTANCE__* module, char* fileName, uint size);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* NativeAlloc(uint size);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* WStringCStr(std.dn* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* GetQualifiedNameText(GWSQualifiedName* self);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AcMapFeatureSourceManager* GetFeatureSourceManager(AcDbDatabase* database);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AcDbHostApplicationServices* acdbHostApplicationServices();

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool IsCoordinateSystemEmpty(GWSCoordinateSystem* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void FdoStringDestroy(FdoStringP* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern FdoStringP* JoinStrings(FdoStringCollection* self, FdoStringP* result, char* delimiter);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* FdoStringText(FdoStringP* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void QualifiedNameDestroy(GWSQualifiedName* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static GWSQualifiedName* QualifiedNameCopy(GWSQualifiedName* self, GWSQualifiedName* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* FilterToString(FdoFilter* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* IdentifierText(FdoIdentifier* self);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern FdoIdentifier* GetIdentifierAt(FdoIdentifierCollection* self, int index);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.NativeRangePair* RangePairCopy(std.NativeRangePair* self, std.NativeRangePair* other);

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern FdoStringP* FdoStringCopy(FdoStringP* self, FdoStringP* other);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _getFiberPtrId();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _amsg_exit(int code);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void __security_init_cookie();

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void Sleep(uint milliseconds);

	/// <summary>
	/// Initialize calls this with the stage message read from the GCHandle, so the module-load
	/// exception it raises names the start-up stage that failed and wraps the original exception.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string message, Exception innerException);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string message);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void NativeStartupHook();

	/// <summary>
	/// HandleRegistrationFailure calls this when its own cleanup throws. Both the start-up failure
	/// and the cleanup failure then travel in one exception.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException);

	/// <summary>
	/// InitializeUninitializer passes OnAppDomainUnload here as the handler for module unload.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void RegisterModuleUninitializer(EventHandler handler);

	/// <summary>
	/// ExitCallbackHandler calls this only while bmf is set, and clears bmf right after.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _cexit();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void terminate();

	[DllImport("", CallingConvention = CallingConvention.ThisCall, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.locale.facet* FacetConstruct(std.locale.facet* self);

	/// <summary>
	/// _Fac_tidy_m passes kind 0 here and pairs each entry that succeeds with LeaveLock of the same
	/// kind in a finally block.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void EnterLock(int kind);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void LeaveLock(int kind);

	/// <summary>
	/// _AtModuleExit_m calls this when registering an exit function fails.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void abort();

	/// <summary>
	/// _initatexit_m and _initatexit_app_domain store only the encoded form of each exit-list block
	/// address.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _encode_pointer(void* ptr);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _decode_pointer(void* ptr);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _encoded_null();

	/// <summary>
	/// Copies the five int fields at byte offsets 4, 8, 20, 12 and 16 one to one, then assigns the
	/// status object at offset 24 through GwsStatusAssign. The word at offset 0 is not copied, so
	/// self keeps its own first word.
	/// </summary>
	internal unsafe static void CopyFeatureMapEntry(CGwsFeatureMapEntry* self, CGwsFeatureMapEntry* other)
	{
		*(int*)((nint)self + 4L) = *(int*)((nint)other + 4L);
		*(int*)((nint)self + 8L) = *(int*)((nint)other + 8L);
		*(int*)((nint)self + 20L) = *(int*)((nint)other + 20L);
		*(int*)((nint)self + 12L) = *(int*)((nint)other + 12L);
		*(int*)((nint)self + 16L) = *(int*)((nint)other + 16L);
		GwsStatusAssign((CGwsStatus*)((nint)self + 24L), (CGwsStatus*)((nint)other + 24L));
	}

	/// <summary>
	/// Reads the raw pointer held in lp with GetPropertyDefinition and hands it, with self's
	/// pointer cell, to bpp. The result is whatever bpp returns.
	/// </summary>
	internal unsafe static FdoPropertyDefinition* AssignPropertyDefinitionPtr(ds* self, ds* lp)
	{
		return bpp((FdoPropertyDefinition**)self, GetPropertyDefinition(lp));
	}

	/// <summary>
	/// Zeroes the single pointer word in self, so the holder starts empty. Returning self lets the
	/// call be used like a constructor.
	/// </summary>
	internal unsafe static dt* InitFeatureIteratorPtr(dt* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Reads the first four bytes of self as the interface pointer. A holder that was set up by
	/// InitFeatureIteratorPtr and not filled since gives null.
	/// </summary>
	internal unsafe static IGWSFeatureIterator* GetFeatureIterator(dt* self)
	{
		return (IGWSFeatureIterator*)*(int*)self;
	}

	/// <summary>
	/// Returns self seen as a pointer-to-pointer, so a native call with an out parameter writes its
	/// result straight into the holder's word. Anything the holder held before is overwritten, not
	/// released.
	/// </summary>
	internal unsafe static IGWSFeatureIterator** GetFeatureIteratorAddress(dt* self)
	{
		return (IGWSFeatureIterator**)self;
	}

	/// <summary>
	/// Same one-word holder pattern as the feature-iterator helpers: this zeroes the word,
	/// GetFeatureIdSet reads it, and GetFeatureIdSetAddress exposes it as an out slot.
	/// </summary>
	internal unsafe static dv* InitFeatureIdSetPtr(dv* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSLongFeatureIdSet* GetFeatureIdSet(dv* self)
	{
		return (IGWSLongFeatureIdSet*)*(int*)self;
	}

	internal unsafe static IGWSLongFeatureIdSet** GetFeatureIdSetAddress(dv* self)
	{
		return (IGWSLongFeatureIdSet**)self;
	}

	/// <summary>
	/// Zeroes the holder; GetFeatureAddress then exposes the same word for a native out parameter.
	/// </summary>
	internal unsafe static dx* InitFeaturePtr(dx* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSFeature** GetFeatureAddress(dx* self)
	{
		return (IGWSFeature**)self;
	}

	/// <summary>
	/// Zeroes the envelope holder; GetEnvelopeAddress and EnvelopePtrEquals work on the same word.
	/// </summary>
	internal unsafe static ea* InitEnvelopePtr(ea* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Zeroes the feature-description holder; GetFeatureDescription reads it and
	/// GetFeatureDescriptionAddress exposes it for out parameters.
	/// </summary>
	internal unsafe static el* InitFeatureDescriptionPtr(el* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSExtendedFeatureDescription* GetFeatureDescription(el* self)
	{
		return (IGWSExtendedFeatureDescription*)*(int*)self;
	}

	/// <summary>
	/// Works like AssignPropertyDefinitionPtr. It reads lp's pointer through GetFeatureDescription
	/// and passes it, with self's cell, to bpq, returning bpq's result.
	/// </summary>
	internal unsafe static IGWSExtendedFeatureDescription* AssignFeatureDescriptionPtr(el* self, el* lp)
	{
		return bpq((IGWSExtendedFeatureDescription**)self, GetFeatureDescription(lp));
	}

	/// <summary>
	/// Copy-assigns one int vector into another using the begin, last and end words at offsets 12,
	/// 16 and 20. It picks one of four cases by size: empty source, source no longer than self,
	/// source within self's capacity, or source needing new storage.
	/// </summary>
	internal unsafe static std.er* AssignVector(std.er* self, std.er* _Right)
	{
		// Self-assignment returns at once. The reallocating case frees self's storage first, and
		// on self-assignment that storage is also the source.
		if (self != _Right)
		{
			// An empty source empties self through bog, whatever self held.
			if (VectorSize(_Right) == 0)
			{
				bog(self);
			}
			else if (VectorSize(_Right) <= VectorSize(self))
			{
				// The source is no longer than self. bpr copies the source over self's leading
				// elements and returns the slot after the copy. VectorDestroyRange covers the
				// leftover tail, and last moves back. Example: self holds 5 and the source 3, so 3
				// ints are copied and last becomes begin plus 12 bytes.
				int* first = bpr((int*)*(int*)((nint)_Right + 12L), (int*)*(int*)((nint)_Right + 16L), (int*)*(int*)((nint)self + 12L));
				VectorDestroyRange(self, first, (int*)*(int*)((nint)self + 16L));
				*(int*)((nint)self + 16L) = *(int*)((nint)self + 12L) + (int)VectorSize(_Right) * 4;
			}
			else if (VectorSize(_Right) <= VectorCapacity(self))
			{
				// The source is longer than self but fits its capacity. The first size(self)
				// source elements overwrite live slots, and the rest are copied into raw slots
				// from self's old last. Example: self holds 2 with capacity 8 and the source holds
				// 5. ptr points 8 bytes into the source, 2 ints are overwritten, 3 are appended,
				// and last ends 20 bytes past begin.
				int* ptr = (int*)(*(int*)((nint)_Right + 12L) + (int)VectorSize(self) * 4);
				bpr((int*)*(int*)((nint)_Right + 12L), ptr, (int*)*(int*)((nint)self + 12L));
				*(int*)((nint)self + 16L) = (int)VectorUninitializedCopy(self, ptr, (int*)*(int*)((nint)_Right + 16L), (int*)*(int*)((nint)self + 16L));
			}
			else
			{
				// The source exceeds capacity. The old elements and block are released first, then
				// VectorBuy allocates exactly size(source) slots and all source elements are
				// copied in. Example: a 10-element source against capacity 8 leaves capacity 10.
				if (*(int*)((nint)self + 12L) != 0)
				{
					VectorDestroyRange(self, (int*)*(int*)((nint)self + 12L), (int*)*(int*)((nint)self + 16L));
					DeallocateInts((std.NativeRefPair*)((nint)self + 8), (int*)*(int*)((nint)self + 12L), (uint)(*(int*)((nint)self + 20L) - *(int*)((nint)self + 12L) >> 2));
				}
				// VectorBuy returns false only for a zero request. That cannot happen here because
				// an empty source was handled by the first branch.
				if (VectorBuy(self, VectorSize(_Right)))
				{
					*(int*)((nint)self + 16L) = (int)VectorUninitializedCopy(self, (int*)*(int*)((nint)_Right + 12L), (int*)*(int*)((nint)_Right + 16L), (int*)*(int*)((nint)self + 12L));
				}
			}
		}
		return self;
	}

	/// <summary>
	/// Stores lp in the first word of self; no reference-count or other call is made on lp here.
	/// </summary>
	internal unsafe static fy* InitLayerSourcePtr(fy* self, IGWSLayerSource* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	/// <summary>
	/// Zero-extends the stored 32-bit word to pointer size and compares it with pT. The holder
	/// matches exactly when its word holds pT's address, so a null pT matches an empty holder.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LayerSourcePtrEquals(fy* self, IGWSLayerSource* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Passes self, reinterpreted, to bol and does nothing else.
	/// </summary>
	internal unsafe static void DestroyNativeContainer(std.gg* self)
	{
		bol((std.hx*)self);
	}

	internal unsafe static std.NativeRefPair* InitRefPair(std.NativeRefPair* self)
	{
		return self;
	}

	/// <summary>
	/// Returns self without reading other, so this assignment leaves self unchanged. The same holds
	/// for the other Assign*Pair, Assign*Record, AssignContainerBase and AssignQueuePair methods
	/// below.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeRefPair* AssignRefPair(std.NativeRefPair* self, std.NativeRefPair* other)
	{
		return self;
	}

	/// <summary>
	/// Frees the block with single-argument delete. The element count passed by VectorTidy and
	/// AssignVector is not read.
	/// </summary>
	internal unsafe static void DeallocateInts(std.NativeRefPair* self, int* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// A null begin means no storage, which gives 0. Otherwise capacity is the byte gap from begin
	/// to end divided by four. Example: end 32 bytes past begin gives 8.
	/// </summary>
	internal unsafe static uint VectorCapacity(std.er* self)
	{
		int num;
		if (*(int*)((nint)self + 12L) == 0)
		{
			num = 0;
		}
		else
		{
			num = *(int*)((nint)self + 20L) - *(int*)((nint)self + 12L) >> 2;
		}
		return (uint)num;
	}

	/// <summary>
	/// Size is the byte gap from begin to last divided by four. An empty vector with both words
	/// null gives 0, so no null check is needed.
	/// </summary>
	internal unsafe static uint VectorSize(std.er* self)
	{
		return (uint)(*(int*)((nint)self + 16L) - *(int*)((nint)self + 12L) >> 2);
	}

	/// <summary>
	/// Clears begin, last and end first, so on every path self holds no old storage. Callers must
	/// release any previous block before calling, as AssignVector does.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool VectorBuy(std.er* self, uint _Capacity)
	{
		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 20L) = 0;
		// A zero request returns false and leaves the vector empty, with all three words null.
		if (_Capacity == 0)
		{
			return false;
		}
		// A request above VectorMaxSize goes to box instead of allocating. Otherwise a block of
		// _Capacity ints is taken, last starts at begin, and end sits 4 × capacity bytes past
		// begin, for example 24 bytes for 6 ints.
		if (VectorMaxSize(self) < _Capacity)
		{
			box();
		}
		else
		{
			*(int*)((nint)self + 12L) = (int)AllocateInts((std.NativeRefPair*)((nint)self + 8), _Capacity);
			*(int*)((nint)self + 16L) = *(int*)((nint)self + 12L);
			*(int*)((nint)self + 20L) = *(int*)((nint)self + 12L) + (int)_Capacity * 4;
		}
		return true;
	}

	/// <summary>
	/// Forwards to bpt with the allocator pair at offset 8 of the vector.
	/// </summary>
	internal unsafe static void VectorDestroyRange(std.er* self, int* _First, int* _Last)
	{
		bpt(_First, _Last, (std.NativeRefPair*)((nint)self + 8));
	}

	/// <summary>
	/// Releases the storage if there is any, then nulls all three words. A second call sees a null
	/// begin and only writes zeros again.
	/// </summary>
	internal unsafe static void VectorTidy(std.er* self)
	{
		if (*(int*)((nint)self + 12L) != 0)
		{
			VectorDestroyRange(self, (int*)*(int*)((nint)self + 12L), (int*)*(int*)((nint)self + 16L));
			DeallocateInts((std.NativeRefPair*)((nint)self + 8), (int*)*(int*)((nint)self + 12L), (uint)(*(int*)((nint)self + 20L) - *(int*)((nint)self + 12L) >> 2));
		}
		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 20L) = 0;
	}

	[SpecialName]
	internal unsafe static std.NativeValuePair* AssignValuePair(std.NativeValuePair* self, std.NativeValuePair* other)
	{
		return self;
	}

	/// <summary>
	/// Delegates to CopyFmChildInfo, which copies the int at offset 0 and the byte at offset 4, and
	/// returns self for chaining.
	/// </summary>
	[SpecialName]
	internal unsafe static fm.ChildInfo* AssignFmChildInfo(fm.ChildInfo* self, fm.ChildInfo* other)
	{
		CopyFmChildInfo(self, other);
		return self;
	}

	/// <summary>
	/// Delegates to CopyFoChildInfo, which copies the same two fields as the fm variant.
	/// </summary>
	[SpecialName]
	internal unsafe static fo.ChildInfo* AssignFoChildInfo(fo.ChildInfo* self, fo.ChildInfo* other)
	{
		CopyFoChildInfo(self, other);
		return self;
	}

	/// <summary>
	/// Forwards the element count to bpu with a second argument of 0 and returns the block bpu
	/// gives back.
	/// </summary>
	internal unsafe static int* AllocateInts(std.NativeRefPair* self, uint _Count)
	{
		return bpu(_Count, 0u);
	}

	[SpecialName]
	internal unsafe static std.NativeNodePair* AssignNodePair(std.NativeNodePair* self, std.NativeNodePair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeHandlePair* AssignHandlePair(std.NativeHandlePair* self, std.NativeHandlePair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeSlotPair* AssignSlotPair(std.NativeSlotPair* self, std.NativeSlotPair* other)
	{
		return self;
	}

	/// <summary>
	/// Builds a checked iterator at begin, tied to self. The range check in InitConstVectorIterator
	/// passes for begin and for last, including an empty vector where both are null.
	/// </summary>
	internal unsafe static std.kw* VectorBegin(std.er* self, std.kw* result)
	{
		InitVectorIterator(result, (int*)*(int*)((nint)self + 12L), (std._Container_base_aux*)self);
		return result;
	}

	/// <summary>
	/// Same as VectorBegin but positioned at last, one past the final element.
	/// </summary>
	internal unsafe static std.kw* VectorEnd(std.er* self, std.kw* result)
	{
		InitVectorIterator(result, (int*)*(int*)((nint)self + 16L), (std._Container_base_aux*)self);
		return result;
	}

	/// <summary>
	/// Asks the allocator pair at offset 8 for its bound; VectorBuy compares each request with this
	/// value.
	/// </summary>
	internal unsafe static uint VectorMaxSize(std.er* self)
	{
		return IntAllocatorMaxSize((std.NativeRefPair*)((nint)self + 8));
	}

	[SpecialName]
	internal unsafe static std.NativeIndexPair* AssignIndexPair(std.NativeIndexPair* self, std.NativeIndexPair* other)
	{
		return self;
	}

	/// <summary>
	/// Copies the int at offset 0 and the byte at offset 4; bytes from offset 5 onward are not
	/// touched.
	/// </summary>
	internal unsafe static fm.ChildInfo* CopyFmChildInfo(fm.ChildInfo* self, fm.ChildInfo* other)
	{
		*(int*)self = *(int*)other;
		*(byte*)((nint)self + 4L) = *(byte*)((nint)other + 4L);
		return self;
	}

	internal unsafe static fo.ChildInfo* CopyFoChildInfo(fo.ChildInfo* self, fo.ChildInfo* other)
	{
		*(int*)self = *(int*)other;
		*(byte*)((nint)self + 4L) = *(byte*)((nint)other + 4L);
		return self;
	}

	/// <summary>
	/// Always returns 1073741823, the same bound returned by FeatureSessionAllocatorMaxSize and
	/// LayerSessionAllocatorMaxSize.
	/// </summary>
	internal unsafe static uint IntAllocatorMaxSize(std.NativeRefPair* self)
	{
		uint num = 1073741823u;
		uint val;
		if (0u < num)
		{
			val = num;
		}
		else
		{
			val = 1u;
		}
		return val;
	}

	[SpecialName]
	internal unsafe static std.NativeBufferPair* AssignBufferPair(std.NativeBufferPair* self, std.NativeBufferPair* other)
	{
		return self;
	}

	/// <summary>
	/// Forwards to the const iterator constructor, which does the range check and the linking.
	/// </summary>
	internal unsafe static std.kw* InitVectorIterator(std.kw* self, int* _Ptr, std._Container_base_aux* _Pvector)
	{
		InitConstVectorIterator((std.de*)self, _Ptr, _Pvector);
		return self;
	}

	/// <summary>
	/// The negation of IteratorEquals, so it makes the same container checks before comparing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotEquals(std.de* self, std.de* _Right)
	{
		return !IteratorEquals(self, _Right);
	}

	/// <summary>
	/// Clears the iterator's container link first. It then checks that _Pvector is non-null and
	/// that _Ptr lies between the container's begin (offset 12) and last (offset 16). Both ends are
	/// inclusive, so an end iterator is allowed. Any other input reaches _invalid_parameter_noinfo.
	/// The iterator then takes the container's first word as its link and stores _Ptr at offset 4.
	/// </summary>
	internal unsafe static std.de* InitConstVectorIterator(std.de* self, int* _Ptr, std._Container_base_aux* _Pvector)
	{
		InitIteratorBase((std.ms*)self);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12L)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16L))))
		{
			_invalid_parameter_noinfo();
		}
		AdoptContainer((std._Iterator_base_aux*)self, _Pvector);
		*(int*)((nint)self + 4L) = (int)_Ptr;
		return self;
	}

	/// <summary>
	/// Both iterators must be linked, and both must hold the same container word; otherwise
	/// _invalid_parameter_noinfo is called. Equality compares only the element pointers stored at
	/// offset 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorEquals(std.de* self, std.de* _Right)
	{
		if (!(HasContainer((std._Iterator_base_aux*)self) && SameContainer((std._Iterator_base_aux*)self, (std._Iterator_base_aux*)_Right)))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4L) == *(int*)((nint)_Right + 4L);
	}

	/// <summary>
	/// Chains to the aux base, which resets the container link to 0 so an unlinked iterator fails
	/// HasContainer.
	/// </summary>
	internal unsafe static std.ms* InitIteratorBase(std.ms* self)
	{
		InitIteratorBaseAux((std.mw*)self);
		return self;
	}

	internal unsafe static std.mw* InitIteratorBaseAux(std.mw* self)
	{
		ResetIteratorContainer((std._Iterator_base_aux*)self);
		return self;
	}

	/// <summary>
	/// Forwards to bqa with the allocator pair at offset 8 and returns the slot after the last one
	/// written.
	/// </summary>
	internal unsafe static int* VectorUninitializedCopy(std.er* self, int* _First, int* _Last, int* _Ptr)
	{
		return bqa(_First, _Last, _Ptr, (std.NativeRefPair*)((nint)self + 8));
	}

	internal unsafe static std.my* ConvertRefPairAllocator(std.my* self, std.NativeRefPair* other)
	{
		return self;
	}

	/// <summary>
	/// Selects the unchecked-base overload through its tag and returns the raw int pointer stored
	/// in *_It.
	/// </summary>
	internal unsafe static int* UncheckedIntBase(int** _It)
	{
		return UncheckedIntBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	/// <summary>
	/// Returns tag unchanged. The iterator arguments only choose this overload.
	/// </summary>
	internal unsafe static std.random_access_iterator_tag* CopyIteratorCategory(std.random_access_iterator_tag* tag, int** first, int** second)
	{
		return tag;
	}

	internal unsafe static std._Scalar_ptr_iterator_tag IntPtrCategory(int** first, int** second)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Counts elements as the byte gap divided by four and returns _Dest moved forward by that many
	/// ints. Example: _Last 12 bytes past _First gives num 3, memmove_s moves 12 bytes, and the
	/// result is 12 bytes past _Dest. An empty range copies nothing and returns _Dest.
	/// </summary>
	internal unsafe static int* CopyInts(int* _First, int* _Last, int* _Dest, std.random_access_iterator_tag __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		int num = (int)((nint)_Last - (nint)_First >> 2);
		int* result;
		int* ptr = (int*)((nint)_Dest + num * 4);
		if (num > 0)
		{
			memmove_s(_Dest, (uint)(num * 4), _First, (uint)(num * 4));
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Ints need no destruction, so there is no per-element work.
	/// </summary>
	internal unsafe static void DestroyIntRange(int* _First, int* _Last, std.NativeRefPair* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal unsafe static int* UncheckedIntBase(int** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (int*)*(int*)_It;
	}

	/// <summary>
	/// Same count and memmove_s copy as CopyInts, with an unsigned count. The destination holds
	/// plain ints, so a byte copy into raw slots is enough to fill them.
	/// </summary>
	internal unsafe static int* UninitializedCopyInts(int* _First, int* _Last, int* _Dest, std.NativeRefPair* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		uint num = (uint)(int)((nint)_Last - (nint)_First >> 2);
		int* result;
		int* ptr = (int*)((nint)_Dest + (int)(num * 4));
		if (num > 0)
		{
			memmove_s(_Dest, num * 4, _First, num * 4);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Stores the container pointer in the first word of the aux record.
	/// </summary>
	internal unsafe static std._Aux_cont* InitAuxCont(std._Aux_cont* self, std._Container_base_aux* _Pcont)
	{
		*(int*)self = (int)_Pcont;
		return self;
	}

	/// <summary>
	/// Forwards the count to bqd with a second argument of 0.
	/// </summary>
	internal unsafe static std._Aux_cont* AllocateAuxCont(std.my* self, uint _Count)
	{
		return bqd(_Count, 0u);
	}

	internal unsafe static std._Container_base_aux* InitContainerBase(std._Container_base_aux* self)
	{
		return self;
	}

	/// <summary>
	/// Copies the container's first word into the iterator's first word. SameContainer later
	/// compares these words, so two iterators linked to the same container match.
	/// </summary>
	internal unsafe static void AdoptContainer(std._Iterator_base_aux* self, std._Container_base_aux* _Pcont)
	{
		*(int*)self = *(int*)_Pcont;
	}

	/// <summary>
	/// Placement form of delete: the storage belongs to the caller, so nothing is freed.
	/// </summary>
	internal unsafe static void delete(void* ptr, void* where)
	{
	}

	/// <summary>
	/// Placement form of new: hands back _Where without allocating, so the object is built in
	/// storage the caller already owns.
	/// </summary>
	internal unsafe static void* @new(uint __unnamed000, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// Compares the two iterators' container words; two unlinked iterators both hold 0 and so also
	/// compare equal here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SameContainer(std._Iterator_base_aux* self, std._Iterator_base_aux* _Other)
	{
		return *(int*)self == *(int*)_Other;
	}

	/// <summary>
	/// A zero first word means the iterator was reset by ResetIteratorContainer and has not adopted
	/// a container since.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasContainer(std._Iterator_base_aux* self)
	{
		return *(int*)self != 0;
	}

	/// <summary>
	/// Returns the character data of the string member 12 bytes into the exception object, read
	/// through StringCStr.
	/// </summary>
	internal unsafe static sbyte* LogicErrorWhat(std.logic_error* self)
	{
		return StringCStr((std.qj*)((nint)self + 12L));
	}

	internal unsafe static void DeallocateAuxCont(std.my* self, std._Aux_cont* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void DestroyContainerBase(std._Container_base_aux* self)
	{
	}

	/// <summary>
	/// Zeroes the container link and returns self, leaving the iterator unlinked.
	/// </summary>
	internal unsafe static std._Iterator_base_aux* ResetIteratorContainer(std._Iterator_base_aux* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Reads the first word of self as the property-definition pointer; AssignPropertyDefinitionPtr
	/// uses this on its source.
	/// </summary>
	internal unsafe static FdoPropertyDefinition* GetPropertyDefinition(ds* self)
	{
		return (FdoPropertyDefinition*)*(int*)self;
	}

	/// <summary>
	/// Zeroes the property-definition holder.
	/// </summary>
	internal unsafe static ds* InitPropertyDefinitionPtr(ds* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static FdoStringCollection* GetStringCollection(dp* self)
	{
		return (FdoStringCollection*)*(int*)self;
	}

	/// <summary>
	/// Stores lp as is in the holder's only word.
	/// </summary>
	internal unsafe static dp* InitStringCollectionPtr(dp* self, FdoStringCollection* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	/// <summary>
	/// Reads the flag byte at offset 212 of the feature source; any nonzero value counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsFeatureSourceReadOnly(CGwsFeatureSource* self)
	{
		return *(byte*)((nint)self + 212L) != 0;
	}

	/// <summary>
	/// Same test as IsFeatureSourceReadOnly, on the byte at offset 272 of the extended feature
	/// source.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsFeatureSourceExtReadOnly(CGwsFeatureSourceExt* self)
	{
		return *(byte*)((nint)self + 272L) != 0;
	}

	internal unsafe static FdoStringCollection** GetStringCollectionAddress(dp* self)
	{
		return (FdoStringCollection**)self;
	}

	/// <summary>
	/// Zero-extends the stored word and compares it with pT, matching exactly when the holder holds
	/// pT.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringCollectionPtrEquals(dp* self, FdoStringCollection* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads the first word of self as the schema-collection pointer; GetSchemaCollectionAddress
	/// exposes the same word as an out slot.
	/// </summary>
	internal unsafe static FdoFeatureSchemaCollection* GetSchemaCollection(sm* self)
	{
		return (FdoFeatureSchemaCollection*)*(int*)self;
	}

	internal unsafe static FdoFeatureSchemaCollection** GetSchemaCollectionAddress(sm* self)
	{
		return (FdoFeatureSchemaCollection**)self;
	}

	/// <summary>
	/// Session vectors use the same begin/last/end words at offsets 12, 16 and 20 as the int
	/// vector, with one four-byte pointer per session. This builds an iterator at begin.
	/// </summary>
	internal unsafe static std.sh* FeatureSessionsBegin(std.FeatureSourceSessionVector* self, std.sh* result)
	{
		InitFeatureSessionIterator(result, (IGWSFeatureSourceSession**)*(int*)((nint)self + 12L), (std._Container_base_aux*)self);
		return result;
	}

	/// <summary>
	/// Builds an iterator at last, one past the final session.
	/// </summary>
	internal unsafe static std.sh* FeatureSessionsEnd(std.FeatureSourceSessionVector* self, std.sh* result)
	{
		InitFeatureSessionIterator(result, (IGWSFeatureSourceSession**)*(int*)((nint)self + 16L), (std._Container_base_aux*)self);
		return result;
	}

	internal unsafe static IGWSExtensionCollection** GetExtensionCollectionAddress(so* self)
	{
		return (IGWSExtensionCollection**)self;
	}

	/// <summary>
	/// Zero-extends the stored word and compares it with pT.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ExtensionCollectionPtrEquals(so* self, IGWSExtensionCollection* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Forwards to the const constructor for the range check and the linking.
	/// </summary>
	internal unsafe static std.sh* InitFeatureSessionIterator(std.sh* self, IGWSFeatureSourceSession** _Ptr, std._Container_base_aux* _Pvector)
	{
		InitConstFeatureSessionIterator((std.si*)self, _Ptr, _Pvector);
		return self;
	}

	/// <summary>
	/// Same checks as InitConstVectorIterator. The container must be non-null and _Ptr must lie
	/// between its begin and last inclusive, or _invalid_parameter_noinfo is called. The iterator
	/// then links to the container and stores _Ptr at offset 4.
	/// </summary>
	internal unsafe static std.si* InitConstFeatureSessionIterator(std.si* self, IGWSFeatureSourceSession** _Ptr, std._Container_base_aux* _Pvector)
	{
		InitFeatureSessionIteratorBase((std.tf*)self);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12L)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16L))))
		{
			_invalid_parameter_noinfo();
		}
		AdoptContainer((std._Iterator_base_aux*)self, _Pvector);
		*(int*)((nint)self + 4L) = (int)_Ptr;
		return self;
	}

	/// <summary>
	/// Chains down to ResetIteratorContainer so the iterator starts unlinked.
	/// </summary>
	internal unsafe static std.tf* InitFeatureSessionIteratorBase(std.tf* self)
	{
		InitFeatureSessionIteratorBaseAux((std.tg*)self);
		return self;
	}

	internal unsafe static std.tg* InitFeatureSessionIteratorBaseAux(std.tg* self)
	{
		ResetIteratorContainer((std._Iterator_base_aux*)self);
		return self;
	}

	/// <summary>
	/// Returns tag unchanged; the iterator argument only chooses this overload.
	/// </summary>
	internal unsafe static std.random_access_iterator_tag* FeatureSessionIteratorCategory(std.random_access_iterator_tag* tag, std.sh* iterator)
	{
		return tag;
	}

	/// <summary>
	/// Returns 0 when begin is null; otherwise the byte gap from begin to end divided by four.
	/// </summary>
	internal unsafe static uint FeatureSessionsCapacity(std.FeatureSourceSessionVector* self)
	{
		int num;
		if (*(int*)((nint)self + 12L) == 0)
		{
			num = 0;
		}
		else
		{
			num = *(int*)((nint)self + 20L) - *(int*)((nint)self + 12L) >> 2;
		}
		return (uint)num;
	}

	/// <summary>
	/// Byte gap from begin to last divided by four; an empty vector with null words gives 0.
	/// </summary>
	internal unsafe static uint FeatureSessionsSize(std.FeatureSourceSessionVector* self)
	{
		return (uint)(*(int*)((nint)self + 16L) - *(int*)((nint)self + 12L) >> 2);
	}

	/// <summary>
	/// Gets the bound from the allocator pair at offset 8; FeatureSessionsBuy compares requests
	/// with it.
	/// </summary>
	internal unsafe static uint FeatureSessionsMaxSize(std.FeatureSourceSessionVector* self)
	{
		return FeatureSessionAllocatorMaxSize((std.NativeTreePair*)((nint)self + 8));
	}

	/// <summary>
	/// Swaps from both ends toward the middle. With four sessions it swaps 0↔3 and 1↔2, then _First
	/// meets _Last and the loop ends. With five it swaps 0↔4 and 1↔3, then stops with one element
	/// left, so the middle stays in place. An empty range does nothing.
	/// </summary>
	internal unsafe static void ReverseFeatureSessions(std.FeatureSourceSessionVector* self, IGWSFeatureSourceSession** _First, IGWSFeatureSourceSession** _Last)
	{
		while (_First != _Last)
		{
			if (_First != _Last - 1)
			{
				SwapFeatureSessions(_First, _Last - 1);
				_First++;
				_Last--;
				continue;
			}
			break;
		}
	}

	/// <summary>
	/// Forwards to bst with the allocator pair at offset 8.
	/// </summary>
	internal unsafe static void DestroyFeatureSessionRange(std.FeatureSourceSessionVector* self, IGWSFeatureSourceSession** _First, IGWSFeatureSourceSession** _Last)
	{
		bst(_First, _Last, (std.NativeTreePair*)((nint)self + 8));
	}

	/// <summary>
	/// Frees the block with single-argument delete; the count is not read.
	/// </summary>
	internal unsafe static void DeallocateFeatureSessions(std.NativeTreePair* self, IGWSFeatureSourceSession** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Forwards the count to bsu with a second argument of 0.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** AllocateFeatureSessions(std.NativeTreePair* self, uint _Count)
	{
		return bsu(_Count, 0u);
	}

	/// <summary>
	/// Always returns 1073741823, matching the int and layer-session bounds.
	/// </summary>
	internal unsafe static uint FeatureSessionAllocatorMaxSize(std.NativeTreePair* self)
	{
		uint num = 1073741823u;
		uint val;
		if (0u < num)
		{
			val = num;
		}
		else
		{
			val = 1u;
		}
		return val;
	}

	/// <summary>
	/// Forwards to bsw and returns the slot after the last one written.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** FeatureSessionsUninitializedCopy(std.FeatureSourceSessionVector* self, IGWSFeatureSourceSession** _First, IGWSFeatureSourceSession** _Last, IGWSFeatureSourceSession** _Ptr)
	{
		return bsw(_First, _Last, _Ptr, (std.NativeTreePair*)((nint)self + 8));
	}

	/// <summary>
	/// Same as FeatureSessionsUninitializedCopy but takes checked iterators by value, forwarding to
	/// bsx.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** FeatureSessionsUninitializedCopyRange(std.FeatureSourceSessionVector* self, std.sh _First, std.sh _Last, IGWSFeatureSourceSession** _Ptr)
	{
		return bsx(_First, _Last, _Ptr, (std.NativeTreePair*)((nint)self + 8));
	}

	internal unsafe static void SwapFeatureSessions(IGWSFeatureSourceSession** _Left, IGWSFeatureSourceSession** _Right)
	{
		SwapFeatureSessionValues(_Left, _Right);
	}

	/// <summary>
	/// Exchanges the two stored pointer words through a temporary. Equal addresses skip the work.
	/// </summary>
	internal unsafe static void SwapFeatureSessionValues(IGWSFeatureSourceSession** _Left, IGWSFeatureSourceSession** _Right)
	{
		if (_Left != _Right)
		{
			IGWSFeatureSourceSession* item = (IGWSFeatureSourceSession*)*(int*)_Left;
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = (int)item;
		}
	}

	/// <summary>
	/// Returns the scalar-pointer tag that selects the memmove-based copy overloads.
	/// </summary>
	internal unsafe static std._Scalar_ptr_iterator_tag FeatureSessionPtrCategory(IGWSFeatureSourceSession*** first, IGWSFeatureSourceSession*** second)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// No per-element work is done. No release or delete is made on the sessions the pointers refer
	/// to.
	/// </summary>
	internal unsafe static void DestroyFeatureSessionItems(IGWSFeatureSourceSession** _First, IGWSFeatureSourceSession** _Last, std.NativeTreePair* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	/// <summary>
	/// Forwards to the const version, which checks the container link.
	/// </summary>
	internal unsafe static int FeatureSessionIteratorDistance(std.sh* self, std.si* _Right)
	{
		return ConstFeatureSessionIteratorDistance((std.si*)self, _Right);
	}

	/// <summary>
	/// Requires self to be linked and to share _Right's container, then returns the pointer gap in
	/// elements. Example: self 8 bytes past _Right gives 2; a _Right ahead of self gives a negative
	/// count.
	/// </summary>
	internal unsafe static int ConstFeatureSessionIteratorDistance(std.si* self, std.si* _Right)
	{
		if (!(HasContainer((std._Iterator_base_aux*)self) && SameContainer((std._Iterator_base_aux*)self, (std._Iterator_base_aux*)_Right)))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4L) - *(int*)((nint)_Right + 4L) >> 2;
	}

	internal unsafe static IGWSFeatureSourceSession** UncheckedFeatureSessionBase(IGWSFeatureSourceSession*** _It)
	{
		return UncheckedFeatureSessionBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	/// <summary>
	/// Returns the undefined-move tag that selects MoveFeatureSessions.
	/// </summary>
	internal unsafe static std._Undefined_move_tag FeatureSessionMoveCategory(IGWSFeatureSourceSession*** iterator)
	{
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Forwards to bti with the allocator pair and returns what bti returns.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** MoveFeatureSessions(IGWSFeatureSourceSession** _First, IGWSFeatureSourceSession** _Last, IGWSFeatureSourceSession** _Dest, std.NativeTreePair* _Al, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		return bti(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Selects the different-base overload, which reads the raw element pointer out of the checked
	/// iterator.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** CheckedFeatureSessionBase(std.sh* _It)
	{
		return CheckedFeatureSessionBase(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Scalar_ptr_iterator_tag FeatureSessionIteratorPtrCategory(std.sh* first, IGWSFeatureSourceSession*** second)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same element count and memmove_s copy as CopyInts, for four-byte session pointers. Example:
	/// a 16-byte range moves 4 pointers and returns _Dest plus 16 bytes.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** CopyFeatureSessions(IGWSFeatureSourceSession** _First, IGWSFeatureSourceSession** _Last, IGWSFeatureSourceSession** _Dest, std.NativeTreePair* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		uint num = (uint)(int)((nint)_Last - (nint)_First >> 2);
		IGWSFeatureSourceSession** result;
		IGWSFeatureSourceSession** ptr = (IGWSFeatureSourceSession**)((nint)_Dest + (int)(num * 4));
		if (num > 0)
		{
			memmove_s(_Dest, num * 4, _First, num * 4);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Reads the pointer stored in *_It without any check.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** UncheckedFeatureSessionBase(IGWSFeatureSourceSession*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (IGWSFeatureSourceSession**)*(int*)_It;
	}

	internal unsafe static IGWSFeatureSourceSession** CheckedFeatureSessionBase(std.sh* _It, std._Different_checked_iterator_base_type_tag __unnamed001)
	{
		return FeatureSessionIteratorPointer(_It);
	}

	/// <summary>
	/// Reads the element pointer at offset 4 of the iterator with no range or link check.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** FeatureSessionIteratorPointer(std.sh* self)
	{
		return (IGWSFeatureSourceSession**)*(int*)((nint)self + 4L);
	}

	/// <summary>
	/// Reads the byte at offset 4 of the sentry; any nonzero value counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SentryOk(std.sl.sentry* self)
	{
		return *(byte*)((nint)self + 4L) != 0;
	}

	/// <summary>
	/// Same as LogicErrorWhat: returns the character data of the string member 12 bytes into the
	/// exception object.
	/// </summary>
	internal unsafe static sbyte* RuntimeErrorWhat(std.runtime_error* self)
	{
		return StringCStr((std.qj*)((nint)self + 12L));
	}

	/// <summary>
	/// Stores lp as is in the holder's only word.
	/// </summary>
	internal unsafe static ln* InitFeatureSourcePtr(ln* self, IGWSFeatureSource* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	/// <summary>
	/// This event callback and all the others that follow down to BaseOnExtendedFeatureDeleted have
	/// empty bodies. Calling any of them reads no argument, changes no state and returns at once.
	/// </summary>
	internal unsafe static void BaseOnFeatureSourceAdded(AbstractGWSEvents* self, IGWS* gws, char* fsname)
	{
	}

	internal unsafe static void BaseOnFeatureSourceRemoved(AbstractGWSEvents* self, IGWS* gws, char* fsname)
	{
	}

	internal unsafe static void BaseOnFeatureSourceToBeRemoved(AbstractGWSEvents* self, IGWS* gws, char* fsname)
	{
	}

	internal unsafe static void BaseOnFeatureSourceModified(AbstractGWSEvents* self, IGWS* gws, char* fsname, _EGwsFSAttributes modification)
	{
	}

	internal unsafe static void BaseOnFeatureSourceConnected(AbstractGWSEvents* self, IGWS* gws, char* fsname)
	{
	}

	internal unsafe static void BaseOnFeatureSourceRefreshed(AbstractGWSEvents* self, IGWS* gws, char* fsname)
	{
	}

	internal unsafe static void BaseOnFeatureSourceToBeDisconnected(AbstractGWSEvents* self, IGWS* gws, char* fsname, [MarshalAs(UnmanagedType.U1)] bool goingOffline)
	{
	}

	internal unsafe static void BaseOnFeatureSourceDisconnected(AbstractGWSEvents* self, IGWS* gws, char* fsname)
	{
	}

	internal unsafe static void BaseOnLayerSourceAdded(AbstractGWSEvents* self, IGWS* gws, char* lsname)
	{
	}

	internal unsafe static void BaseOnLayerSourceRemoved(AbstractGWSEvents* self, IGWS* gws, char* lsname)
	{
	}

	internal unsafe static void BaseOnLayerSourceToBeRemoved(AbstractGWSEvents* self, IGWS* gws, char* lsname)
	{
	}

	internal unsafe static void BaseOnLayerSourceToBeModified(AbstractGWSEvents* self, IGWS* gws, char* lsname, _EGwsLSAttributes modification)
	{
	}

	internal unsafe static void BaseOnLayerSourceModified(AbstractGWSEvents* self, IGWS* gws, char* lsname, _EGwsLSAttributes modification)
	{
	}

	internal unsafe static void BaseOnLayerSourceToBeRefreshed(AbstractGWSEvents* self, IGWS* gws, char* lsname, [MarshalAs(UnmanagedType.U1)] bool partial)
	{
	}

	internal unsafe static void BaseOnLayerSourceRefreshed(AbstractGWSEvents* self, IGWS* gws, char* lsname)
	{
	}

	internal unsafe static void BaseOnFeatureToBeAdded(AbstractGWSEvents* self, IGWSObject* owner, IGWSMutableFeature* feature, IGWSEventHandled* handled)
	{
	}

	internal unsafe static void BaseOnFeatureAdded(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature)
	{
	}

	internal unsafe static void BaseOnFeatureAddCancelled(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature)
	{
	}

	internal unsafe static void BaseOnFeatureToBeModified(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature, IGWSObject* newOwner, IGWSMutableFeature* newFeature, IGWSEventHandled* handled)
	{
	}

	internal unsafe static void BaseOnFeatureModified(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature, IGWSObject* newOwner, IGWSFeature* newFeature)
	{
	}

	internal unsafe static void BaseOnFeatureModifyCancelled(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature, IGWSObject* newOwner, IGWSFeature* newFeature)
	{
	}

	internal unsafe static void BaseOnFeatureToBeDeleted(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature, IGWSEventHandled* handled)
	{
	}

	internal unsafe static void BaseOnFeatureDeleted(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature)
	{
	}

	internal unsafe static void BaseOnFeatureDeleteCancelled(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature)
	{
	}

	internal unsafe static void BaseOnFeaturesLoaded(AbstractGWSEvents* self, IGWSLayerSource* layerSource, int* ids, int count)
	{
	}

	internal unsafe static void BaseOnFeatureReport(AbstractGWSEvents* self, IGWSLayerSource* layerSource, IGWSFeatureReport* report)
	{
	}

	internal unsafe static void BaseOnOfflineModeChanged(AbstractGWSEvents* self, IGWS* gws, [MarshalAs(UnmanagedType.U1)] bool offline)
	{
	}

	internal unsafe static void BaseOnSaveModeChanged(AbstractGWSEvents* self, IGWS* gws, _EGwsSaveMode mode)
	{
	}

	internal unsafe static void BaseOnGwsToBeClosed(AbstractGWSEvents* self, IGWS* gws)
	{
	}

	internal unsafe static void BaseOnLayerSourceStorageToBeDeleted(AbstractGWSEvents* self, IGWS* gws, char* lsname)
	{
	}

	internal unsafe static void BaseOnExtensionAdded(AbstractGWSEvents* self, IGWS* gws, char* fsname, char* extname)
	{
	}

	internal unsafe static void BaseOnExtensionRemoved(AbstractGWSEvents* self, IGWS* gws, char* fsname, char* fcname, char* extname)
	{
	}

	internal unsafe static void BaseOnExtensionRenamed(AbstractGWSEvents* self, IGWS* gws, char* fsname, char* oldname, char* newname)
	{
	}

	internal unsafe static void BaseOnExtensionModified(AbstractGWSEvents* self, IGWS* gws, char* fsname, char* extname)
	{
	}

	internal unsafe static void BaseOnVersionToBeActivated(AbstractGWSEvents* self, IGWS* gws, char* fsname, char* versionname, IGWSEventHandled* handled)
	{
	}

	internal unsafe static void BaseOnVersionActivated(AbstractGWSEvents* self, IGWS* gws, char* fsname, char* versionname)
	{
	}

	internal unsafe static void BaseOnVersionActivateCancelled(AbstractGWSEvents* self, IGWS* gws, char* fsname, char* versionname)
	{
	}

	internal unsafe static void BaseOnExtendedFeatureToBeDeleted(AbstractGWSEvents* self, IGWSObject* owner, GWSExtendedFeatureId* featureId, IGWSEventHandled* handled)
	{
	}

	internal unsafe static void BaseOnFeatureRestored(AbstractGWSEvents* self, IGWSObject* owner, IGWSFeature* feature)
	{
	}

	internal unsafe static void BaseOnExtendedFeatureDeleted(AbstractGWSEvents* self, IGWSObject* owner, GWSExtendedFeatureId* featureId)
	{
	}


	/// <summary>
	/// Reads the flag byte at offset 200 of the layer source; any nonzero value counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsLayerSourceReadOnly(CGwsLayerSource* self)
	{
		return *(byte*)((nint)self + 200L) != 0;
	}

	/// <summary>
	/// Exposes the envelope holder's word so a native out parameter can fill it.
	/// </summary>
	internal unsafe static FdoIEnvelope** GetEnvelopeAddress(ea* self)
	{
		return (FdoIEnvelope**)self;
	}

	/// <summary>
	/// Zero-extends the stored word and compares it with pT.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EnvelopePtrEquals(ea* self, FdoIEnvelope* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Zeroes the layer-source-collection holder before an out-parameter call fills it.
	/// </summary>
	internal unsafe static hz* InitLayerSourceCollectionPtr(hz* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSLayerSourceCollection** GetLayerSourceCollectionAddress(hz* self)
	{
		return (IGWSLayerSourceCollection**)self;
	}

	/// <summary>
	/// Zero-extends the stored word and compares it with pT.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LayerSourceCollectionPtrEquals(hz* self, IGWSLayerSourceCollection* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Layer-session vectors mirror the feature-session vectors: begin, last and end at offsets 12,
	/// 16 and 20, with four bytes per session. This builds an iterator at begin.
	/// </summary>
	internal unsafe static std.cw* LayerSessionsBegin(std.LayerSourceSessionVector* self, std.cw* result)
	{
		InitLayerSessionIterator(result, (IGWSLayerSourceSession**)*(int*)((nint)self + 12L), (std._Container_base_aux*)self);
		return result;
	}

	/// <summary>
	/// Builds an iterator at last, one past the final layer session.
	/// </summary>
	internal unsafe static std.cw* LayerSessionsEnd(std.LayerSourceSessionVector* self, std.cw* result)
	{
		InitLayerSessionIterator(result, (IGWSLayerSourceSession**)*(int*)((nint)self + 16L), (std._Container_base_aux*)self);
		return result;
	}

	/// <summary>
	/// Zeroes the feature-source-collection holder.
	/// </summary>
	internal unsafe static uf* InitFeatureSourceCollectionPtr(uf* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSFeatureSourceCollection** GetFeatureSourceCollectionAddress(uf* self)
	{
		return (IGWSFeatureSourceCollection**)self;
	}

	/// <summary>
	/// Zero-extends the stored word and compares it with pT.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FeatureSourceCollectionPtrEquals(uf* self, IGWSFeatureSourceCollection* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Forwards to the const constructor for the range check and the linking.
	/// </summary>
	internal unsafe static std.cw* InitLayerSessionIterator(std.cw* self, IGWSLayerSourceSession** _Ptr, std._Container_base_aux* _Pvector)
	{
		InitConstLayerSessionIterator((std.cx*)self, _Ptr, _Pvector);
		return self;
	}

	/// <summary>
	/// The container must be non-null and _Ptr must lie between its begin and last inclusive;
	/// otherwise _invalid_parameter_noinfo is called. The iterator then links and stores _Ptr at
	/// offset 4.
	/// </summary>
	internal unsafe static std.cx* InitConstLayerSessionIterator(std.cx* self, IGWSLayerSourceSession** _Ptr, std._Container_base_aux* _Pvector)
	{
		InitLayerSessionIteratorBase((std.lo*)self);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12L)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16L))))
		{
			_invalid_parameter_noinfo();
		}
		AdoptContainer((std._Iterator_base_aux*)self, _Pvector);
		*(int*)((nint)self + 4L) = (int)_Ptr;
		return self;
	}

	/// <summary>
	/// Chains down to ResetIteratorContainer so the iterator starts unlinked.
	/// </summary>
	internal unsafe static std.lo* InitLayerSessionIteratorBase(std.lo* self)
	{
		InitLayerSessionIteratorBaseAux((std.lr*)self);
		return self;
	}

	internal unsafe static std.lr* InitLayerSessionIteratorBaseAux(std.lr* self)
	{
		ResetIteratorContainer((std._Iterator_base_aux*)self);
		return self;
	}

	internal unsafe static std.random_access_iterator_tag* LayerSessionIteratorCategory(std.random_access_iterator_tag* tag, std.cw* iterator)
	{
		return tag;
	}

	/// <summary>
	/// Returns 0 when begin is null; otherwise the byte gap from begin to end divided by four.
	/// </summary>
	internal unsafe static uint LayerSessionsCapacity(std.LayerSourceSessionVector* self)
	{
		int num;
		if (*(int*)((nint)self + 12L) == 0)
		{
			num = 0;
		}
		else
		{
			num = *(int*)((nint)self + 20L) - *(int*)((nint)self + 12L) >> 2;
		}
		return (uint)num;
	}

	/// <summary>
	/// Byte gap from begin to last divided by four.
	/// </summary>
	internal unsafe static uint LayerSessionsSize(std.LayerSourceSessionVector* self)
	{
		return (uint)(*(int*)((nint)self + 16L) - *(int*)((nint)self + 12L) >> 2);
	}

	/// <summary>
	/// Gets the bound from the allocator pair at offset 8; LayerSessionsBuy compares requests with
	/// it.
	/// </summary>
	internal unsafe static uint LayerSessionsMaxSize(std.LayerSourceSessionVector* self)
	{
		return LayerSessionAllocatorMaxSize((std.NativeCursorPair*)((nint)self + 8));
	}

	/// <summary>
	/// Same outside-in swap as ReverseFeatureSessions. An odd count leaves the middle element in
	/// place.
	/// </summary>
	internal unsafe static void ReverseLayerSessions(std.LayerSourceSessionVector* self, IGWSLayerSourceSession** _First, IGWSLayerSourceSession** _Last)
	{
		while (_First != _Last)
		{
			if (_First != _Last - 1)
			{
				SwapLayerSessions(_First, _Last - 1);
				_First++;
				_Last--;
				continue;
			}
			break;
		}
	}

	/// <summary>
	/// Forwards to bzg with the allocator pair at offset 8.
	/// </summary>
	internal unsafe static void DestroyLayerSessionRange(std.LayerSourceSessionVector* self, IGWSLayerSourceSession** _First, IGWSLayerSourceSession** _Last)
	{
		bzg(_First, _Last, (std.NativeCursorPair*)((nint)self + 8));
	}

	/// <summary>
	/// Frees the block with single-argument delete; the count is not read.
	/// </summary>
	internal unsafe static void DeallocateLayerSessions(std.NativeCursorPair* self, IGWSLayerSourceSession** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Forwards the count to bzh with a second argument of 0.
	/// </summary>
	internal unsafe static IGWSLayerSourceSession** AllocateLayerSessions(std.NativeCursorPair* self, uint _Count)
	{
		return bzh(_Count, 0u);
	}

	/// <summary>
	/// Always returns 1073741823, matching the other two session bounds.
	/// </summary>
	internal unsafe static uint LayerSessionAllocatorMaxSize(std.NativeCursorPair* self)
	{
		uint num = 1073741823u;
		uint val;
		if (0u < num)
		{
			val = num;
		}
		else
		{
			val = 1u;
		}
		return val;
	}

	/// <summary>
	/// Forwards to bzj and returns the slot after the last one written.
	/// </summary>
	internal unsafe static IGWSLayerSourceSession** LayerSessionsUninitializedCopy(std.LayerSourceSessionVector* self, IGWSLayerSourceSession** _First, IGWSLayerSourceSession** _Last, IGWSLayerSourceSession** _Ptr)
	{
		return bzj(_First, _Last, _Ptr, (std.NativeCursorPair*)((nint)self + 8));
	}

	/// <summary>
	/// Takes checked iterators by value and forwards to bzk.
	/// </summary>
	internal unsafe static IGWSLayerSourceSession** LayerSessionsUninitializedCopyRange(std.LayerSourceSessionVector* self, std.cw _First, std.cw _Last, IGWSLayerSourceSession** _Ptr)
	{
		return bzk(_First, _Last, _Ptr, (std.NativeCursorPair*)((nint)self + 8));
	}

	internal unsafe static void SwapLayerSessions(IGWSLayerSourceSession** _Left, IGWSLayerSourceSession** _Right)
	{
		SwapLayerSessionValues(_Left, _Right);
	}

	/// <summary>
	/// Exchanges the two stored pointer words through a temporary. Equal addresses skip the work.
	/// </summary>
	internal unsafe static void SwapLayerSessionValues(IGWSLayerSourceSession** _Left, IGWSLayerSourceSession** _Right)
	{
		if (_Left != _Right)
		{
			IGWSLayerSourceSession* item = (IGWSLayerSourceSession*)*(int*)_Left;
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = (int)item;
		}
	}

	internal unsafe static std._Scalar_ptr_iterator_tag LayerSessionPtrCategory(IGWSLayerSourceSession*** first, IGWSLayerSourceSession*** second)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// No per-element work is done on the layer-session pointers.
	/// </summary>
	internal unsafe static void DestroyLayerSessionItems(IGWSLayerSourceSession** _First, IGWSLayerSourceSession** _Last, std.NativeCursorPair* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal unsafe static int LayerSessionIteratorDistance(std.cw* self, std.cx* _Right)
	{
		return ConstLayerSessionIteratorDistance((std.cx*)self, _Right);
	}

	/// <summary>
	/// Requires self to be linked and to share _Right's container. It returns the pointer gap in
	/// elements, for example 3 for a 12-byte gap.
	/// </summary>
	internal unsafe static int ConstLayerSessionIteratorDistance(std.cx* self, std.cx* _Right)
	{
		if (!(HasContainer((std._Iterator_base_aux*)self) && SameContainer((std._Iterator_base_aux*)self, (std._Iterator_base_aux*)_Right)))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4L) - *(int*)((nint)_Right + 4L) >> 2;
	}

	internal unsafe static IGWSLayerSourceSession** UncheckedLayerSessionBase(IGWSLayerSourceSession*** _It)
	{
		return UncheckedLayerSessionBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Undefined_move_tag LayerSessionMoveCategory(IGWSLayerSourceSession*** iterator)
	{
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Forwards to bzv with the allocator pair.
	/// </summary>
	internal unsafe static IGWSLayerSourceSession** MoveLayerSessions(IGWSLayerSourceSession** _First, IGWSLayerSourceSession** _Last, IGWSLayerSourceSession** _Dest, std.NativeCursorPair* _Al, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		return bzv(_First, _Last, _Dest, _Al);
	}

	internal unsafe static IGWSLayerSourceSession** CheckedLayerSessionBase(std.cw* _It)
	{
		return CheckedLayerSessionBase(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Scalar_ptr_iterator_tag LayerSessionIteratorPtrCategory(std.cw* first, IGWSLayerSourceSession*** second)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same element count and memmove_s copy as CopyFeatureSessions, for layer-session pointers.
	/// </summary>
	internal unsafe static IGWSLayerSourceSession** CopyLayerSessions(IGWSLayerSourceSession** _First, IGWSLayerSourceSession** _Last, IGWSLayerSourceSession** _Dest, std.NativeCursorPair* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
	{
		uint num = (uint)(int)((nint)_Last - (nint)_First >> 2);
		IGWSLayerSourceSession** result;
		IGWSLayerSourceSession** ptr = (IGWSLayerSourceSession**)((nint)_Dest + (int)(num * 4));
		if (num > 0)
		{
			memmove_s(_Dest, num * 4, _First, num * 4);
		}
		result = ptr;
		return result;
	}

	internal unsafe static IGWSLayerSourceSession** UncheckedLayerSessionBase(IGWSLayerSourceSession*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (IGWSLayerSourceSession**)*(int*)_It;
	}

	internal unsafe static IGWSLayerSourceSession** CheckedLayerSessionBase(std.cw* _It, std._Different_checked_iterator_base_type_tag __unnamed001)
	{
		return LayerSessionIteratorPointer(_It);
	}

	/// <summary>
	/// Reads the element pointer at offset 4 of the iterator without checks.
	/// </summary>
	internal unsafe static IGWSLayerSourceSession** LayerSessionIteratorPointer(std.cw* self)
	{
		return (IGWSLayerSourceSession**)*(int*)((nint)self + 4L);
	}

	/// <summary>
	/// Hands the part of the status object that starts at offset 8 to bzz. The two words before it
	/// stay as they were.
	/// </summary>
	internal unsafe static void ClearFsmStatus(CFsmStatus* self)
	{
		bzz((ug*)((nint)self + 8L));
	}

	/// <summary>
	/// Reads the word at offset 8 of the host services object as the working database pointer.
	/// </summary>
	internal unsafe static AcDbDatabase* GetWorkingDatabase(AcDbHostApplicationServices* self)
	{
		return (AcDbDatabase*)*(int*)((nint)self + 8L);
	}

	/// <summary>
	/// Reads the holder's only word as the connection pointer; GetConnectionAddress exposes that
	/// word for out parameters.
	/// </summary>
	internal unsafe static FdoIConnection* GetConnection(dq* self)
	{
		return (FdoIConnection*)*(int*)self;
	}

	internal unsafe static FdoIConnection** GetConnectionAddress(dq* self)
	{
		return (FdoIConnection**)self;
	}

	/// <summary>
	/// Checks _Pos against FeatureSessionsSize and calls _invalid_parameter_noinfo for an index at
	/// or past the size. It then returns the address of slot _Pos, begin plus 4 × _Pos, so the
	/// caller can read or replace the entry. Example: _Pos 3 gives the slot 12 bytes past begin.
	/// </summary>
	internal unsafe static IGWSFeatureSourceSession** FeatureSessionAt(std.FeatureSourceSessionVector* self, uint _Pos)
	{
		if (_Pos >= FeatureSessionsSize(self))
		{
			_invalid_parameter_noinfo();
		}
		return (IGWSFeatureSourceSession**)(*(int*)((nint)self + 12L) + (int)(_Pos * 4));
	}

	/// <summary>
	/// Same bounds check and slot arithmetic as FeatureSessionAt, on the layer-session vector.
	/// </summary>
	internal unsafe static IGWSLayerSourceSession** LayerSessionAt(std.LayerSourceSessionVector* self, uint _Pos)
	{
		if (_Pos >= LayerSessionsSize(self))
		{
			_invalid_parameter_noinfo();
		}
		return (IGWSLayerSourceSession**)(*(int*)((nint)self + 12L) + (int)(_Pos * 4));
	}

	/// <summary>
	/// Zeroes the versions holder; GetVersions reads it and GetVersionsAddress exposes it for out
	/// parameters.
	/// </summary>
	internal unsafe static ui* InitVersionsPtr(ui* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSVersions* GetVersions(ui* self)
	{
		return (IGWSVersions*)*(int*)self;
	}

	internal unsafe static IGWSVersions** GetVersionsAddress(ui* self)
	{
		return (IGWSVersions**)self;
	}

	/// <summary>
	/// Stores lp in the holder's word; GetConnectionInfo reads it back unchanged.
	/// </summary>
	internal unsafe static uj* InitConnectionInfoPtr(uj* self, FdoIConnectionInfo* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	internal unsafe static FdoIConnectionInfo* GetConnectionInfo(uj* self)
	{
		return (FdoIConnectionInfo*)*(int*)self;
	}

	/// <summary>
	/// Passes self, reinterpreted, to caw; DestroyNativeContainerB does the same with cbb.
	/// </summary>
	internal unsafe static void DestroyNativeContainerA(std.uk* self)
	{
		caw((std.um*)self);
	}

	internal unsafe static void DestroyNativeContainerB(std.ul* self)
	{
		cbb((std.un*)self);
	}

	/// <summary>
	/// Same rules as VectorBuy. All three words are nulled first, a zero request returns false, a
	/// request above FeatureSessionsMaxSize goes to bsl, and otherwise _Capacity pointer slots are
	/// allocated with end 4 × _Capacity bytes past begin.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FeatureSessionsBuy(std.FeatureSourceSessionVector* self, uint _Capacity)
	{
		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 20L) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		if (FeatureSessionsMaxSize(self) < _Capacity)
		{
			bsl();
		}
		else
		{
			*(int*)((nint)self + 12L) = (int)AllocateFeatureSessions((std.NativeTreePair*)((nint)self + 8), _Capacity);
			*(int*)((nint)self + 16L) = *(int*)((nint)self + 12L);
			*(int*)((nint)self + 20L) = *(int*)((nint)self + 12L) + (int)_Capacity * 4;
		}
		return true;
	}

	/// <summary>
	/// Same sequence as VectorTidy. It destroys and frees any storage, then nulls begin, last and
	/// end, so a repeat call only rewrites zeros.
	/// </summary>
	internal unsafe static void FeatureSessionsTidy(std.FeatureSourceSessionVector* self)
	{
		if (*(int*)((nint)self + 12L) != 0)
		{
			DestroyFeatureSessionRange(self, (IGWSFeatureSourceSession**)*(int*)((nint)self + 12L), (IGWSFeatureSourceSession**)*(int*)((nint)self + 16L));
			DeallocateFeatureSessions((std.NativeTreePair*)((nint)self + 8), (IGWSFeatureSourceSession**)*(int*)((nint)self + 12L), (uint)(*(int*)((nint)self + 20L) - *(int*)((nint)self + 12L) >> 2));
		}
		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 20L) = 0;
	}

	/// <summary>
	/// Returns self; the tree pair has no fields set here.
	/// </summary>
	internal unsafe static std.NativeTreePair* InitTreePair(std.NativeTreePair* self)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeTreePair* AssignTreePair(std.NativeTreePair* self, std.NativeTreePair* other)
	{
		return self;
	}

	/// <summary>
	/// Mirrors FeatureSessionsBuy for layer sessions, with byy for a request above
	/// LayerSessionsMaxSize.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LayerSessionsBuy(std.LayerSourceSessionVector* self, uint _Capacity)
	{
		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 20L) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		if (LayerSessionsMaxSize(self) < _Capacity)
		{
			byy();
		}
		else
		{
			*(int*)((nint)self + 12L) = (int)AllocateLayerSessions((std.NativeCursorPair*)((nint)self + 8), _Capacity);
			*(int*)((nint)self + 16L) = *(int*)((nint)self + 12L);
			*(int*)((nint)self + 20L) = *(int*)((nint)self + 12L) + (int)_Capacity * 4;
		}
		return true;
	}

	/// <summary>
	/// Mirrors FeatureSessionsTidy for layer sessions.
	/// </summary>
	internal unsafe static void LayerSessionsTidy(std.LayerSourceSessionVector* self)
	{
		if (*(int*)((nint)self + 12L) != 0)
		{
			DestroyLayerSessionRange(self, (IGWSLayerSourceSession**)*(int*)((nint)self + 12L), (IGWSLayerSourceSession**)*(int*)((nint)self + 16L));
			DeallocateLayerSessions((std.NativeCursorPair*)((nint)self + 8), (IGWSLayerSourceSession**)*(int*)((nint)self + 12L), (uint)(*(int*)((nint)self + 20L) - *(int*)((nint)self + 12L) >> 2));
		}
		*(int*)((nint)self + 12L) = 0;
		*(int*)((nint)self + 16L) = 0;
		*(int*)((nint)self + 20L) = 0;
	}

	internal unsafe static std.NativeCursorPair* InitCursorPair(std.NativeCursorPair* self)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeCursorPair* AssignCursorPair(std.NativeCursorPair* self, std.NativeCursorPair* other)
	{
		return self;
	}

	/// <summary>
	/// Returns self without reading other; ConvertCursorPairAllocator does the same.
	/// </summary>
	internal unsafe static std.my* ConvertTreePairAllocator(std.my* self, std.NativeTreePair* other)
	{
		return self;
	}

	internal unsafe static std.my* ConvertCursorPairAllocator(std.my* self, std.NativeCursorPair* other)
	{
		return self;
	}

	/// <summary>
	/// Zeroes the connection holder.
	/// </summary>
	internal unsafe static dq* InitConnectionPtr(dq* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Zeroes the query-definition holder; GetQueryDefinitionAddress exposes it for out parameters.
	/// </summary>
	internal unsafe static uo* InitQueryDefinitionPtr(uo* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSQueryDefinition** GetQueryDefinitionAddress(uo* self)
	{
		return (IGWSQueryDefinition**)self;
	}

	/// <summary>
	/// Zero-extends the stored word and compares it with pT.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool QueryDefinitionPtrEquals(uo* self, IGWSQueryDefinition* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	internal unsafe static IGWSExtendedFeatureDescription** GetFeatureDescriptionAddress(el* self)
	{
		return (IGWSExtendedFeatureDescription**)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FeatureDescriptionPtrEquals(el* self, IGWSExtendedFeatureDescription* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Zeroes the layer-load-handler holder.
	/// </summary>
	internal unsafe static up* InitLayerLoadHandlerPtr(up* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSLayerLoadHandler** GetLayerLoadHandlerAddress(up* self)
	{
		return (IGWSLayerLoadHandler**)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LayerLoadHandlerPtrEquals(up* self, IGWSLayerLoadHandler* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Zeroes the edit-set holder.
	/// </summary>
	internal unsafe static uq* InitEditSetPtr(uq* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static IGWSEditSet** GetEditSetAddress(uq* self)
	{
		return (IGWSEditSet**)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EditSetPtrEquals(uq* self, IGWSEditSet* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores lp in the holder's word; IdentifierCollectionPtrEquals compares against it.
	/// </summary>
	internal unsafe static ur* InitIdentifierCollectionPtr(ur* self, FdoIdentifierCollection* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IdentifierCollectionPtrEquals(ur* self, FdoIdentifierCollection* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores lp in the holder's word; FilterPtrEquals compares against it.
	/// </summary>
	internal unsafe static ut* InitFilterPtr(ut* self, FdoFilter* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FilterPtrEquals(ut* self, FdoFilter* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores lp in the holder's word; QualifiedNamesPtrEquals compares against it.
	/// </summary>
	internal unsafe static uv* InitQualifiedNamesPtr(uv* self, IGWSQualifiedNames* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool QualifiedNamesPtrEquals(uv* self, IGWSQualifiedNames* pT)
	{
		if ((nint)(uint)*(int*)self != (nint)pT)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores lp in the holder's word.
	/// </summary>
	internal unsafe static ux* InitIdentifierPtr(ux* self, FdoIdentifier* lp)
	{
		*(int*)self = (int)lp;
		return self;
	}

	/// <summary>
	/// Copies the single four-byte word of the colour value and returns self for chaining.
	/// </summary>
	[SpecialName]
	internal unsafe static AcCmEntityColor* AssignEntityColor(AcCmEntityColor* self, AcCmEntityColor* color)
	{
		*(int*)self = *(int*)color;
		return self;
	}

	/// <summary>
	/// Copies the single four-byte word of the transparency value.
	/// </summary>
	[SpecialName]
	internal unsafe static AcCmTransparency* AssignTransparency(AcCmTransparency* self, AcCmTransparency* other)
	{
		*(int*)self = *(int*)other;
		return self;
	}

	[SpecialName]
	internal unsafe static std._Container_base_aux* AssignContainerBase(std._Container_base_aux* self, std._Container_base_aux* other)
	{
		return self;
	}

	/// <summary>
	/// Both holders are handed to brf as dp cells, and brf does the assignment.
	/// </summary>
	[SpecialName]
	internal unsafe static FdoStringsP* AssignStringsPtr(FdoStringsP* self, FdoStringsP* src)
	{
		brf((dp*)self, (dp*)src);
		return self;
	}

	/// <summary>
	/// Copies the ints at offsets 0 and 4 directly and assigns the part from offset 8 through ccu.
	/// That is the same offset ClearFsmStatus passes to bzz.
	/// </summary>
	[SpecialName]
	internal unsafe static CFsmStatus* AssignFsmStatus(CFsmStatus* self, CFsmStatus* fsmStat)
	{
		*(int*)self = *(int*)fsmStat;
		*(int*)((nint)self + 4L) = *(int*)((nint)fsmStat + 4L);
		ccu((ug*)((nint)self + 8L), (ug*)((nint)fsmStat + 8L));
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeListPair* AssignListPair(std.NativeListPair* self, std.NativeListPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeMapPair* AssignMapPair(std.NativeMapPair* self, std.NativeMapPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeSetPair* AssignSetPair(std.NativeSetPair* self, std.NativeSetPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeVectorPair* AssignVectorPair(std.NativeVectorPair* self, std.NativeVectorPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeDequePair* AssignDequePair(std.NativeDequePair* self, std.NativeDequePair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeStackPair* AssignStackPair(std.NativeStackPair* self, std.NativeStackPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeArrayPair* AssignArrayPair(std.NativeArrayPair* self, std.NativeArrayPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeIteratorPair* AssignIteratorPair(std.NativeIteratorPair* self, std.NativeIteratorPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeBitsetPair* AssignBitsetPair(std.NativeBitsetPair* self, std.NativeBitsetPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeStreamPair* AssignStreamPair(std.NativeStreamPair* self, std.NativeStreamPair* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativePairHandle* AssignPairHandle(std.NativePairHandle* self, std.NativePairHandle* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeRecordA* AssignRecordA(std.NativeRecordA* self, std.NativeRecordA* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeRecordB* AssignRecordB(std.NativeRecordB* self, std.NativeRecordB* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeRecordC* AssignRecordC(std.NativeRecordC* self, std.NativeRecordC* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeRecordD* AssignRecordD(std.NativeRecordD* self, std.NativeRecordD* other)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeRecordE* AssignRecordE(std.NativeRecordE* self, std.NativeRecordE* other)
	{
		return self;
	}

	/// <summary>
	/// True whenever __native_dllmain_reason holds any value other than uint.MaxValue.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInDllMain()
	{
		return __native_dllmain_reason != uint.MaxValue;
	}

	/// <summary>
	/// True only when __native_dllmain_reason equals 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessAttach()
	{
		return __native_dllmain_reason == 1;
	}

	/// <summary>
	/// True only when __native_dllmain_reason equals 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessDetach()
	{
		return __native_dllmain_reason == 0;
	}

	/// <summary>
	/// True whenever __native_vcclrit_reason holds any value other than uint.MaxValue.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInVcclrit()
	{
		return __native_vcclrit_reason != uint.MaxValue;
	}

	/// <summary>
	/// Returns false in one case only: __native_dllmain_reason is 1 or 0 and
	/// __native_vcclrit_reason is uint.MaxValue. Example: reason 1 with vcclrit uint.MaxValue gives
	/// false; reason 2 gives true; reason 1 with vcclrit 0 gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		if (__native_dllmain_reason != 1 && __native_dllmain_reason != 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Passes a boxed int.MaxValue to GC.KeepAlive and returns 0; the cookie is not read.
	/// </summary>
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		System.GC.KeepAlive(2147483647);
		return 0;
	}

	/// <summary>
	/// True when ceh() holds and blu is clear, or when cei() holds, blw is clear and native
	/// start-up is still __uninitialized. ExitCallbackHandler clears blu and blw and can reset that
	/// state, which makes this true again.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunInitialization()
	{
		if ((ceh() && !blu) || (cei() && !blw && __native_startup_state == __enative_startup_state.__uninitialized))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns blv unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitializedFlag()
	{
		return blv;
	}

	/// <summary>
	/// The Reset methods below each return one item of load or unload bookkeeping to its starting
	/// value. None of them touches blx, bmf or the exit lists.
	/// </summary>
	internal static void ResetExitCallbackCount()
	{
		ExitCallbackCount = 0;
	}

	internal static void ResetExitGuard()
	{
		ExitGuard = 0;
	}

	internal static void ResetUnloadRegistered()
	{
		UnloadRegistered = false;
	}

	internal static void ResetLoadProgress()
	{
		LoadProgress = State.NotStarted;
	}

	internal static void ResetShutdownProgress()
	{
		ShutdownProgress = State.NotStarted;
	}

	internal static void ResetUnloadProgress()
	{
		UnloadProgress = State.NotStarted;
	}

	internal static void ResetStartupProgress()
	{
		StartupProgress = State.NotStarted;
	}

	/// <summary>
	/// Sets the stage message before calling cel. If cel fails, the message read from the handle
	/// afterwards names this stage.
	/// </summary>
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* self)
	{
		SetHandleMessage((ase*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		cel();
	}

	/// <summary>
	/// Records its own stage message, then registers OnAppDomainUnload to run when the module
	/// unloads.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(LanguageSupport* self)
	{
		SetHandleMessage((ase*)self, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(OnAppDomainUnload));
	}

	/// <summary>
	/// Runs _app_exit_callback; HandleRegistrationFailure uses it to undo start-up work.
	/// </summary>
	internal static void ExitAppCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback and clears blu and blw, so ShouldRunInitialization can report true
	/// again. Returns 0 whatever happens.
	/// </summary>
	internal unsafe static int ExitCallbackHandler(void* cookie)
	{
		_exit_callback();
		blu = false;
		// bmf gates native runtime shutdown. _cexit runs and the start-up state returns to
		// __uninitialized only once, because bmf is cleared right after.
		if (bmf)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			bmf = false;
		}
		blw = false;
		return 0;
	}

	/// <summary>
	/// Unload handler registered by InitializeUninitializer. The CER attributes prepare it ahead of
	/// time so it can run during app-domain teardown without JIT work.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnAppDomainUnload(object source, EventArgs arguments)
	{
		// Runs only when exit callbacks are counted and this call is the first to swap ExitGuard
		// from 0 to 1.
		if (ExitCallbackCount != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
		{
			// blx is decremented before the exit callbacks run, and cfc runs only when this was
			// the last count. With two counted loads, the first unload skips cfc and the second
			// runs it.
			bool decrementResult = Interlocked.Decrement(ref blx) == 0;
			_app_exit_callback();
			if (decrementResult)
			{
				cfc();
			}
		}
	}

	/// <summary>
	/// Undoes the blx increment made by Initialize and runs the exit callbacks, calling cfc when
	/// the count reaches 0. If that cleanup throws, the original start-up exception and the cleanup
	/// exception are raised together.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void HandleRegistrationFailure(LanguageSupport* self, Exception innerException)
	{
		try
		{
			bool flag = Interlocked.Decrement(ref blx) == 0;
			ExitAppCallback();
			if (flag)
			{
				cfc();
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
	/// Runs module start-up. It records a stage message, counts this load in blx, and then runs
	/// cez. Any failure is turned into a module-load exception that carries the last stage message.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void Initialize(LanguageSupport* self)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleMessage((ase*)self, "The C++ module failed to load.\n");
			// The empty try with the work in finally makes the blx increment and the flag
			// assignment one step that a thread abort cannot split. flag then tells the catch
			// blocks whether the increment must be undone.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref blx);
				flag = true;
			}
			// Any exception from cez lands in the handlers below, with blx already counted.
			cez(self);
		}
		catch (Exception ex)
		{
			// The count is undone only if it was taken. The rethrow uses the message as it stood
			// when the failure happened, so stages that update it report themselves.
			if (flag)
			{
				HandleRegistrationFailure(self, ex);
			}
			string message = GetHandleMessage((ase*)self);
			ThrowModuleLoadException(message, ex);
		}
		catch
		{
			// Non-CLS exceptions land here and are reported with a null inner exception.
			if (flag)
			{
				HandleRegistrationFailure(self, null);
			}
			string message2 = GetHandleMessage((ase*)self);
			ThrowModuleLoadException(message2, (Exception)null);
		}
	}

	/// <summary>
	/// Allocates the message GCHandle in self's first word. SetHandleMessage and GetHandleMessage
	/// are valid only until FreeLanguageSupportHandle frees it.
	/// </summary>
	internal unsafe static LanguageSupport* AllocLanguageSupportHandle(LanguageSupport* self)
	{
		AllocMessageHandle((ase*)self);
		return self;
	}

	internal unsafe static void FreeLanguageSupportHandle(LanguageSupport* self)
	{
		FreeMessageHandle((ase*)self);
	}

	/// <summary>
	/// Allocates a normal GCHandle with a null target and keeps its IntPtr value in self's first
	/// four bytes. A message set later stays reachable through the handle until FreeMessageHandle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ase* AllocMessageHandle(ase* self)
	{
		System.IntPtr intPtr = (nint)GCHandle.Alloc(null);
		*(int*)self = (int)intPtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the handle, then zeroes the word so the freed handle value is no longer held.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeMessageHandle(ase* self)
	{
		((GCHandle)new System.IntPtr(*(int*)self)).Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Replaces the handle's target with message and returns self; the previous message is dropped.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ase* SetHandleMessage(ase* self, string message)
	{
		GCHandle handle = (GCHandle)new System.IntPtr(*(int*)self);
		handle.Target = message;
		return self;
	}

	/// <summary>
	/// Returns the current target cast to string; null if no message was set since allocation.
	/// </summary>
	internal unsafe static string GetHandleMessage(ase* self)
	{
		return (string)((GCHandle)new System.IntPtr(*(int*)self)).Target;
	}

	/// <summary>
	/// Registers pf to run at app-domain exit. A nonzero result from _atexit_m_appdomain ends the
	/// process through abort rather than continuing with pf unregistered.
	/// </summary>
	internal unsafe static void _AtModuleExit_m(delegate*<void> pf)
	{
		if (_atexit_m_appdomain(pf) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// Node layout: next pointer at offset 0, facet pointer at offset 4.
	/// </summary>
	internal unsafe static std._Fac_node* InitFacetNode(std._Fac_node* self, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
	{
		*(int*)self = (int)_Nextarg;
		*(int*)((nint)self + 4L) = (int)_Facptrarg;
		return self;
	}

	/// <summary>
	/// Frees every node in the bml facet list while holding lock kind 0.
	/// </summary>
	internal unsafe static void _Fac_tidy_m()
	{
		int num = 0;
		bool flag = false;
		num = 0;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// The lock is taken inside finally so that taking it and setting flag cannot be
				// split. The outer finally releases the lock only if it was taken.
				EnterLock(num);
				flag = true;
			}
			// The head is unlinked before it is deleted, so bml never points at freed memory. The
			// loop leaves bml null, so a later RegisterFacet registers this cleanup again.
			while (bml != null)
			{
				std._Fac_node* node = bml;
				bml = (std._Fac_node*)*(int*)bml;
				DeleteFacetNode(node, 1u);
			}
		}
		finally
		{
			if (flag)
			{
				LeaveLock(num);
			}
		}
	}

	/// <summary>
	/// Runs cfo on the node, then frees it only when bit 0 of flags is set; _Fac_tidy_m passes 1.
	/// The node pointer is returned either way.
	/// </summary>
	internal unsafe static void* DeleteFacetNode(std._Fac_node* node, uint flags)
	{
		cfo(node);
		if ((flags & 1) != 0)
		{
			delete(node);
		}
		return node;
	}

	/// <summary>
	/// Pushes facet onto the front of the bml list in a new eight-byte node, so the list holds
	/// facets newest first. Example: registering A then B gives B → A.
	/// </summary>
	internal unsafe static void RegisterFacet(std.locale.facet* facet)
	{
		// The first push onto an empty list also registers _Fac_tidy_m to run at module exit.
		if (bml == null)
		{
			_AtModuleExit_m((delegate*<void>)(&_Fac_tidy_m));
		}
		std._Fac_node* ptr = (std._Fac_node*)@new(8u);
		bool flag = false;
		std._Fac_node* result;
		// If anything before flag = true throws, the finally frees the new node, so a node that
		// never gets linked is not kept.
		try
		{
			if (ptr != null)
			{
				*(int*)ptr = (int)bml;
				*(int*)((nint)ptr + 4L) = (int)facet;
				result = ptr;
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr);
			}
		}
		bml = result;
	}

	[SpecialName]
	internal unsafe static std.NativeQueuePair* AssignQueuePair(std.NativeQueuePair* self, std.NativeQueuePair* other)
	{
		return self;
	}

	/// <summary>
	/// Rebuilds a GCHandle from ManagedHandleSlot and returns it boxed, or null when the slot is
	/// empty; callers unbox it to GCHandle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static System.ValueType GetManagedHandleValue()
	{
		if (ManagedHandleSlot != null)
		{
			return GCHandle.FromIntPtr(new System.IntPtr(ManagedHandleSlot));
		}
		return null;
	}

	/// <summary>
	/// Clears ManagedHandleSlot and passes value to cfu.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void SetManagedHandleValue(object value)
	{
		ManagedHandleSlot = null;
		cfu(value);
	}

	/// <summary>
	/// True when cfv returns a non-null object; the monitor helpers lock on that object.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasManagedHandle()
	{
		return cfv() != null;
	}

	/// <summary>
	/// When no handle exists it stores a new object through cfu and restarts InitRefCount at 0;
	/// each call then adds one. Example: two calls from a fresh state leave the count at 2, and cfw
	/// runs on the second release.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void EnsureManagedHandle()
	{
		if (!HasManagedHandle())
		{
			object val = new object();
			ManagedHandleSlot = null;
			cfu(val);
			InitRefCount = 0;
		}
		InitRefCount++;
	}

	/// <summary>
	/// Drops one reference and calls cfw when the count reaches 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseInitReference()
	{
		InitRefCount--;
		if (InitRefCount == 0)
		{
			cfw();
		}
	}

	/// <summary>
	/// Locks on the object from cfv with no existence check. Monitor.Enter throws
	/// ArgumentNullException if cfv returns null.
	/// </summary>
	[DebuggerStepThrough]
	internal static void EnterHandleMonitor()
	{
		Monitor.Enter(cfv());
	}

	/// <summary>
	/// Releases the lock on the cfv object. The calling thread must hold it, or Monitor.Exit throws
	/// SynchronizationLockException.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ExitHandleMonitor()
	{
		Monitor.Exit(cfv());
	}

	/// <summary>
	/// Takes the lock only when a handle exists and reports whether it did. A true result must be
	/// paired with TryExitHandleMonitor.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterHandleMonitor()
	{
		bool result = false;
		if (HasManagedHandle())
		{
			Monitor.Enter(cfv());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Releases the lock only when a handle exists, reporting whether Monitor.Exit was called.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitHandleMonitor()
	{
		bool result = false;
		if (HasManagedHandle())
		{
			Monitor.Exit(cfv());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds one reference through EnsureManagedHandle, then confirms the handle now exists.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureAndCheckManagedHandle()
	{
		EnsureManagedHandle();
		return HasManagedHandle();
	}

	/// <summary>
	/// Same steps as ReleaseInitReference: drop one reference and call cfw at 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseInitReferenceAgain()
	{
		InitRefCount--;
		if (InitRefCount == 0)
		{
			cfw();
		}
	}

	/// <summary>
	/// Once a managed handle is confirmed, it allocates a 128-byte unmanaged block for the exit
	/// list and stores its encoded address in both bmn and bmo. bmm is set to 32 slots, which is
	/// 128 bytes divided by four-byte entries. Returns 1 on success and 0 when the handle check
	/// fails.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (EnsureAndCheckManagedHandle() == flag)
		{
			// Marshal.AllocHGlobal throws OutOfMemoryException if the block cannot be allocated,
			// so no null check follows.
			System.IntPtr intPtr = Marshal.AllocHGlobal(128);
			bmn = (delegate*<void>*)_encode_pointer((void*)intPtr);
			bmo = bmn;
			bmm = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the app-domain list fields. It returns 1 even when the handle check fails and
	/// nothing is allocated.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (EnsureAndCheckManagedHandle() == flag)
		{
			System.IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer((void*)intPtr);
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Uses the ThisModule type to reach the module that holds this code.
	/// </summary>
	[DebuggerStepThrough]
	internal static System.ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the incoming pointer value as a metadata method token and resolves it against this
	/// module. It returns the method's native entry point from
	/// RuntimeMethodHandle.GetFunctionPointer.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer().ToPointer();
	}
}
