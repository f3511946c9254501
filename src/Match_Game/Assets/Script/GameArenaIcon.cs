using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameArenaIcon : MonoBehaviour
{
    private GameObject SceneObjects;
    [SerializeField]
    private GameType gameType;

    public GameObject spriteSelected;
    private bool selected;
    [SerializeField]
    private int arenaID = -1;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //if this UI is selected
        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            //If the selection marker is non empty
            if (spriteSelected != null)
            {
                //Execute once as the UI is selected
                if (!selected)
                {
                    // The grey tint is applied once on entering selection; the flag stops it being
                    // reassigned every frame.
                    spriteSelected.GetComponent<Image>().color = Color.grey;
                    selected = true;
                }
            }
        }
        else
        {
            // Leaving selection clears the flag and restores white, so the next selection tints
            // again.
            selected = false;
            if (spriteSelected != null)
                spriteSelected.GetComponent<Image>().color = Color.white;
        }
    }

    public void loadScene()
    {
        // -1 is the unset default, so an icon with no arena assigned does nothing when clicked.
        if (arenaID != -1)
        {
            ManagerBase<GameManager>.Get().loadGameArena(arenaID);
            ManagerBase<GameManager>.Get().SetGameMode(gameType);
        }
    }
}
