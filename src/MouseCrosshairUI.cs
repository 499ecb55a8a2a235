/*
 * Shows an Image-based crosshair that follows the mouse whenever the player ship uses mouse input,
 * hiding and confining the system cursor. Otherwise it restores the cursor. Nothing changes until
 * Ship.PlayerShip exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseCrosshairUI : MonoBehaviour
{


    private Image crosshair;
    // Start is called before the first frame update
    void Awake()
    {
        crosshair = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (crosshair != null && Ship.PlayerShip != null)
        {
            crosshair.enabled = Ship.PlayerShip.UsingMouseInput;
            if (crosshair.enabled)
            {
                crosshair.transform.position = Input.mousePosition;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Confined;
            }
            else
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }

        }


    }
}
