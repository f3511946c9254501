/*
 * Creates and updates the UI: per-player bars go under the object named "Panel", and game-over,
 * pause, join text, countdown and timer widgets go under "Canvas". Both parents are found by name
 * in Awake and looked up again every frame while missing. Most widgets are created on first use
 * and kept in a field, so later calls only update their text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GUIManager : ManagerBase<GUIManager>
{
    public GameObject playerBar;
    private GameObject canvas;
    private GameObject panel;
    [SerializeField]
    private GameObject gameOverPanelPrfb;
    [SerializeField]
    private GameObject GamePausePanelPrfb;
    private GameObject gamePausePnl;
    [SerializeField]
    private GameObject countDownTextPrefab;
    private GameObject countDownText;
    [SerializeField]
    private GameObject gameText;
    private GameObject currentText;
    [SerializeField]
    private GameObject gameModeText;
    private GameObject currentDescription;
    [SerializeField]
    private GameObject gameTimePrefab;
    GameTime gameTime; 

    private float barXOffset = Screen.width / 6;
    private float barYOffset = Screen.height / 7;
    /// <summary>
    /// UI bars keyed by player number, with at most one per number.
    /// </summary>
    private Dictionary<int, GameObject> activePlayersUI = new Dictionary<int, GameObject>();

    private void Awake()
    {
        canvas = GameObject.Find("Canvas");
        panel = GameObject.Find("Panel");
    }

    private void Update()
    {
        if (canvas == null)
            canvas = GameObject.Find("Canvas");
        if (panel == null)
            panel = GameObject.Find("Panel");
    }

    public override void OnMapCreated()
    {
        
    }
    public GameObject CreateUIBar(Player player, Color color)
    {
        if (activePlayersUI.ContainsKey(player.GetPlayerNumber()))
        {
            Debug.LogError("UI Bar already exists for this player");
            // A duplicate request logs an error and returns the existing bar instead of adding
            // another.
            return activePlayersUI[player.GetPlayerNumber()];
        }

        Debug.Log("Creating new UI bar for new player");

        // Passing false keeps the prefab's local layout relative to the panel.
        GameObject playerUI = Instantiate(playerBar, panel.GetComponent<Transform>(), false);
        PlayerUI playerScore = playerUI.GetComponent<PlayerUI>();
        activePlayersUI[player.GetPlayerNumber()] = playerUI;
        playerScore.SetPlayer(player);
        playerScore.SetColor(color);
        return playerUI;

        
    }
    public void DestroyUIBar(Player player)
    {
        if(activePlayersUI.ContainsKey(player.GetPlayerNumber()))
        {
            GameObject GO = activePlayersUI[player.GetPlayerNumber()];
            Destroy(GO);
            activePlayersUI.Remove(player.GetPlayerNumber());
        }
    }

    void OnDestroy()
    {
        
    }

    public void ShowGameOverPanel(string text)
    {
        GameObject GO = Instantiate(gameOverPanelPrfb, canvas.GetComponent<Transform>(), false);
        // The prefab must contain children named WinnerText and PlayAgainButton; selecting the
        // button gives controller or keyboard navigation a starting focus.
        GO.transform.Find("WinnerText").GetComponent<Text>().text = text;
        GameObject button = GO.transform.Find("PlayAgainButton").gameObject;
        EventSystem.current.SetSelectedGameObject(button);
    }

    public void ShowGamePausePanel(bool gamePaused)
    {
        // A true call with no panel open creates one; any call while a panel exists destroys it.
        if (gamePaused && gamePausePnl == null)
        {
            gamePausePnl = Instantiate(GamePausePanelPrfb, canvas.GetComponent<Transform>(), false);
            GameObject button = gamePausePnl.transform.Find("ResumeButton").gameObject;
            EventSystem.current.SetSelectedGameObject(button);

        } else if (gamePausePnl != null)
        {
            Destroy(gamePausePnl);
        }
    }

    public void ShowGameText(string msg, string desc)
    {
        // PlayerManager calls this every frame during the join phase, so existing text objects are
        // reused and only their text is replaced.
        if(currentText == null)
            currentText = Instantiate(gameText, canvas.GetComponent<Transform>(), false);

        if(currentDescription == null)
            currentDescription = Instantiate(gameModeText, canvas.GetComponent<Transform>(), false);

        currentText.GetComponent<Text>().text = msg;
        currentDescription.GetComponent<Text>().text = desc;
    }

    public void destroyGameText()
    {
        if (currentText != null)
            Destroy(currentText);
        if (currentDescription != null)
            Destroy(currentDescription);
    }

    public GameObject getPlayerUI(int playerNumber)
    {
        // Throws KeyNotFoundException when the player has no bar.
        return activePlayersUI[playerNumber];
    }

    public void showCountdown(int sec)
    {
        if (countDownText == null)
        {
            countDownText = Instantiate(countDownTextPrefab, canvas.GetComponent<Transform>(), false);
            // The object removes itself after sec seconds; Unity then treats the field as null, so
            // a later call creates a new one.
            Destroy(countDownText, sec);
        }
        countDownText.GetComponent<Text>().text = sec.ToString();
    }
    public void UpdateGameTime(float seconds)
    {
        if (gameTime == null)
        {
            // Created on the first timer update and kept for later calls.
            gameTime = Instantiate(gameTimePrefab, canvas.GetComponent<Transform>(), false).GetComponent<GameTime>();
        }
        gameTime.UpdateTime(seconds);
    }
    
}
