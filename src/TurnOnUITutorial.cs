/*
 * Shows each tutorial once: on the player's first entry it opens the tutorial UI with sprite
 * NumberSprite and sets that number's PlayerPrefs flag.
 */
using UnityEngine;
using System;

public class TurnOnUITutorial : MonoBehaviour
{
    public int NumberSprite;
    int number;
    void OnTriggerEnter2D(Collider2D collider)
    {
        // An unset key reads as 0, so the tutorial appears until the flag is stored.
        if (collider.tag == "Player" && PlayerPrefs.GetInt("Tutorial" + Convert.ToString(NumberSprite)) == 0)
        {
            UIManager.Instance.SetActiveUITutorial(true);
            UIManager.Instance.SetSpriteTutorial(NumberSprite);
            PlayerPrefs.SetInt("Tutorial" + Convert.ToString(NumberSprite), 1);
        }
    }
}
