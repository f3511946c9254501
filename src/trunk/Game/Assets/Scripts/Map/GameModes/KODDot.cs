/*
 * Moving scoring zone for king of the dot: it spawns at the average position of all player
 * characters, then moves toward a random point inside the map rectangle, choosing a new one every
 * timePerTarget seconds. Each frame it checks its radius for players, and a player is king only
 * when alone in the circle; the king earns points on the active game mode. Nothing runs until the
 * current mode is king of the dot and has started.
 */
using System.Collections.Generic;
using UnityEngine;

public class KODDot : MonoBehaviour
{
    [SerializeField]
    private float radius = 2;
    private Color neutralColor = Color.white;
    public float speed = 5;
    [SerializeField]
    private SpriteRenderer kingZone;
    private Vector2 target = Vector2.zero;
    private bool needTarget = true;
    private float currentTime;
    public float timePerTarget = 5;
    /// <summary>
    /// Points per second of sole occupancy; with the 180-point goal set by GameManager, a player
    /// needs 30 seconds as king.
    /// </summary>
    private const float scoreMultiplier = 6;
    private Rigidbody2D body;

    private Player currentKing;
    private List<Player> playersInCircle;

    // Use this for initialization
    void Start () {
        getInitTarget();
        transform.position = target;
        body = GetComponent<Rigidbody2D>();
        neutralColor = kingZone.color;
        playersInCircle = new List<Player>();
    }
	
	// Update is called once per frame
	void Update () {
        if (GameManager.Get().GetGame() == null || !(GameManager.Get().GetGame().gameType == GameType.KINGOFTHEDOT) || !GameManager.Get().GetGame().gameStarted)
            return;

        Move();

        currentTime += Time.deltaTime;
        if (currentTime >= timePerTarget)
        {
            needTarget = true;
            currentTime = 0;
        }
        // needTarget starts true, so the first active frame replaces the spawn point with a random
        // target.
        if (needTarget)
        {
            getNewTarget();
            needTarget = false;
        }

        if (currentKing != null)
        {
            kingZone.color = currentKing.color;
            // Takes the king's hue but keeps the zone's original alpha.
            kingZone.color = new Color(kingZone.color.r, kingZone.color.g, kingZone.color.b, neutralColor.a);
            // The king found in the previous frame is scored here, before this frame's cast
            // updates it.
            GameManager.Get().GetGame().addScore(currentKing.GetPlayerNumber(), Time.deltaTime * scoreMultiplier);
        }
        else
            kingZone.color = neutralColor;

        // A distance of zero makes the cast a plain overlap test of the circle.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, radius, Vector2.right, 0);

        playersInCircle.Clear();

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.tag == "player")
                playersInCircle.Add(hit.collider.GetComponent<PlayerCharacter>().GetPlayer());
        }

        if (playersInCircle.Count == 1)
            currentKing = playersInCircle[0];
        else
            currentKing = null;
    }

    private void Move()
    {
        if (Vector2.Distance(transform.position, target) < 1)
            body.velocity = Vector2.zero;
        else
            body.velocity = (target - (Vector2)transform.position).normalized * speed;
    }

    private void getNewTarget()
    {
        Rect rect = RandomMapManager.Get().GetMapSize();
        target.x = Random.Range(rect.xMin, rect.xMax);
        target.y = Random.Range(rect.yMin, rect.yMax);
    }

    private void getInitTarget()
    {
        Vector2 initPoint = Vector2.zero;
        foreach (GameObject player in PlayerManager.Get().GetPlayers().Values)
        {
            initPoint += (Vector2)player.GetComponent<Player>().getCharacter().transform.position;
        }
        if (PlayerManager.Get().GetPlayers().Count > 0)
        {
            initPoint /= PlayerManager.Get().GetPlayers().Count;
            target = initPoint;
        }
    }
}
