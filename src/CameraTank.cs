/*
 * Moves an orthographic camera along x at a fixed speed while tracking the player's y, adding
 * vertical look-ahead, smoothing and shake, and clamping the result to the level bounds. Start
 * caches the player, its Controller and the LevelBounds limits. FixedUpdate then builds a target
 * every physics step. Zoom runs from both; it resizes the view from the player's horizontal speed
 * and recomputes the clamp limits through GetLevelBounds. Shake only stores parameters, which
 * FixedUpdate consumes.
 */
using UnityEngine;

public class CameraTank : MonoBehaviour
{
    public Vector2 speed;
    public bool FollowsPlayer { get; set; }
    public GameObject Mainchar;
    public Vector3 referencePosition;
    public Vector3 CameraOffset;
    protected Transform _player;
    protected Controller _controller;
    protected LevelLimits _levelBounds;
    protected LevelLimits _cameraBounds;
    protected float _xMin;
    protected float _xMax;
    protected float _yMin;
    protected float _yMax;
    protected float _offsetZ;
    protected Vector3 _lastPlayerPosition;
    protected Vector3 _currentVelocity;
    protected Vector3 _lookAheadPos;
    protected float _shakeIntensity;
    protected float _shakeDecay;
    protected float _shakeDuration;
    [Header("Distances")]
    [Space(10)]
    public float HorizontalLookDistance = 3f;
    public float LookAheadTrigger = 0.1f;
    protected Vector3 _lookDirectionModifier = new Vector3(0f, 0f, 0f);
    protected float _currentZoom;
    [Header("Movement Speed")]
    [Space(10)]
    public float ResetSpeed = 0.5f;
    public float CameraSpeed = 0.3f;
    [Header("Camera Zoom")]
    [Space(10)]
    [Range(1, 20)]
    public float MinimumZoom = 5;
    [Range(1, 20)]
    public float MaximumZoom = 10;
    public float ZoomSpeed = 0.4f;
    protected Camera _camera;
    private bool checkPlayer;
    private Vector3 box;
    private float xMoveDelta;
    private Vector3 pos;
    // Use this for initialization
    protected virtual void Start()
    {
        _camera = GetComponent<Camera>();
        FollowsPlayer = true;
        _currentZoom = MinimumZoom;
        _player = PersistentSingleton<GameManager>.Instance.Player.transform;
        if (_player.GetComponent<Controller>() == null)
        {
            return;
        }
        _controller = _player.GetComponent<Controller>();

        _levelBounds = GameObject.FindGameObjectWithTag("LevelBounds").GetComponent<LevelLimits>();
        _lastPlayerPosition = _player.position;
        // Keeps the camera's starting depth offset from the player; it is re-added to every
        // target, so z stays at that distance.
        _offsetZ = (transform.position - _player.position).z;
        transform.parent = null;
        Zoom();
    }

    protected virtual void FixedUpdate()
    {
        // x advances from the camera's own position by speed.x per step, independent of the
        // player; y is the player's current y.
        pos=new Vector3( transform.position.x+speed.x*Time.deltaTime,_player.transform.position.y,0f);

        if (!FollowsPlayer)
        {
            return;
        }
       
        Zoom();

        float distance;
        distance = (_player.position - _lastPlayerPosition).y;
        // Only vertical motion beyond LookAheadTrigger within one step sets the look-ahead to one
        // unit up or down. Otherwise it eases back to zero at ResetSpeed units per second.
        bool playerIsMoving = Mathf.Abs(distance) > LookAheadTrigger;
        if (playerIsMoving)
        {
            _lookAheadPos = Vector3.up * Mathf.Sign(distance);
        }
        else
        {
            _lookAheadPos = Vector3.MoveTowards(_lookAheadPos, Vector3.zero, Time.deltaTime * ResetSpeed);
        }
        Vector3 aheadTargetPos = pos + _lookAheadPos + Vector3.forward * _offsetZ + CameraOffset;
        Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref _currentVelocity, CameraSpeed);
        Vector3 shakeOffset = new Vector3(0, 0, 0);
        if (_shakeDuration > 0)
        {
            // Shake scales with the remaining duration, so it fades as duration drains by
            // _shakeDecay per second. It is added before clamping, so the bounds still apply.
            shakeOffset = Random.insideUnitSphere * _shakeIntensity * _shakeDuration;
            _shakeDuration -= _shakeDecay * Time.deltaTime;
        }
        newPos += shakeOffset;

        float newPosX = Mathf.Clamp(newPos.x, _xMin, _xMax);
        float newPosY = Mathf.Clamp(newPos.y, _yMin, _yMax);
        float newPosZ = newPos.z;

        transform.position = new Vector3(newPosX, newPosY, newPosZ);

        _lastPlayerPosition = _player.position;
    }

    protected virtual void Zoom()
    {
        float absSpeed = Mathf.Abs(_controller.Speed.x);
        float refZoom = 0f;
        // The target size grows linearly with speed. With Min 5 and Max 10, speed 5 gives 5/10*5+5
        // = 7.5 and speed 10 gives 10. Speeds above 10 go past MaximumZoom.
        _currentZoom = Mathf.SmoothDamp(_currentZoom, ((absSpeed / 10) * (MaximumZoom - MinimumZoom) + MinimumZoom), ref refZoom, ZoomSpeed);
        _camera.orthographicSize = _currentZoom;
        GetLevelBounds();

    }
    protected virtual void GetLevelBounds()
    {

        float height = Camera.main.orthographicSize * 2;
        float width = height * Camera.main.aspect;

        // The limits shrink the level by half the view on each side. Orthographic size 5 at aspect
        // 16:9 gives height 10 and width about 17.8, so _xMin is LeftLimit + 8.9.
        _xMin = _levelBounds.LeftLimit + (width / 2);
        _xMax = _levelBounds.RightLimit - (width / 2);

        _yMin = _levelBounds.BottomLimit + (height / 2);
        _yMax = _levelBounds.TopLimit - (height / 2);
    }
    public virtual void Shake(Vector3 shakeParameters)
    {
        // x is the intensity, y the starting duration and z how fast the duration drains per
        // second.
        _shakeIntensity = shakeParameters.x;
        _shakeDuration = shakeParameters.y;
        _shakeDecay = shakeParameters.z;
    }
    public void SetPositionCameraTank(Vector3 position)
    {
        transform.position = new Vector3(position.x, position.y, -10);
    }

}
