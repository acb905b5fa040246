/*
 * A purchase confirmation dialog. Start hides its text, images and buttons. Callers set one of the
 * check flags and show the dialog through SetActiveUIXacNhan, and the buttons resolve it. OK buys
 * the item matching the first set flag through ShopManager; KO drops the choice and hides the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIXacNhan : MonoBehaviour
{

    /// <summary>
    /// Each flag selects an item index for BuyButtonClick: check gives 1, check1 gives 2, and so on
    /// up to check8, which gives 9.
    /// </summary>
    public bool check;
    public bool check1;
    public bool check2;
    public bool check3;
    public bool check4;
    public bool check5;
    public bool check6;
    public bool check7;
    public bool check8;
    public Text textBuy;
    public Image imageBoard;
    public GameObject ButtonOK;
    public GameObject ButtonKO;
    public Image imageWhite;
    public Image imageTitle;
	void Start ()
    {
        textBuy.GetComponent<Text>().enabled = false;
        imageBoard.GetComponent<Image>().enabled = false;
        imageTitle.GetComponent<Image>().enabled = false;
        imageWhite.GetComponent<Image>().enabled = false;
        ButtonOK.SetActive(false);
        ButtonKO.SetActive(false);
	}
    /// <summary>
    /// Shows or hides the text, the board, title and white images, and both buttons together.
    /// </summary>
    public void SetActiveUIXacNhan(bool active)
    {
        textBuy.GetComponent<Text>().enabled = active;
        imageBoard.GetComponent<Image>().enabled = active;
        imageTitle.GetComponent<Image>().enabled = active;
        imageWhite.GetComponent<Image>().enabled = active;
        ButtonOK.SetActive(active);
        ButtonKO.SetActive(active);
    }
	public void PressButtonOK()
	{
        // The else chain acts only on the first set flag and clears just that one, so any other
        // set flag stays set for the next OK press.
        if (check)
        {
            check = false;
            SetActiveUIXacNhan(false);
            // In this branch the dialog hides before the purchase call; in the other branches it
            // hides after.
            ShopManager.instance.BuyButtonClick(1);
        }
        else
        if (check1)
        {
            check1 = false;
            ShopManager.instance.BuyButtonClick(2);
            SetActiveUIXacNhan(false);
        }
        else
        if (check2)
        {
            check2 = false;
            ShopManager.instance.BuyButtonClick(3);
            SetActiveUIXacNhan(false);
        }
        else
        if (check3)
        {
            check3 = false;
            ShopManager.instance.BuyButtonClick(4);
            SetActiveUIXacNhan(false);
        }
        else
        if (check4)
        {
            check4 = false;
            ShopManager.instance.BuyButtonClick(5);
            SetActiveUIXacNhan(false);
        }
        else
        if (check5)
        {
            check5 = false;
            ShopManager.instance.BuyButtonClick(6);
            SetActiveUIXacNhan(false);
        }
        else
        if (check6)
        {
            check6 = false;
            ShopManager.instance.BuyButtonClick(7);
            SetActiveUIXacNhan(false);
        }
        else
        if (check7)
        {
            check7 = false;
            ShopManager.instance.BuyButtonClick(8);
            SetActiveUIXacNhan(false);
        }
        else
        if (check8)
        {
            
            check8 = false;
            ShopManager.instance.BuyButtonClick(9);
            SetActiveUIXacNhan(false);
        }
	}

    public void PressButtonKO()
    {
        // Clears check through check7 and hides the dialog without buying anything.
        check = false;
        check1 = false;
        check2 = false;
        check3 = false;
        check4 = false;
        check5 = false;
        check6 = false;
        check7 = false;
        SetActiveUIXacNhan(false);
    }
}
