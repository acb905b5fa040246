/*
 * Pans and pinch-zooms an orthographic camera over a level from touch input, keeping the view
 * inside the LevelLimits object tagged LevelBounds. One moving finger drags the camera, and two
 * fingers change orthographicSize between minZoom and MaxZoom. After each size change,
 * GetLevelBounds recomputes the allowed range for the camera centre, and the next drag clamps to
 * that range.
 */
using UnityEngine;

public class CameraMap : MonoBehaviour
{
    public float minZoom;
    public float MaxZoom;
    public float moveSensivityX = 1;
    public float moveSensivityY = 1;
    public bool updateZoomSensivity = true;
    public bool invertMoveX;
    public bool invertMoveY;
    public Camera _camera;
    public float speed;
    private Vector3 _newPos;
    protected LevelLimits _levelBounds;
    protected float _xMin;
    protected float _xMax;
    protected float _yMin;
    protected float _yMax;
    protected float _currentZoom;
    public float speedZoom = 0.05f;

    void Start()
    {
        _levelBounds = GameObject.FindGameObjectWithTag("LevelBounds").GetComponent<LevelLimits>();
        _currentZoom = minZoom;
        _newPos = _camera.transform.position;
        GetLevelBounds();
    }
    void Update()
    {
        if (updateZoomSensivity)
        {
            // Pan speed follows zoom: at size 10 both sensitivities are 2, so a zoomed-out view
            // moves farther for each pixel dragged.
            moveSensivityX = _camera.orthographicSize / 5;
            moveSensivityY = _camera.orthographicSize / 5;
        }

        Touch[] myTouches = Input.touches;
        Debug.Log(myTouches.Length);
        if (myTouches.Length > 0 && myTouches.Length == 1 && myTouches[0].phase == TouchPhase.Moved)
        {
            //Move Function
            Vector2 touchDeltaPosition = myTouches[0].deltaPosition;
            float moveX = (touchDeltaPosition.x * moveSensivityX * Time.deltaTime);
            // Unless inverted, the move is negated so the scene follows the finger instead of the
            // camera.
            moveX = (invertMoveX) ? moveX : moveX * -1;
            float moveY = (touchDeltaPosition.y * moveSensivityY * Time.deltaTime);
            moveY = (invertMoveY) ? moveY : moveY * -1;
            // Only x and y of _newPos are used, and z comes from the camera. _newPos is kept
            // clamped, so a drag back from an edge moves the camera at once.
            _newPos += new Vector3(moveX, moveY, -10);

            float clampedX = Mathf.Clamp(_newPos.x, _xMin, _xMax);
            float clampedY = Mathf.Clamp(_newPos.y, _yMin, _yMax);
            float z = _camera.transform.position.z;
            _newPos = new Vector3(clampedX, clampedY, z);
            _camera.transform.position = new Vector3(clampedX, clampedY, z);
        }
        if (myTouches.Length == 2)
        {
            Touch touchZero = myTouches[0];
            Touch touchOne = myTouches[1];


            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // This is positive when the fingers move together: a previous distance of 300 and a
            // current one of 200, with speedZoom 0.05, add 5 to the size and zoom out.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            _camera.orthographicSize += deltaMagnitudeDiff * speedZoom;

            _camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize, minZoom, MaxZoom);
            GetLevelBounds();
        }
    }
    protected virtual void GetLevelBounds()
    {
        // The limits shrink by half the view: at size 5 and aspect 16:9 the view is 10 by about
        // 17.8, so _xMin is LeftLimit plus about 8.9. Both sizes are read from Camera.main rather
        // than _camera.
        float height = Camera.main.orthographicSize * 2f;
        float width = height * Camera.main.aspect;
        _xMin = _levelBounds.LeftLimit + width / 2f;
        _xMax = _levelBounds.RightLimit - width / 2f;
        _yMin = _levelBounds.BottomLimit + height / 2f;
        _yMax = _levelBounds.TopLimit - height / 2f;
    }
}
