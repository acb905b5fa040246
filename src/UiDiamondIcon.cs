using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// Shows an empty diamond, and once state turns true it plays the empty icon's animation and then
/// swaps it for the full one.
/// </summary>
public class UiDiamondIcon : MonoBehaviour {
    public Image DiamondEmty;
    public Image DiamondFull;
    public bool state;
    private bool swapStarted;
    private float i;

	// Use this for initialization
	void Start ()
    {
        DiamondEmty.GetComponent<Image>().enabled = false;
        DiamondFull.GetComponent<Image>().enabled = false;
        DiamondEmty.GetComponent<Animator>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (state)
        {
            // The swapStarted latch makes the animate-then-swap sequence start only once per component.
            if (!swapStarted)
            {
                swapStarted = true;
                if (DiamondEmty != null)
                {
                    DiamondEmty.GetComponent<Image>().enabled = true;
                    DiamondEmty.GetComponent<Animator>().enabled = true;
                    StartCoroutine("WaitForDiamond");
                }

            }
        }
        else if (DiamondEmty != null)
        {
            DiamondEmty.GetComponent<Image>().enabled = true;
        }
	}
    IEnumerator WaitForDiamond()
    {
        // The 0.5 s wait lets the empty icon's animation play before the full icon replaces it.
        yield return new WaitForSeconds(0.5f);
        DiamondFull.GetComponent<Image>().enabled = true;
        // After this, DiamondEmty is a destroyed object, which the else branch in Update skips.
        Destroy(DiamondEmty);
    }
    public void SetDiamond(bool full)
    {
        state = full;
    }
}
