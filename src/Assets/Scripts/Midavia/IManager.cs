/*
 * Base for managers that register with MetaManager in Start, unregister in OnDestroy and receive
 * both map-creation callbacks.
 */
using UnityEngine;

public abstract class IManager : MonoBehaviour
{
	private void Start()
	{
		MetaManager.Get().Register(this);
	}

	private void OnDestroy()
	{
		MetaManager.Get().Unregister(this);
	}

	/// <summary>
	/// Optional first map-creation pass, run before any manager's OnMapCreated; empty by default.
	/// </summary>
	public virtual void OnMapCreate()
	{
	}

	public abstract void OnMapCreated();
}
