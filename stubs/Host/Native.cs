// Stand-in for the CAD host's native objects that decompiled product code reaches through pointers:
// the host application services (the working database's pointer at byte 8) and the database, a
// handle to the managed Database; and the host's native editor functions (AcEdFunctions).
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AcDbHostApplicationServices
{
    [FieldOffset(8)]
    public AcDbDatabase* workingDatabase;

    private static AcDbHostApplicationServices* services;

    /// <summary>The host services object, its working database pointer kept up to date.</summary>
    public static AcDbHostApplicationServices* Get()
    {
        if (services == null)
            services = (AcDbHostApplicationServices*)Marshal.AllocHGlobal(sizeof(AcDbHostApplicationServices));
        services->workingDatabase = AcDbDatabase.FromDatabase(HostApplicationServices.WorkingDatabase);
        return services;
    }
}

public unsafe struct AcDbDatabase
{
    private IntPtr handle;

    /// <summary>The native object of a database (one per database, kept while the host runs).</summary>
    public static AcDbDatabase* FromDatabase(Database database)
    {
        if (database == null)
            return null;
        IntPtr native;
        lock (natives)
        {
            if (!natives.TryGetValue(database, out native))
            {
                native = Marshal.AllocHGlobal(sizeof(AcDbDatabase));
                ((AcDbDatabase*)native)->handle = GCHandle.ToIntPtr(GCHandle.Alloc(database));
                natives[database] = native;
            }
        }
        return (AcDbDatabase*)native;
    }

    public Database Database
    {
        get { return (Database)GCHandle.FromIntPtr(handle).Target; }
    }

    private static readonly System.Collections.Generic.Dictionary<Database, IntPtr> natives = new System.Collections.Generic.Dictionary<Database, IntPtr>();
}

public static class AcEdFunctions
{
    /// <summary>Sets the pickfirst selection; null selection sets (0, 0) clear it.</summary>
    public static int acedSSSetFirst(long pset, long unhighlight)
    {
        if (pset == 0)
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(null);
        return 5100;
    }

    /// <summary>Brings the display up to date (nothing to draw here).</summary>
    public static void acedUpdateDisplay()
    {
    }

    /// <summary>Starts the status bar's progress meter (printed here).</summary>
    public static int acedSetStatusBarProgressMeter(string label, int minPos, int maxPos)
    {
        Host.HostStart.Output.WriteLine("Progress: " + label);
        return 0;
    }

    public static int acedSetStatusBarProgressMeterPos(int pos)
    {
        Host.HostStart.Output.WriteLine("Progress: " + pos);
        return 0;
    }

    public static void acedRestoreStatusBar()
    {
    }

    /// <summary>Draws a vector on the screen (printed here).</summary>
    public static int acedGrDraw(double[] from, double[] to, int color, int highlight)
    {
        Host.HostStart.Output.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Draw: {0} {1} - {2} {3}", from[0], from[1], to[0], to[1]));
        return 5100;
    }
}
