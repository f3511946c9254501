/*
 * Timed mode: every IsGameOver call counts the limit down by the frame time, shows it, and copies
 * each player's kills into the scores. When time runs out, the one top scorer wins, and a shared
 * top score gives no winner.
 */
using UnityEngine;

public class TimeLimitGameMode : GameMode
{
    public TimeLimitGameMode(float limit)
    {
        gameType = GameType.TIMELIMIT;
        timeLimit = limit;
        description = "Score the most points in " + timeLimit + " seconds by hitting other cats. Try not to be a Kamikatze.";
    }

    private float timeLimit;
    private Player winner;

    public override Player GetWinner()
    {
        return winner;
    }

    public override bool IsGameOver()
    {
        if (!gameStarted)
            return false;

        // Counting down assumes IsGameOver is polled once per frame, as GameManager.Update does.
        timeLimit -= Time.deltaTime;
        GUIManager.Get().UpdateGameTime(timeLimit);

        foreach (var pair in PlayerManager.Get().GetPlayers())
        {
            playersScore[pair.Key] = pair.Value.GetComponent<Player>().GetKills();
        }

        if (timeLimit < 0)
        {
            bool foundEqual = false;

            int highestKey = 1;
            float highestValue = int.MinValue;

            foreach (var pair in PlayerManager.Get().GetPlayers())
            {
                
                // Example: scores 3, 5, 5 in order set the high to 3, then 5, then flag a tie;
                // scores 5, 5, 7 flag a tie that the 7 clears.
                if (playersScore[pair.Key] == highestValue)
                    foundEqual = true;
                else if (playersScore[pair.Key] > highestValue)
                {
                    highestKey = pair.Key;
                    highestValue = playersScore[pair.Key];
                    foundEqual = false;
                }
            }
            
            if (!foundEqual)
                winner = PlayerManager.Get().GetPlayer(highestKey).GetComponent<Player>();
            else
            {
                winner = null;
            }  
            return true;
        }
        return false;
    }

    protected override void OnGameStart()
    {
        
    }
}
