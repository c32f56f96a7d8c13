/*
 * Listens for Vuforia tracking status changes on the TrackableBehaviour attached to the same
 * GameObject and reports the first detection to GameRoot. Start registers the handler and
 * OnDestroy unregisters it. OnTrackableStateChanged sends DETECTED, TRACKED and EXTENDED_TRACKED
 * to OnTrackingFound and every other status to OnTrackingLost. The IsScan latch makes ScanSuccess
 * fire only once until it is cleared, which ScanPageUI does for each handler in
 * GameRoot.Instance.list when it opens.
 */
using UnityEngine;
using Vuforia;

public class DefaultTrackableEventHandler : MonoBehaviour,
                                            ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES

    protected TrackableBehaviour mTrackableBehaviour;
    /// <summary>
    /// Latch set on the first found event; while true, later found events do nothing.
    /// </summary>
    private bool isScan;

    #endregion // PRIVATE_MEMBER_VARIABLES

    public bool IsScan
    {
        get
        {
            return isScan;
        }

        set
        {
            isScan = value;
        }
    }


    #region UNTIY_MONOBEHAVIOUR_METHODS

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Without a TrackableBehaviour on this GameObject the handler is never registered and gets
        // no callbacks; OnDestroy makes the same check.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS

    #region PUBLIC_METHODS
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
            OnTrackingFound();
        }
        else if (previousStatus == TrackableBehaviour.Status.TRACKED &&
                 newStatus == TrackableBehaviour.Status.NO_POSE)
        {
            // Only a TRACKED to NO_POSE transition is logged; the other non-found transitions
            // reach OnTrackingLost silently.
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
            OnTrackingLost();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS


    #region PROTECTED_METHODS

    protected virtual void OnTrackingFound()
    {
        if (!IsScan)
        {
            IsScan = true;
            GameRoot.Instance.ScanSuccess(this.gameObject);
        }
    }


    /// <summary>
    /// Empty hook; subclasses may override it.
    /// </summary>
    protected virtual void OnTrackingLost()
    {
    }

    #endregion // PROTECTED_METHODS
}
