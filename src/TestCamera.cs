/*
 * When the player enters this trigger, shakes the given camera's CameraController, using shake as
 * intensity, duration and decay.
 */
using UnityEngine;

public class TestCamera : MonoBehaviour
{
    public Camera _camera;
    public Vector3 shake;

    void Start()
    {

    }
    void Update()
    {
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            Debug.Log("Cham");
            _camera.GetComponent<CameraController>().Shake(shake);
        }
    }
}
