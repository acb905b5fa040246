/*
 * A collectable coin. The first player contact hides it with the "CoinInvisible" animation,
 * credits the game, plays a sound, spawns a points popup and destroys the coin 0.5 s later. While
 * it is off-screen, its script, animator and sprite are switched off.
 */
using UnityEngine;

public class CoinIdle : MonoBehaviour
{
    public int PointsToAdd = 200;
    public GameObject textPoint;
    private tk2dSpriteAnimator animator;
    public AudioClip CoinSound;
    private bool check;

	// Use this for initialization

    void Start()
    {
        animator = GetComponent<tk2dSpriteAnimator>();
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // check makes a player contact in the 0.5 s before destruction count only once.
        if (collider.tag == "Player" && !check)
        {    
            if (animator != null)
            {
                animator.Play("CoinInvisible");
            }
            // One coin is added to the GameManager total and to the player's count, and
            // PointsToAdd points (200 by default) are added to the score.
            PersistentSingleton<GameManager>.Instance.AddCoin(1);
            PersistentSingleton<GameManager>.Instance.Player.CalculatorCoin(1);
            PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
            if (CoinSound != null)
			{
                PersistentSingleton<SoundsManager>.Instance.PlaySound(CoinSound, transform.position);
			}
            if (!check)
            {
                check = true;
                textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
                // The popup spawns 0.8 units above the coin, showing the PointsToAdd value just
                // set on textPoint.
                Instantiate(textPoint, new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z), Quaternion.identity);
            }
            Destroy(gameObject, 0.5f);
			
        }
    }
	private void OnBecameVisible()
	{
		enabled = true;
		GetComponent<tk2dSpriteAnimator>().enabled = true;
		GetComponent<tk2dSprite>().enabled = true;
	}
	private void OnBecameInvisible()
	{
		enabled = false;
		GetComponent<tk2dSpriteAnimator>().enabled = false;
		GetComponent<tk2dSprite>().enabled = false;
	}
}
