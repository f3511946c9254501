using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Unpause : MonoBehaviour
{
    public GameObject spriteSelected;
    private bool selected;

    // Start is called before the first frame update
    void Start()
    {
        // Without a marker the button tints itself, so spriteSelected needs an Image and is never
        // null later.
        if (spriteSelected==null)
        {
            spriteSelected= this.gameObject;
        }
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

    public void UnpauseGame()
    {
        // Pause state is held by GameManager, not by this button.
        ManagerBase<GameManager>.Get().PauseGame(false);
    }
}
