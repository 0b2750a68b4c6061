// Stand-in for the CAD host's application services (Autodesk.AutoCAD.ApplicationServices): the
// application object, its one open document and the user profile, which is kept in memory.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager
        {
            get { return Core.Application.DocumentManager; }
        }

        public static UserConfigurationManager UserConfigurationManager { get; } = new UserConfigurationManager();

        public static Autodesk.AutoCAD.Windows.Window MainWindow { get; } = new Autodesk.AutoCAD.Windows.Window();

        /// <summary>The host's preferences (Interop.AcadPreferences).</summary>
        public static object Preferences { get; } = new Autodesk.AutoCAD.Interop.AcadPreferences();

        /// <summary>Redraws the host's screen (nothing to redraw here).</summary>
        public static void UpdateScreen()
        {
        }

        /// <summary>Raised when the host begins to quit (at the end of its input), before the extensions terminate.</summary>
        public static event EventHandler BeginQuit;

        internal static void RaiseBeginQuit()
        {
            if (BeginQuit != null)
                BeginQuit(null, EventArgs.Empty);
        }

        private static readonly Dictionary<string, object> systemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "WSCURRENT", "" },
        };

        /// <summary>Raised when a system variable is set.</summary>
        public static event SystemVariableChangedEventHandler SystemVariableChanged;

        /// <summary>A system variable's value (MENUNAME: the preferences' menu file; WSCURRENT: the current workspace), or null for no such variable.</summary>
        public static object GetSystemVariable(string name)
        {
            if (string.Equals(name, "MENUNAME", StringComparison.OrdinalIgnoreCase))
                return ((Autodesk.AutoCAD.Interop.AcadPreferences)Preferences).Files.MenuFile;
            object value;
            return systemVariables.TryGetValue(name, out value) ? value : null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            if (string.Equals(name, "MENUNAME", StringComparison.OrdinalIgnoreCase))
                ((Autodesk.AutoCAD.Interop.AcadPreferences)Preferences).Files.MenuFile = Convert.ToString(value);
            else if (systemVariables.ContainsKey(name))
                systemVariables[name] = value;
            else
                throw new ArgumentException("No system variable " + name + ".");
            if (SystemVariableChanged != null)
                SystemVariableChanged(null, new SystemVariableChangedEventArgs(name.ToUpperInvariant(), true));
        }

        /// <summary>The host's commands as WPF commands (each types its name at the command line).</summary>
        public static UIBindings UIBindings { get; } = new UIBindings();

        /// <summary>The host's version.</summary>
        public static Version Version { get; } = new Version(18, 0);

        /// <summary>Help is not shown here: the file and topic are printed.</summary>
        public static void InvokeHelp(string helpFile, string helpTopic)
        {
            Host.HostStart.Output.WriteLine("Help: " + helpFile + " " + helpTopic);
        }

        /// <summary>Shows a form modal to the host window with the given handle.</summary>
        public static DialogResult ShowModalDialog(IntPtr owner, Form formToShow)
        {
            Control ownerControl = Control.FromHandle(owner);
            return ownerControl != null ? formToShow.ShowDialog(ownerControl) : formToShow.ShowDialog();
        }
    }

    public sealed class DocumentCollection
    {
        internal DocumentCollection()
        {
        }

        public Document MdiActiveDocument { get; internal set; } = new Document(null);

        /// <summary>The document of a drawing: the one document, whose drawing is the working one.</summary>
        public Document GetDocument(Autodesk.AutoCAD.DatabaseServices.Database database)
        {
            return database == Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase ? MdiActiveDocument : null;
        }
    }

    public sealed class Document
    {
        private readonly string name;

        internal Document(string name)
        {
            this.name = name ?? "Drawing1.dwg";
        }

        /// <summary>The drawing file's name (the name the document was opened with while the drawing has no file).</summary>
        public string Name
        {
            get
            {
                string file = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase.Filename;
                return string.IsNullOrEmpty(file) ? name : System.IO.Path.GetFileName(file);
            }
        }

        public Editor Editor { get; } = new Editor();

        /// <summary>Types the text at the command line: after the running command, else at once (a space or line end ends an entry).</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            Host.HostStart.SendEntries(command);
        }

        /// <summary>Locks the document for changes made outside a command (nothing else changes it here).</summary>
        public DocumentLock LockDocument()
        {
            return new DocumentLock();
        }

        /// <summary>Raised after a command of the command line: ended, cancelled at a prompt, or failed (it threw).</summary>
        public event CommandEventHandler CommandEnded;
        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandFailed;

        internal void RaiseCommandOutcome(string globalCommandName, bool failed)
        {
            CommandEventHandler handler = failed ? CommandFailed : Editor.PromptCancelled ? CommandCancelled : CommandEnded;
            if (handler != null)
                handler(this, new CommandEventArgs(globalCommandName));
        }

        /// <summary>The document's drawing (the host's working database).</summary>
        public Autodesk.AutoCAD.DatabaseServices.Database Database
        {
            get { return Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase; }
        }
    }

    public sealed class DocumentLock : IDisposable
    {
        internal DocumentLock()
        {
        }

        public void Dispose()
        {
        }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string name, bool changed)
        {
            Name = name;
            Changed = changed;
        }

        public string Name { get; }
        public bool Changed { get; }
    }

    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    public sealed class UIBindings
    {
        internal UIBindings()
        {
        }

        public CommandBindings Commands { get; } = new CommandBindings();
    }

    public sealed class CommandBindings
    {
        internal CommandBindings()
        {
        }

        public System.Windows.Input.ICommand this[string name]
        {
            get { return new HostCommand(name); }
        }

        private sealed class HostCommand : System.Windows.Input.ICommand
        {
            private readonly string name;

            internal HostCommand(string name)
            {
                this.name = name;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                Application.DocumentManager.MdiActiveDocument.SendStringToExecute(name + "\n", true, false, true);
            }
        }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string globalCommandName)
        {
            GlobalCommandName = globalCommandName;
        }

        public string GlobalCommandName { get; }
    }

    public sealed class UserConfigurationManager
    {
        private readonly ConfigurationSection currentProfile = new ConfigurationSection();

        internal UserConfigurationManager()
        {
        }

        public IConfigurationSection OpenCurrentProfile()
        {
            return currentProfile;
        }
    }

    public interface IConfigurationSection
    {
        bool ContainsSubsection(string name);
        IConfigurationSection CreateSubsection(string name);
        IConfigurationSection OpenSubsection(string name);
        object ReadProperty(string name, object defaultValue);
        void WriteProperty(string name, object value);
        void Close();
    }

    internal sealed class ConfigurationSection : IConfigurationSection
    {
        private readonly Dictionary<string, ConfigurationSection> subsections = new Dictionary<string, ConfigurationSection>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public bool ContainsSubsection(string name)
        {
            return subsections.ContainsKey(name);
        }

        public IConfigurationSection CreateSubsection(string name)
        {
            if (ContainsSubsection(name))
                throw new InvalidOperationException("The subsection " + name + " already exists.");
            return subsections[name] = new ConfigurationSection();
        }

        public IConfigurationSection OpenSubsection(string name)
        {
            ConfigurationSection section;
            return subsections.TryGetValue(name, out section) ? section : null;
        }

        public object ReadProperty(string name, object defaultValue)
        {
            object value;
            return properties.TryGetValue(name, out value) ? value : defaultValue;
        }

        public void WriteProperty(string name, object value)
        {
            properties[name] = value;
        }

        public void Close()
        {
        }
    }
}
