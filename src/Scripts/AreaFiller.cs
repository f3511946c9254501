/*
 * Fills the rectangle fillArea with copies of fillPrefab, placed on a grid with random jitter, and
 * passes triggers on to those copies. Awake and SetFillRect both rebuild the grid through Fill.
 * Fill destroys the tracked copies and every child before it spawns new ones. OnTrigger walks the
 * objects list that Fill builds.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaFiller : ITriggerable {

    public Rect fillArea;
    [Range(0, 1)]
    public float randomize = 0f;
    public GameObject fillPrefab;
    public float offsetX = 2f;
    public float offsetY = 2f;

    private List<GameObject> objects = new List<GameObject>();

    void Awake () {
        Fill();
    }

    void Update () {

    }

    public void SetFillRect(Rect rect) {
        this.fillArea = rect;
        Fill();
    }

    public void Fill() {
        foreach (GameObject obj in objects) {
            DestroyImmediate(obj);
        }
        objects.Clear();
        // Walks the children from the last index down, because DestroyImmediate removes each one
        // at once and would shift the later indices.
        for (int i = transform.childCount - 1; i >= 0; i--) {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }

        // offsetX and offsetY must be positive or these loops never end. For example, with min
        // (0,0), max (4,4) and offsets of 2, x and y each take the values 0 and 2, giving four
        // candidate points.
        for (float x = fillArea.min.x; x < fillArea.max.x; x += offsetX) {
            for (float y = fillArea.min.y; y < fillArea.max.y; y += offsetY) {
                Vector3 pos = transform.position;
                // Jitter adds up to randomize times one grid step on each axis, so 0 gives an
                // exact grid.
                pos = new Vector3(pos.x + x + Random.Range(0, randomize) * offsetX, pos.y + y + Random.Range(0, randomize) * offsetY, pos.z);
                if (!fillArea.Contains(pos)) {
                    continue;
                }
                GameObject fillObj = Instantiate(fillPrefab, transform);
                fillObj.transform.position = pos;
                objects.Add(fillObj);
            }
        }
    }
    /// <summary>
    /// Returns true if at least one spawned copy carries an ITriggerable component.
    /// </summary>
    public override bool OnTrigger(Trigger triggeringObject) {
        bool triggered = false;
        foreach (GameObject obj in objects) {
        ITriggerable triggerable = obj.GetComponent<ITriggerable>();
        if (triggerable != null) {
            triggerable.Trigger(triggeringObject);
            triggered = true;
            }
        }
        return triggered;
    }
}
