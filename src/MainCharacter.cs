using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The player's character. It registers itself as GameManager's Player when it wakes, before any
/// Start reads it, reads the input axes every frame, walks by the horizontal one while it may move
/// freely, facing that way (the sign of localScale.x, which the enemies read), and jumps on "Jump"
/// from the ground while jumping is allowed. Its Controller moves it.
/// </summary>
public class MainCharacter : MonoBehaviour
{
    public float WalkSpeed = 6f;
    public float JumpForce = 15f;
    /// with SmoothMovement on, the speed follows the input at this rate, so pushes (conveyor, seesaw, boss platform) last
    public float Acceleration = 10f;
    public bool JumpEnabled = true;
    public bool SmoothMovement;
    /// power level: 0 small, above 0 powered up
    public int status;
    /// the coins the player has picked up
    public int Coin;
    public bool NeverDie;
    public float _horizontalMove;
    public float _verticalMove;
    public Controller _controller;
    public MainCharacterState BehaviorState { get; protected set; }

    void Awake()
    {
        _controller = GetComponent<Controller>();
        BehaviorState = new MainCharacterState();
        PersistentSingleton<GameManager>.Instance.Player = this;
    }

    void Update()
    {
        _horizontalMove = CrossPlatformInputManager.GetAxis("Horizontal");
        _verticalMove = CrossPlatformInputManager.GetAxis("Vertical");
        if (BehaviorState.CanMoveFreely)
        {
            float speed = _horizontalMove * WalkSpeed;
            _controller.SetHorizontalForce(SmoothMovement ? Mathf.Lerp(_controller.Speed.x, speed, Acceleration * Time.deltaTime) : speed);
            if (_horizontalMove != 0)
                transform.localScale = new Vector3(Mathf.Sign(_horizontalMove) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        if (CrossPlatformInputManager.GetButtonDown("Jump") && JumpEnabled && BehaviorState.CanJump && _controller.State.IsGrounded)
            _controller.SetVerticalForce(JumpForce);
    }

    public void SetSmoothMovement(bool smooth) { SmoothMovement = smooth; }
    /// Every pipe entry turns it on as it takes control away, and every exit turns it off once the
    /// player is clear; that is all a side exit gives back, so turning it off gives control back.
    public void SetNeverDie(bool neverDie)
    {
        NeverDie = neverDie;
        if (!neverDie) BehaviorState.CanMoveFreely = BehaviorState.CanJump = BehaviorState.CanShoot = JumpEnabled = true;
    }
    public void CalculatorCoin(int coin) { Coin += coin; }

    /// One gravity switch under two names, the last call wins: a pipe entry turns it off, TelePortIn's
    /// Delay and ConverCamera turn it back on at the teleport (so side exits come out with gravity),
    /// and an Up exit turns it off again while it lowers the player out.
    public void GravityActive(bool state) { _controller.UseGravity = state; }

    public void SetGravity(bool state) { _controller.UseGravity = state; }
}

/// <summary>
/// The player's flags. The pipes clear CanJump, CanShoot and CanMoveFreely to take control away and
/// set them again to give it back.
/// </summary>
public class MainCharacterState
{
    public bool CanJump { get; set; } = true;
    public bool CanShoot { get; set; } = true;
    public bool CanMoveFreely { get; set; } = true;
    public bool Stop { get; set; }
    public bool Running { get; set; }
    public bool RunFast { get; set; }
    public bool WallClinging { get; set; }
    public bool HoldBottom { get; set; }
    public bool IsDead { get; set; }
}
