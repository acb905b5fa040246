using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		StartAppWrapper.loadAd();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// showing a back ad loader according to the back ad tag.
			if (!(StartAppWrapper.onBackPressed(gameObject.name)))
			{
				exit();
			}
		}
	}

	void exit()
	{
		Application.Quit();
	}

}
