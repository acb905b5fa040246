/*
 * Spawns a burst of fire projectiles at its own position as soon as it starts, then removes itself
 * after TimeDestroy seconds. The number of prefabs in item picks the pattern. One or three prefabs
 * get FireBoom speeds, mirrored on x when the direction is not positive; four get FireEnemyE10
 * speeds with no mirroring; any other count spawns nothing. SetDirection and SetTimeDestroy take
 * effect only if called before Start, for example right after Instantiate.
 */
using UnityEngine;
public class FireE10 : MonoBehaviour {
   public GameObject[] item;
   public Vector2 speed1;
   public Vector2 speed2;
   public Vector2 speed3;
   public Vector2 speed4;
   /// <summary>
   /// Defaults to 1, so without SetDirection the speeds are used unmirrored.
   /// </summary>
   private float _direction = 1;
   private GameObject Fire;
   public float TimeDestroy; 

   private void Start () {
     
      FireBarJump ();
      Object.Destroy (this.gameObject, TimeDestroy);
   }

   private void Update () {

   }


   public void FireBarJump () {        
      Vector3 vec = this.transform.position;
      if(item.Length == 1)
      {
         GameObject fire0 = Instantiate (item [0], vec, Quaternion.identity);
         // Only the sign of the direction matters: with speed1 (4, 6) and a direction of -1, the
         // bomb gets (-4, 6).
         if (_direction > 0) {
            fire0.GetComponent<FireBoom> ().Speed = new Vector2 (speed1.x, speed1.y);
         } else {
            fire0.GetComponent<FireBoom> ().Speed = new Vector2 (-speed1.x, speed1.y);
         }
      }

      if (item.Length == 3) {
         if (_direction > 0) {
            GameObject fire0 = Instantiate (item [0], vec, Quaternion.identity);
            fire0.GetComponent<FireBoom> ().Speed = new Vector2 (speed1.x, speed1.y);
            GameObject fire1 = Instantiate (item [1], vec, Quaternion.identity);
            fire1.GetComponent<FireBoom> ().Speed = new Vector2 (speed2.x, speed2.y);
            GameObject fire2 = Instantiate (item [2], vec, Quaternion.identity);
            fire2.GetComponent<FireBoom> ().Speed = new Vector2 (speed3.x, speed3.y);
         } else {
            GameObject fire0 = Instantiate (item [0], vec, Quaternion.identity);
            fire0.GetComponent<FireBoom> ().Speed = new Vector2 (-speed1.x, speed1.y);
            GameObject fire1 = Instantiate (item [1], vec, Quaternion.identity);
            fire1.GetComponent<FireBoom> ().Speed = new Vector2 (-speed2.x, speed2.y);
            GameObject fire2 = Instantiate (item [2], vec, Quaternion.identity);
            fire2.GetComponent<FireBoom> ().Speed = new Vector2 (-speed3.x, speed3.y);
         }
      }
       else if (item.Length == 4) {
         GameObject fire0 = Instantiate (item [0], vec, Quaternion.identity);
         fire0.GetComponent<FireEnemyE10> ().Speed = new Vector2 (speed1.x, speed1.y);
         GameObject fire1 = Instantiate (item [1], vec, Quaternion.identity);
         fire1.GetComponent<FireEnemyE10> ().Speed = new Vector2 (speed2.x, speed2.y);
         GameObject fire2 = Instantiate (item [2], vec, Quaternion.identity);
         fire2.GetComponent<FireEnemyE10> ().Speed = new Vector2 (speed3.x, speed3.y);
         GameObject fire3 = Instantiate (item [3], vec, Quaternion.identity);
         fire3.GetComponent<FireEnemyE10> ().Speed = new Vector2 (speed4.x, speed4.y);
      }
   }

   public void SetTimeDestroy(float seconds)
   {
      TimeDestroy = seconds;
   }

   public void SetDirection (float x) {
      _direction = x;
   }
}
