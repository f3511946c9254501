/*
 * Base for objects that activate others. TriggerTriggerables calls Trigger on the ITriggerable of
 * every listed GameObject, skipping those without one. It then repeats on the parent's Trigger if
 * the parent has one, so a fire climbs the whole chain of nested triggers. The class also keeps
 * one child LineRenderer per triggerable for drawing green elbow-shaped links to them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trigger : MonoBehaviour {

	public List<GameObject> triggerables = new List<GameObject>();

	private List<LineRenderer> lineRenderers = new List<LineRenderer>();

	// Use this for initialization
	protected void Start () {
		initLineRenderers();
	}

	protected void Update () {
	}

	/// <summary>
	/// Earlier line objects are destroyed before rebuilding, so there is exactly one renderer per
	/// triggerable index.
	/// </summary>
	private void initLineRenderers()
	{
		foreach (LineRenderer lineRenderer in lineRenderers) {
			Destroy(lineRenderer.gameObject);
		}
		lineRenderers.Clear();
		for (int i = 0; i < triggerables.Count; i++) {
			GameObject lineRendererObject = new GameObject();
			lineRendererObject.name = "lineRenderer";
			lineRendererObject.transform.parent = this.gameObject.transform;
			lineRenderers.Add(lineRendererObject.AddComponent<LineRenderer>());
		}
	}

	private void UpdateLineRenderers() {
		if (triggerables.Count != lineRenderers.Count) {
			initLineRenderers();
		}
		// Integer division centres the lines: three triggerables get offsets -0.1, 0 and 0.1, and
		// four get -0.2, -0.1, 0 and 0.1.
		for (int i = 0; i < triggerables.Count; i++) {
			// offset = index - half of the length of the list to place them evenly
			// scaled for a reasonable distance
			UpdateLineRenderer(lineRenderers[i], triggerables[i], (i - triggerables.Count / 2) * 0.1f);
		}
	}

	/// <summary>
	/// Four points: out horizontally to the midpoint x, vertically to the target's height, then
	/// across to the target, all shifted by yOffset.
	/// </summary>
	private void UpdateLineRenderer(LineRenderer lineRenderer, GameObject triggerable, float yOffset) {

		float xDifference = triggerable.transform.position.x - this.transform.position.x;

		Vector3[] positions = new Vector3[4];
		positions[0] = new Vector3(this.transform.position.x, this.transform.position.y + yOffset);
		positions[1] = new Vector3(this.transform.position.x + xDifference / 2, this.transform.position.y + yOffset);
		positions[2] = new Vector3(this.transform.position.x + xDifference / 2, triggerable.transform.position.y + yOffset);
		positions[3] = new Vector3(triggerable.transform.position.x, triggerable.transform.position.y + yOffset);

		lineRenderer.positionCount = 4;
		lineRenderer.SetPositions(positions);
		lineRenderer.startWidth = 0.05f;
		lineRenderer.endWidth = 0.05f;
		lineRenderer.startColor = Color.green;
		lineRenderer.endColor = Color.green;
	}

	public void TriggerTriggerables() {
		foreach (var triggered in this.triggerables) {
			// if triggerable is triggerable (yeah, whatever..)
			ITriggerable tri = triggered.GetComponent<ITriggerable>();
			if (tri != null) {
				tri.Trigger(this);
			}
		}

		if (transform.parent != null && transform.parent.gameObject.GetComponent<Trigger>()) {
			transform.parent.gameObject.GetComponent<Trigger>().TriggerTriggerables();
		}
	}
}
