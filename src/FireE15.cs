/*
 * Spawns three ProjectileFireE15 shots at its position when it starts. Each shot gets its own
 * speed vector and height plus the shared direction. The spawner then destroys itself after
 * timeDestroy seconds, 2 by default, and _direction stays 0 unless SetDirection runs before Start.
 */
using UnityEngine;

public class FireE15 : MonoBehaviour {
   public GameObject[] item;
   public Vector3 speed1;
   public Vector3 speed2;
   public Vector3 speed3;
   private float _direction;
   public float height1;
   public float height2;
   public float height3;
   public float timeDestroy = 2;
   private void Start () {
      FireBarJump ();
      Object.Destroy (this.gameObject, timeDestroy);
   }


   public void FireBarJump () {
      Vector3 vec = this.transform.position;
      // All three shots come from the same prefab, item[1], so item needs at least two entries.
      GameObject fire0 = Instantiate (item [1], vec, Quaternion.identity);
      fire0.GetComponent <ProjectileFireE15> ().SetValue (speed1);
      fire0.GetComponent<ProjectileFireE15> ().SetDirection (_direction);
      fire0.GetComponent<ProjectileFireE15> ().SetHeight (height1);

      GameObject fire1 = Instantiate (item [1], vec, Quaternion.identity);
      fire1.GetComponent <ProjectileFireE15> ().SetValue (speed2);
      fire1.GetComponent <ProjectileFireE15> ().SetDirection (_direction);
      fire1.GetComponent <ProjectileFireE15> ().SetHeight (height2);

      GameObject fire2 = Instantiate (item [1], vec, Quaternion.identity);
      fire2.GetComponent <ProjectileFireE15> ().SetValue (speed3);
      fire2.GetComponent <ProjectileFireE15> ().SetDirection (_direction);
      fire2.GetComponent <ProjectileFireE15> ().SetHeight (height3);
   }

   public void SetDirection (float direction) {
      _direction = direction;
   }
}
