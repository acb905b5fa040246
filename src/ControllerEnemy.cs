using UnityEngine;

/// <summary>
/// The enemies' (and items') mover: each frame it moves its object by the forces set on it under
/// Gravity, and stops it on ground and walls found by rays cast from its BoxCollider2D (the same
/// rays as the player's Controller). CollisionsOff lets it fall through everything.
/// </summary>
public class ControllerEnemy : MonoBehaviour
{
    public float Gravity = -15f;
    /// solid layers: Ground (8) and the pipes' layer 11
    public LayerMask PlatformMask = 1 << 8 | 1 << 11;
    /// layers stood on only from above: Platforms (10), also the layer of frozen enemies
    public LayerMask OneWayPlatformMask = 1 << 10;
    /// the way the walker faces (AISimpleWalk writes it); walls are looked for that way while it stands still
    public float movementDirection;
    public ControllerState State { get; protected set; }

    Vector2 _speed;
    bool _collisions = true;
    BoxCollider2D _box;

    void Awake()
    {
        _box = GetComponent<BoxCollider2D>();
        State = new ControllerState();
    }

    void FixedUpdate()
    {
        _speed.y += Gravity * Time.deltaTime;
        if (_collisions)
        {
            // the rays below look every frame: a box resting on ground is grounded even while a force lifts it
            bool resting = _speed.y > 0 && OnGround();
            Controller.Move(_box, ref _speed, movementDirection, PlatformMask, OneWayPlatformMask, State);
            if (resting) State.IsGrounded = true;
        }
        else
        {
            State.IsGrounded = State.IsCollidingAbove = State.IsCollidingLeft = State.IsCollidingRight = false;
            transform.position += (Vector3)(_speed * Time.deltaTime);
        }
    }

    bool OnGround()
    {
        Bounds b = _box.bounds;
        foreach (RaycastHit2D h in Physics2D.RaycastAll(b.center, Vector2.down, b.extents.y + Controller.Skin, PlatformMask | OneWayPlatformMask))
            if (h.distance > 0 && !h.collider.isTrigger && !h.transform.IsChildOf(transform)) return true;
        return false;
    }

    public void SetForce(Vector2 force) { _speed = force; }
    public void SetHorizontalForce(float x) { _speed.x = x; }
    public void SetVerticalForce(float y) { _speed.y = y; }
    public void AddHorizontalForce(float x) { _speed.x += x; }
    public void AddVerticalForce(float y) { _speed.y += y; }
    public void CollisionsOff() { _collisions = false; }
    public void CollisionsOn() { _collisions = true; }
}
