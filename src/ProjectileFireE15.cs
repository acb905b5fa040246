using UnityEngine;
using DG.Tweening;

/// <summary>
/// One of the three fireballs FireE15 throws: it flies for duration seconds at speed (x mirrored
/// by the direction) in one arc rising height above its straight path, then goes.
/// </summary>
public class ProjectileFireE15 : MonoBehaviour {
    public float duration = 1f;
    private Vector3 speed;
    private float direction;
    private float height;

    void Start () {
        transform.DOJump(transform.position + new Vector3(speed.x * direction, speed.y, 0f) * duration, height, 1, duration);
        Destroy(gameObject, duration);
    }

    public void SetValue (Vector3 speed) {
        this.speed = speed;
    }

    public void SetDirection (float direction) {
        this.direction = direction;
    }

    public void SetHeight (float h) {
        height = h;
    }
}
