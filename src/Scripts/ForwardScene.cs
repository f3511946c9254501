/*
 * Starts loading scene forwardSceneId additively and sets the game state to LOADING. Update then
 * polls the load until it is done and calls CreateMap on MetaManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ForwardScene : MonoBehaviour {
    public int forwardSceneId;

    private AsyncOperation operation;

    void Start()
    {
        operation = SceneManager.LoadSceneAsync(forwardSceneId, LoadSceneMode.Additive);
        GameManager.Get().SetState(GameState.LOADING);
    }

    // Update is called once per frame
    void Update()
    {
        if (operation != null && operation.isDone)
        {
            MetaManager.Get().CreateMap();
            // Clearing the operation makes CreateMap run only once.
            operation = null;
        }
    }
}
