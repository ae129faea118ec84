// Stand-in for the first-person controller kit's StatusEvent (global).
using System;
using UnityEngine.Events;

/// <summary>
/// Raised with the new status and an optional callback that yields IK data for it.
/// </summary>
[Serializable]
public class StatusEvent : UnityEvent<Status, Func<IKData>>
{
}
