/*
 * Moves a fire shot at a fixed velocity until it touches something, then bounces it at half speed
 * and plays a short death before removing it. Each Update casts three 0.4-long rays from the
 * shot's centre and lets Run pick the velocity from them and from any Player contact. It then
 * plays Fire while the shot is alive, or Die once it is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireEnemyBossB03 : MonoBehaviour {
   public Vector2 velocity;
   private bool Fire;
   private bool Die;
   private RaycastHit2D rayCheckRight;
   private RaycastHit2D rayCheckLeft;
   private RaycastHit2D rayCheckDown;
   private bool checkEnemy;
   public LayerMask LayerMask = 0;
   private float RayLength = 0.4f;
   // Use this for initialization
   void Start () {
      Fire = true;
   }

   // Update is called once per frame
   void Update () {
      CheckRayCast ();
      Run ();
      if (!AnimationFire ()) {
         AnimationDie ();
      }
   }   

   public void CheckRayCast () {
      Vector2 rayCastOffsetVector = new Vector2 (transform.position.x, transform.position.y);
      rayCheckRight = CorgiRayCast (rayCastOffsetVector, Vector2.right, RayLength, LayerMask, true, Color.yellow);
      rayCheckLeft = CorgiRayCast (rayCastOffsetVector, Vector2.left, RayLength, LayerMask, true, Color.yellow);
      rayCheckDown = CorgiRayCast (rayCastOffsetVector, Vector2.down, RayLength, LayerMask, true, Color.red);
   }



   public static RaycastHit2D CorgiRayCast (Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color) {
      Debug.DrawRay (rayOriginPoint, rayDirection * rayDistance, color);
      return Physics2D.Raycast (rayOriginPoint, rayDirection, rayDistance, mask);
   }

   private bool AnimationFire () {
      if (Fire) {
         GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Fire");
         return true;
      }
      return false;
   }
   private void AnimationDie () {
      if (Die) {
         gameObject.layer = 10;
         GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Die");
         StartCoroutine ("WaitForDie");
      }
   }
   /// <summary>
   /// The Die animation gets 0.3 s before the object is destroyed.
   /// </summary>
   private IEnumerator WaitForDie () {
      yield return new WaitForSeconds (0.3f);
      Destroy (this.gameObject);
   }
   private void Run () {
      if (Die) {
         return;
      } else {
         // A side hit or Player contact reverses x and halves both components, so a velocity of
         // (6, 2) becomes (-3, 1).
         if (rayCheckLeft || rayCheckRight || checkEnemy) {               
            Fire = false;
            Die = true;
            GetComponent <Rigidbody2D> ().velocity = new Vector2 (-velocity.x / 2, velocity.y / 2);
         }
         // This test comes after the side test, so when both hit in the same frame this result
         // replaces the side one: (6, 2) becomes (3, -1).
         if (rayCheckDown) {
            Fire = false;
            Die = true;
            GetComponent <Rigidbody2D> ().velocity = new Vector2 (velocity.x / 2, -velocity.y / 2);
         }
         
         // While the shot is alive, the velocity is reapplied every frame and overrides any change
         // physics made. After death the bounce velocity is set only once.
         if (Fire) {
            Die = false;
            GetComponent <Rigidbody2D> ().velocity = new Vector2 (velocity.x, velocity.y);
         }
      }
   }   

   public void OnTriggerEnter2D (Collider2D collider2D) {
      // Run sees checkEnemy in this frame's Update and bounces it back as a wall does.
      if (collider2D.tag == "Player") {
         checkEnemy = true;
      }
   }
}
