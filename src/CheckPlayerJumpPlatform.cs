using UnityEngine;

public class CheckPlayerJumpPlatform : MonoBehaviour
{
    public JumpPlatform jumpPlatform;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Players, enemies and items all bounce the platform when they enter.
        if (collider.tag == "Player" || collider.tag == "Enemy"||collider.tag=="Item")
        {
            jumpPlatform.Jump();
        }
    }
}
