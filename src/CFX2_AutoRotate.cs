using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3(0,40,0);

    // Update is called once per frame
    void Update()
    {
        // Degrees per second on each axis; the default turns 40 degrees a second around Y.
        transform.Rotate(speed * Time.deltaTime);
    }
}
