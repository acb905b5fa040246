using UnityEngine;

/// <summary>
/// Running totals of the game: points, coins, keys and the stomp chain.
/// </summary>
public class GameManager : PersistentSingleton<GameManager>
{
    // Registered by the player's MainCharacter when it wakes.
    public MainCharacter Player;
    public int Points;
    public int Coins;
    // Value of the stomp chain: each stomp scores PointDemEnemy*2 and then doubles it.
    public int PointDemEnemy = 100;
    public int demEnemy;
    public bool _checkCheckPoint;

    // Keys last across sessions, like the once-per-device pickups of AddKey.
    public int KeyItem
    {
        get { return PlayerPrefs.GetInt("KeyItem"); }
    }

    public void SetKeyItem(int key)
    {
        PlayerPrefs.SetInt("KeyItem", key);
    }

    public void AddPoints(int pointsToAdd)
    {
        Points += pointsToAdd;
    }

    public void AddCoin(int coinsToAdd)
    {
        Coins += coinsToAdd;
    }
}
