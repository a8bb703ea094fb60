/*
 * Each frame, the enemy attacks, chases or patrols, depending on its distance to the player. The
 * bands are tested in that order, and the matching Animator bool is set true while the other two
 * are cleared. While patrolling, it walks back and forth along the list of points. The
 * NavMeshAgent does the moving, and the rotation is eased toward the movement or toward the
 * player.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class Patrul1 : MonoBehaviour
{
    public List<Transform> patrolPoints;
    public Transform player;
    public float chaseDistance = 10f;
    public float attackDistance = 1f;

    private NavMeshAgent agent;
    private Animator animator;
    /// <summary>
    /// Together with movingForward, this holds the ping-pong position along patrolPoints.
    /// </summary>
    private int currentPointIndex;
    private bool movingForward = true;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();

        // With no patrol points, the agent gets no starting destination.
        if (patrolPoints.Count > 0)
        {
            agent.SetDestination(patrolPoints[currentPointIndex].position);
        }
    }

    void Update()
    {
        float distanceToPlayer = Vector3.Distance(player.position, transform.position);

        // Attack is tested first, so it wins whenever the player is inside both ranges. That
        // requires attackDistance to be less than chaseDistance for chasing to happen.
        if (distanceToPlayer <= attackDistance)
        {
            // Атака
            agent.SetDestination(transform.position); // Останавливаем движение
            animator.SetBool("isAttacks", true);
            animator.SetBool("isPatroling", false);
            animator.SetBool("isChaseg", false);

            RotateTowards(player.position); // Поворот к игроку при атаке
        }
        else if (distanceToPlayer <= chaseDistance)
        {
            // Преследование
            agent.SetDestination(player.position);
            animator.SetBool("isPatroling", false);
            animator.SetBool("isChaseg", true);
            animator.SetBool("isAttacks", false);

            RotateTowards(player.position); // Поворот к игроку при погоне
        }
        else
        {
            // Патрулирование
            animator.SetBool("isChaseg", false);
            animator.SetBool("isAttacks", false);

            // Advance only once the agent has reached its current point.
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (movingForward)
                {
                    currentPointIndex++;
                    // At an end point, the index is clamped and the direction flips, so the same
                    // end point is set again before turning back. With 3 points, the targets run
                    // 0,1,2,2,1,0,0,1.
                    if (currentPointIndex >= patrolPoints.Count)
                    {
                        currentPointIndex = patrolPoints.Count - 1;
                        movingForward = false;
                    }
                }
                else
                {
                    currentPointIndex--;
                    if (currentPointIndex < 0)
                    {
                        currentPointIndex = 0;
                        movingForward = true;
                    }
                }
                agent.SetDestination(patrolPoints[currentPointIndex].position);
            }

            // Below this speed, the agent counts as standing, and the patrol animation is turned
            // off.
            if (agent.velocity.magnitude > 0.1f) // Если агент движется
            {
                animator.SetBool("isPatroling", true);

                // Поворот в сторону движения
                Quaternion targetRotation = Quaternion.LookRotation(agent.velocity.normalized);
                // The Slerp factor is deltaTime times angularSpeed. With angularSpeed 120 and a
                // 0.016 s frame, that gives 1.92. Slerp clamps it to 1, so the turn completes at
                // once.
                agent.transform.rotation = Quaternion.Slerp(agent.transform.rotation, targetRotation, Time.deltaTime * agent.angularSpeed);
            }
            else
            {
                animator.SetBool("isPatroling", false);
            }
        }
    }

    private void RotateTowards(Vector3 target)
    {
        Vector3 direction = (target - transform.position).normalized;
        // Zeroing y keeps the enemy upright when the player is higher or lower.
        direction.y = 0; // Устанавливаем вращение только по горизонтали
        Quaternion targetRotation = Quaternion.LookRotation(direction);

        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * agent.angularSpeed);
    }
}
