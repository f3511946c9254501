/*
 * Reads one controller's input every frame into fields that the getters expose to PlayerCharacter.
 * Input axis and button names are built from fixed prefixes plus ctrlNum. The getters only return
 * the values from the last Update and do no reading themselves.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    // Input sectionl
    private bool btnPressedA;
    private bool btnPressedB;
    private bool btnPressedX;
    private bool btnPressedY;
    private bool btnPressedLB;
    private bool btnPressedRB;
    private bool btnPressedLT;
    private bool btnPressedRT;
    private bool btnPressedBack;
    private bool btnPressedStart;

    // Movement section
    private Vector2 movement = new Vector2();

    // Aiming section
    private Vector2 aimDirection = new Vector2();

    // Controller number (1-4, 0 used for nonexistant controller, used for loading key mappings for each controller)
    [Range(0, 4)] public int ctrlNum = 1;
    
    // Start is called before the first frame update
    void Start()
    {   
    }

    // Update is called once per frame
    void Update()
    {
        movement.x = Input.GetAxis("moveHorizontalP" + ctrlNum);
        movement.y = Input.GetAxis("moveVerticalP" + ctrlNum);
        
        // Controller 0 aims with the mouse, from the character toward the cursor's world position.
        if (ctrlNum == 0) {
            var cam = GameManager.Get().currentCamera;
            Vector3 mousePositionVector = cam.ScreenToWorldPoint(Input.mousePosition);
            aimDirection = mousePositionVector - transform.position;
        }
        else {
            aimDirection.x = Input.GetAxis("dirHorizontalP" + ctrlNum);
            aimDirection.y = Input.GetAxis("dirVerticalP" + ctrlNum);
        }
        // After normalizing, aim is a unit vector, or zero when there is no input.
        aimDirection.Normalize();

        btnPressedA = Input.GetButtonDown("buttonAP" + ctrlNum);
        btnPressedB = Input.GetButtonDown("buttonBP" + ctrlNum);
        btnPressedX = Input.GetButtonDown("buttonXP" + ctrlNum);
        btnPressedY = Input.GetButtonDown("buttonYP" + ctrlNum);
        // The bumpers are read as axes and count as pressed above 0.2, so they stay true while
        // held. The face buttons use GetButtonDown and are true only on the press frame.
        btnPressedLB = Input.GetAxis("buttonLBP" + ctrlNum) > 0.2f;
        btnPressedRB = Input.GetAxis("buttonRBP" + ctrlNum) > 0.2f;
        btnPressedBack = Input.GetButtonDown("buttonBackP" + ctrlNum);
        btnPressedStart = Input.GetButtonDown("buttonStartP" + ctrlNum);
        // Both triggers share one axis: below -0.2 counts as LT, above 0.2 counts as RT.
        btnPressedLT = Input.GetAxis("triggersP" + ctrlNum) < -0.2f;
        btnPressedRT = Input.GetAxis("triggersP" + ctrlNum) > 0.2f;
    }

    public Vector2 GetMovement() {
        return movement;
    }

    public Vector2 GetAimDirection() {
        return aimDirection;
    }

    
    public bool getBtnPressedA()
    {
        return btnPressedA;
    }
    
    public bool getBtnPressedB()
    {
        return btnPressedB;
    }
    
    public bool getBtnPressedX()
    {
        return btnPressedX;
    }
    
    public bool getBtnPressedY()
    {
        return btnPressedY;
    }
    
    public bool getBtnPressedLT()
    {
        return btnPressedLT;
    }
    
    public bool getBtnPressedRT()
    {
        return btnPressedRT;
    }

    public bool getBtnPressedLB()
    {
        return btnPressedLB;
    }

    public bool getBtnPressedRB()
    {
        return btnPressedRB;
    }

    public bool getBtnPressedBack()
    {
        return btnPressedBack;
    }
    
    public bool getBtnPressedStart()
    {
        return btnPressedStart;
    }
}
