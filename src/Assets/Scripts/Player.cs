/*
 * Per-player controller that owns a colour, a kill count, powerups and the current cat character.
 * Start picks a colour distinct from the registered players' colours and creates a UI bar. While
 * in game, Update runs a dead/alive cycle that respawns the character through SpawnManager after
 * the game's respawnTime. Ability cooldown getters read components cached at respawn, and
 * OnDestroy releases the cat, the UI bar and the registration.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	[Range(0, 4)]
	[SerializeField]
	private int playerNumber = 1;

	public Texture portrait;
	private PlayerState state = PlayerState.DEAD;
	public GameObject playerCharacter;
	public GameObject pointerPrefab;
	private ShootAbility shootAbi;
	private LinkAbility linkAbi;
	private PushAbility pushAbi;
	public Color color;
	private List<PowerupType> powerups;
	private int kills = 0;
	private GameObject uiWidget = null;

	/// <summary>
	/// Starts far in the past so the first respawn check passes at once: with a respawnTime under
	/// 10, the cat spawns on the first in-game frame.
	/// </summary>
	private float timeOfDeath = -10;

	// Use this for initialization
	void Start () {
		powerups = new List<PowerupType>();
		Dictionary<int, GameObject> players = ManagerBase<PlayerManager>.Get().GetPlayers();
		bool found = false;
		int loops = 0;
		Color newCatColor = Color.black;
		while (loops < 50 && !found) {
			// Random hue angle: three sines 120 degrees apart, each mapped into 0.5..1.0, give a
			// pastel colour, for example about (0.75, 0.97, 0.53) when rand is 0.
			float rand = UnityEngine.Random.Range (0.0f, Mathf.PI * 2);
			float cred = Mathf.Sin (rand) * 0.25f + 0.75f;
			float cgreen = Mathf.Sin (rand + 2*Mathf.PI/3) * 0.25f + 0.75f;
			float cblue = Mathf.Sin (rand + 4*Mathf.PI/3) * 0.25f + 0.75f;

			newCatColor = new Color(cred,cgreen,cblue);
			found = true;
			foreach (var player in players.Values) {
				Color c = player.GetComponent<Player>().color;
				// Rejects the candidate if its summed channel difference from any existing
				// player's colour is under 0.5.
				if(Mathf.Abs(c.r-newCatColor.r) + Mathf.Abs(c.g-newCatColor.g) +Mathf.Abs(c.b-newCatColor.b) < 0.5f) { // needs more distance i think, its the good old color equality vs contrast
					found = false;
				}
			}

			loops++;
		}
		// After 50 rejected tries the last candidate is kept anyway.
		if (!found) {
			Debug.Log("this color algorithm sucks!");
		}
		color = newCatColor;
		if (ManagerBase<GUIManager>.Get () != null) {
			uiWidget = ManagerBase<GUIManager>.Get ().CreateUIBar (this, color);
		} else {
			Debug.LogError("GUIManager is still null");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (ManagerBase<GameManager>.Get().GetState() != GameState.INGAME) {
			return;
		}
		if (uiWidget == null) {
			uiWidget = ManagerBase<GUIManager>.Get ().CreateUIBar (this, color);
		}
		if (state == PlayerState.ALIVE) {
			// A destroyed character compares equal to null, which records the death time and
			// starts the respawn wait.
			if (playerCharacter == null) {
				this.timeOfDeath = Time.time;
				state = PlayerState.DEAD;
			}
		} else if(state == PlayerState.DEAD && Time.time > (this.timeOfDeath + ManagerBase<GameManager>.Get().GetGame().respawnTime)){
			this.RespawnPlayer();
		}
	}

	void RespawnPlayer() {
		playerCharacter = ManagerBase<SpawnManager>.Get ().SpawnCat (playerNumber);
		// SpawnCat may return null; the state then stays DEAD with timeOfDeath unchanged, so the
		// spawn is retried on the next frame.
		if (playerCharacter != null) {
			playerCharacter.GetComponent<SpriteRenderer> ().color = color;
			shootAbi = playerCharacter.GetComponent<ShootAbility> ();
			linkAbi =  playerCharacter.GetComponent<LinkAbility> ();
			pushAbi =  playerCharacter.GetComponent<PushAbility> ();
			state = PlayerState.ALIVE;
		}
	}

	/// <summary>
	/// Powerups behave as a set: adding a type already held returns false, and removing one not
	/// held also returns false.
	/// </summary>
	public bool addPowerup(PowerupType type) {
		if (powerups.Contains (type)) {
			return false;
		} else {
			powerups.Add(type);
			return true;
		}
	}

	public bool removePowerup(PowerupType type) {
		if (!powerups.Contains (type)) {
			return false;
		} else {
			powerups.Remove(type);
			return true;
		}
	}

	public GameObject getCharacter(){
		return playerCharacter;
	}

	public void SetPlayerNumber(int num)
	{
		playerNumber = num;
	}

	public int GetPlayerNumber()
	{
		return playerNumber;
	}
	
	public int GetKills()
	{
		return kills;
	}
	
	public void IncreaseKills()
	{
		kills++;
	}
	
	public void DecreaseKills()
	{
		kills--;
	}

	/// <summary>
	/// These getters read abilities cached by RespawnPlayer, so they need a character to have
	/// spawned at least once.
	/// </summary>
	public float GetShootCD() {
		return shootAbi.cooldown;
	}

	public float GetLinkCD() {
		return linkAbi.cooldown;
	}

	public float GetPushCD() {
		return pushAbi.cooldown;
	}

	public float GetCurrentShootCD() {
		return shootAbi.currentCooldown;
	}
	
	public float GetCurrentLinkCD() {
		return linkAbi.currentCooldown;
	}
	
	public float GetCurrentPushCD() {
		return pushAbi.currentCooldown;
	}

	public PlayerState GetState(){
		return state;
	}

	public void OnDestroy(){
		if (state == PlayerState.ALIVE && ManagerBase<SpawnManager>.Get () != null) {
			ManagerBase<SpawnManager>.Get ().DespawnCat (playerNumber);
		}
		if (ManagerBase<GUIManager>.Get () != null) {
			ManagerBase<GUIManager>.Get ().DestroyUIBar (this);
		}
		if(ManagerBase<PlayerManager>.Get	() != null) {
			ManagerBase<PlayerManager>.Get ().UnregisterPlayer (this);
		}
	}
}
