/*
 * Serializable per-side settings: a connectivity state and whether a border is drawn.
 */
using System;
using UnityEngine;

[Serializable]
public class Connectivity
{
	public ConnectivityState connectivity = ConnectivityState.connected1;
	public bool hasBorder = true;
}
