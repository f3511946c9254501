using UnityEngine;

/// <summary>
/// Runs in edit mode too. It holds a prefab reference and nothing else.
/// </summary>
[ExecuteInEditMode]
public class PrefabInstance : MonoBehaviour {
	//this field stores the prefab and may be overwritten during developement
	public GameObject prefab;

}
