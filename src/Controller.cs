using UnityEngine;

/// <summary>
/// The player's mover: each frame it moves its object by Speed under gravity and stops it on the
/// platforms that rays cast from its BoxCollider2D meet. Standing on a MovingPlatforms, it is
/// carried along by the platform's speed.
/// </summary>
public class Controller : MonoBehaviour
{
    /// how far inside the box edges the outer rays start, and how close a surface counts as touched
    public const float Skin = 0.05f;
    /// rays cast per side
    public const int Rays = 3;

    public float Gravity = -30f;
    /// solid layers: Ground (8), and 11, the layer of the pipes (TelePortIn moves a pipe off it to let the player in)
    public LayerMask PlatformMask = 1 << 8 | 1 << 11;
    /// layers stood on only from above: Platforms (10), also the layer of frozen enemies
    public LayerMask OneWayPlatformMask = 1 << 10;
    public bool UseGravity = true;
    public Vector2 Speed;
    public ControllerState State { get; protected set; }

    BoxCollider2D _box;
    MovingPlatforms _platform;

    void Awake()
    {
        _box = GetComponent<BoxCollider2D>();
        State = new ControllerState();
    }

    void FixedUpdate()
    {
        if (UseGravity) Speed.y += Gravity * Time.deltaTime;
        // The platform moved by its speed last frame; the rider follows it now.
        if (_platform != null) transform.position += _platform.SpeedMovingPlatforms * Time.deltaTime;
        Collider2D ground = Move(_box, ref Speed, 0, PlatformMask, OneWayPlatformMask, State);
        _platform = ground != null ? ground.GetComponentInParent<MovingPlatforms>() : null;
    }

    public void SetHorizontalForce(float x) { Speed.x = x; }
    public void SetVerticalForce(float y) { Speed.y = y; }
    public void AddHorizontalForce(float x) { Speed.x += x; }
    public void AddVerticalForce(float y) { Speed.y += y; }

    /// <summary>
    /// Moves the box's object by speed for one frame, first along x (looking toward dirX when it
    /// stands still), then along y, stopping at solid colliders; a one-way layer stops it only when
    /// it goes down. Zeroes the blocked parts of speed, fills state and returns the ground, if any.
    /// </summary>
    internal static Collider2D Move(BoxCollider2D box, ref Vector2 speed, float dirX, int solid, int oneWay, ControllerState state)
    {
        state.IsGrounded = state.IsCollidingAbove = state.IsCollidingLeft = state.IsCollidingRight = false;
        Collider2D hit;
        float sx = speed.x != 0 ? Mathf.Sign(speed.x) : dirX;
        if (sx != 0)
        {
            float dx = Cast(box, new Vector2(sx, 0), Mathf.Abs(speed.x * Time.deltaTime), solid, out hit);
            box.transform.position += new Vector3(sx * dx, 0, 0);
            if (hit != null)
            {
                speed.x = 0;
                if (sx > 0) state.IsCollidingRight = true; else state.IsCollidingLeft = true;
            }
        }
        float sy = speed.y > 0 ? 1 : -1;
        float dy = Cast(box, new Vector2(0, sy), Mathf.Abs(speed.y * Time.deltaTime), sy > 0 ? solid : solid | oneWay, out hit);
        box.transform.position += new Vector3(0, sy * dy, 0);
        if (hit != null)
        {
            speed.y = 0;
            state.IsCollidingAbove = sy > 0;
            state.IsGrounded = sy < 0;
        }
        state.IsFalling = !state.IsGrounded && speed.y < 0;
        return state.IsGrounded ? hit : null;
    }

    /// <summary>
    /// Casts Rays rays from the box's centre line along dir (a unit axis), spread across the box,
    /// and returns how far the box may go: move, or less when a solid collider of mask lies within
    /// move + Skin of its edge (backwards when it has sunk into one). Triggers, the box's own object
    /// and a collider holding a ray's origin are passed through.
    /// </summary>
    static float Cast(BoxCollider2D box, Vector2 dir, float move, int mask, out Collider2D hit)
    {
        Bounds b = box.bounds;
        bool horizontal = dir.x != 0;
        float half = horizontal ? b.extents.x : b.extents.y, spread = (horizontal ? b.extents.y : b.extents.x) - Skin;
        float reach = half + move + Skin;
        hit = null;
        for (int i = 0; i < Rays; i++)
        {
            float o = Mathf.Lerp(-spread, spread, i / (Rays - 1f));
            Vector2 origin = (Vector2)b.center + (horizontal ? new Vector2(0, o) : new Vector2(o, 0));
            foreach (RaycastHit2D h in Physics2D.RaycastAll(origin, dir, reach, mask))
                if (h.distance > 0 && !h.collider.isTrigger && !h.transform.IsChildOf(box.transform))
                {
                    reach = h.distance;
                    hit = h.collider;
                    break;
                }
        }
        return hit == null ? move : Mathf.Min(move, reach - half);
    }
}

/// <summary>
/// What a mover (Controller, ControllerEnemy) met during its last move. The scripts also clear the
/// collision flags themselves.
/// </summary>
public class ControllerState
{
    public bool IsGrounded { get; set; }
    public bool IsFalling { get; set; }
    public bool IsCollidingAbove { get; set; }
    public bool IsCollidingLeft { get; set; }
    public bool IsCollidingRight { get; set; }
}
