/*
 * Simulates and draws a rope between a source and a target object as a list of point links
 * rendered by a LineRenderer. Create must be called after source and target are set: it lays links
 * along the straight line, adds the renderer and starts a lifetime taken from the source's
 * LinkAbility. Each frame Update relaxes and moves the links, pins both ends to the objects, pulls
 * the target toward the source, and removes the chain once that lifetime runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinkChain : MonoBehaviour
{
    public GameObject source;
    public GameObject target;
    public Texture lineTexture;
    public Material lineMaterial;
    public Color lineColor;

    /// <summary>
    /// A point stored as a current position p and a previous position p0; its velocity is their
    /// difference, so setting both to the same value stops it.
    /// </summary>
    public class Link
    {
        public Vector2 p;
        public Vector2 p0;

        public Link(float x, float y)
        {
            p.x = x;
            p.y = y;
            p0 = p;
        }

        /// <summary>
        /// Repeats the last step: p0=(0,0) and p=(1,0) become p0=(1,0) and p=(2,0).
        /// </summary>
        public void UpdateMotion()
        {
            // Just make a leap at the velocity...
            Vector2 deltaP = p - p0;
            p0 = p;
            p += deltaP;
        }
    }

    public float linkLength = 0.5f;
    private List<Link> links = new List<Link>();

    // attraction between source and target, in case they are too far away.
    public float forceFactor = 25f;

    public LineRenderer lineRenderer;

    float duration = 2;
    bool created = false;

    // Update is called once per frame
    void Update()
    {
        // Links are simulated before the renderer check, so the rope keeps moving even without a
        // renderer.
        UpdateLinks();
        if (lineRenderer == null)
            return;
        Vector3[] positions = new Vector3[links.Count];
        for (int i = 0; i < links.Count; i++)
            positions[i] = links[i].p;
        lineRenderer.positionCount = links.Count;
        lineRenderer.SetPositions(positions);

        if (source != null && target != null)
        {
            // The force points from the target to the source and grows with distance: a target 4
            // units away gets 4*25 = 100 units of force each frame.
            Vector2 forceDir = source.transform.position - target.transform.position;
            Rigidbody2D otherRB = target.GetComponent<Rigidbody2D>();
            if (otherRB != null)
            {
                otherRB.AddForce(forceDir * forceFactor);
            }
        }

        // Only Create sets created, so the countdown starts once the chain exists.
        if (created)
        {
            duration -= Time.deltaTime;
            if (duration < 0)
                Destroy();
        }
    }

    Link CreateLink(Vector2 position)
    {
        Link link = new Link(position.x, position.y);
        links.Add(link);
        return link;
    }

    void UpdateLinks()
    {
        Link prevLink = null;
        float resistance = 1; // Lower resistance makes chain wobblier
        // first update constants
        foreach (Link link in links)
        {
            if (prevLink != null)
            {
                Vector2 deltaP = prevLink.p - link.p;
                // Each adjacent pair moves toward each other by half their gap times resistance.
                // With resistance 1, points at (0,0) and (2,0) both become (1,0). Later pairs use
                // positions already moved by earlier ones.
                link.p += deltaP * 0.5f * resistance;
                prevLink.p -= deltaP * 0.5f * resistance;
            }
            prevLink = link;
        }
        // then update links
        foreach (Link link in links)
        {
            link.UpdateMotion();
        }
        // Update ends
        if (links.Count == 0)
            return;
        if (source != null)
        {
            // Ends are pinned after the motion step, and p0 is set to p so the pinned points carry
            // no velocity into the next frame.
            links[0].p = source.transform.position;
            links[0].p0 = links[0].p;
        }
        if (target != null)
        {
            links[links.Count - 1].p = target.transform.position;
            links[links.Count - 1].p0 = links[links.Count - 1].p;
        }
    }

    void CreateLineRenderer()
    {
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.sortingLayerName = "Obstacle";
        lineRenderer.receiveShadows = false;
        lineRenderer.startWidth = 1f;
        lineRenderer.endWidth = 1f;
        lineRenderer.textureMode = LineTextureMode.Stretch;
        lineRenderer.material = lineMaterial;
        lineRenderer.material.mainTexture = lineTexture;
        lineRenderer.startColor = lineColor;
        lineRenderer.endColor = lineColor;
    }

    public void Create()
    {
        Vector2 dir = target.transform.position - source.transform.position;
        float distance = dir.magnitude;
        dir.Normalize();

        float x = 0;
        // Example: distance 1.2 and linkLength 0.5 place links at 0, 0.5 and 1.0, then one at the
        // target, four in all. At distance 0 only the target link exists.
        while (x < distance)
        {
            CreateLink(new Vector2(source.transform.position.x, source.transform.position.y) + x * dir);
            x += linkLength;
        }
        CreateLink(target.transform.position);

        CreateLineRenderer();
        // The source must carry a LinkAbility; its duration replaces the default of 2.
        duration = source.GetComponent<LinkAbility>().duration;
        created = true;
    }

    public void Destroy()
    {
        links.Clear();
        Destroy(lineRenderer);
        // Only the renderer and this component are removed; the GameObject remains.
        Destroy(this);
    }
}
