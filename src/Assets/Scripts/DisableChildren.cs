/*
 * Shows or hides a chosen list of GameObjects: Activate and Deactivate record the wanted state in
 * deactivate and immediately apply it to every entry in objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableChildren : MonoBehaviour
{

	[SerializeField]
	private bool deactivate = true;
	public List<GameObject> objects = new List<GameObject> ();

	public void OnValidate ()
	{
	}

	public void Deactivate ()
	{
		deactivate = true;
		UpdateChildren ();
	}

	public void Activate ()
	{
		deactivate = false;
		UpdateChildren ();
	}

	private void UpdateChildren ()
	{
		foreach (var selfChildren in objects) {
			selfChildren.SetActive (!deactivate);
		}
	}
}
