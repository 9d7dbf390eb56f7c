/*
 * Moves the dodo on the XZ plane from player input, keeps it inside the playable zone, stops it at
 * blocking colliders, and applies jumps and horizontal drag. OnUpdate and OnFixedUpdate are not
 * Unity message names, so they run only when other code calls them. Input accumulates in _WishPos
 * as a pending offset, and each physics step applies a fraction of it and subtracts what was
 * applied. A jump has two stages: UpdateJump asks the player object to enter the jump state, and
 * DoJump sets a flag that the next OnFixedUpdate turns into an upward impulse.
 */
using UnityEngine;

public class DodoPlayerController : DodoGameScript
{
    /// <summary>
    /// Offset still to be applied to the position; UpdateMove adds input to it and removes each
    /// step's movement from it.
    /// </summary>
    Vector3 _WishPos = Vector3.zero;
    /// <summary>
    /// Set by DoJump and cleared after one impulse, so repeated calls before a physics step give a
    /// single jump.
    /// </summary>
    bool _bNeedJump;

    public SphereCollider _TerrainCollider;

    public float limit = 50f;

    void Start()
    {
        // Registers this controller with the game manager's player so the manager can reach it.
        DodoGameManager.instance._Player._PlayerController = this;
    }

    public void OnUpdate()
    {
        if (DodoGameManager.instance.isInGame)
            UpdateJump();

        // Checked on every call, whatever the game state: falling behind the z threshold kills the
        // player.
        if (transform.position.z < DodoGameManager.instance._GameParams._GameplayParam._DistanceBeforeDying)
            DodoGameManager.instance._Player.KillByZoneExit();
    }

    public void ReinitWhishPos()
    {
        _WishPos = Vector3.zero;
    }

    void UpdateMove()
    {
        if (!DodoGameManager.instance._Player.PlayerCanMove())
            return;

        rigidbody.AddForce(new Vector3());

        float factor;
        float playerControlSmooth;

        // Airborne and grounded movement use separate divisors and catch-up rates.
        if (DodoGameManager.instance._Player.PlayerJump())
        {
            factor = DodoGameManager.instance._GameParams._GameplayParam._DodoJumpFactor;
            playerControlSmooth = DodoGameManager.instance._GameParams._GameplayParam._DodoJumpSmooth;
        }
        else
        {
            factor = DodoGameManager.instance._GameParams._GameplayParam._DodoMoveFactor;
            playerControlSmooth = DodoGameManager.instance._GameParams._GameplayParam._DodoMoveSmooth;
        }

        Vector2 displacement = DodoGameManager.instance._InputManager.GetDisplacement();

        // Clamps each axis to [-20, 20], and input y maps to world z. Example: (35, -8) becomes
        // (20, -8); with a factor of 10 that gives (2, 0, -0.8).
        displacement.x = Mathf.Abs(displacement.x) > 20 ? 20 * Mathf.Sign(displacement.x) : displacement.x;
        displacement.y = Mathf.Abs(displacement.y) > 20 ? 20 * Mathf.Sign(displacement.y) : displacement.y;
        Vector3 finalDisplacement = new Vector3(displacement.x, 0, displacement.y) / factor;

        _WishPos += finalDisplacement;

        Vector3 posBeforeMove = transform.position + _WishPos;

        // Trims the pending x so the target stays inside the zone; the zone rectangle's x/y stand
        // for world x/z.
        if (posBeforeMove.x > DodoGameManager.instance._PlayableZone.xMax)
            _WishPos.x = DodoGameManager.instance._PlayableZone.xMax - transform.position.x;
        else if (posBeforeMove.x < DodoGameManager.instance._PlayableZone.xMin)
            _WishPos.x = DodoGameManager.instance._PlayableZone.xMin - transform.position.x;

        // On z the limit applies only in the direction of travel, so a dodo already outside can
        // still move back in.
        if (_WishPos.z > 0 && posBeforeMove.z > DodoGameManager.instance._PlayableZone.yMax)
            _WishPos.z = DodoGameManager.instance._PlayableZone.yMax - transform.position.z;
        else if (_WishPos.z < 0 && posBeforeMove.z < DodoGameManager.instance._PlayableZone.yMin)
            _WishPos.z = DodoGameManager.instance._PlayableZone.yMin - transform.position.z;

        // Applies a fraction of the pending offset each step. Example: pending x 2, smooth 5, step
        // 0.02 gives 0.2 now, and 1.8 stays pending after the subtraction below.
        Vector3 moveThisFrame = _WishPos * playerControlSmooth * Time.deltaTime;

        // Get Rayscast Hit
        RaycastHit[] hits;
        // The ray starts at the sphere's centre and reaches the radius plus this step's move,
        // covering where the leading edge will be.
        hits = Physics.RaycastAll(transform.position + _TerrainCollider.center, moveThisFrame, _TerrainCollider.radius + moveThisFrame.magnitude);

        RaycastHit closestHit = new RaycastHit();
        float minDistance = float.PositiveInfinity;

        // Only objects tagged DODO_COL_BLOCK block movement, and the nearest of them is kept.
        for (int i = 0; i < hits.Length; ++i)
        {
            if (hits[i].collider.gameObject.CompareTag("DODO_COL_BLOCK"))
            {
                if (hits[i].distance < minDistance)
                {
                    closestHit = hits[i];
                    minDistance = hits[i].distance;
                }
            }
        }

        if (minDistance < float.PositiveInfinity)
        {
            // Shortens the move so the sphere's edge stops at the hit point. Example: hit at 1.5
            // with radius 0.5 leaves a move of length 1.0.
            moveThisFrame = moveThisFrame.normalized * (minDistance - _TerrainCollider.radius);

            CalculateMoveOnCollider(ref moveThisFrame, closestHit.collider.transform.position, closestHit.collider.bounds.extents, _TerrainCollider.transform.position, _TerrainCollider.bounds.extents);
        }

        _WishPos -= moveThisFrame;
        Vector3 posBeforeUpdate = transform.position + moveThisFrame;
        // Tests the current height but writes the new one, so the dodo cannot sink below -0.5 once
        // it has reached that height.
        if (transform.position.y < -0.5f)
        {
            posBeforeUpdate.y = -0.5f;
        }

        transform.position = posBeforeUpdate;
    }

    /// <summary>
    /// Sorts the dodo's position against the block's centre on XZ: larger z counts as "Up" and
    /// larger x as "Right", so ties go to Down/Left. The through flags test whether the bounds'
    /// facing edges overlap on each axis, and the chosen handler adjusts one axis of the move.
    /// </summary>
    private void CalculateMoveOnCollider(ref Vector3 move, Vector3 closestHitPosition, Vector3 closestHitExtents, Vector3 dodoPosition, Vector3 dodoExtents)
    {
        bool isDodoUpThanHit = dodoPosition.z > closestHitPosition.z;
        bool isDodoRightThanHit = dodoPosition.x > closestHitPosition.x;

        bool isDodoThroughHitUp = (dodoPosition.z - dodoExtents.z) <= (closestHitPosition.z + closestHitExtents.z);
        bool isDodoThroughHitLeft = (dodoPosition.x + dodoExtents.x) >= (closestHitPosition.x - closestHitExtents.x);

        bool isDodoThroughHitDown = (dodoPosition.z + dodoExtents.z) >= (closestHitPosition.z - closestHitExtents.z);
        bool isDodoThroughHitRight = (dodoPosition.x - dodoExtents.x) <= (closestHitPosition.x + closestHitExtents.x);

        if (isDodoUpThanHit && !isDodoRightThanHit)
        {
            CalculateMoveOnCollider_Up_Left(ref move, closestHitPosition, closestHitExtents, dodoPosition, dodoExtents, isDodoThroughHitUp, isDodoThroughHitLeft);
        }
        else if (isDodoUpThanHit && isDodoRightThanHit)
        {
            CalculateMoveOnCollider_Up_Right(ref move, closestHitPosition, closestHitExtents, dodoPosition, dodoExtents, isDodoThroughHitUp, isDodoThroughHitRight);
        }
        else if (!isDodoUpThanHit && !isDodoRightThanHit)
        {
            CalculateMoveOnCollider_Down_Left(ref move, closestHitPosition, closestHitExtents, dodoPosition, dodoExtents, isDodoThroughHitDown, isDodoThroughHitLeft);
        }
        else
        {
            CalculateMoveOnCollider_Down_Right(ref move, closestHitPosition, closestHitExtents, dodoPosition, dodoExtents, isDodoThroughHitDown, isDodoThroughHitRight);
        }
    }

    void CalculateMoveOnCollider_Up_Left(ref Vector3 move, Vector3 closestHitPosition, Vector3 closestHitExtents, Vector3 dodoPosition, Vector3 dodoExtents, bool isDodoThroughHitUp, bool isDodoThroughHitLeft)
    {
        // When exactly one axis overlaps, the other axis's move is set to the gap between facing
        // edges, so the dodo closes that gap. Example: dodo right edge 0.5 and block left edge 1
        // give move.x 0.5. With both or neither overlapping, the shortened move stays unchanged.
        if (isDodoThroughHitUp && !isDodoThroughHitLeft)
        {
            move.x = -((dodoPosition.x + dodoExtents.x) - (closestHitPosition.x - closestHitExtents.x));
        }
        else if (!isDodoThroughHitUp && isDodoThroughHitLeft)
        {
            move.z = -((dodoPosition.z - dodoExtents.z) - (closestHitPosition.z + closestHitExtents.z));
        }
    }

    void CalculateMoveOnCollider_Up_Right(ref Vector3 move, Vector3 closestHitPosition, Vector3 closestHitExtents, Vector3 dodoPosition, Vector3 dodoExtents, bool isDodoThroughHitUp, bool isDodoThroughHitRight)
    {
        if (isDodoThroughHitUp && !isDodoThroughHitRight)
        {
            // The gap is block right edge minus dodo left edge, which is negative here, so the
            // dodo moves left toward the block.
            move.x = -((dodoPosition.x - dodoExtents.x) - (closestHitPosition.x + closestHitExtents.x));
        }
        else if (!isDodoThroughHitUp && isDodoThroughHitRight)
        {
            // The gap is block top minus dodo bottom, which is negative, so the move goes down
            // toward the block.
            move.z = -((dodoPosition.z - dodoExtents.z) - (closestHitPosition.z + closestHitExtents.z));
        }
    }

    void CalculateMoveOnCollider_Down_Left(ref Vector3 move, Vector3 closestHitPosition, Vector3 closestHitExtents, Vector3 dodoPosition, Vector3 dodoExtents, bool isDodoThroughHitDown, bool isDodoThroughHitLeft)
    {
        if (isDodoThroughHitDown && !isDodoThroughHitLeft)
        {
            // Block left edge minus dodo right edge is positive, so the move goes right toward the
            // block.
            move.x = (closestHitPosition.x - closestHitExtents.x) - (dodoPosition.x + dodoExtents.x);
        }
        else if (!isDodoThroughHitDown && isDodoThroughHitLeft)
        {
            // Block bottom minus dodo top is positive, so the move goes up toward the block.
            move.z = (closestHitPosition.z - closestHitExtents.z) - (dodoPosition.z + dodoExtents.z);
        }
    }

    void CalculateMoveOnCollider_Down_Right(ref Vector3 move, Vector3 closestHitPosition, Vector3 closestHitExtents, Vector3 dodoPosition, Vector3 dodoExtents, bool isDodoThroughHitDown, bool isDodoThroughHitRight)
    {
        if (isDodoThroughHitDown && !isDodoThroughHitRight)
        {
            // Same gap as the Up_Right case: a negative x that closes in from the right.
            move.x = -((dodoPosition.x - dodoExtents.x) - (closestHitPosition.x + closestHitExtents.x));
        }
        else if (!isDodoThroughHitDown && isDodoThroughHitRight)
        {
            // Same gap as the Down_Left z case: a positive z toward the block's bottom edge.
            move.z = (closestHitPosition.z - closestHitExtents.z) - (dodoPosition.z + dodoExtents.z);
        }
    }

    /// <summary>
    /// Only raises a flag, so that the impulse is applied inside the physics step.
    /// </summary>
    public void DoJump()
    {
        _bNeedJump = true;
    }

    void UpdateJump()
    {
        if (!DodoGameManager.instance._Player.PlayerCanMove())
            return;

        // Starts a jump only when the player is not already jumping, input asks for one, and the
        // jump counter is any nonzero value.
        if (!DodoGameManager.instance._Player.PlayerJump() && DodoGameManager.instance._InputManager.DoJump() && DodoGameManager.instance._Player.JumpCounter != 0)
            DodoGameManager.instance._Player.SetJumpState(true, true);
    }

    public void OnFixedUpdate()
    {
        // Steering runs only in these three states, but drag, queued jumps and the animation
        // update still run in every state.
        if (DodoGameManager.instance.State == DodoGameManager.GameState.InGame || DodoGameManager.instance.State == DodoGameManager.GameState.PreGame || DodoGameManager.instance.State == DodoGameManager.GameState.Onboarding)
            UpdateMove();

        Vector3 v = rigidbody.velocity;
        // Scales horizontal velocity down by the drag on every physics step. Example: drag 0.1
        // leaves about 35% of the speed after 10 steps (0.9^10).
        v.x *= 1.0f - DodoGameManager.instance._GameParams._GameplayParam._DodoMoveDrag;
        v.z *= 1.0f - DodoGameManager.instance._GameParams._GameplayParam._DodoMoveDrag;
        rigidbody.velocity = v;

        if (_bNeedJump)
        {
            Vector3 jumpv = new Vector3(0, DodoGameManager.instance._GameParams._GameplayParam._DodoJumpForce, 0);
            rigidbody.AddForce(jumpv, ForceMode.Impulse);
            _bNeedJump = false;
        }

        // The animation receives the damped velocity, not the velocity from before drag.
        DodoGameManager.instance._Player.SetRunAnimationParam(v.x, v.z);
    }
}
