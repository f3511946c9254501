/*
 * Drives the top-level flow of play: it picks a game mode, loads scenes asynchronously, and each
 * frame polls the mode for a finished game and the load operation for completion. Arena loads run
 * in two steps: first scene index 1 in single mode, then the chosen arena added on top.
 * loadingGameArena tells the completion handler which step just ended. After each load the state
 * is copied from the SceneHandler on the object named "Scene". Once a mode reports game over, the
 * winner or tie is shown and movement is locked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : ManagerBase<GameManager>
{
    public Camera currentCamera;
    SceneHandler currentScene;
    /// <summary>
    /// Pending scene load; Update polls it and clears it when done.
    /// </summary>
    AsyncOperation operation;
    [SerializeField]
    GameState state = GameState.INGAME;
    int gameArenaIDToLoad;
    GameMode game;
    Player winner;
    [SerializeField]
    GameObject kodDotPrefab;

    public override void OnMapCreated()
    {
        
    }

    public GameState GetState()
    {
        return state;
    }

    public void SetState(GameState state)
    {
        this.state = state;
    }

    public void SetGameMode(GameType type)
    {
        switch(type)
        {
            case GameType.DEATHMATCH:
                // Arguments differ per mode: deathmatch gets 5, time limit 180 seconds, king of
                // the dot 180 points; an unlisted type leaves the current mode unchanged.
                game = new DeathMatchGameMode(5);
                break;
            case GameType.TIMELIMIT:
                game = new TimeLimitGameMode(180);
                break;
            case GameType.KINGOFTHEDOT:
                game = new KODGameMode(180);
                break;
        }
    }

    bool loadingGameArena;

    //methods
    public void loadScene(int sceneID, LoadSceneMode mode = LoadSceneMode.Single)
    {
        // Cleared so that finishing this load never chains into another arena load.
        loadingGameArena = false;
        operation = SceneManager.LoadSceneAsync(sceneID, mode);
        state = GameState.LOADING;
    }

    public void loadGameArena(int arenaID)
    {
        loadingGameArena = true;
        operation = SceneManager.LoadSceneAsync(1);
        state = GameState.LOADING;
        gameArenaIDToLoad = arenaID;
    }

    void Update()
    {
        if (state == GameState.INGAME && game != null && game.IsGameOver())
        {
            winner = game.GetWinner();
            if (winner == null)
                GUIManager.Get().ShowGameOverPanel("Tie!");
            else
            {
                GUIManager.Get().ShowGameOverPanel("Winner: " + winner.name);
                GUIManager.Get().getPlayerUI(winner.GetPlayerNumber()).GetComponent<PlayerUI>().UpdateScore();
            }
            // Dropping the mode makes this block run only once per game.
            game = null;
            state = GameState.GAMEOVER;
            PlayerManager.Get().PlayersAllowedToMove(false);
        }
            

        if (state == GameState.LOADING && operation != null && operation.isDone)
        {
            operation = null;
            currentScene = GameObject.Find("Scene").GetComponent<SceneHandler>();
            SetState(currentScene.GetState());
            currentCamera = currentScene.currentCamera;
            if (loadingGameArena)
            {
                // Second step: the arena is added to the scene just loaded; loadScene clears the
                // flag, so its completion takes the other branch.
                loadScene(gameArenaIDToLoad, LoadSceneMode.Additive);
                return;
            } else if (state == GameState.INGAME)
            {
                MetaManager.Get().CreateMap();
            }
        }
        // Picks up a scene that started without a tracked load; until an object named Scene
        // exists, the state keeps its serialized value.
        if(currentScene == null)
        {
            GameObject GO = GameObject.Find("Scene");
            if(GO != null)
            {
                currentScene = GameObject.Find("Scene").GetComponent<SceneHandler>();
                SetState(currentScene.GetState());
            }
        }
    }

    public void PauseGame(bool gamePaused)
    {
        int scale;
        if (gamePaused)
            scale = 0;
        else
            scale = 1;
        Time.timeScale = scale;
        GUIManager.Get().ShowGamePausePanel(gamePaused);
    }

    public GameMode GetGame()
    {
        return game;
    }

    public void InstantiateDot()
    {
        Instantiate(kodDotPrefab);
    }
}
