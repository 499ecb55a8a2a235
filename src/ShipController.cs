using UnityEngine;

public class ShipController : MonoBehaviour
{

    Rigidbody _body; //this object's rigidbody

    // Start is called before the first frame update
    void Start()
    {
        // Locks and hides the cursor for flight control.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        _body = GetComponent<Rigidbody>();
    }

    void OnGUI()
    {
        // This is reapplied on every GUI event, so any other cursor setting lasts only until the
        // next one.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        GUI.Label(new Rect(0f, 0f, 100f, 100f), Mathf.RoundToInt(_body.velocity.magnitude) + " m/s");

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // This pauses the editor player.
            Debug.Break();
        }


    }
}
