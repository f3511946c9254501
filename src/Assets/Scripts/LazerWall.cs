/*
 * Draws a jittered laser line between the start and end objects and keeps a box collider stretched
 * along it every frame, and through ExecuteInEditMode also in the editor. OnTrigger flips
 * lazerEnabled. When the beam is enabled it first warms up for warmingLength seconds, faint and
 * with its collider off and particles at both ends, then turns solid and enables the collider.
 * Disabling clears the line and resets the warm-up.
 */
using UnityEngine;
using System;

[ExecuteInEditMode, RequireComponent(typeof(LineRenderer))]
public class LazerWall : ITriggerable {
	public GameObject start;
	public GameObject end;
	public int numberOfLazerPoints = 10;
	public float lazerRandomization = 0.3f;
	public Texture lazerTaxture;
	public bool lazerEnabled = true;
	private float warmingLength = 1;
	public float enableWarming = 0;

	private LineRenderer lineRenderer;
	private Vector3[] lazerPoints;
	private BoxCollider2D lazerCollider;

	// Use this for initialization
	void Start ()
	{
		lineRenderer = GetComponent<LineRenderer> ();
		lineRenderer.sortingLayerName = "Obstacle";
		if (Application.isPlaying) {
			lineRenderer.material.mainTexture = lazerTaxture;
		}
		// The first BoxCollider2D found on this object or its children serves as the beam's
		// hitbox.
		lazerCollider = GetComponentsInChildren<BoxCollider2D> () [0];
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (start == null || end == null) {
			return;
		}
		UpdateLineRenderer ();
		UpdateLaserCollider ();
	}

	void UpdateLineRenderer ()
	{

		if (!lazerEnabled || enableWarming < warmingLength) {
			lazerCollider.enabled = false;
			// warming phase while lazer isent visible
			if (lazerEnabled) {
				enableWarming += Time.deltaTime;
				lineRenderer.positionCount = numberOfLazerPoints;
				start.GetComponent<ParticleSystem> ().enableEmission = true;
				end.GetComponent<ParticleSystem> ().enableEmission = true;
				Color c = lineRenderer.material.color;
				c.a = 0.2f;
				lineRenderer.material.color = c;
			} else {
				// no lazer
				lineRenderer.positionCount = 0;
				enableWarming = 0;
				start.GetComponent<ParticleSystem> ().enableEmission = false;
				end.GetComponent<ParticleSystem> ().enableEmission = false;

				return;
			}
		} else {
			//lazer is enabled and fully on
			lineRenderer.positionCount = numberOfLazerPoints;
			lazerCollider.enabled = true;
			Color c = lineRenderer.material.color;
			c.a = 1;
			lineRenderer.material.color = c;
			start.GetComponent<ParticleSystem> ().enableEmission = false;
			end.GetComponent<ParticleSystem> ().enableEmission = false;
		}

		// Reallocates when UpdateLaserCollider changed the point count during the previous frame.
		if (lazerPoints == null || lazerPoints.Length != numberOfLazerPoints) {
			lazerPoints = new Vector3[numberOfLazerPoints];
			lineRenderer.positionCount = numberOfLazerPoints;
		}
		// Step between points: with start (0,0), end (9,0) and 10 points, dif is (-1,0), so point
		// i lands at x = i, with point 0 on start and point 9 on end before jitter.
		Vector3 dif = start.transform.position - end.transform.position;
		dif /= numberOfLazerPoints - 1;
		for(int i = 0; i < numberOfLazerPoints; i++) {
			lazerPoints[i] = start.transform.position - dif * i;
			lazerPoints[i] += new Vector3(UnityEngine.Random.Range(-lazerRandomization, lazerRandomization), UnityEngine.Random.Range(-lazerRandomization, lazerRandomization));
			lazerPoints[i].z = 0;
		}

		lineRenderer.SetPositions (lazerPoints);


	}

	void UpdateLaserCollider ()
	{
		Vector2 dif = end.transform.position - start.transform.position;

		float dist = dif.magnitude;
		lazerCollider.size = new Vector2 (dist, 0.5f);

		float angle = Mathf.Atan2 (dif.y, dif.x);
		lazerCollider.transform.position = (end.transform.position + start.transform.position) * 0.5f;
		lazerCollider.transform.rotation = Quaternion.Euler (0, 0, angle * Mathf.Rad2Deg);
		// The point count follows beam length and applies from the next frame, overwriting any
		// inspector value: a length of 10 gives 8 points, and anything under 2.5 gives 2. The
		// floor of 2 keeps the division by numberOfLazerPoints - 1 nonzero.
		numberOfLazerPoints = Math.Max(2, (int)(dist * 0.8f));
	}

	public override bool OnTrigger (Trigger triggeringObject)
	{
		lazerEnabled = !lazerEnabled;
		return true;
	}
}
