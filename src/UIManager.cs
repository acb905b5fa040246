using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: black overlay, tutorial picture and health icons.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    public GameObject BlackImage;
    public GameObject UITutorial;
    public Image ImageTutorial;
    public Sprite[] SpriteTutorial;
    public GameObject[] Health;

    void Awake()
    {
        Instance = this;
    }

    public void SetActiveUIBlackImage(bool active)
    {
        BlackImage.SetActive(active);
    }

    public void SetActiveUITutorial(bool active)
    {
        UITutorial.SetActive(active);
    }

    public void SetSpriteTutorial(int number)
    {
        ImageTutorial.sprite = SpriteTutorial[number];
    }

    // Shows the first `health` icons and hides the rest.
    public void SetHealth(int health)
    {
        for (int i = 0; i < Health.Length; i++)
        {
            Health[i].SetActive(i < health);
        }
    }
}
