using UnityEngine.Events;
using UnityEngine;

/** 
 *  SceneHandler
 *  
 *  This component needs to be present on every map (or every scene that should be affected by gamestates, primarily used for pausing and resuming)
 *  Merely holds the state this scene should be in, it is periodically read out
 **/
public class SceneHandler : MonoBehaviour {
    public Camera currentCamera;
    /// <summary>
    /// Set in the inspector; this class has no setter, only GetState.
    /// </summary>
    [SerializeField]
    private GameState state = GameState.INGAME;

    public GameState GetState() {
        return state;
    }
}
