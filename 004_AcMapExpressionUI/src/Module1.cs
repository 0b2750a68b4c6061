/*
 * Runtime support for this mixed-mode module. It prepares the per-application-domain exit list and
 * resolves method tokens to callable native entry points through this module's handle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal partial class Module1
{
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool flag = true;
        // The exit list is set up only when ccr() returns true. Begin and end start at the same
        // encoded address of a new 128-byte block, which marks the list as empty, and the list
        // size is set to 32. The method returns 1 in every case.
        if (ccr() == flag)
        {
            IntPtr Hglobal = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*) _encode_pointer(Hglobal.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof (CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer's value as a 32-bit method token. It resolves the token against this
    /// module and returns the runtime function pointer for that method.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int) (void*) methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>) functionPointer.ToPointer();
    }
}
