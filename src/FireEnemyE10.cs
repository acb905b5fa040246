/*
 * A fire shot launched once in Start from Speed, using the same upward formula as FireBoom's Run,
 * and shown with the FireBar animation. It is destroyed 2 s after Start in any case. Touching the
 * Player switches it to FireDie and removes it 0.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireEnemyE10 : MonoBehaviour {
   public ControllerEnemy _controller;
   private bool FireBar;
   private bool FireDie;
   /// <summary>
   /// FireE10 sets this right after Instantiate, which is before this Start runs.
   /// </summary>
   public Vector2 Speed;
   // Use this for initialization
   void Start () {
      FireBar = true;
      Run ();
      Object.Destroy (this.gameObject, 2f);
   }

   // Update is called once per frame
   void Update () {
      if (!AnimationFireBar ()) {
         AnimationFireDie ();
      }      
   }   

   private void Run () {
      if (FireDie) {
         return;
      } else {
         if (FireBar) {
            // With Speed (2, 3) and gravity -25, the force is (2, sqrt(75)) ≈ (2, 8.66).
            _controller.SetForce (new Vector2 (Speed.x, Mathf.Sqrt (Speed.y * Mathf.Abs (_controller.Gravity))));
         }
      }
   }

   private bool AnimationFireBar () {
      if (FireBar) {
         GetComponentInChildren<tk2dSpriteAnimator> ().Play ("FireBar");
         return true;
      }
      return false;
   }
   private void AnimationFireDie () {
      if (FireDie) {
         GetComponentInChildren<tk2dSpriteAnimator> ().Play ("FireDie");
         StartCoroutine ("WaitForDie");
      }
   }
   private IEnumerator WaitForDie () {
      yield return new WaitForSeconds (0.2f);
      Destroy (this.gameObject);
   }

   private void OnTriggerEnter2D (Collider2D collider) {
      // Clearing FireBar makes AnimationFireBar return false, so Update calls AnimationFireDie
      // instead.
      if (collider.tag == "Player") {
         FireDie = true;
         FireBar = false;
      }
   }
}
