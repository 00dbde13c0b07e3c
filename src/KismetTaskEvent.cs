using UnityEngine;

/// <summary>
/// event signature for kismet tasks.
/// </summary>
public delegate void KismetTaskEvent();
