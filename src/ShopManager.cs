using UnityEngine;

/// <summary>
/// Buys items 1..9 with the game's coins. Prices[i] is the price of item i+1, Bought[i] its count.
/// </summary>
public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;
    public int[] Prices = new int[9];
    public int[] Bought = new int[9];

    void Awake()
    {
        instance = this;
    }

    public void BuyButtonClick(int item)
    {
        // Nothing is bought when the coins fall short.
        if (PersistentSingleton<GameManager>.Instance.Coins >= Prices[item - 1])
        {
            PersistentSingleton<GameManager>.Instance.AddCoin(-Prices[item - 1]);
            Bought[item - 1]++;
        }
    }
}
