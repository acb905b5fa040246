using UnityEngine;

/// <summary>
/// Stays near startPos and moves only while shaking. After a shake it drifts back to startPos at
/// ResetSpeed units per second.
/// </summary>
public class CameraBoss : MonoBehaviour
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
    public Vector3 startPos;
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
        // If the player has no Controller, the method returns before _levelBounds is set and
        // before Zoom runs.
        if (_player.GetComponent<Controller>() == null)
        {
            return;
        }
        _controller = _player.GetComponent<Controller>();
        _levelBounds = GameObject.FindGameObjectWithTag("LevelBounds").GetComponent<LevelLimits>();
        _lastPlayerPosition = this.transform.position;
        this.transform.parent = null;
        Zoom();
    }
    /// <summary>
    /// Every frame, shakes the camera or moves it back towards its start position
    /// </summary>
    protected virtual void FixedUpdate()
    {

        // The target is built from the camera's own position, so only _lookAheadPos and
        // CameraOffset shift it. _offsetZ is never assigned in this class and stays 0.
        Vector3 aheadTargetPos = this.transform.position + _lookAheadPos + Vector3.forward * _offsetZ + CameraOffset;
        Vector3 newCameraPosition = Vector3.SmoothDamp(this.transform.position, aheadTargetPos, ref _currentVelocity, CameraSpeed);

        Vector3 shakeOffset = new Vector3(0f, 0f, 0f);
        if (_shakeDuration > 0f)
        {
            // The offset radius shrinks along with _shakeDuration. Example: intensity 0.5,
            // duration 1 and decay 2 fade from a radius of 0.5 to 0 over 0.5 s.
            shakeOffset = Random.insideUnitSphere * _shakeIntensity * _shakeDuration;
            _shakeDuration -= _shakeDecay * Time.deltaTime;
            newCameraPosition += shakeOffset;

            this.transform.position = newCameraPosition;
        }
        else
        {
            // MoveTowards lands exactly on startPos, so this exact comparison turns false once the
            // camera arrives. The z coordinate is moved toward startPos.z as well.
            if (transform.position.x != startPos.x || transform.position.y != startPos.y)
            {
                this.transform.position = Vector3.MoveTowards(transform.position, startPos, Time.deltaTime * ResetSpeed);
            }
        }
    }

    /// <summary>
    /// Zooms or unzooms the camera depending on how fast the player is running
    /// </summary>
    protected virtual void Zoom()
    {
        float _speed = Mathf.Abs(_controller.Speed.x);
        float _velocity = 0.0f;
        // Speed 0 gives MinimumZoom and speed 10 gives MaximumZoom, with no clamp above 10. With 5
        // and 10, speed 4 gives 7. _velocity restarts at 0 on every call.
        _currentZoom = Mathf.SmoothDamp(_currentZoom, (_speed / 10) * (MaximumZoom - MinimumZoom) + MinimumZoom, ref _velocity, ZoomSpeed);
        _camera.orthographicSize = _currentZoom;
        GetLevelBounds();
    }
    /// <summary>
    /// Bounds for the camera centre: half the view is kept inside the limits. orthographicSize 5 at
    /// aspect 16/9 gives height 10 and width about 17.8, so _xMin = LeftLimit + 8.9.
    /// </summary>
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
