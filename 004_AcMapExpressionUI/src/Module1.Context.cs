using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.EditorInput;

/// <summary>
/// The native functions the expression context calls: the host's keyword prompt and document
/// window, the coordinate system and qualified name helpers, memory, and the name vector.
/// </summary>
internal unsafe partial class Module1
{
    private static int initFlags;
    private static string[] initKeywords = new string[0];

    /// <summary>Keeps the flags (1: an answer is required) and keywords of the next keyword prompt.</summary>
    internal static int acedInitGet(int flags, char* keywords)
    {
        initFlags = flags;
        initKeywords = new string(keywords).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        return 5100;
    }

    /// <summary>Asks for a keyword; writes it (or "") into the 256-character buffer and returns the prompt status.</summary>
    internal static int acedGetKword(char* prompt, char* result)
    {
        Editor editor = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
        PromptResult answer = editor.GetKeywords(new string(prompt), initKeywords, (initFlags & 1) == 0);
        string keyword = answer.Status == PromptStatus.OK ? answer.StringResult : "";
        int length = Math.Min(keyword.Length, 255);
        for (int i = 0; i < length; i++)
            result[i] = keyword[i];
        result[length] = '\0';
        return (int)answer.Status;
    }

    internal static HWND__* adsw_acadDocWnd()
    {
        return (HWND__*)Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle;
    }

    [DllImport("user32.dll")]
    internal static extern int UpdateWindow(HWND__* hwnd);

    [DllImport("user32.dll")]
    internal static extern int InvalidateRect(HWND__* hwnd, void* rect, int erase);

    /// <summary>Whether the coordinate system is empty.</summary>
    internal static bool IsCoordinateSystemEmpty(GWSCoordinateSystem* coordinateSystem)
    {
        return coordinateSystem->IsEmpty();
    }

    /// <summary>The coordinate system's text.</summary>
    internal static char* GetCoordinateSystemText(GWSCoordinateSystem* coordinateSystem)
    {
        return (char*)Marshal.StringToHGlobalUni(coordinateSystem->Text());
    }

    /// <summary>The qualified name's feature source.</summary>
    internal static char* GetFeatureSourceName(GWSQualifiedName* name)
    {
        return (char*)Marshal.StringToHGlobalUni(name->FeatureSource());
    }

    internal static void* @new(uint size)
    {
        return (void*)Marshal.AllocHGlobal((int)size);
    }

    internal static void delete(void* memory)
    {
        Marshal.FreeHGlobal((IntPtr)memory);
    }

    /// <summary>Constructs an empty name vector in place.</summary>
    internal static std.NameVector* ConstructNameVector(std.NameVector* vector)
    {
        vector->handle = GCHandle.ToIntPtr(GCHandle.Alloc(new List<IntPtr>()));
        return vector;
    }

    internal static void ClearNameVector(std.NameVector* vector)
    {
        vector->Names.Clear();
    }

    internal static void AddToNameVector(std.NameVector* vector, GWSCoordinateSystem* name)
    {
        vector->Names.Add((IntPtr)name);
    }

    internal static void _invalid_parameter_noinfo()
    {
        throw new ArgumentOutOfRangeException();
    }
}

/// <summary>A native window handle (opaque).</summary>
internal struct HWND__
{
}

namespace std
{
    /// <summary>A vector of coordinate system names: 24 bytes, the first holding a handle to the list.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct NameVector
    {
        internal IntPtr handle;

        internal List<IntPtr> Names
        {
            get { return (List<IntPtr>)GCHandle.FromIntPtr(handle).Target; }
        }
    }

    /// <summary>A vector of contours (opaque; read at its 32-bit layout).</summary>
    public struct ContourVector
    {
    }
}
