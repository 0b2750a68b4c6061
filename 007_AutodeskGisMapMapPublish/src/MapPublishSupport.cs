using System;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;

namespace Autodesk.Gis.Map.MapPublish
{
    public class MapPublishException : Exception
    {
        public MapPublishException(string message)
            : base(message)
        {
        }
    }

    internal static class LocalizedStrings
    {
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.Gis.Map.MapPublish.Strings", typeof(LocalizedStrings).Assembly);

        public static string GetString(string name)
        {
            return resources.GetString(name);
        }
    }

    /// <summary>The publishing parameters kept between sessions.</summary>
    public class MapPublishSettings
    {
        public bool Save { get; set; }
        public string Name { get; set; } = "";
        public string Data { get; set; } = "";
    }

    /// <summary>The publish log: a file in the temp folder, created anew for each publish.</summary>
    public class AcMapMgpLog
    {
        public AcMapMgpLog()
        {
            FileName = Path.Combine(Path.GetTempPath(), "MapPublish.log");
            File.WriteAllText(FileName, "");
        }

        public string FileName { get; }

        public void WriteLine(string line)
        {
            File.AppendAllText(FileName, line + Environment.NewLine);
        }
    }
}

/// <summary>The native functions this assembly calls: the help file and the host's status-bar meter.</summary>
internal static unsafe partial class Module1
{
    private static IntPtr helpFile;

    /// <summary>The host's help file as a kept ANSI string.</summary>
    internal static sbyte* GetHelpFile()
    {
        if (helpFile == IntPtr.Zero)
            helpFile = Marshal.StringToHGlobalAnsi(Autodesk.Gis.Map.AcMapUtil.GetContextHelpFile());
        return (sbyte*)helpFile;
    }

    internal static int acedSetStatusBarProgressMeter(string label, int minPos, int maxPos)
    {
        return AcEdFunctions.acedSetStatusBarProgressMeter(label, minPos, maxPos);
    }

    internal static int acedSetStatusBarProgressMeterPos(int pos)
    {
        return AcEdFunctions.acedSetStatusBarProgressMeterPos(pos);
    }

    internal static void acedRestoreStatusBar()
    {
        AcEdFunctions.acedRestoreStatusBar();
    }
}
