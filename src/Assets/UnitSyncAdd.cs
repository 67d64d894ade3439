/*
 * Mirrors unit animation and AI state from the server to clients through SyncVars. On the server,
 * Update copies animator flags, the catch state, a zombie's target position and its nav speed into
 * the SyncVars, writing each one only when it has changed. On clients, Update pushes the synced
 * values back into the local animator, PlayerState or EnemyState. Other code must fill the three
 * setter-only properties, and each part is skipped while its reference is unset.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
public class UnitSyncAdd : NetworkBehaviour
{
    /// <summary>
    /// Chooses which fields are synced: the catch state for Soldier; spit, catch, target and speed
    /// for Zombie.
    /// </summary>
    public UnitTypy unitTypy;
    public enum UnitTypy
    {
        Soldier,
        Zombie,
    }

    [SyncVar]
    bool zbSpit;
    [SyncVar]
    bool zbCatch;
    [SyncVar]
    bool animCatched;
    [SyncVar]
    bool isCatch;
    /// <summary>
    /// Vector3.zero means no target, so a target standing exactly at the world origin is treated as
    /// none.
    /// </summary>
    [SyncVar]
    Vector3 zbTargetPos = Vector3.zero;
    [SyncVar]
    float zbNavSpeed;

    /// <summary>
    /// The last position the server wrote, used to skip writes when nothing changed.
    /// </summary>
    Vector3 zbTargetPosTmp = Vector3.zero;

    PlayerState playerState;
    EnemyState enemyState;
    Animator animator;

    void Start()
    {

    }

    void Update()
    {
        // On a host isServer is true, so the host only writes the SyncVars and never runs the
        // client branch.
        if (isServer)
        {
            if (unitTypy == UnitTypy.Soldier)
            {
                if (animator)
                {
                    if (animCatched != animator.GetBool("catched"))
                    {
                        animCatched = animator.GetBool("catched");
                    }
                }
                if (playerState)
                {
                    if (isCatch != playerState.GetCatch)
                    {
                        isCatch = playerState.GetCatch;
                    }
                }
            }
            else if (unitTypy == UnitTypy.Zombie)
            {
                if (animator)
                {
                    if (zbSpit != animator.GetBool("zbSpit"))
                    {
                        zbSpit = animator.GetBool("zbSpit");
                    }
                    if (zbCatch != animator.GetBool("zbCatch"))
                    {
                        zbCatch = animator.GetBool("zbCatch");
                    }
                }
                if (enemyState)
                {
                    if (enemyState.GetTargetTransform)
                    {
                        // Only a moved target is sent again; losing the target sends zero once.
                        if (zbTargetPosTmp != enemyState.GetTargetTransform.position)
                        {
                            zbTargetPos = enemyState.GetTargetTransform.position;
                            zbTargetPosTmp = enemyState.GetTargetTransform.position;
                        }
                    }
                    else
                    {
                        if (zbTargetPosTmp != Vector3.zero)
                        {
                            zbTargetPos = Vector3.zero;
                            zbTargetPosTmp = Vector3.zero;
                        }
                    }
                    if (zbNavSpeed != enemyState.ZombieNavSpeed)
                    {
                        zbNavSpeed = enemyState.ZombieNavSpeed;
                    }
                }
            }
        }
        else
        {
            // Clients apply the synced values every frame, overriding their local animator and
            // state.
            if (unitTypy == UnitTypy.Soldier)
            {
                if (animator)
                {
                    animator.SetBool("catched", animCatched);
                }
                if (playerState)
                {
                    playerState.SetCatch(isCatch);
                }
            }
            else if (unitTypy == UnitTypy.Zombie)
            {
                if (animator)
                {
                    animator.SetBool("zbSpit", zbSpit);
                    animator.SetBool("zbCatch", zbCatch);
                }
                if (enemyState)
                {
                    // With a target, the zombie moves toward it with a 1.5 stopping distance;
                    // without one, the distance is set to 0 and ClientResetPlayerMoveTemp is
                    // called.
                    if (zbTargetPos != Vector3.zero)
                    {
                        enemyState.ClientPlayerMove(zbTargetPos);
                        enemyState.SetNavStoppingDistance = 1.5f;
                    }
                    else
                    {
                        enemyState.SetNavStoppingDistance = 0.0f;
                        enemyState.ClientResetPlayerMoveTemp();
                    }
                    if (zbNavSpeed != enemyState.ZombieNavSpeed)
                    {
                        enemyState.ZombieNavSpeed = zbNavSpeed;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Write-only; other components pass their references in here.
    /// </summary>
    public PlayerState AddPlayerState
    {
        set
        {
            playerState = value;
        }
    }
    public EnemyState AddEnemyState
    {
        set
        {
            enemyState = value;
        }
    }
    public Animator AddAnimator
    {
        set
        {
            animator = value;
        }
    }
}
