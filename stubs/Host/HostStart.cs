// Stand-in for the CAD host program's start: opens one document (the drawing file named on the
// command line, if any, becomes the working database), loads every assembly in its
// folder, initializes each extension application, collects the [CommandMethod] commands and runs
// the command line. Commands run on the WinForms UI thread; without a display they run on the
// main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;

namespace Host
{
    public static class HostStart
    {
        private static readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<Type, object> commandObjects = new Dictionary<Type, object>();
        private static readonly List<IExtensionApplication> extensions = new List<IExtensionApplication>();
        private static readonly HashSet<Assembly> loaded = new HashSet<Assembly>();

        internal static Control MainControl { get; private set; }

        public static TextReader Input { get; set; } = Console.In;

        // Entries typed by SendStringToExecute, read before the input's next line.
        private static readonly Queue<string> pending = new Queue<string>();
        private static bool running;

        /// <summary>The next entry of the command line: a sent one, else the input's next line.</summary>
        internal static string ReadEntry()
        {
            return pending.Count > 0 ? pending.Dequeue() : Input.ReadLine();
        }

        /// <summary>Types text at the command line (space or line end ends an entry; ^C is dropped): after the running command, or at once.</summary>
        internal static void SendEntries(string text)
        {
            foreach (string entry in text.Replace("\x03", "").Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                pending.Enqueue(entry);
            while (!running && pending.Count > 0)
                RunCommand(pending.Dequeue());
        }
        public static TextWriter Output { get; set; } = Console.Out;

        [STAThread]
        public static int Main(string[] args)
        {
            Control ui = MainControl = CreateUiThreadInvoker();
            if (args.Length > 0)
            {
                try
                {
                    Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase = Autodesk.AutoCAD.DatabaseServices.Database.Read(args[0]);
                }
                catch (System.Exception e)
                {
                    Output.WriteLine("Cannot read the drawing " + args[0] + ": " + e.Message);
                }
            }
            string folder = Path.GetDirectoryName(typeof(HostStart).Assembly.Location);
            // Every DLL in the host's folder is loaded at start, unlike AutoCAD, which loads .NET
            // assemblies only through NETLOAD or demand loading.
            foreach (string file in Directory.GetFiles(folder, "*.dll").OrderBy(f => f, StringComparer.Ordinal))
            {
                try
                {
                    LoadAssembly(Assembly.LoadFrom(file));
                }
                catch (System.Exception e)
                {
                    Output.WriteLine("Cannot load " + Path.GetFileName(file) + ": " + e.Message);
                }
            }
            if (ui == null)
            {
                CommandLine(name => RunCommand(name));
                Terminate();
                return 0;
            }
            Thread reader = new Thread(() =>
            {
                CommandLine(name => ui.Invoke((Action)(() => RunCommand(name))));
                ui.Invoke((Action)(() => { Terminate(); Application.ExitThread(); }));
            });
            reader.IsBackground = true;
            reader.Start();
            Application.Run();
            return 0;
        }

        private static Control CreateUiThreadInvoker()
        {
            try
            {
                Control control = new Control();
                control.CreateControl();
                return control.Handle != IntPtr.Zero ? control : null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        private static void CommandLine(Action<string> run)
        {
            while (true)
            {
                Output.Write("Command: ");
                string line = ReadEntry();
                if (string.IsNullOrWhiteSpace(line))
                    return;
                run(line.Trim());
            }
        }

        /// <summary>Registers the commands of an assembly and initializes its extension applications.</summary>
        public static void LoadAssembly(Assembly assembly)
        {
            if (!loaded.Add(assembly))
                return;
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Module module in assembly.GetModules())
            {
                // Methods are read by their metadata rows: listing a type's methods would make Mono
                // print each signature that names a type missing here (WPF, WF3).
                for (int row = 1; ; row++)
                {
                    MethodBase method;
                    try
                    {
                        method = module.ResolveMethod(0x06000000 | row);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        break;
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                    if (method is MethodInfo info)
                    {
                        foreach (CommandMethodAttribute command in SafeAttributes(info))
                            commands[command.GlobalName] = info;
                    }
                }
            }
            foreach (Type type in types.Where(IsExtensionApplication))
            {
                try
                {
                    IExtensionApplication extension = (IExtensionApplication)Activator.CreateInstance(type);
                    extensions.Add(extension);
                    extension.Initialize();
                }
                catch (System.Exception e)
                {
                    Output.WriteLine("Cannot initialize " + type.FullName + ": " + Message(e));
                }
            }
        }

        /// <summary>Whether a type is an extension application; a type that cannot be loaded (it names a type missing here) is not.</summary>
        private static bool IsExtensionApplication(Type type)
        {
            try
            {
                return !type.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static IEnumerable<CommandMethodAttribute> SafeAttributes(MethodInfo method)
        {
            try
            {
                if (!method.GetCustomAttributesData().Any(a => a.AttributeType == typeof(CommandMethodAttribute)))
                    return new CommandMethodAttribute[0];
                return method.GetCustomAttributes(typeof(CommandMethodAttribute), false).Cast<CommandMethodAttribute>().ToArray();
            }
            catch (System.Exception)
            {
                return new CommandMethodAttribute[0];
            }
        }

        /// <summary>Runs one command by its global name; false when no such command exists.</summary>
        public static bool RunCommand(string name)
        {
            object variable = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(name);
            if (variable != null)
            {
                Output.Write("Enter new value for " + name.ToUpperInvariant() + " <" + variable + ">: ");
                string value = ReadEntry();
                if (!string.IsNullOrEmpty(value))
                    Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(name, value);
                return true;
            }
            MethodInfo method;
            if (!commands.TryGetValue(name, out method))
            {
                Output.WriteLine("Unknown command \"" + name.ToUpperInvariant() + "\".");
                return false;
            }
            Autodesk.AutoCAD.ApplicationServices.Document document = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            document.Editor.PromptCancelled = false;
            bool failed = false;
            bool outer = !running;
            running = true;
            try
            {
                object target = null;
                // One instance of each command class is kept for the whole run, unlike AutoCAD,
                // which creates one per document for a non-static command method.
                if (!method.IsStatic && !commandObjects.TryGetValue(method.DeclaringType, out target))
                    commandObjects[method.DeclaringType] = target = Activator.CreateInstance(method.DeclaringType, true);
                method.Invoke(target, null);
            }
            catch (System.Exception e)
            {
                failed = true;
                Output.WriteLine("Error in " + name + ": " + Message(e));
            }
            finally
            {
                running = !outer;
            }
            document.RaiseCommandOutcome(name.ToUpperInvariant(), failed);
            if (outer)
                SendEntries("");
            return true;
        }

        private static string Message(System.Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            return e.GetType().Name + ": " + e.Message;
        }

        private static void Terminate()
        {
            Autodesk.AutoCAD.ApplicationServices.Application.RaiseBeginQuit();
            foreach (IExtensionApplication extension in extensions)
            {
                try
                {
                    extension.Terminate();
                }
                catch (System.Exception e)
                {
                    Output.WriteLine("Cannot terminate " + extension.GetType().FullName + ": " + Message(e));
                }
            }
            extensions.Clear();
        }
    }
}
