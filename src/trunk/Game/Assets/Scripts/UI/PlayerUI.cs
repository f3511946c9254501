/*
 * Keeps one player's HUD bar current each frame: it shows the score from the current GameMode, and
 * three cooldown fills computed as the current cooldown over the full cooldown. SetPlayer must be
 * called before the first Update, because Update reads player without a check.
 */
using UnityEngine;
using UnityEngine.UI;

// the HUD bar of one player
public class PlayerUI : MonoBehaviour
{
    public Text scoreText;
    public Image shootCooldown;
    public Image linkCooldown;
    public Image pushCooldown;
    private Player player;

    void Update()
    {
        UpdateScore();
        // While the player has no character, the fill amounts keep their last values.
        if (player.getCharacter() == null)
            return;
        // For example, 0.5 s left of a 2 s cooldown gives a fill of 0.25.
        shootCooldown.fillAmount = player.GetCurrentShootCD() / player.GetShootCD();
        linkCooldown.fillAmount = player.GetCurrentLinkCD() / player.GetLinkCD();
        pushCooldown.fillAmount = player.GetCurrentPushCD() / player.GetPushCD();
    }

    public void SetPlayer(Player player)
    {
        this.player = player;
    }

    public void SetColor(Color color)
    {
        GetComponent<Image>().color = color;
    }

    public GameObject addPowerUp(GameObject iconPrefab)
    {
        return Instantiate(iconPrefab, transform, false);
    }

    public void UpdateScore()
    {
        GameMode game = GameManager.Get().GetGame();
        // With no running game the text keeps its last value; the score is cast to int, which
        // drops any fraction.
        if (game != null)
            scoreText.text = ((int)game.GetScore(player.GetPlayerNumber())).ToString();
    }
}
