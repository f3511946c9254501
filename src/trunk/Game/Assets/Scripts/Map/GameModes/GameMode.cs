/*
 * Base for game modes: StartGame gives every player PlayerManager holds a score of zero, marks the
 * game started and then calls the subclass hook, while subclasses decide game over and the winner.
 */
using System.Collections.Generic;
using UnityEngine;
public abstract class GameMode
{
    public GameMode()
    {
        gameType = GameType.DEATHMATCH;
        respawnTime = 3;
        gameStarted = false;
        playersScore = new Dictionary<int, float>(); 
    }
    
    public GameType gameType { get; protected set;}
    public bool gameStarted { get; private set;}
    public float respawnTime { get; protected set; }
    public string description { get; protected set; }
    protected Dictionary<int, float> playersScore = new Dictionary<int, float>();

    public void StartGame()
    {
        Debug.LogWarning("Starting Game!");
        // A second call only logs, so the hook runs once per instance.
        if (gameStarted)
        {
            Debug.LogError("Tried to star game again!");
            return;
        }
          
        foreach (KeyValuePair<int, GameObject> player in PlayerManager.Get().GetPlayers())
            playersScore[player.Key] = 0;
        gameStarted = true;
        OnGameStart();
    }
    protected abstract void OnGameStart();

    public abstract bool IsGameOver();

    public abstract Player GetWinner();
    
    /// <summary>
    /// Uses the indexer, so playerIdx must be a key seeded by StartGame or set by a subclass;
    /// otherwise this throws KeyNotFoundException.
    /// </summary>
    public virtual void addScore(int playerIdx, float score)
    {
        playersScore[playerIdx] += score;
    }
    public virtual float GetScore(int playerIdx)
    {
        if (playersScore.ContainsKey(playerIdx))
            return playersScore[playerIdx];
        return 0;
    }
}
