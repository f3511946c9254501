/*
 * Ends a match when any player's kill count reaches killsToWin. Each IsGameOver call copies every
 * player's kills from PlayerManager into playersScore in iteration order and stops at the first
 * player at or above the threshold, who is stored as the winner that GetWinner then returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathMatchGameMode : GameMode
{
    private Player winner;
    private int killsToWin;

    public DeathMatchGameMode(int killsToWin)
    {
        gameType = GameType.DEATHMATCH;
        this.killsToWin = killsToWin;
        description = "Score " + killsToWin + " points by hitting other cats. Try not to be a Kamikatze.";
    }

    public override Player GetWinner()
    {
        return winner;
    }

    public override bool IsGameOver()
    {
        foreach (KeyValuePair<int, GameObject> p in ManagerBase<PlayerManager>.Get().GetPlayers())
        {
            playersScore[p.Key] = p.Value.GetComponent<Player>().GetKills();
            if (playersScore[p.Key] >= killsToWin)
            {
                winner = p.Value.GetComponent<Player>();
                return true;
            }
        }
        return false;
    }

    protected override void OnGameStart()
    {

    }
}
