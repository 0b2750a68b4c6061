/*
 * Declares the workflow runtime service's events and operations, and implements a tracking service
 * that gives every workflow type and instance the same catch-all profile. The runtime asks for a
 * channel per instance, and each Channel forwards every record it is sent to the service's
 * Listener event, together with that instance's TrackingParameters. With no listener attached,
 * records are dropped.
 */
using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;
using System.Workflow.Runtime.Tracking;

namespace Autodesk.Gis.Map.Workflow.Services.Runtime
{
    /// <summary>The workflow runtime service's public face (see MapWorkflowRuntimeService).</summary>
    public interface IMapWorkflowRuntimeService
    {
        event EventHandler<TrackingEventArgs> TrackingEvent;
        event EventHandler<WorkflowEventArgs> WorkflowCreated;
        event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;
        event EventHandler<WorkflowTerminatedEventArgs> WorkflowTerminated;
        event EventHandler<WorkflowEventArgs> WorkflowAborted;
        WorkflowRuntime Runtime { get; }
        void StartRuntime();
        void StopRuntime();
        bool IsStarted { get; }
        int RunningWorkflowCount { get; }
        string CurrentWorkflowFileName { get; }
        bool RunWorkflow(string fileName, Dictionary<string, object> parameters);
    }

    public class TrackingEventArgs : EventArgs
    {
        /// <summary>
        /// Pairs a record with the parameters of the channel that sent it, so a listener can tell
        /// which workflow instance it came from.
        /// </summary>
        public TrackingEventArgs(TrackingRecord record, TrackingParameters parameters)
        {
            TrackingRecord = record;
            TrackingParameters = parameters;
        }

        public TrackingRecord TrackingRecord { get; }
        public TrackingParameters TrackingParameters { get; }
    }

    public delegate void TrackingEventDelegate(object sender, TrackingEventArgs args);

    /// <summary>
    /// Tracks every workflow the runtime runs (its events, each activity's status changes and the
    /// user data the steps track) and hands each record to the listener.
    /// </summary>
    public class MapWorkflowTrackingService : TrackingService
    {
        public event TrackingEventDelegate Listener;

        protected override TrackingChannel GetTrackingChannel(TrackingParameters parameters)
        {
            // Each call gets its own channel, which holds the parameters it was created with.
            return new Channel(this, parameters);
        }

        protected override TrackingProfile GetProfile(Guid workflowInstanceId)
        {
            // Every lookup builds a fresh profile with the same content, whatever the instance or
            // type.
            return Profile();
        }

        protected override TrackingProfile GetProfile(Type workflowType, Version profileVersionId)
        {
            return Profile();
        }

        protected override bool TryGetProfile(Type workflowType, out TrackingProfile profile)
        {
            profile = Profile();
            // Always reports success, so every workflow type is tracked.
            return true;
        }

        protected override bool TryReloadProfile(Type workflowType, Guid workflowInstanceId, out TrackingProfile profile)
        {
            profile = null;
            // Returning false tells the runtime there is no new profile, so the one in use is
            // kept.
            return false;
        }

        private static TrackingProfile Profile()
        {
            // The version is fixed at 1.0, which is safe because the profile never changes or
            // reloads.
            TrackingProfile profile = new TrackingProfile { Version = new Version(1, 0) };
            WorkflowTrackPoint workflowPoint = new WorkflowTrackPoint();
            // Subscribes to every workflow event the enum defines.
            foreach (TrackingWorkflowEvent workflowEvent in Enum.GetValues(typeof(TrackingWorkflowEvent)))
                workflowPoint.MatchingLocation.Events.Add(workflowEvent);
            profile.WorkflowTrackPoints.Add(workflowPoint);
            // Matching Activity with derived types included covers every activity type, and every
            // execution status is added below.
            ActivityTrackingLocation activities = new ActivityTrackingLocation(typeof(Activity)) { MatchDerivedTypes = true };
            foreach (ActivityExecutionStatus status in Enum.GetValues(typeof(ActivityExecutionStatus)))
                activities.ExecutionStatusEvents.Add(status);
            ActivityTrackPoint activityPoint = new ActivityTrackPoint();
            activityPoint.MatchingLocations.Add(activities);
            profile.ActivityTrackPoints.Add(activityPoint);
            UserTrackPoint userPoint = new UserTrackPoint();
            // Object arguments from any Activity, derived types on both sides, match all data that
            // any step tracks.
            userPoint.MatchingLocations.Add(new UserTrackingLocation(typeof(object), typeof(Activity)) { MatchDerivedActivityTypes = true, MatchDerivedArgumentTypes = true });
            profile.UserTrackPoints.Add(userPoint);
            return profile;
        }

        private sealed class Channel : TrackingChannel
        {
            private readonly MapWorkflowTrackingService service;
            private readonly TrackingParameters parameters;

            internal Channel(MapWorkflowTrackingService service, TrackingParameters parameters)
            {
                this.service = service;
                this.parameters = parameters;
            }

            protected override void Send(TrackingRecord record)
            {
                // The delegate is copied to a local first, so a handler removed between the check
                // and the call cannot cause a null call.
                TrackingEventDelegate listener = service.Listener;
                if (listener != null)
                    listener(service, new TrackingEventArgs(record, parameters));
            }

            /// <summary>
            /// Nothing to release: the channel only forwards records.
            /// </summary>
            protected override void InstanceCompletedOrTerminated()
            {
            }
        }
    }
}
