/*
 * Drives a timed fire bomb through three stages held in boom1, boom2 and boom3. Start launches it
 * and begins stage one. Check plays each stage's animation once and starts the coroutine that
 * moves it to the next stage. Stage three turns Damage on briefly, plays a sound once and destroys
 * the object. While the bomb has a parent it floats with gravity off, and SetHold(true) makes the
 * next Update detach it and throw it the way the player faces. Raycasts push it off walls and can
 * detonate it over a player hit, and trigger contacts detonate it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireBoom : MonoBehaviour {
   public ControllerEnemy _controller;
   private Transform player;
   public bool boom1;
   public bool boom2;
   public bool boom3;
   /// <summary>
   /// Length of the three downward player-detection rays. They start 1.2 above the pivot, so the
   /// default 1.8 reaches 0.6 below it.
   /// </summary>
   public float LenghtCheckPlayer = 1.8f;
   public GameObject hold;
   public GameObject Damage;
   /// <summary>
   /// One-shot guards. Check runs every frame, but these make it start each stage's animation and
   /// timer coroutine only once.
   /// </summary>
   private bool checkBoom2;
   private bool checkBoom1;
   public LayerMask LayerMask;
   private RaycastHit2D rayUp, rayDown, rayLeft, rayRight;
   /// <summary>
   /// Set by Delay one second after Start. Until then Update skips RayCastCheck.
   /// </summary>
   private bool startCheck;
   /// <summary>
   /// FixedUpdate hides this while the bomb is carried or detonating and shows it otherwise, unless
   /// that same step sets boom3.
   /// </summary>
   public GameObject ground;
   public AudioClip audioBoom3;
   /// <summary>
   /// Becomes true the first time the bomb has a parent and is never cleared. From then on
   /// FixedUpdate no longer detonates it over a player-ray hit.
   /// </summary>
   private bool checkStart;
   private bool checkBossDie;
   private bool checkAudioBoom3;
   private bool checkBoom3;
   /// <summary>
   /// Throw request from SetHold. The next Update consumes it and clears it.
   /// </summary>
   private bool hold1;
   private bool checkHold;
   /// <summary>
   /// Update multiplies x by player.localScale.x, so with (8, 5) and a player scale of -1 the throw
   /// force is (-8, 5).
   /// </summary>
   public Vector2 ThrowForce;
   /// <summary>
   /// Launch values read by Run: x is used as is and y becomes an upward speed. FireE10 sets this
   /// on each spawned bomb before its Start runs.
   /// </summary>
   public Vector2 Speed;
   private RaycastHit2D rayCheckPlayer;
   private RaycastHit2D rayCheckPlayerL;
   private RaycastHit2D rayCheckPlayerR;
   public LayerMask layerCheckPlayer;
   // Use this for initialization
   void Start () {
      // If no Player exists, Start returns before boom1 is set and before the launch, so the bomb
      // never starts its stages.
      GameObject playerObj = GameObject.FindGameObjectWithTag ("Player");
      if (playerObj == null) {
         Debug.LogError ("Couldn't find an object with tag 'Player'");
         return;
      }

      player = playerObj.transform;
      // Stage one begins here. Check, in the first Update, shows hold and starts the five-second
      // timer.
      boom1 = true;
      Run ();
      Damage.SetActive (false);
      StartCoroutine ("Delay");
   }

   // Update is called once per frame
   void Update () {
      Check ();
      RayCastCheckPlayer ();
      // Wall raycasts only act while airborne. On the ground the force is simply zeroed on the
      // next line.
      if (startCheck && !_controller.State.IsGrounded) {
         RayCastCheck ();
      }
      if (_controller.State.IsGrounded) {
         // Landing clears all force, so the bomb stops instead of sliding.
         _controller.SetForce (Vector2.zero);
      }
      // Runs once per SetHold(true). The bomb leaves its parent, regains gravity and gets
      // ThrowForce, and then the request is cleared.
      if (hold1) {
         this.gameObject.transform.SetParent (null);
         TurnOnGravity ();
         _controller.SetForce (new Vector2 (player.localScale.x * ThrowForce.x, ThrowForce.y));
         hold1 = false;
         checkHold = true;
      }
   }

   private void FixedUpdate () {
      // Carried or detonating: gravity stays off and ground is hidden. A carried bomb is dropped
      // from its parent as soon as its controller reports a hit on the left, right or above.
      if (this.gameObject.transform.parent != null || boom3) {
         TurnOffGravity ();
         ground.SetActive (false);
         if (this.gameObject.transform.parent != null) {
            checkStart = true;
            if(_controller.State.IsCollidingLeft || _controller.State.IsCollidingRight || _controller.State.IsCollidingAbove)
            {
               this.gameObject.transform.SetParent (null);
            }
            
         }
      } else {
         // Free bomb: gravity is restored on each physics step. A hit on any player ray starts the
         // explosion if the bomb is also airborne, unparented and never carried; otherwise ground
         // is shown.
         TurnOnGravity ();
         if(rayCheckPlayer || rayCheckPlayerL || rayCheckPlayerR)
         {
            if (!_controller.State.IsGrounded && this.gameObject.transform.parent == null && !checkStart) {
            boom3 = true;
            Debug.Log ("Im here");
         } else {
            ground.SetActive (true);
         }
         }else
         {
            ground.SetActive (true);
         }
         
      }
      
   }

   private void Check () {
      // The boom1 and boom2 blocks fire once each because of their check flags. The coroutines
      // they start set the next stage's flag, giving 5 s of Boom1 and then 2 s of Boom2.
      if (boom1 && !checkBoom1) {
         hold.SetActive (true);
         checkBoom1 = true;
         GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Boom1");
         StartCoroutine ("WaitForBoom1");
      }
      if (boom2 && !checkBoom2) {
         checkBoom2 = true;
         GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Boom2");
         StartCoroutine ("WaitForBoom2");
      }
      // Setting boom3 clears the other two stages. This block runs every frame while boom3 is set:
      // it zeroes force and gravity, calls Play("Boom3") and starts another WaitForBoom3, while
      // Damage and the sound are guarded to happen once. The first WaitForBoom3 destroys the
      // object 0.9 s after Check first sees boom3.
      if (boom3) {
         boom2 = false;
         boom1 = false;
         if (!checkBoom3) {
            checkBoom3 = true;
            // WaitForDamage keeps Damage active for 0.3 s only.
            Damage.SetActive (true);
            StartCoroutine ("WaitForDamage");
         }
         _controller.SetForce (Vector2.zero);
         GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Boom3");
         TurnOffGravity ();
         StartCoroutine ("WaitForBoom3");
         if (audioBoom3 != null && !checkAudioBoom3) {
            checkAudioBoom3 = true;
            PersistentSingleton<SoundsManager>.Instance.PlaySound (audioBoom3, transform.position);
         }

      }
   }

   private IEnumerator WaitForDamage () {
      yield return new WaitForSeconds (0.3f);
      Damage.SetActive (false);
   }

   private IEnumerator WaitForBoom1 () {
      yield return new WaitForSeconds (5f);
      boom1 = false;
      boom2 = true;

   }

   /// <summary>
   /// Ends stage two and hides hold. A bomb left alone reaches boom3 about 7 s after Start and is
   /// destroyed about 0.9 s later.
   /// </summary>
   private IEnumerator WaitForBoom2 () {
      yield return new WaitForSeconds (2f);
      boom2 = false;
      boom3 = true;
      hold.SetActive (false);

   }

   private IEnumerator WaitForBoom3 () {
      yield return new WaitForSeconds (0.9f);
      Destroy (this.gameObject);
   }

   /// <summary>
   /// Also makes the Rigidbody2D kinematic. TurnOnGravity sets gravityScale back to 1 and the
   /// controller's gravity back to -25.
   /// </summary>
   void TurnOffGravity () {
      GetComponent <Rigidbody2D> ().gravityScale = 0;
      _controller.Gravity = 0;
      GetComponent <Rigidbody2D> ().isKinematic = true;
   }

   void TurnOnGravity () {
      GetComponent <Rigidbody2D> ().gravityScale = 1f;
      _controller.Gravity = -25;
   }

   /// <summary>
   /// Only records the request. The throw happens in Update, using the player's scale in that
   /// frame.
   /// </summary>
   public void SetHold (bool value) {
      hold1 = value;
   }

   void Run () {
      // Initial launch. With Speed (3, 2) and controller gravity -25, the force is (3, sqrt(2 *
      // 25)) ≈ (3, 7.07). The gravity used is whatever the controller holds at Start.
      _controller.SetForce (new Vector2 (Speed.x, Mathf.Sqrt (Speed.y * Mathf.Abs (_controller.Gravity))));
   }

   private void RayCastCheckPlayer () {
      // Three parallel rays 0.25 apart, cast straight down from 1.2 above the pivot. FixedUpdate
      // reads their results.
      Vector2 rayCastOffsetVector = new Vector2 (transform.position.x, transform.position.y + 1.2f);
      Vector2 rayCastOffsetVectorR = new Vector2 (transform.position.x + 0.25f, transform.position.y + 1.2f);
      Vector2 rayCastOffsetVectorL = new Vector2 (transform.position.x - 0.25f, transform.position.y + 1.2f);
      rayCheckPlayer = CorgiRayCast (rayCastOffsetVector, Vector2.down, LenghtCheckPlayer, layerCheckPlayer, true, Color.red);
      rayCheckPlayerL = CorgiRayCast (rayCastOffsetVectorL, Vector2.down, LenghtCheckPlayer, layerCheckPlayer, true, Color.red);
      rayCheckPlayerR = CorgiRayCast (rayCastOffsetVectorR, Vector2.down, LenghtCheckPlayer, layerCheckPlayer, true, Color.red);
   }

   private void RayCastCheck () {
      // Each ray runs along one side of the bomb's box. The top one goes from x-0.3 to x+0.3 at
      // y+0.9, the left one goes down x-0.4 from y+0.8 to y, the right one goes up x+0.4 from y to
      // y+0.8, and the bottom one goes from x+0.3 to x-0.3 at y-0.1.
      Vector2 rayCastOffsetVectorUp = new Vector2 (transform.position.x - 0.3f, transform.position.y + 0.9f);
      Vector2 rayCastOffsetVectorLeft = new Vector2 (transform.position.x - 0.4f, transform.position.y + 0.8f);
      Vector2 rayCastOffsetVectorDown = new Vector2 (transform.position.x + 0.3f, transform.position.y - 0.1f);
      Vector2 rayCastOffsetVectorRight = new Vector2 (transform.position.x + 0.4f, transform.position.y);

      rayUp = CorgiRayCast (rayCastOffsetVectorUp, Vector2.right, 0.6f, LayerMask, true, Color.yellow);
      rayLeft = CorgiRayCast (rayCastOffsetVectorLeft, Vector2.down, 0.8f, LayerMask, true, Color.yellow);
      rayRight = CorgiRayCast (rayCastOffsetVectorRight, Vector2.up, 0.8f, LayerMask, true, Color.yellow);
      rayDown = CorgiRayCast (rayCastOffsetVectorDown, Vector2.left, 0.6f, LayerMask, true, Color.yellow);

      // A hit on the right, left or bottom ray pushes the bomb away from that side with a unit
      // force and drops it from any parent.
      if (rayRight) {
         _controller.SetHorizontalForce (-1);
         if (this.gameObject.transform.parent != null) {
            this.gameObject.transform.SetParent (null);
         }
      }

      if (rayLeft) {
         _controller.SetHorizontalForce (1);
         if (this.gameObject.transform.parent != null) {
            this.gameObject.transform.SetParent (null);
         }
      }

      if (rayDown) {
         _controller.SetVerticalForce (1);
         if (this.gameObject.transform.parent != null) {
            this.gameObject.transform.SetParent (null);
         }
      }

   }

   /// <summary>
   /// Draws the ray in the Scene view and returns the first hit on mask within the distance.
   /// RaycastHit2D converts to true only when a collider was hit, and that is how callers test the
   /// result.
   /// </summary>
   public static RaycastHit2D CorgiRayCast (Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color) {
      Debug.DrawRay (rayOriginPoint, rayDirection * rayDistance, color);
      return Physics2D.Raycast (rayOriginPoint, rayDirection, rayDistance, mask);
   }

   private IEnumerator Delay () {
      yield return new WaitForSeconds (1);
      startCheck = true;
   }

   /// <summary>
   /// Every matching case does the same thing: it clears the earlier stages and sets boom3, so the
   /// next Check detonates the bomb.
   /// </summary>
   private void OnTriggerEnter2D (Collider2D collider) {
      if (collider.tag == "Boom") {
         boom1 = false;
         boom2 = false;
         boom3 = true;
      }

      if(collider.tag == "Lava")
      {
         boom1 = false;
         boom2 = false;
         boom3 = true;
      }

      // A ProjectileMain detonates the bomb only when its ProjectileB has NameProjectile "Fire".
      if (collider.tag == "ProjectileMain" && collider.gameObject.GetComponent<ProjectileB>() != null) {
         if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Fire") {
            boom1 = false;
            boom2 = false;
            boom3 = true;
         }
      }

      // In these conditions && binds tighter than ||, so Frozen counts only together with
      // FrozenHold. RunFast, RunReady and Spin count on their own wherever they are listed.
      if (collider.tag == "Enemy") {
         if (collider.gameObject.GetComponent<Enemy1> () != null) {
            if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.RunFast || collider.gameObject.GetComponent<Enemy1> ().EnemyState.RunReady || collider.gameObject.GetComponent<Enemy1> ().EnemyState.Spin || collider.gameObject.GetComponent<Enemy1> ().EnemyState.Frozen && collider.gameObject.GetComponent<Enemy1> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }

         if (collider.gameObject.GetComponent<EnemyE03IdleBullet> () != null) {
            if (collider.gameObject.GetComponent<EnemyE03IdleBullet> ().EnemyState.RunFast || collider.gameObject.GetComponent<EnemyE03IdleBullet> ().EnemyState.RunReady || collider.gameObject.GetComponent<EnemyE03IdleBullet> ().EnemyState.Spin || collider.gameObject.GetComponent<EnemyE03IdleBullet> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE03IdleBullet> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }

         // These enemy types detonate the bomb only while spinning, or while frozen and held.
         if (collider.gameObject.GetComponent<EnemyE01> () != null) {
            if (collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Spin || collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE01> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE01IdleBullet> () != null) {
            if (collider.gameObject.GetComponent<EnemyE01IdleBullet> ().EnemyState.Spin || collider.gameObject.GetComponent<EnemyE01IdleBullet> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE01IdleBullet> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }

         if (collider.gameObject.GetComponent<EnemyE16> () != null) {
            if (collider.gameObject.GetComponent<EnemyE16> ().EnemyState.Spin || collider.gameObject.GetComponent<EnemyE16> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE16> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }

         if (collider.gameObject.GetComponent<EnemyE16IdleBullet> () != null) {
            if (collider.gameObject.GetComponent<EnemyE16IdleBullet> ().EnemyState.Spin || collider.gameObject.GetComponent<EnemyE16IdleBullet> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE16> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }

         // From here on, enemy types detonate the bomb only while frozen and held.
         if (collider.gameObject.GetComponent<EnemyE02> () != null) {
            if (collider.gameObject.GetComponent<EnemyE02> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE02> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }

         if (collider.gameObject.GetComponent<EnemyE02IdleBullet> () != null) {
            if (collider.gameObject.GetComponent<EnemyE02IdleBullet> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE02IdleBullet> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE04> () != null) {
            if (collider.gameObject.GetComponent<EnemyE04> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE04> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE07> () != null) {
            if (collider.gameObject.GetComponent<EnemyE07> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE07> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE07B> () != null) {
            if (collider.gameObject.GetComponent<EnemyE07B> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE07> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE10> () != null) {
            if (collider.gameObject.GetComponent<EnemyE10> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE10> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE11> () != null) {
            if (collider.gameObject.GetComponent<EnemyE11> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE11> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE12> () != null) {
            if (collider.gameObject.GetComponent<EnemyE12> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE12> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE13> () != null) {
            if (collider.gameObject.GetComponent<EnemyE13> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE13> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE14> () != null) {
            if (collider.gameObject.GetComponent<EnemyE14> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE14> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
         if (collider.gameObject.GetComponent<EnemyE15> () != null) {
            if (collider.gameObject.GetComponent<EnemyE15> ().EnemyState.Frozen && collider.gameObject.GetComponent<EnemyE15> ().FrozenHold) {
               boom1 = false;
               boom2 = false;
               boom3 = true;
            }
         }
      }
   }
}
