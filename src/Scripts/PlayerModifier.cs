using UnityEngine;

// changes the player it is attached to while it exists
public abstract class PlayerModifier : MonoBehaviour
{
    public abstract void Apply();

    public abstract void Remove();

    void Start()
    {
        Apply();
    }

    void OnDestroy()
    {
        Remove();
    }
}
