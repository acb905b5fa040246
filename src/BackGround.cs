/*
 * Keeps a background strip centred on the main camera's x each frame and scrolls its material's
 * texture horizontally. Only the instance whose Layer is "Layer4" also follows the camera's y.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
    public float rate;
    private float speedMainchar;
    public GameObject _camera;
    public string Layer;
    public int numberLayer;
    private float transformPositionY;
    private float positionCameraX;
    private float sizeCamera;
    // Use this for initialization
    void Start()
    {       
        GetComponent<MeshRenderer>().sortingOrder = numberLayer;
        _camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {

        if ((Layer=="Layer4"))
        {
            transformPositionY = _camera.transform.position.y;
        }
        else 
        {
            transformPositionY = GetComponent<Transform>().position.y;
        }
        transform.position = new Vector3(_camera.transform.position.x, transformPositionY, 0);
        // The % keeps the offset in [0,1) for a positive rate: rate 0.1 at 12 s gives 1.2 % 1 =
        // 0.2.
        Vector2 offset = new Vector2(Time.time * rate % 1.0f, 0);
        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
    public void FindCamera()
    {
        _camera = GameObject.FindGameObjectWithTag("MainCamera");
    }
}
