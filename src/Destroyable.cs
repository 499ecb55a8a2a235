using UnityEngine;

/// <summary>
/// Adding this component adds no behaviour, since both its Unity messages are empty.
/// </summary>
public class Destroyable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
