using UnityEngine;
using UnityEngine.UI;

public class PersistentObject : MonoBehaviour {

    private void Awake()
    {
        // The object survives every scene load, including Single loads that unload everything
        // else.
        DontDestroyOnLoad(transform.gameObject);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
