using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SwitchScene : MonoBehaviour
{
    public int sceneID;

    public GameObject spriteSelected;
    private bool selected;

    private void Start()
    {
        // Without a marker the button tints itself, so spriteSelected needs an Image and is never
        // null later.
        if (spriteSelected == null)
        {
            spriteSelected = this.gameObject;
        }
    }

    private void Update()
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
                    spriteSelected.GetComponent<Image>().color = Color.grey;
                    selected = true;
                }
            }
        }
        else
        {
            selected = false;
            // Runs every frame while unselected, reassigning white each time.
            spriteSelected.GetComponent<Image>().color = Color.white;
        }
    }


    // On player clicks switch to the next scene
    public void OnPlayerClick()
    {
        ManagerBase<GameManager>.Get().loadScene(sceneID, LoadSceneMode.Single);

        // Removing the button at once prevents a second click on it.
        Destroy(gameObject);
    }

    // To exit the complete session
    public void ExitGame()
    {
        Application.Quit();
    }
}
