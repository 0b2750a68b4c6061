/*
 * A workflow scheduler that runs work items on a SynchronizationContext, normally the one current
 * when the service was built, so workflows can run on that thread, for example a UI thread. Timed
 * work items use one-shot thread-pool timers keyed by timer id; when a timer fires, the item goes
 * back through the immediate Schedule path.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Workflow.Runtime;
using System.Workflow.Runtime.Hosting;

namespace Autodesk.Gis.Map.Workflow.Services
{
    public sealed class MapSynchronizationContextSchedulerService : WorkflowSchedulerService
    {
        private SynchronizationContext originalContext = null;
        private bool synchronousDispatch = true;
        private Dictionary<Guid, Timer> timers = new Dictionary<Guid, Timer>();

        public MapSynchronizationContextSchedulerService() 
            : this(true) {}

        public MapSynchronizationContextSchedulerService(bool synchronousDispatch)
        {
            // Captures the constructing thread's context; this may be null, in which case each
            // call falls back to the caller's context.
            this.originalContext = SynchronizationContext.Current;
            this.synchronousDispatch = synchronousDispatch;
        }

        public bool SynchronousDispatch
        {
            get { return this.synchronousDispatch; }
        }

        protected override void Schedule(WaitCallback callback, Guid workflowInstanceId)
        {
            // With no context at all, the callback runs inline on the calling thread.
            SynchronizationContext context = (this.originalContext != null) ? this.originalContext : SynchronizationContext.Current;
            if (context != null)
            {
                if (this.SynchronousDispatch)
                {
                    // Send blocks until the callback finishes on the context; Post below queues it
                    // and returns at once.
                    context.Send(e => callback(workflowInstanceId), null);
                }
                else
                {
                    context.Post(e => callback(workflowInstanceId), null);
                }
            }
            else
            {
                callback(workflowInstanceId);
            }
        }

        protected override void Schedule(WaitCallback callback, Guid workflowInstanceId, DateTime whenUtc, Guid timerId)
        {
            DateTime now =DateTime.UtcNow;
            // A due time that is already past gives zero delay, so the item runs immediately.
            TimeSpan delay = (whenUtc > now) ? (whenUtc - now) : TimeSpan.Zero;
            
            this.timers.Add(timerId, new Timer(e => this.Schedule(callback, workflowInstanceId), 
                timerId, delay, new TimeSpan(-1)));
        }

        protected override void Cancel(Guid timerGuid)
        {
            this.timers[timerGuid].Dispose();
            this.timers.Remove(timerGuid);
        }

        /// <summary>
        /// Disposes every pending timer before the base stop logic runs, so no timed item fires
        /// after shutdown.
        /// </summary>
        protected override void OnStopped()
        {
            foreach (Timer t in this.timers.Values)
            {
                t.Dispose();
            }
            this.timers.Clear();

            base.OnStopped();
        }
    }
}
