/*
 * Lets a workflow wait for an AutoCAD command to end, be cancelled or fail by turning the active
 * document's command events into workflow events. Each Monitor method captures the current
 * workflow instance ID, builds a handler that matches the command name case-insensitively, stores
 * it under an upper-cased command and token key in that event's dictionary, and subscribes it to
 * the active document. When a handler matches, it first removes the stored handlers for that
 * command and token from all three dictionaries, so only the first outcome is reported. It then
 * raises the matching service event with a null sender. ExecuteInAutoCAD marshals callbacks to the
 * SynchronizationContext captured when the service was constructed, so construction must happen on
 * the thread whose context should run them.
 */
using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using System.Threading;

namespace Autodesk.Gis.Map.Workflow.Services
{
    //
    // Summary:
    //     Provides properties for command-specific workflow events defined on the AutoCAD command runtime service.
    [Serializable]
    public class AutoCADCommandEventArgs : ExternalDataEventArgs
    {
        /// <summary>
        /// The token is kept alongside the command so each monitored pair can be told apart when
        /// its handlers are unhooked.
        /// </summary>
        string commandToken;
        string command;

        public string CommandToken
        {
            get { return commandToken; }
            set { commandToken = value; }
        }
        public string Command
        {
            get { return command; }
            set { command = value; }
        }
        //
        // Summary:
        //     Initializes a new instance of the AutoCADCommandEventArgs class with an identifier
        //     that links the event with a particular workflow run-time instance.
        //
        // Parameters:
        //   instanceId:
        //     A System.Guid which contains the identifier of a workflow instance.
        public AutoCADCommandEventArgs(Guid instanceId, string command, string commandToken)
            : base(instanceId)
        {
            Command = command;
            CommandToken = commandToken;
            
        }
    }

    //
    // Summary:
    //     Provides events and event handlers that allow a workflow to receive messages about
    //     the status of an AutoCAD command, such as when the command has completed, been
    //     cancelled or has failed.
    internal class AutoCADCommandService :  IAutoCADCommandService
    {
        /// <summary>
        /// This struct is the dictionary key for one monitored command and token pair.
        /// </summary>
        struct AutoCADCommandInfo
        {
            public string Command;
            public string CommandToken;
            public AutoCADCommandInfo(string command, string commandToken)
            {
                Command = command;
                CommandToken = commandToken;
            }
        }

        class CommandComparer : IEqualityComparer<AutoCADCommandInfo>
        {

            #region IEqualityComparer<AutoCADCommandInfo> Members

            public bool Equals(AutoCADCommandInfo first, AutoCADCommandInfo other)
            {
                // Comparison is case-insensitive through ToUpper on both parts. A null Command or
                // CommandToken throws here.
                if ((first.Command.ToUpper() == other.Command.ToUpper()) && (first.CommandToken.ToUpper() == other.CommandToken.ToUpper()))
                    return true;
                return false;
            }

            public int GetHashCode(AutoCADCommandInfo obj)
            {
                // The hash uses the strings as given. Every key built in this class is upper-cased
                // first, so equal keys always hash alike.
                return obj.Command.GetHashCode() + obj.CommandToken.GetHashCode();
            }

            #endregion
        }

        public event EventHandler<AutoCADCommandEventArgs> AutoCADCommandEnded;
        public event EventHandler<AutoCADCommandEventArgs> AutoCADCommandCancelled;
        public event EventHandler<AutoCADCommandEventArgs> AutoCADCommandFailed;
        
        /// <summary>
        /// This holds whatever SynchronizationContext was current when the constructor ran, and
        /// ExecuteInAutoCAD compares against it.
        /// </summary>
        SynchronizationContext originalContext;

        /// <summary>
        /// There is one dictionary per AutoCAD event, so each stored handler can later be
        /// unsubscribed from the right event. Storing the same pair again replaces the dictionary
        /// entry.
        /// </summary>
        Dictionary<AutoCADCommandInfo, CommandEventHandler> commandEndedInfo = new Dictionary<AutoCADCommandInfo, CommandEventHandler>(new CommandComparer());
        Dictionary<AutoCADCommandInfo,CommandEventHandler> commandFailedInfo = new Dictionary<AutoCADCommandInfo, CommandEventHandler>(new CommandComparer());
        Dictionary<AutoCADCommandInfo, CommandEventHandler> commandCancelledInfo = new Dictionary<AutoCADCommandInfo, CommandEventHandler>(new CommandComparer());

        public AutoCADCommandService()
        {
            originalContext = SynchronizationContext.Current;
        }

        public void MonitorAutoCADCommandEnded(string command, string commandToken)
        {
            // The instance ID is read now, on the workflow thread, because the handler runs later
            // from an AutoCAD event, and the closure carries the captured value.
            Guid workflowInstanceId = WorkflowEnvironment.WorkflowInstanceId;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            CommandEventHandler method = (sender, e) => {
                // Only the global command name is compared; the token plays no part in matching.
                if (e.GlobalCommandName.ToUpper() == command.ToUpper())
                {
                    if ((AutoCADCommandEnded != null))
                    {
                        try
                        {
                            // Unhooking comes before the event is raised, so this handler and its
                            // sibling handlers for the same pair do not fire again. Exceptions
                            // from the unhook or from subscribers are swallowed.
                            UnhookAnonymousDelegate(command, commandToken);
                            if (AutoCADCommandEnded != null)
                                AutoCADCommandEnded(null, new AutoCADCommandEventArgs(workflowInstanceId, command, commandToken));
                        }
                        catch (Exception)
                        {
                            
                        }
                    }
                }

            };

            // The key is upper-cased so UnhookAnonymousDelegate builds an equal key from the raw
            // strings.
            commandEndedInfo[new AutoCADCommandInfo(command.ToUpper(), commandToken.ToUpper())] = method;
            doc.CommandEnded += new CommandEventHandler(method);
        }
        public void MonitorAutoCADCommandCancelled(string command, string commandToken)
        {
            Guid workflowInstanceId = WorkflowEnvironment.WorkflowInstanceId;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            CommandEventHandler method = (sender, e) => {
                if (e.GlobalCommandName.ToUpper() == command.ToUpper())
                {
                    if ((AutoCADCommandCancelled != null))
                    {
                        try
                        {
                            // Unhooking first means a later end or failure of the same pair is not
                            // reported after a cancellation.
                            UnhookAnonymousDelegate(command, commandToken);
                            if (AutoCADCommandCancelled != null)
                                AutoCADCommandCancelled(null, new AutoCADCommandEventArgs(workflowInstanceId, command, commandToken));
                        }
                        catch(Exception)
                        {

                        }
                    }
                }
            };
            commandCancelledInfo[new AutoCADCommandInfo(command.ToUpper(), commandToken.ToUpper())] = method;
            doc.CommandCancelled += new CommandEventHandler(method);
        }
        public void MonitorAutoCADCommandFailed(string command, string commandToken)
        {
            Guid workflowInstanceId = WorkflowEnvironment.WorkflowInstanceId;

            Document doc = Application.DocumentManager.MdiActiveDocument;
            CommandEventHandler method = (sender, e) =>{
                if (e.GlobalCommandName.ToUpper() == command.ToUpper())
                {
                    if (AutoCADCommandFailed != null)
                    {
                        try
                        {
                            // Unhooking first means a later end or cancellation of the same pair
                            // is not reported after a failure.
                            UnhookAnonymousDelegate(command, commandToken);
                            if (AutoCADCommandFailed != null)
                                AutoCADCommandFailed(null, new AutoCADCommandEventArgs(workflowInstanceId, command, commandToken));
                        }
                        catch(Exception)
                        {

                        }
                    }
                }
                };
            commandFailedInfo[new AutoCADCommandInfo(command.ToUpper(), commandToken.ToUpper())] = method;
            doc.CommandFailed += new CommandEventHandler(method);
        }
        /// <summary>
        /// All three dictionaries are cleared for the pair, so whichever outcome arrives first
        /// stops the other two monitors.
        /// </summary>
        void UnhookAnonymousDelegate(string command, string commandToken)
        {
            _UnhookAnonymousDelegate(command, commandToken, commandFailedInfo);
            _UnhookAnonymousDelegate(command, commandToken, commandEndedInfo);
            _UnhookAnonymousDelegate(command, commandToken, commandCancelledInfo);
        }
        void _UnhookAnonymousDelegate(string command, string commandToken, Dictionary<AutoCADCommandInfo, CommandEventHandler> commandInfo)
        {
            // The key is built the same upper-cased way as in the Monitor methods.
            AutoCADCommandInfo key = new AutoCADCommandInfo(command.ToUpper(),commandToken.ToUpper());
            if (commandInfo.ContainsKey(key))
            {
                CommandEventHandler method = commandInfo[key];
                if (method != null)
                {
                    Document doc = Application.DocumentManager.MdiActiveDocument;
                    // The dictionary reference identifies which document event the handler was
                    // attached to. Removing a new delegate wrapping the same method works because
                    // delegates compare equal by target and method.
                    if (commandInfo == commandCancelledInfo)
                        doc.CommandCancelled -= new CommandEventHandler(method);
                    else if (commandInfo == commandFailedInfo)
                        doc.CommandFailed -= new CommandEventHandler(method);
                    else
                        doc.CommandEnded -= new CommandEventHandler(method);
                    // The entry is removed only when its stored handler is non-null.
                    commandInfo.Remove(key);
                }
            }
        }

        public void ExecuteInAutoCAD(SendOrPostCallback method, object data)
        {
            // If the caller is not on the captured context, the callback is posted there and this
            // call returns without waiting. Otherwise it runs synchronously through Send on the
            // current context.
            if (SynchronizationContext.Current != originalContext)
            {
                originalContext.Post(method, data);
            }
            else
            {
                SynchronizationContext.Current.Send(method, data);
            }
        }
    }
}
