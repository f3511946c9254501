/*
 * Reports whether a spawn marker's area is free of other colliders. OnTriggerStay2D counts
 * overlaps during each physics step. FixedUpdate reads and resets that count, updates the empty
 * flag and colors the sprite green when free and red when blocked.
 */
using UnityEngine;

public class SpawnMarkerBehavior : MonoBehaviour {
    [Tooltip("Read only, changing this value will have no effect")]
    [SerializeField]
    private int debugCollisionCount;

    private int emptyFrames = 0;
    private int collisionCount = 0;
    private SpriteRenderer myRenderer;
    private bool empty = true;
	
	void Start () {
        myRenderer = GetComponent<SpriteRenderer>();
	}
	
	void FixedUpdate () {
        debugCollisionCount = collisionCount;
        if (debugCollisionCount > 0) {
            emptyFrames = 0;
        } else {
            emptyFrames++;
        }
        // The marker counts as empty only after more than five fixed steps in a row without
        // overlaps. Any overlap resets the run.
        empty = emptyFrames > 5;
        if (empty) {
            myRenderer.color = Color.green;
        } else {
            myRenderer.color = Color.red;
        }
        // The count is reset so that each step sees only new overlaps.
        collisionCount = 0;
    }

    private void OnTriggerStay2D(Collider2D collision) {
        collisionCount++;
    }

    public bool IsEmpty() {
        return empty;
    }
}
