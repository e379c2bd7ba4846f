/*
 * Steers player2 by itself in player-versus-computer mode by writing its Rigidbody2D velocity on
 * every physics step. FixedUpdate first lets UpdateAIState choose one of three states from the
 * ball's position and velocity. It then runs the matching movement method, which only sets
 * targetPosition before MoveTowardsTarget turns that into velocity and animator parameters. State
 * switches are throttled through stateChangeTime and direction updates through
 * lastDirectionChange. The building to aim at comes from UpdateTargetBuilding and is shared
 * through currentTargetBuilding by the attacking, positioning and gizmo code.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
    public GameObject player2;
    public GameObject ball;

    public float moveSpeed = 4f;
    /// <summary>
    /// Seconds after each direction stamp in MoveTowardsTarget during which the current velocity is
    /// left as it is.
    /// </summary>
    public float reactionTime = 0.2f;
    public float predictFactor = 0.7f;

    /// <summary>
    /// Every computed target is clamped to this rectangle, in world units.
    /// </summary>
    [Header("Movement Boundaries")]
    public float minY = -3.5f;
    public float maxY = 3.5f;
    public float minX = -8f;
    public float maxX = 8f;

    [Header("AI Strategy")]
    public float attackVsDefendRatio = 0.7f;
    public bool showDebugInfo = true;

    [Header("Target Buildings")]
    public GameObject[] enemyBuildings;

    private Rigidbody2D playerRb;
    private Rigidbody2D ballRb;
    private Vector2 targetPosition;
    private float lastDirectionChange;
    private float directionChangeCooldown = 0.5f;
    /// <summary>
    /// Minimum seconds between two state switches in UpdateAIState.
    /// </summary>
    private float stateChangeCooldown = 1.5f;
    private bool isActive;
    private Animator playerAnimator;
    private GameObject currentTargetBuilding;
    /// <summary>
    /// Starts at Defending, the enum's default value, and keeps it while Time.time is below
    /// stateChangeTime plus the 1.5 s cooldown, with stateChangeTime starting at 0.
    /// </summary>
    private AIState currentState;
    private float stateChangeTime;

    private enum AIState
    {
        Defending,
        Positioning,
        Attacking
    }

    void Start()
    {
        // Outside player-versus-computer mode the component disables itself, so FixedUpdate never
        // runs and player2 keeps its own controller.
        if (GameModeManager.gameMode != GameMode.PlayerVsComputer)
        {
            enabled = false;
            return;
        }

        if (player2 == null || ball == null)
        {
            Debug.LogError("AIController: Player2 or Ball reference is missing!");
            enabled = false;
            return;
        }

        playerRb = player2.GetComponent<Rigidbody2D>();
        ballRb = ball.GetComponent<Rigidbody2D>();
        playerAnimator = player2.GetComponent<Animator>();

        // isActive is set only here, after every check has passed, and it gates both FixedUpdate
        // and the gizmos.
        isActive = true;

        PlayerController controller = player2.GetComponent<PlayerController>();
        // Turning off the PlayerController keeps manual input from writing to the same body this
        // script drives.
        if (controller != null) controller.enabled = false;

        // Find target buildings if not set
        if (enemyBuildings == null || enemyBuildings.Length == 0)
        {
            Gameplay gameplay = FindFirstObjectByType<Gameplay>();
            if (gameplay != null)
            {
                // Falls back to the building1 array of the first Gameplay found; if there is none,
                // the array stays empty and no target is ever chosen.
                enemyBuildings = gameplay.building1;
            }
        }

        // Picks a first target so positioning can aim before the AI ever enters Attacking.
        UpdateTargetBuilding();
    }

    void FixedUpdate()
    {
        if (!isActive) return;

        UpdateAIState();

        switch (currentState)
        {
            case AIState.Defending:
                DefensiveMove();
                break;
            case AIState.Positioning:
                StrategicPositioning();
                break;
            case AIState.Attacking:
                AttackMove();
                break;
        }
    }

    /// <summary>
    /// Checks the rules in priority order (Defending, then Attacking, then Positioning) and returns
    /// at the first one that holds. The timestamp resets only when the state actually changes, so
    /// staying in the same state does not extend the cooldown.
    /// </summary>
    void UpdateAIState()
    {
        // Add cooldown to prevent rapid state changes
        if (Time.time < stateChangeTime + stateChangeCooldown)
            return;

        Vector2 ballPosition = ball.transform.position;
        Vector2 ballVelocity = ballRb.linearVelocity;
        Vector2 playerPosition = player2.transform.position;

        // Ball is coming towards AI side
        if (ballVelocity.y > 0.5f && ballPosition.y < playerPosition.y)
        {
            // The AI is above the ball here, so the gap divided by the upward speed gives the
            // seconds until the ball reaches its height; player y 3, ball y -1 and speed 2 give 2
            // s, under the 3 s limit, so the state becomes Defending.
            float timeToReach = (playerPosition.y - ballPosition.y) / ballVelocity.y;
            if (timeToReach > 0 && timeToReach < 3f)
            {
                if (currentState != AIState.Defending)
                {
                    currentState = AIState.Defending;
                    stateChangeTime = Time.time;
                    if (showDebugInfo) Debug.Log("AI State: Defending");
                }
                return;
            }
        }

        // Ball is close to AI and moving slowly or away
        if (Vector2.Distance(ballPosition, playerPosition) < 2f)
        {
            // Together the two tests accept any vertical speed below 0.5, that is, a ball moving
            // down or barely moving vertically.
            if (ballVelocity.y < -0.5f || Mathf.Abs(ballVelocity.y) < 0.5f)
            {
                if (currentState != AIState.Attacking)
                {
                    currentState = AIState.Attacking;
                    stateChangeTime = Time.time;
                    // Re-picks the target on entering Attacking, so the AI aims at the building
                    // now closest to the ball.
                    UpdateTargetBuilding();
                    if (showDebugInfo) Debug.Log("AI State: Attacking - Target: " + 
                        (currentTargetBuilding ? currentTargetBuilding.name : "None"));
                }
                return;
            }
        }

        // Default to positioning
        if (currentState != AIState.Positioning)
        {
            currentState = AIState.Positioning;
            stateChangeTime = Time.time;
            if (showDebugInfo) Debug.Log("AI State: Positioning");
        }
    }

    void DefensiveMove()
    {
        // Predict where ball will be
        Vector2 ballPosition = ball.transform.position;
        Vector2 ballVelocity = ballRb.linearVelocity;

        // Simple prediction of ball trajectory
        float currentHeight = player2.transform.position.y;
        // A zero vertical speed gives 0, which fails the range test below and falls back to
        // tracking the ball's x.
        float timeToReach = ballVelocity.y != 0 ? (currentHeight - ballPosition.y) / ballVelocity.y : 0;

        if (timeToReach > 0 && timeToReach < 3f)
        {
            // Straight-line extrapolation with no bounces: a ball at (0, -1) moving at (1, 2),
            // with the AI at height 3, arrives in 2 s at x 2.
            float predictedX = ballPosition.x + (ballVelocity.x * timeToReach);
            predictedX = Mathf.Clamp(predictedX, minX, maxX);

            targetPosition = new Vector2(predictedX, currentHeight);
            MoveTowardsTarget();
        }
        else
        {
            // Default defensive position
            targetPosition = new Vector2(ballPosition.x, currentHeight);
            MoveTowardsTarget();
        }
    }

    void StrategicPositioning()
    {
        Vector2 ballPosition = ball.transform.position;
        Vector2 playerPosition = player2.transform.position;

        // Ball is behind us, return to good position
        if (ballPosition.y > playerPosition.y + 0.5f)
        {
            // When the ball has passed more than 0.5 above the AI, the AI heads to just under the
            // ball, capped at maxY.
            targetPosition = new Vector2(ballPosition.x, Mathf.Min(ballPosition.y - 0.5f, maxY));
            MoveTowardsTarget();
            return;
        }

        // Position for optimal attack
        float desiredX = ballPosition.x;
        float desiredY = playerPosition.y;

        // If we have a target, position behind the ball relative to target
        if (currentTargetBuilding != null)
        {
            Vector2 targetPos = currentTargetBuilding.transform.position;
            Vector2 ballToTarget = (targetPos - ballPosition);
            
            // Position behind the ball (away from target)
            desiredX = ballPosition.x - (ballToTarget.normalized.x * 1.5f);
            desiredY = Mathf.Clamp(ballPosition.y - (Mathf.Sign(ballToTarget.y) * 1.0f), minY, maxY);
        }

        targetPosition = new Vector2(
            Mathf.Clamp(desiredX, minX, maxX),
            Mathf.Clamp(desiredY, minY, maxY)
        );
        MoveTowardsTarget();
    }

    void AttackMove()
    {
        // Without a live target it re-picks one and, if no building qualifies, behaves exactly as
        // in positioning.
        if (currentTargetBuilding == null)
        {
            UpdateTargetBuilding();
            if (currentTargetBuilding == null)
            {
                StrategicPositioning();
                return;
            }
        }

        Vector2 ballPosition = ball.transform.position;
        Vector2 targetPos = currentTargetBuilding.transform.position;
        Vector2 playerPosition = player2.transform.position;

        // Calculate position to hit ball towards target building
        Vector2 directionToTarget = (targetPos - ballPosition);
        // A point 1 unit behind the ball on the side away from the building, so moving through it
        // pushes the ball toward the building; a ball at (0, 0) and a building at (0, -5) give (0,
        // 1).
        Vector2 attackPosition = ballPosition - (directionToTarget.normalized * 1.0f);

        // Ensure attack position is within bounds
        attackPosition.x = Mathf.Clamp(attackPosition.x, minX, maxX);
        attackPosition.y = Mathf.Clamp(attackPosition.y, minY, maxY);

        targetPosition = attackPosition;
        
        // Move more aggressively during attack
        float originalSpeed = moveSpeed;
        // moveSpeed is raised only for this one MoveTowardsTarget call and restored right after,
        // so the factor never builds up across frames.
        moveSpeed *= 1.3f; // 30% faster during attack
        MoveTowardsTarget();
        moveSpeed = originalSpeed;

        // If close to ball and in position, trigger attack animation
        if (Vector2.Distance(playerPosition, ballPosition) < 1.2f && playerAnimator != null)
        {
            playerAnimator.SetTrigger("attackTrigger");
        }
    }

    /// <summary>
    /// Picks the building nearest the ball, skipping null entries and any without an enabled
    /// Collider2D. If none qualifies the target becomes null, but a null or empty array returns
    /// early and keeps the previous target.
    /// </summary>
    void UpdateTargetBuilding()
    {
        if (enemyBuildings == null || enemyBuildings.Length == 0) return;

        GameObject bestTarget = null;
        float bestScore = float.MaxValue;

        foreach (GameObject building in enemyBuildings)
        {
            if (building == null) continue;

            // Check if building is still active
            Collider2D collider = building.GetComponent<Collider2D>();
            if (collider == null || !collider.enabled) continue;

            float distance = Vector2.Distance(ball.transform.position, building.transform.position);
            
            // Prioritize closest building that hasn't been destroyed
            if (distance < bestScore)
            {
                bestScore = distance;
                bestTarget = building;
            }
        }

        currentTargetBuilding = bestTarget;
        
        if (showDebugInfo && currentTargetBuilding != null)
        {
            Debug.Log("Target updated: " + currentTargetBuilding.name);
        }
    }

    /// <summary>
    /// The early return after the offset keeps the last velocity in place. After a stamp at time t,
    /// calls before t + 0.2 change nothing, calls from t + 0.2 to t + 0.5 update velocity without a
    /// new stamp, and the next stamp comes only after t + 0.5 while the AI is moving.
    /// </summary>
    void MoveTowardsTarget()
    {
        Vector2 currentPos = player2.transform.position;
        
        // Add small random variation to make movement look natural
        float randomX = Random.Range(-0.3f, 0.3f);
        float randomY = Random.Range(-0.3f, 0.3f);
        // A fresh offset of up to 0.3 on each axis is drawn on every call, so near the 0.5 dead
        // zone the choice to move or stop on an axis can flip between calls.
        Vector2 adjustedTarget = new Vector2(targetPosition.x + randomX, targetPosition.y + randomY);

        // React only after delay
        if (Time.time - lastDirectionChange < reactionTime) return;

        Vector2 movementDirection = Vector2.zero;
        float moveThreshold = 0.5f; // Prevent jittering

        if (Mathf.Abs(currentPos.x - adjustedTarget.x) > moveThreshold)
        {
            // Each axis gets only -1, 0 or 1, so speed is fixed rather than growing with distance.
            movementDirection.x = adjustedTarget.x > currentPos.x ? 1 : -1;
        }

        if (Mathf.Abs(currentPos.y - adjustedTarget.y) > moveThreshold)
        {
            movementDirection.y = adjustedTarget.y > currentPos.y ? 1 : -1;
        }

        // Prevent rapid direction changes
        if (movementDirection.magnitude > 0 && Time.time - lastDirectionChange > directionChangeCooldown)
        {
            lastDirectionChange = Time.time;
        }

        // Normalizing keeps diagonal speed equal to moveSpeed; for example (1, 1) becomes about
        // (0.71, 0.71) times 4. When both axes are inside the dead zone, the velocity becomes
        // zero.
        playerRb.linearVelocity = movementDirection.normalized * moveSpeed;

        if (playerAnimator != null)
        {
            // Receives the raw direction length: 0 when stopped, 1 on one axis and about 1.41
            // diagonally.
            playerAnimator.SetFloat("xVelocity", movementDirection.magnitude);

            // Trigger attack animation when very close to ball
            if (Vector2.Distance(currentPos, ball.transform.position) < 1.2f)
            {
                playerAnimator.SetTrigger("attackTrigger");
            }
        }
    }

    void MoveToDefaultPosition()
    {
        // Heads for the fixed point (0, -1) at half speed, with no random offset and no reaction
        // delay.
        Vector2 defaultPos = new Vector2(0, -1f);
        Vector2 currentPos = player2.transform.position;
        Vector2 movementDirection = Vector2.zero;

        float moveThreshold = 0.5f;

        if (Mathf.Abs(currentPos.x - defaultPos.x) > moveThreshold)
        {
            movementDirection.x = defaultPos.x > currentPos.x ? 1 : -1;
        }

        if (Mathf.Abs(currentPos.y - defaultPos.y) > moveThreshold)
        {
            movementDirection.y = defaultPos.y > currentPos.y ? 1 : -1;
        }

        playerRb.linearVelocity = movementDirection.normalized * moveSpeed * 0.5f; // Slower return

        if (playerAnimator != null)
        {
            playerAnimator.SetFloat("xVelocity", movementDirection.magnitude);
        }
    }

    void OnDrawGizmos()
    {
        // Draws only in play mode, once Start has activated the AI.
        if (!Application.isPlaying || !isActive || !showDebugInfo) return;

        // Draw target position
        Gizmos.color = Color.red;
        // Marks the last target set, without the random offset.
        Gizmos.DrawWireSphere(targetPosition, 0.3f);

        // Draw target building
        if (currentTargetBuilding != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(player2.transform.position, currentTargetBuilding.transform.position);
            Gizmos.DrawWireSphere(currentTargetBuilding.transform.position, 0.5f);
        }
    }
}
