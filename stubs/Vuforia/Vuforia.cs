// Stand-in for Vuforia: the AR camera is a Behaviour that is on or off, the device keeps the focus
// mode asked for, and image targets hear of status changes that the host reports.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class VuforiaBehaviour : Behaviour
    {
        /// <summary>With the camera off, no target stays tracked.</summary>
        void OnDisable()
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
                go.GetComponent<TrackableBehaviour>()?.ReportStatus(TrackableBehaviour.Status.NO_POSE);
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public FocusMode focusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            focusMode = mode;
            Debug.Log("Focus mode: " + mode);
            return true;
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : Behaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }

        public string TrackableName;
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            return handlers.Remove(handler);
        }

        /// <summary>The host reports what the camera sees; each handler hears of a change.</summary>
        public void ReportStatus(Status newStatus)
        {
            Status previous = CurrentStatus;
            if (previous == newStatus) return;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                EngineLoop.Guard(() => handler.OnTrackableStateChanged(previous, newStatus));
        }
    }
}
