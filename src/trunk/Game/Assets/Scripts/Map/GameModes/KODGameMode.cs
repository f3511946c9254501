/*
 * King of the dot rules: starting the game spawns the dot through GameManager, and the first
 * player found with a score at or above scoreToWin wins.
 */
using UnityEngine;

public class KODGameMode : GameMode
{
    public KODGameMode() : this(20) { }
    public KODGameMode(float scoreToWin) : this(scoreToWin, 1) { }
    public KODGameMode(float scoreToWin, float respawnTime)
    {
        gameType = GameType.KINGOFTHEDOT;
        this.respawnTime = respawnTime;
        this.scoreToWin = scoreToWin;
        description = "Get " + scoreToWin + " points by following the dot.";
    }

    private float scoreToWin = 20;
    private KODDot dot;
    private Player winner;

    public override Player GetWinner()
    {
        return winner;
    }

    public override bool IsGameOver()
    {
        if (!gameStarted)
            return false;

        foreach (var pair in playersScore)
        {
            if (pair.Value >= scoreToWin)
            {
                // Iteration stops at the first match, so if several players pass the goal,
                // dictionary order picks the winner.
                winner = PlayerManager.Get().GetPlayer(pair.Key).GetComponent<Player>();
                return true;
            }
        }
        return false;
    }

    protected override void OnGameStart()
    {
        GameManager.Get().InstantiateDot();
    }
}
