/*
 * Keeps a single instance of the assigned prefab as this object's only child, rebuilding it on
 * Awake and whenever dirty is set, including in edit mode. Each rebuild applies the tiling size,
 * laser endpoints and tint to the new instance, and triggers received here are passed on to the
 * instance's triggerable component.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(Trigger))]
public class PrefabWrapper : ITriggerable
{
	public GameObject prefab;
	[HideInInspector]
	public GameObject prefabInstance;
	[HideInInspector]
	public bool dirty;
	public Vector2 tilingSize;
	public Vector2 lazorStart;
	public Vector2 lazorEnd;
	public Color color = Color.white;
	
	void OnValidate ()
	{
	}
	
	void OnEnable ()
	{
	}
	
	void Awake ()
	{
		Rebuild ();
	}
	
	void Update ()
	{
	 	if (dirty)
		{
			Rebuild ();
		}
	}

	public void Rebuild ()
	{
		if (prefabInstance != null)
		{
			DestroyImmediate (prefabInstance);
		}
		
		// Every child is destroyed, not only prefabInstance, so stray copies go too; iterating
		// downward keeps indices valid as children are removed.
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate (transform.GetChild (i).gameObject);
		}
		
		if (prefab != null)
		{
			prefabInstance = Instantiate (prefab, transform);
			prefabInstance.transform.localPosition = Vector2.zero;
			
			if (prefabInstance.GetComponent <SpriteRenderer> ())
			{
				// A zero tilingSize adopts the prefab's own sprite size, so the first rebuild
				// records it and later rebuilds reapply it.
				if (tilingSize == Vector2.zero)
				{
					tilingSize = prefabInstance.GetComponent <SpriteRenderer> ().size;
				}
				else
				{
					prefabInstance.GetComponent <SpriteRenderer> ().size = tilingSize;
				}
			}
			
			if (prefabInstance.GetComponent <LazerWall> ())
			{
				prefabInstance.GetComponent <LazerWall> ().start.transform.localPosition = lazorStart;
				prefabInstance.GetComponent <LazerWall> ().end.transform.localPosition = lazorEnd;
			}
			
			SpriteRenderer[] renderers = prefabInstance.GetComponents <SpriteRenderer> ();
			foreach (SpriteRenderer rend in renderers)
			{
				rend.color = color;
			}
			
			SpriteRenderer[] children = prefabInstance.GetComponentsInChildren <SpriteRenderer> ();
			foreach (SpriteRenderer rend in children)
			{
				// Child renderers on the Distortion layer keep their own color.
				if (rend.gameObject.layer != LayerMask.NameToLayer ("Distortion"))
				{
					rend.color = color;
				}
			}
		}
		
		dirty = false;
	}

	public override bool OnTrigger(Trigger triggeringObject)
	{
		if (prefabInstance != null && prefabInstance.GetComponent<ITriggerable>() != null)
		{
			prefabInstance.GetComponent<ITriggerable>().Trigger(triggeringObject);
			return true;
		}
		return false;
	}
}
