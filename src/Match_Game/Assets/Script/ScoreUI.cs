using System.Collections.Generic;
using UnityEngine;

public class ScoreUI : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// OnGUI can run several times per frame; labels are laid out again on each call, in player
    /// iteration order.
    /// </summary>
    void OnGUI()
    {
        foreach (KeyValuePair<int, GameObject> p in ManagerBase<PlayerManager>.Get().GetPlayers())
        {
            string player_name = p.Value.GetComponent<Player>().name;
            int kills = p.Value.GetComponent<Player>().GetKills();
            GUILayout.Label(player_name + ": " + kills);
        }
    }
}
