/*
 * Managed support for a mixed native module: it counts live module instances in aoi, runs exit
 * callbacks once when the app domain unloads, and reports load failures with a message kept in a
 * GC handle. RunProtectedInit takes one count before calling ctr, and if initialization throws,
 * ReleaseAndCleanup gives that count back. Locale facets added through RegisterFacet form a singly
 * linked list headed by aov, which _Fac_tidy_m frees at module exit. A reference-counted lock
 * object backs the lock helpers, and the two _initatexit functions allocate 32-slot tables of exit
 * functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Threading;
using Microsoft.VisualC;
using System.Diagnostics;
using ResourceManagement;
using Redland;

internal partial class Module1
{
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnAppDomainExit(object source, EventArgs arguments)
	{
		// exitHooked must be set, and Interlocked.Exchange lets only the first caller through; any
		// later call finds exitInProgress already at 1 and does nothing.
		if (exitHooked != 0 && Interlocked.Exchange(ref exitInProgress, 1) == 0)
		{
			// The decrement happens before the callback so that the last instance (aoi going from
			// 1 to 0) also runs ctu afterwards.
			bool flag = Interlocked.Decrement(ref aoi) == 0;
			_app_exit_callback();
			if (flag)
			{
				ctu();
			}
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void ReleaseAndCleanup(b.LanguageSupport* pmnh, Exception innerException)
	{
		try
		{
			bool flag = Interlocked.Decrement(ref aoi) == 0;
			cts();
			if (flag)
			{
				ctu();
			}
		}
		catch (Exception ex)
		{
			// A failure during cleanup goes to cwv together with the exception that started the
			// cleanup, or with null when there was none.
			cwv(innerException, ex);
		}
		catch
		{
			cwv(innerException, null);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void RunProtectedInit(b.LanguageSupport* pmnh)
	{
		// flag records whether aoi was actually incremented, so the catch blocks only give back a
		// count that was taken.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The failure message is stored first so that the catch blocks can pass it to cwt
			// through GetHandleTarget.
			SetHandleTarget((HandleSlot2*)pmnh, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// Doing the increment inside the finally of an empty try keeps a thread abort from
				// landing between the increment and setting flag.
				Interlocked.Increment(ref aoi);
				flag = true;
			}
			ctr(pmnh);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				ReleaseAndCleanup(pmnh, ex);
			}
			cwt(GetHandleTarget((HandleSlot2*)pmnh), ex);
		}
		catch
		{
			if (flag)
			{
				ReleaseAndCleanup(pmnh, null);
			}
			cwt(GetHandleTarget((HandleSlot2*)pmnh), (Exception)null);
		}
	}

	internal unsafe static b.LanguageSupport* AllocateHandle(b.LanguageSupport* pmnh)
	{
		AllocGCHandle((HandleSlot2*)pmnh);
		return pmnh;
	}

	internal unsafe static void FreeHandle(b.LanguageSupport* pmnh)
	{
		FreeGCHandle((HandleSlot2*)pmnh);
	}

	[DebuggerStepThrough]
	internal unsafe static HandleSlot2* AllocGCHandle(HandleSlot2* pmnh)
	{
		// Allocates a normal GCHandle with no target and stores its value as a 32-bit int in the
		// first field of the slot, where the other handle helpers read it back.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)pmnh = intPtr.ToInt32();
		return pmnh;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeGCHandle(HandleSlot2* pmnh)
	{
		// Rebuilds the handle from the stored int and frees it, then zeroes the slot so it no
		// longer holds a freed handle.
		IntPtr intPtr = new IntPtr(*(int*)pmnh);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)pmnh = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static HandleSlot2* SetHandleTarget(HandleSlot2* pmnh, string target)
	{
		IntPtr intPtr = new IntPtr(*(int*)pmnh);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = target;
		return pmnh;
	}

	internal unsafe static string GetHandleTarget(HandleSlot2* pmnh)
	{
		IntPtr intPtr = new IntPtr(*(int*)pmnh);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Returns whatever SetHandleTarget last stored, or null if it never ran.
		return (string)gCHandle.Target;
	}

	internal unsafe static void _AtModuleExit_m(delegate*<void> pf)
	{
		// If registering the exit function returns nonzero, abort is called.
		if (_atexit_m_appdomain(pf) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// Node layout: the next pointer at offset 0 and the facet pointer at offset 4, the same 8-byte
	/// shape that RegisterFacet allocates.
	/// </summary>
	internal unsafe static std._Fac_node* InitFacetNode(std._Fac_node* pmnh, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
	{
		std._Fac_node* ptr = pmnh;
		*(std._Fac_node**)ptr = _Nextarg;
		*(std.locale.facet**)((byte*)ptr + 4) = _Facptrarg;
		return pmnh;
	}

	internal unsafe static void _Fac_tidy_m()
	{
		bool flag = false;
		int num = 0;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// cwz runs inside a finally so it can't be interrupted, and flag makes the outer
				// finally call cxa only if cwz ran.
				cwz(num);
				flag = true;
			}
			// Pops nodes from the head, moving aov forward before freeing each one; e.g. with
			// three nodes the loop runs three times and leaves aov null.
			while (aov != null)
			{
				std._Fac_node* ptr = aov;
				aov = *(std._Fac_node**)aov;
				FreeFacetNode(ptr, 1u);
			}
		}
		finally
		{
			if (flag)
			{
				cxa(num);
			}
		}
	}

	internal unsafe static void* FreeFacetNode(std._Fac_node* pmnh, uint _Flags)
	{
		cug(pmnh);
		// Bit 1 decides whether the node memory itself is deleted after cug; _Fac_tidy_m passes 1.
		if ((_Flags & 1) != 0)
		{
			delete(pmnh);
		}
		return pmnh;
	}

	internal unsafe static void RegisterFacet(std.locale.facet* _Facptrarg)
	{
		// Whenever the list is empty, _Fac_tidy_m is scheduled for module exit before the first
		// node is added.
		if (aov == null)
		{
			_AtModuleExit_m((delegate*<void>)(&_Fac_tidy_m));
		}
		// New nodes are prepended, so the most recently registered facet sits at the head.
		std._Fac_node* ptr = (std._Fac_node*)@new(8u);
		bool flag = false;
		std._Fac_node* ptr2;
		try
		{
			if (ptr != null)
			{
				*(std._Fac_node**)ptr = aov;
				*(std.locale.facet**)((byte*)ptr + 4) = _Facptrarg;
				ptr2 = ptr;
			}
			else
			{
				ptr2 = null;
			}
			flag = true;
		}
		finally
		{
			// flag stays false only if the try body threw; in that case the node is deleted before
			// the exception leaves the method.
			if (!flag)
			{
				delete(ptr);
			}
		}
		aov = ptr2;
	}

	[SpecialName]
	internal unsafe static std.NativeNodeRef* PassThroughNodeRef(std.NativeNodeRef* pmnh, std.NativeNodeRef* _Right)
	{
		// Returns the destination untouched and ignores _Right.
		return pmnh;
	}

	[DebuggerStepThrough]
	internal unsafe static ValueType GetManagedState()
	{
		if (managedStateHandle != null)
		{
			IntPtr intPtr = new IntPtr(managedStateHandle);
			return (ValueType)GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal unsafe static void SetManagedState(object value)
	{
		managedStateHandle = null;
		cum(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasManagedState()
	{
		int result;
		if (cun() == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	[DebuggerStepThrough]
	internal unsafe static void EnsureLockInit()
	{
		// The first user creates a fresh lock object and resets the count; each call then adds one
		// reference, so two calls leave lockRefCount at 2.
		if (!HasManagedState())
		{
			object value = new object();
			managedStateHandle = null;
			cum(value);
			lockRefCount = 0;
		}
		lockRefCount++;
	}

	[DebuggerStepThrough]
	internal static void DecrementLockRef()
	{
		// Pairs with EnsureLockInit; when the count reaches 0, cuo is called.
		lockRefCount--;
		if (lockRefCount == 0)
		{
			cuo();
		}
	}

	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		// Locks the object returned by cun, so EnsureLockInit should have run first.
		Monitor.Enter(cun());
	}

	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(cun());
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool TryEnterLock()
	{
		bool result = false;
		// Locks only when the state exists and returns whether it did, so the caller knows whether
		// to unlock.
		if (HasManagedState())
		{
			Monitor.Enter(cun());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (HasManagedState())
		{
			Monitor.Exit(cun());
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool EnsureLockAndCheck()
	{
		EnsureLockInit();
		return HasManagedState();
	}

	[DebuggerStepThrough]
	internal static void ReleaseLockRef()
	{
		lockRefCount--;
		if (lockRefCount == 0)
		{
			cuo();
		}
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool num = true;
		int result = 0;
		if (EnsureLockAndCheck() == num)
		{
			// The 128 bytes give the 32 slots recorded in aow, 4 bytes each; aoy starts equal to
			// the encoded aox, which marks the table as empty.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			aox = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			aow = 32u;
			result = 1;
			aoy = aox;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool num = true;
		if (EnsureLockAndCheck() == num)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__exit_list_size_app_domain = 32u;
			__onexitend_app_domain = __onexitbegin_app_domain;
		}
		// Returns 1 even when the lock check fails, whereas _initatexit_m returns 0 in that case.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		// Treats the pointer value as a metadata method token, resolves it within this module and
		// returns the real entry point.
		IntPtr intPtr = GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer();
		return (delegate*<void*>)intPtr.ToPointer();
	}
}
