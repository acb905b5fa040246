/*
 * A coin that is collected as soon as it spawns. At Start, if a player exists, it credits a coin,
 * the player's count and PointsToAdd points. It then bounces up 2.5 units and back, plays its
 * sound and shows a point text. It spawns CoinEffect at 0.55 s and destroys itself at 0.6 s.
 */
using DG.Tweening;
using UnityEngine;

public class coin : MonoBehaviour
{
	private Tweener myAnim;
	public int PointsToAdd = 200;
    public GameObject[] item;
    public AudioClip CoinSound;

    public GameObject CoinEffect;
	private bool check = false;
    public GameObject textPoint;

    void Start()
    {
        //Add point to gameManager
		if (PersistentSingleton<GameManager>.Instance.Player != null)
		{
			PersistentSingleton<GameManager>.Instance.AddCoin(1);
			PersistentSingleton<GameManager>.Instance.Player.CalculatorCoin(1);
			PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
            
		}
        if (myAnim == null || myAnim.IsPlaying() == false)
        {
            // After a 0.05 s delay the Yoyo with 2 loops rises over 0.4 s and then starts back
            // down. The object is destroyed at 0.6 s, before the return ends at 0.85 s.
            myAnim = transform.DOMoveY(transform.position.y + 2.5F, 0.4F).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
        }
       
        if (CoinSound != null)
            PersistentSingleton<SoundsManager>.Instance.PlaySound(CoinSound, transform.position);
        if(check == false)
        {
            check = true;
            textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
            Instantiate(textPoint, new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z), Quaternion.identity);
        }  
        // The effect appears at 0.55 s, just before the coin is destroyed at 0.6 s.
        Invoke("coinEffect", 0.55f);
        Destroy(this.gameObject, 0.6f);
    }
    void coinEffect()
    {
        Instantiate(CoinEffect, GetComponent<Transform>().position, Quaternion.identity); 
    }

}
