/*
 * Handles joining and the pre-game countdown. While joins are allowed, each controller index below
 * definedInputs can spawn a Player with its start button or remove it with its back button, keyed
 * by that index. When a mode is waiting to start and at least two players are in, a countdown of
 * timeSpanToJoin seconds runs. When it ends, joins close, movement opens and the mode's StartGame
 * is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : ManagerBase<PlayerManager>
{
    public GameObject playerGroup;
    public Player playerPrefab;
    public const float timeSpanToJoin = 5f;
    [HideInInspector]
    public bool playersAllowedToJoin;
    private bool playersAllowedToMove;

    [SerializeField]
    [Range(0, 10)]
    private int definedInputs = 5;

    /// <summary>
    /// Seconds left in the join countdown; if the count drops below two players it stops counting
    /// and keeps the value.
    /// </summary>
    float remainingTimeToJoin = timeSpanToJoin;

    Dictionary<int, GameObject> activePlayers = new Dictionary<int, GameObject>();

    public override void OnMapCreated()
    {
        playersAllowedToJoin = true;
        playersAllowedToMove = false;
    }

    private void Update()
    {
        for (int i = 0; i < definedInputs; ++i)
        {
            if (playersAllowedToJoin && Input.GetButtonUp("buttonStartP" + i) && !activePlayers.ContainsKey(i))
            {
                Player playerObj = Instantiate(playerPrefab);
                if (playerGroup != null)
                    playerObj.transform.parent = playerGroup.transform;
                playerObj.SetPlayerNumber(i);
                playerObj.name = "Player " + (activePlayers.Count + 1);
                activePlayers[i] = playerObj.gameObject;
                // The breaks allow at most one join or leave per frame.
                break;
            }
            if(playersAllowedToJoin && Input.GetButtonUp("buttonBackP" + i) && activePlayers.ContainsKey(i))
            {
                GameObject GO = activePlayers[i];
                UnregisterPlayer(GO.GetComponent<Player>());
                Destroy(GO);
                break;
            }
        }

        if (GameManager.Get().GetGame() != null && !GameManager.Get().GetGame().gameStarted)
        {
            GUIManager.Get().ShowGameText("Press Start To Join", GameManager.Get().GetGame().description);
            if(activePlayers.Count >= 2)
            {
                // Rounding up shows 5 when 4.2 seconds are left and 1 until the timer reaches
                // zero.
                GUIManager.Get().showCountdown(Mathf.CeilToInt(remainingTimeToJoin));
                remainingTimeToJoin -= Time.deltaTime;
                if(remainingTimeToJoin <= 0)
                {
                    playersAllowedToJoin = false;
                    playersAllowedToMove = true;
                    remainingTimeToJoin = timeSpanToJoin;
                    GUIManager.Get().destroyGameText();
                    GameManager.Get().GetGame().StartGame();
                }
            }
        }
    }
    public GameObject GetPlayer(int ctrlNumber)
    {
        // Dictionary indexer: an unknown number throws KeyNotFoundException.
        return activePlayers[ctrlNumber];
    }
    public Dictionary<int, GameObject> GetPlayers()
    {
        // Returns the live dictionary, so callers see later joins and leaves.
        return activePlayers;
    }
    public void UnregisterPlayer(Player player)
    {
        if (activePlayers.ContainsKey(player.GetPlayerNumber()))
        {
            activePlayers.Remove(player.GetPlayerNumber());
        }
    }

    public bool PlayersAllowedToMove()
    {
        return playersAllowedToMove;
    }

    public void PlayersAllowedToMove(bool allowed)
    {
        playersAllowedToMove = allowed;
    }
}
