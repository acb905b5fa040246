using UnityEngine;

/// <summary>
/// Follows the player with a look-ahead, a zoom that depends on speed, and an optional shake, all
/// clamped inside the level bounds.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour
{
    public Vector3 referencePosition;
    /// if true, this camera will follow the specified target
    public bool FollowsPlayer { get; set; }

    public bool cameraBoss;
    [Space(10)]
    [Header("Distances")]
    /// the distance the camera will offset from its target when in facing right mode
    public float HorizontalLookDistance = 3f;
    /// the distance the camera will look ahead by when the player moves for a certain time
    public float LookAheadTrigger = .1f;
    [Space(10)]
    [Header("Movement Speed")]
    /// the speed at which the camera will move towards the player when they move
    public float ResetSpeed = 0.5f;
    /// the speed at which the camera will rearrange itself around the target
    public float CameraSpeed = .3f;
    [Space(10)]
    [Header("Camera Zoom")]
    /// the camera's zoom minimum, set when the character is stopped or walking slowly
    [Range(1, 20)]
    public float MinimumZoom = 5f;
    /// the camera's zoom maximum, set when the character is running or falling
    [Range(1, 20)]
    public float MaximumZoom = 10f;
    /// the speed at which the camera zooms in and out
    public float ZoomSpeed = .4f;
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
    protected float _currentZoom;
    protected Camera _camera;
    protected Vector3 _lookDirectionModifier = new Vector3(0f, 0f, 0f);
    bool checkPlayer;
    private Vector3 box;
    private float xMoveDelta;
    /// <summary>
    /// On start, finds where the target player is
    /// </summary>
    protected virtual void Start()
    {
        _camera = GetComponent<Camera>();
        if (!cameraBoss)
        {
            FollowsPlayer = true;
        }
        _currentZoom = MinimumZoom;
        _player = PersistentSingleton<GameManager>.Instance.Player.transform;
        if (_player.GetComponent<Controller>() == null)
        {
            return;
        }
        _controller = _player.GetComponent<Controller>();
        _levelBounds = GameObject.FindGameObjectWithTag("LevelBounds").GetComponent<LevelLimits>();
        _lastPlayerPosition = _player.position;
        // Keeps the starting depth gap to the player, so following never changes the camera's
        // depth.
        _offsetZ = (transform.position - _player.position).z;
        // Unparenting keeps the world position and stops any parent transform from moving the
        // camera.
        transform.parent = null;
        Zoom();
    }
    /// <summary>
    /// Every frame, moves the camera's position towards the player's location
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (!FollowsPlayer)
        {
            return;
        }
        // Zooming every step also refreshes the clamp bounds to match the new orthographic size.
        Zoom();
        float _distanceMoved;
        Vector3 distanceMovedInfo = _player.position - _lastPlayerPosition;
        _distanceMoved = distanceMovedInfo.x;

        // Only horizontal movement counts. A step of more than LookAheadTrigger (0.15 > 0.1, for
        // example) snaps the look-ahead to one unit in the direction of travel. Otherwise it
        // decays toward zero at ResetSpeed per second.
        bool lookAheadTriggered = Mathf.Abs(_distanceMoved) > LookAheadTrigger;
        if (lookAheadTriggered)
        {
            _lookAheadPos = Vector3.right * Mathf.Sign(_distanceMoved);
        }
        else
        {
            _lookAheadPos = Vector3.MoveTowards(_lookAheadPos, Vector3.zero, Time.deltaTime * ResetSpeed);
        }
        Vector3 aheadTargetPos = _player.position + _lookAheadPos + Vector3.forward * _offsetZ + CameraOffset;
        Vector3 newCameraPosition = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref _currentVelocity, CameraSpeed);

        Vector3 shakeOffset = new Vector3(0f, 0f, 0f);
        if (_shakeDuration > 0f)
        {
            shakeOffset = Random.insideUnitSphere * _shakeIntensity * _shakeDuration;
            _shakeDuration -= _shakeDecay * Time.deltaTime;
        }
        newCameraPosition += shakeOffset;

        // The clamp comes after the shake, so shaking cannot show anything beyond the level
        // limits.
        float clampedX = Mathf.Clamp(newCameraPosition.x, _xMin, _xMax);
        float clampedY = Mathf.Clamp(newCameraPosition.y, _yMin, _yMax);
        float z = newCameraPosition.z;
        transform.position = new Vector3(clampedX, clampedY, z);
        // Recorded after moving, so the next step measures one step of player movement.
        _lastPlayerPosition = _player.position;
    }

    /// <summary>
    /// Zooms or unzooms the camera depending on how fast the player is running
    /// </summary>
    protected virtual void Zoom()
    {
        float _speed = Mathf.Abs(_controller.Speed.x);
        float _velocity = 0.0f;
        // Speed 0 gives MinimumZoom and speed 10 gives MaximumZoom, with no clamp above 10.
        // _velocity restarts at 0 on every call.
        _currentZoom = Mathf.SmoothDamp(_currentZoom, (_speed / 10) * (MaximumZoom - MinimumZoom) + MinimumZoom, ref _velocity, ZoomSpeed);
        _camera.orthographicSize = _currentZoom;
        GetLevelBounds();
    }
    protected virtual void GetLevelBounds()
    {
        float height = Camera.main.orthographicSize * 2f;
        float width = height * Camera.main.aspect;
        _xMin = _levelBounds.LeftLimit + width / 2f;
        _xMax = _levelBounds.RightLimit - width / 2f;
        _yMin = _levelBounds.BottomLimit + height / 2f;
        _yMax = _levelBounds.TopLimit - height / 2f;
    }

    /// <summary>
    /// Shakes the camera with the specified parameters
    /// </summary>
    /// <param name="shakeParameters">Shake Parameters.</param>
    public virtual void Shake(Vector3 shakeParameters)
    {
        _shakeIntensity = shakeParameters.x;
        _shakeDuration = shakeParameters.y;
        _shakeDecay = shakeParameters.z;
    }
}
