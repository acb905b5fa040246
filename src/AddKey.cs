using UnityEngine;
using DG.Tweening;

public class AddKey : MonoBehaviour {
    private int key;
    public string mapAddKey;
	// Use this for initialization
	void Start () {
        key = PersistentSingleton<GameManager>.Instance.KeyItem;
	}
	
	
	
    void OnTriggerEnter2D(Collider2D collider)
    {
       
        // The PlayerPrefs entry named by mapAddKey makes the pickup once only across sessions. An
        // unset entry reads as 0.
        if (collider.tag == "Player" && PlayerPrefs.GetInt(mapAddKey) != 1)
        {
            PlayerPrefs.SetInt(mapAddKey, 1);
            // The count is read again here, so keys picked up since Start are kept.
            key = PersistentSingleton<GameManager>.Instance.KeyItem + 1;
            PersistentSingleton<GameManager>.Instance.SetKeyItem(key);
           
          
        }
    }
}
