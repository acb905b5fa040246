/*
 * Drives a fish that patrols back and forth around its spawn x. When the player comes within
 * DistanceWithPlayer horizontally, it leaps toward the player on a DOTween arc, then climbs back
 * to its start height and patrols again. Triggers, Invoke and the coroutines only set the shared
 * public flags, and Update turns them into running, jumping, climbing, freezing or dying. An ice
 * hit encases the fish for six seconds, after which ReturnIdle brings it back to start height.
 * Death hands the fish to physics and destroys it two seconds later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class FishRunFly : MonoBehaviour {
    Sequence myAnim;
    tk2dSpriteAnimator animator;
    float startPositionX;
    float startPositionY;
    public float DistanceRunX;
    public float DistanceWithPlayer;
    public float DistanceJumpX;

    public Vector2 speedRun;
    public Vector2 speedUpDownAfterFrozen;
    public bool startRun;
    public bool startJump;
    public bool startReturnIdle;
    public bool fishSwingUp;
    public bool DelayJump;
    public bool FishFrozen;
    public bool FishCubeIce;
    public bool checkFishJump;
    public bool startDie;
    public bool Die;

    public GameObject Mainchar;
    public GameObject CubeIce;
    Vector2 endValue;
    Vector2 speed;
    public Vector2 speedSwingUp;
    GameObject CloneIce;
    public float JumpPower;
    public float TimeDuration;
    public float timeDelay;
    public float distanceCubeIce;
    private float positionFrozenY;
    bool checkSoundDie;
    public AudioClip soundDie;

    bool checkEnemyE00;

    // Use this for initialization
    void Start() {
        animator = GetComponent<tk2dSpriteAnimator>();
        Mainchar = GameObject.FindGameObjectWithTag("Player");
        startPositionX = transform.position.x;
        startPositionY = transform.position.y;
        // Patrol starts leftward whatever the sign of speedRun.x; FishRun flips it at the edges of
        // the range.
        speed = new Vector2(-Mathf.Abs(speedRun.x), speedRun.y);


    }

    // Update is called once per frame
    void Update() {

        // Rebuilt every frame from the current x, so FishJump, invoked 0.1 s after the sign of
        // DistanceJumpX is set, aims from where the fish is at that moment. The target lies 1 unit
        // below the start, beyond the 0.1-unit drop that begins the climb.
        endValue = new Vector2(transform.position.x + DistanceJumpX, startPositionY - 1);

        if (startRun) {
            FishRun();
        }

        // DelayJump latches this trigger so it fires once per approach. It clears only in
        // WaitForDelayJump, which FishSwingUp starts and which ReturnIdle starts as it finishes.
        // Patrol stops for the leap.
        if (Mathf.Abs(Mainchar.transform.position.x - transform.position.x) <= DistanceWithPlayer && !DelayJump) {
            DelayJump = true;
            startRun = false;
            startJump = true;
        }

        // If any guard fails, startJump stays set and the leap waits until the guards clear.
        // Facing follows the FishFly rule of x scale -1 when jumping right. checkFishJump blocks a
        // second leap until the fish drops below its start or is frozen.
        if (startJump && !checkFishJump && !fishSwingUp && !Die && !FishCubeIce) {
            if (Mainchar.transform.position.x >= transform.position.x) {//Nhay sang phia Main
                DistanceJumpX = Mathf.Abs(DistanceJumpX);
                transform.localScale = new Vector3(-1, 1, 1);
            }
            if (Mainchar.transform.position.x < transform.position.x) {//Nhay sang phia Main
                DistanceJumpX = -Mathf.Abs(DistanceJumpX);
                transform.localScale = new Vector3(1, 1, 1);
            }
            checkFishJump = true;
            Invoke("FishJump", 0.1f);
            startJump = false;
        }
        // Falling just below start height ends the jump and begins the climb back up. A fish in
        // ice or dying stays put or falls, and after a thaw ReturnIdle alone brings it back up.
        if (transform.position.y <= startPositionY - 0.1f && !FishCubeIce && !Die && !startReturnIdle) {
            fishSwingUp = true;
            checkFishJump = false;

        }
        if (fishSwingUp) {
            FishSwingUp();
        }
        // fishFrozen runs first and clears FishFrozen, so a freeze and a kill in the same frame
        // end in death.
        if (FishFrozen && !FishCubeIce) {
            fishFrozen();
        }
        if (startDie && !FishFrozen) {
            fishDie();
        }
        if (startReturnIdle) {
            ReturnIdle();

        }


    }
    public void FishRun() {
        // Bounces between startPositionX minus and plus DistanceRunX: with start 10 and range 3,
        // the fish turns left past 13 and right past 7, facing its direction of travel. speed
        // keeps its direction between calls, so patrol resumes in whichever direction it last had.
        if (transform.position.x - startPositionX >= DistanceRunX) {
            speed = new Vector2(-Mathf.Abs(speedRun.x), speedRun.y);
            transform.localScale = new Vector3(1, 1, 1);
        }
        if (startPositionX - transform.position.x >= DistanceRunX) {
            speed = new Vector2(Mathf.Abs(speedRun.x), speedRun.y);
            transform.localScale = new Vector3(-1, 1, 1);
        }
        transform.Translate(speed * Time.deltaTime);
    }
    public void FishJump() {
        // Starts nothing while an arc is still playing. A paused arc does not count as playing, so
        // a new arc can start after a freeze.
        if (myAnim == null || !myAnim.IsPlaying()) {
            myAnim = transform.DOJump(endValue, JumpPower, 1, TimeDuration, false).SetLoops(1, LoopType.Yoyo).SetDelay(.05f).SetAutoKill(true).Play();
        }

    }
    public void FishSwingUp() {
        // Climbs at speedSwingUp per second until the fish is back at or above its start height,
        // then resumes patrol. The delay coroutine is started on every frame of the climb, so
        // DelayJump clears timeDelay seconds after the climb's first frame, possibly before the
        // climb ends.
        if (transform.position.y <= startPositionY) {
            transform.Translate(speedSwingUp * Time.deltaTime);
        } else {
            transform.Translate(Vector2.zero);
        }
        if (transform.position.y >= startPositionY) {
            fishSwingUp = false;
            startRun = true;
        }
        StartCoroutine("WaitForDelayJump");
    }
    public void fishFrozen() {
        // Besides the ice, clears every movement flag so Update neither runs, climbs nor jumps
        // while the fish is encased. With the collider off, no trigger reaches the fish until
        // ReturnIdle turns it back on.
        animator.Play("Frozen");
        myAnim.Pause();
        FishCubeIce = true;
        FishFrozen = false;
        Ice();
        StartCoroutine("WaitForFrozen");
        GetComponent<BoxCollider2D>().enabled = false;
        startJump = false;
        startRun = false;
        fishSwingUp = false;
        checkFishJump = false;
    }
    public void fishDie() {
        // Clears all other state so no movement branch in Update runs again. The 2 s destroy also
        // ends a pending 6 s WaitForFrozen, so a fish killed in ice never returns to idle.
        animator.Play("Die");
        myAnim.Pause();
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<BoxCollider2D>().enabled = false;
        startDie = false;
        startRun = false;
        startJump = false;
        startReturnIdle = false;
        FishFrozen = false;
        fishSwingUp = false;
        Die = true;
        if (!checkSoundDie) {
            checkSoundDie = true;
            if (soundDie != null) {
                PersistentSingleton<SoundsManager>.Instance.PlaySound(soundDie, transform.position);
            }
        }
        Destroy(gameObject, 2);
    }
    public void Ice() {
        // Same cube setup as FishFly.Ice: turned 90 degrees about z, parented to the fish, lifted
        // distanceCubeIce above it, and destroyed when the 6 s freeze ends.
        CloneIce = Instantiate(CubeIce, transform.position, Quaternion.Euler(0, 0, 90));
        Vector3 iceCubePosition = new Vector3(transform.position.x, transform.position.y + distanceCubeIce, transform.position.z);
        CloneIce.transform.SetParent(this.transform);
        CloneIce.transform.position = iceCubePosition;
        Destroy(CloneIce, 6);

    }
    public void ReturnIdle() {
        // Runs every frame while startReturnIdle is set, so Idle and the collider are reapplied on
        // each call. positionFrozenY, the height at thaw, picks the direction, and at exactly the
        // start height both branches below run.
        animator.Play("Idle");
        GetComponent<BoxCollider2D>().enabled = true;
        // Lifts a fish that thawed above the start and dropped below it; one that thawed below
        // climbs in the second branch only, at its one speed.
        if (transform.position.y <= startPositionY && positionFrozenY >= startPositionY) {
            Vector2 speedReturnIdle = new Vector2(speedUpDownAfterFrozen.x, Mathf.Abs(speedUpDownAfterFrozen.y));
            transform.Translate(speedReturnIdle * Time.deltaTime);
        }
        // Example: start 2, thawed at 3, speedUpDownAfterFrozen.y of 1. The fish sinks about 1
        // unit per second and stops within 0.1 of 2 after about 0.9 s, then patrols again with the
        // jump cooldown started. The x component moves the fish sideways meanwhile.
        if (positionFrozenY >= startPositionY) {
            if (transform.position.y >= startPositionY) {
                Vector2 speedReturnIdle = new Vector2(speedUpDownAfterFrozen.x, -Mathf.Abs(speedUpDownAfterFrozen.y));
                transform.Translate(speedReturnIdle * Time.deltaTime);
            }

            if (Mathf.Abs(transform.position.y - startPositionY) <= 0.1f) {
                transform.Translate(Vector2.zero);
                startRun = true;
                startReturnIdle = false;
                StartCoroutine("WaitForDelayJump");
            }
        }
        if (positionFrozenY <= startPositionY) {
            if (transform.position.y <= startPositionY) {
                Vector2 speedReturnIdle = new Vector2(speedUpDownAfterFrozen.x, Mathf.Abs(speedUpDownAfterFrozen.y));
                transform.Translate(speedReturnIdle * Time.deltaTime);
            }

            if (Mathf.Abs(transform.position.y - startPositionY) <= 0.1f) {
                transform.Translate(Vector2.zero);
                startRun = true;
                startReturnIdle = false;
                StartCoroutine("WaitForDelayJump");
            }
        }

    }
    private void OnTriggerEnter2D(Collider2D collider) {
        // Only raises flags for Update. An ice hit also stops running, jumping and climbing at
        // once rather than waiting for fishFrozen. Anything tagged ProjectileMain must carry
        // ProjectileB.
        if (collider.tag == "KillAll") {
            startDie = true;

        }
        if (collider.tag == "ProjectileMain") {
            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire") {
                startDie = true;

            }
            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !FishCubeIce) {
                FishFrozen = true;
                startJump = false;
                startRun = false;
                fishSwingUp = false;
            }
        }
        if (collider.tag == "Kill") {
            startDie = true;
        }
        if (collider.tag == "Enemy") {
            // checkEnemyE00 limits the EnemyE00 RunFast case to one firing per fish; the other
            // enemy cases have no such latch.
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

    IEnumerator WaitForDelayJump() {
        yield return new WaitForSeconds(timeDelay);
        DelayJump = false;
    }

    /// <summary>
    /// positionFrozenY is taken when the six seconds end, not when the freeze began.
    /// startReturnIdle then hands control to ReturnIdle on each frame.
    /// </summary>
    IEnumerator WaitForFrozen() {
        yield return new WaitForSeconds(6);
        FishCubeIce = false;
        startReturnIdle = true;
        positionFrozenY = transform.position.y;
    }
    public void OnBecameVisible() {
        // Turns the script, animator and sprite back on together, undoing OnBecameInvisible.
        this.enabled = true;
        this.GetComponent<tk2dSpriteAnimator>().enabled = true;
        this.GetComponent<tk2dSprite>().enabled = true;

    }
    public void OnBecameInvisible() {
        // Only a fish at or above its start height is switched off. One below it, mid-leap or
        // falling, keeps updating so it can climb back, and coroutines and the timed destroy run
        // on in either case.
        if (transform.position.y >= startPositionY) {
            this.enabled = false;
            this.GetComponent<tk2dSpriteAnimator>().enabled = false;
            this.GetComponent<tk2dSprite>().enabled = false;
        }


    }

}
