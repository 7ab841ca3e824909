using UnityEngine;
using UnityEngine.SceneManagement;

public class MovmentControl : MonoBehaviour
{

    /// <summary>
    /// Values 0 to 2 are used as array indices by ButtonPuller.
    /// </summary>
    public enum PlayersLights
    {
        Red, Green, Blue
    };

    // Initlson movment setting in choice for each player
    public PlayersLights avaterColor;

    public float moveSpeed;
    public float jumpHeight;
    public float moveAcc;

    public KeyCode moveLeftKey;
    public KeyCode moveRightKey;
    public KeyCode jumpKey;

    // Fileds for player movment
    public Rigidbody2D myRigid;
    private float distToGround;
    private AssemblyCSharp.IPlayerController control;

    private Animator myAnim;

    // Used for initilzation
    void Start()
    {
        // Initializes movment
        myRigid = GetComponent<Rigidbody2D>();

        // Find the center of the capsule collider
        distToGround = this.GetComponent<Collider2D>().bounds.extents.y;

        // Find animation controller
        myAnim = this.GetComponentInChildren<Animator>();

        // Create conroller
        control = new AssemblyCSharp.KeyboardController(moveLeftKey, moveRightKey, jumpKey);

        // Hide buttons if they exist
        try
        {
            // Find returns null when a button is absent, and the exception is swallowed. The first
            // missing button skips hiding the ones after it.
            GameObject.Find("LeftButton").SetActive(false);
            GameObject.Find("RightButton").SetActive(false);
            GameObject.Find("JumpButton").SetActive(false);
        }
        catch (System.Exception)
        {

        }
    }
    
    // Movement is Fixed
    void FixedUpdate()
    {
        // Rebuilt every step so changed key fields are picked up.
        control = new AssemblyCSharp.KeyboardController(moveLeftKey, moveRightKey, jumpKey);

        Move();

        return;
    }

    // Handles movment
    public void Move()
    {
        bool hasMoved = false;
        // Moves right and left, acording to input
        if (control.getRight() && !control.getLeft())
        {
            hasMoved = true;
            MoveRight();
        }
        else if (!control.getRight() && control.getLeft())
        {
            hasMoved = true;
            MoveLeft();
        }
        if (!hasMoved)
        {
            // Speed is brought down
            SpeedDown();
        }

        // Jumps if grunded and up is hit
        if (control.getJump())
        {
            Jump();
        }

        // Handles animation
        if (myRigid.velocity.y < -10)
        {
            myAnim.Play("PlayerFall");
            if (myRigid.velocity.x > 0)
            {
                myAnim.GetComponent<SpriteRenderer>().flipX = true;
            }
            else if (myRigid.velocity.x < 0)
            {
                myAnim.GetComponent<SpriteRenderer>().flipX = false;
            }
        }
        else if ((!myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLand")) && (!myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerFall")))
        {
            myAnim.GetComponent<SpriteRenderer>().flipX = false;
            if ((myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle")
                || myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkLeftLoop2")
                || myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkRightLoop")
                || myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerStartWalkRight")
                || myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerStartWalkLeft")
                || myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerJumpLeftLoop")
                || myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerJumpRightLoop")
                || myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerJumpUpLoop"))
                )
            {
                // A dead zone of 2 units per second keeps small drift on the idle animation.
                if (myRigid.velocity.x > 2)
                {
                    if (!myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkRightLoop") && !myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerStartWalkRight"))
                    {
                        myAnim.Play("PlayerStartWalkRight");
                    }
                }
                else if (myRigid.velocity.x < -2)
                {
                    if (!myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerWalkLeftLoop2") && !myAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerStartWalkLeft"))
                    {
                        myAnim.Play("PlayerStartWalkLeft");
                    }
                }
                else
                {
                    myAnim.Play("PlayerIdle");
                }
            }
        }
    }

    // Move the character to the right, add the speed acording to acceleration,
    // cap it at max speed
    public void MoveRight()
    {
        // Move Right
        myRigid.velocity = new Vector2(System.Math.Min(myRigid.velocity.x + moveAcc * Time.deltaTime, moveSpeed), myRigid.velocity.y);
    }

    // Move left, take the speed and substract the speed acording to speed, 
    // to a minumum (same number as speed, but negative)
    public void MoveLeft()
    {
        // Move Left
        myRigid.velocity = new Vector2(System.Math.Max(myRigid.velocity.x - moveAcc * Time.deltaTime, -moveSpeed), myRigid.velocity.y);
    }

    // Handls the case where the is no X movment, and so must be brought back down
    public void SpeedDown()
    {
        // Change velocity, up to loleast of absoule of speed and the number of 3 un unbulance values
        if (myRigid.velocity.x != 0)
        {
            // Shrinks the speed's size by moveAcc times the step and keeps its sign, stopping at
            // 0. For example, -0.3 with a 0.4 step becomes 0. The check above avoids dividing by
            // zero.
            myRigid.velocity = new Vector2(System.Math.Max(0,
                System.Math.Abs(myRigid.velocity.x) - moveAcc * Time.deltaTime)
                * (myRigid.velocity.x / System.Math.Abs(myRigid.velocity.x))
                , myRigid.velocity.y);
        }
    }

    // Checks if on the ground, chacking a ray from the floor of the capsule
    private bool groundedWithXOffset(float xOffset)
    {
        Vector3 position = transform.position;
        // An offset of ±1 half-width puts the ray on the collider's left or right edge.
        position.x += xOffset * GetComponent<Collider2D>().bounds.extents.x;
        // The mask comes from the layer collision matrix, so only layers this player collides with
        // count as ground.
        return Physics2D.Raycast(position, -Vector3.up, distToGround + 0.1f, Physics2D.GetLayerCollisionMask(gameObject.layer));
    }
    private bool IsGrounded()
    {
        // Standing on either edge is enough, so a player half over a ledge can still jump.
        return groundedWithXOffset(1.0f) || groundedWithXOffset(-1.0f);
    }

    // Jump in the uper direction, to specific hight acording to jumpheight
    public void Jump()
    {
        // Jumps up, as high as jump height.
        if (IsGrounded() && myRigid.velocity.y < 0.001)
        {
            // jumpHeight is used as the upward speed, not as a height.
            myRigid.velocity = new Vector2(myRigid.velocity.x, jumpHeight);
            if (myRigid.velocity.x > 2)
            {
                myAnim.Play("PlayerJumpRight");
            }
            else if (myRigid.velocity.x < -2)
            {
                //Play jump left anim
                myAnim.Play("PlayerJumpLeft");
            }
            else
            {
                myAnim.Play("PlayerJumpUp");
            }
        }
    }
}
