/*
 * Moves one spawned fish along a single DOTween jump arc from where it appears, mirrors it to face
 * the jump, and destroys it once it has dropped 4.5 units below its start. The trigger handler
 * only raises flags, and Update turns them into a freeze or a death. A freeze pauses the arc and
 * encases the fish in ice for six seconds. A death pauses the arc and hands the fish to its
 * physics body. The arc is never resumed, so after a thaw or a death only the rigidbody moves the
 * fish.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FishFly : MonoBehaviour {
    Sequence myAnim;
    float StartPositionY;
    Vector2 endValue;
    GameObject CloneIce;
    public GameObject CubeIce;

    public float DistanceJumpX;
    public float distanceCubeIce;
    public float JumpPower;
    public float TimeDuration;

    public bool FishFrozen;
    public bool startJump;
    public bool startDie;
    public bool FishCubeIce;
    public bool Die;
    public bool checkEnemyE00;
    tk2dSpriteAnimator animator;
    bool checkSoundDie;
    public AudioClip soundDie;
    // Use this for initialization
    void Start() {
        // The spawner sets DistanceJumpX right after Instantiate, and Unity runs Start later,
        // before the first Update, so the value is already in place here. The target lies 5 units
        // below the start, past the 4.5-unit drop at which Update destroys the fish.
        animator = GetComponent<tk2dSpriteAnimator>();
        StartPositionY = transform.position.y;
        endValue = new Vector2(transform.position.x + DistanceJumpX, transform.position.y - 5);

    }

    // Update is called once per frame
    void Update() {
        if (transform.position.y <= StartPositionY - 4.5f) {
            Destroy(gameObject);

        }
        // startJump lets this launch happen once per fish: one arc of height JumpPower over
        // TimeDuration seconds after a 0.05 s delay, and SetLoops(1) means it does not repeat.
        if (myAnim == null || !myAnim.IsPlaying()) {
            if (!startJump) {
                startJump = true;
                myAnim = transform.DOJump(endValue, JumpPower, 1, TimeDuration, false).SetLoops(1, LoopType.Yoyo).SetDelay(.05f).SetAutoKill(true).Play();
            }
        }
        // Zero or positive jumps, which the spawner gives when the player is on its right, get x
        // scale -1.
        if (DistanceJumpX >= 0) {
            transform.localScale = new Vector3(-1, 1, 1);
        } else {
            transform.localScale = new Vector3(1, 1, 1);
        }
        // FishCubeIce stops a second freeze. FishFrozen is cleared here, so a kill that arrives in
        // the same frame also runs the death branch below. A kinematic body keeps gravity and
        // forces off the fish while it is in ice.
        if (FishFrozen && !FishCubeIce) {
            GetComponent<Rigidbody2D>().isKinematic = true;
            animator.Play("Frozen");
            myAnim.Pause();
            FishCubeIce = true;
            FishFrozen = false;
            Ice();
            StartCoroutine("WaitForFrozen");
            GetComponent<BoxCollider2D>().enabled = false;
        }
        // Death pauses the arc and makes the body non-kinematic so physics takes over, and the
        // drop check at the top of Update destroys the fish once it falls 4.5 below its start.
        // checkSoundDie limits the sound to a single play.
        if (startDie && !FishFrozen) {
            animator.Play("Die");
            myAnim.Pause();
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<BoxCollider2D>().enabled = false;
            startDie = false;
            Die = true;
            if (!checkSoundDie) {
                checkSoundDie = true;
                if (soundDie != null) {
                    PersistentSingleton<SoundsManager>.Instance.PlaySound(soundDie, transform.position);                   
                }
            }
        }

    }
    /// <summary>
    /// Only sets flags for Update to act on. Every check runs, so several matching cases just set
    /// the same flag. ProjectileB is read without a null check, so anything tagged ProjectileMain
    /// needs that component.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "KillAll") {
            startDie = true;
        }
        if (collider.tag == "ProjectileMain") {
            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire") {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !FishCubeIce) {
                FishFrozen = true;
            }
        }
        if (collider.tag == "Kill") {
            startDie = true;
        }
        if (collider.tag == "Enemy") {
            // checkEnemyE00 lets the EnemyE00 RunFast case fire once per fish; the other enemy
            // cases have no such latch.
            if (collider.gameObject.GetComponent<EnemyE00>() != null && !checkEnemyE00 && collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast) {
                checkEnemyE00 = true;
                startDie = true;
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE01>() != null && collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE00>() != null && collider.gameObject.GetComponent<EnemyE00>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE01>() != null && collider.gameObject.GetComponent<EnemyE01>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE02>() != null && collider.gameObject.GetComponent<EnemyE02>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE04>() != null && collider.gameObject.GetComponent<EnemyE04>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE06>() != null && collider.gameObject.GetComponent<EnemyE06>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE07>() != null && collider.gameObject.GetComponent<EnemyE07>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE07B>() != null && collider.gameObject.GetComponent<EnemyE07B>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE10>() != null && collider.gameObject.GetComponent<EnemyE10>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE11>() != null && collider.gameObject.GetComponent<EnemyE11>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE12>() != null && collider.gameObject.GetComponent<EnemyE12>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE15>() != null && collider.gameObject.GetComponent<EnemyE15>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE13>() != null && collider.gameObject.GetComponent<EnemyE13>().EnemyState.Frozen) {
                startDie = true;
            }
            if (collider.gameObject.GetComponent<EnemyE14>() != null && collider.gameObject.GetComponent<EnemyE14>().EnemyState.Frozen) {
                startDie = true;
            }
        }
    }
    /// <summary>
    /// The cube is turned 90 degrees about z and parented to the fish so it moves with it. It sits
    /// distanceCubeIce above the fish and is destroyed after 6 s, the same span WaitForFrozen
    /// waits.
    /// </summary>
    public void Ice() {
        CloneIce = Instantiate(CubeIce, transform.position, Quaternion.Euler(0, 0, 90));
        Vector3 iceCubePosition = new Vector3(transform.position.x, transform.position.y + distanceCubeIce, transform.position.z);
        CloneIce.transform.SetParent(this.transform);
        CloneIce.transform.position = iceCubePosition;
        Destroy(CloneIce, 6);

    }
    public void ReturnIdle() {
        animator.Play("Idle");
        GetComponent<BoxCollider2D>().enabled = true;
    }
    /// <summary>
    /// After the thaw the collider is back on and FishCubeIce is clear, so another ice hit can
    /// freeze the fish again.
    /// </summary>
    IEnumerator WaitForFrozen() {
        yield return new WaitForSeconds(6);
        FishCubeIce = false;
        GetComponent<Rigidbody2D>().isKinematic = false;
        ReturnIdle();
    }


}
