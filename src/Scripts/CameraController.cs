using System;
using UnityEngine;

// Makes sure the camera component is present, to stop our code bounding if there is no such component attached

[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour {
    
    private Camera cam;              // Cached outside of fucntions for faster operation using GetComp only once in the start

    private float cameraShake = 0;

    public float cameraMoveSpeed = 0.1f; // Speed at which our camera adds new x and y positions for it's own positioning (the closer this is to 1, the faster our camera follows the player. Up to 1)
    public float cameraZoomSpeed = 0.1f; // Analogous

    public float minOrthographicSize = 13; // The minimum zoom out

    public float zoomingBorderExtend = 4;  // How far away should players be from the edge before we zoom out

    private void Start() {
        cam = GetComponent<Camera>();
    }

    public void Shake(float intensity) {
        cameraShake = intensity;
    }

    private void Update() {
        // Seeded with the extreme floats so the first player replaces both min and max.
        Vector2 minPlayerPos = new Vector2(Single.MaxValue, Single.MaxValue);
        Vector2 maxPlayerPos = new Vector2(Single.MinValue, Single.MinValue);
        Vector2 meanPlayerPos = new Vector2(0, 0);

        // Shake decays 0.02 per frame, so a 0.5 shake lasts 25 frames; the follow step below then
        // pulls the offset back.
        if (cameraShake > 0) {
            cam.transform.position = cam.transform.position + new Vector3(UnityEngine.Random.Range(-cameraShake, cameraShake), UnityEngine.Random.Range(-cameraShake, cameraShake), 0);
            cameraShake -= 0.02f;
        }
        
        int playerCount = 0;
        foreach (GameObject player in PlayerManager.Get().GetPlayers().Values) {
            GameObject playerObject = player.GetComponent<Player>().playerCharacter;
            // Players without a character are left out of the mean and the count.
            if (playerObject == null)
                continue;
            Vector2 playerPos = new Vector2(playerObject.transform.position.x, playerObject.transform.position.y);

            meanPlayerPos += playerPos;

            if (playerPos.x > maxPlayerPos.x)
                maxPlayerPos.x = playerPos.x;
            if (playerPos.x < minPlayerPos.x)
                minPlayerPos.x = playerPos.x;

            if (playerPos.y > maxPlayerPos.y)
                maxPlayerPos.y = playerPos.y;
            if (playerPos.y < minPlayerPos.y)
                minPlayerPos.y = playerPos.y;

            playerCount++;
        }
        // no players on map? return
        if (playerCount == 0) return;

        // calculate mean position of players
        meanPlayerPos /= playerCount;
        
        // get camera bounds
        var bounds = OrthographicBounds();
        Vector2 camMin = bounds.min;
        Vector2 camMax = bounds.max;

        // calculate how close the player is to any map border
        // This basically stretches our camera bounds by zoomingBorderExtend amount, making it fit best to our player group. 
        float distToBorderX = Mathf.Max(
                                        camMin.x - (minPlayerPos.x - zoomingBorderExtend),
                                        maxPlayerPos.x - camMax.x + zoomingBorderExtend);
        float distToBorderY = Mathf.Max(
                                        camMin.y - (minPlayerPos.y - zoomingBorderExtend),
                                        maxPlayerPos.y - camMax.y + zoomingBorderExtend);
        // Clamped to [-1, 1] so the size changes by at most cameraZoomSpeed per frame.
        float zoomAmount = Mathf.Max(distToBorderX, distToBorderY);
        if (zoomAmount > 1)
            zoomAmount = 1;
        if (zoomAmount < -1)
            zoomAmount = -1;
        
        // apply zoom amount
        cam.orthographicSize =
            Mathf.Max(minOrthographicSize, cam.orthographicSize + cameraZoomSpeed * zoomAmount);

        // Apply new position relative to last position for smoother camera movement
        cam.transform.position +=
            (new Vector3(meanPlayerPos.x, meanPlayerPos.y, cam.transform.position.z) -
             cam.transform.position) *
            cameraMoveSpeed;
    }
    
    // Calculates the world space bounds of the orthographic camera from the screen corners
    public Bounds OrthographicBounds() {
        Vector3 screenBottomLeft = cam.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 screenTopRight = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        // Depth is flattened so the bounds are centred on the z = 0 play plane.
        screenBottomLeft.z = 0;
        screenTopRight .z = 0;

        return new Bounds((screenBottomLeft + screenTopRight) * 0.5f,
            new Vector3( Mathf.Abs(screenBottomLeft.x - screenTopRight.x),  
                Mathf.Abs(screenBottomLeft.y - screenTopRight.y), 1));
    }
}
