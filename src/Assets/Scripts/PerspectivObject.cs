using UnityEngine;

/// <summary>
/// Only holds the replacement references; nothing in this class reads them.
/// </summary>
public class PerspectivObject : MonoBehaviour {
	[Header("If set: replaces this object in certain rotations")]
	public Component ReplaceRotation90;
	public Component ReplaceRotation180;
	public Component ReplaceRotation270;

	// Use this for initialization
	void Start () {	
	}

	// Update is called once per frame
	void Update () {
	}
}
