/*
 * Keeps a list of the objects with a Rigidbody2D that are inside this trigger, excluding this
 * object. The Contains check prevents duplicate entries, and leaving the trigger removes the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushRangeHandler : MonoBehaviour
{
    public List<GameObject> inRange = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.GetComponent<Rigidbody2D>() == null)
            return;
        if (col.gameObject == gameObject)
            return;
        if (!inRange.Contains(col.gameObject))
        {
            inRange.Add(col.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (inRange.Contains(col.gameObject))
        {
            inRange.Remove(col.gameObject);
        }
    }
}
