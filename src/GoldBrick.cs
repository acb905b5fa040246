using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GoldBrick : MonoBehaviour {
	public GameObject[] item;
	tk2dSpriteAnimator animator;
	// Use this for initialization
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// animator is fetched in Start, so this must not be called before Start has run.
	/// </summary>
	public void BrickDisable(){
		StartCoroutine(BrickDisableAfterFinish());
		animator.Play("BrickDisable");
	}
	/// <summary>
	/// Yields every frame until the BrickDisable clip stops playing.
	/// </summary>
	private IEnumerator BrickDisableAfterFinish() {
		while (animator.Playing) 
			yield return null;
	}
}
