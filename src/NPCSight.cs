/*
 * Chooses NPCAI's Target from opponents inside a trigger SphereCollider on the soldier. Entering
 * colliders add their root transform when it belongs to the other side: an enemy soldier takes
 * roots tagged "GoodGuy" or colliders tagged "Player", and a friendly one takes roots tagged
 * "BadGuy". While there is no target, Update tests each listed opponent against the view cone and
 * a raycast. Leaving the trigger removes the opponent and drops it as target.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCSight : MonoBehaviour
{
    public float fieldOfViewAngle = 90f;
    public bool enemyInSight;
    NPCAI ai;
    SphereCollider col;
    private List<Transform> EnemiesInSight;
    // Use this for initialization
    void Start()
    {
        ai = GetComponent<NPCAI>();
        col = GetComponent<SphereCollider>();
        EnemiesInSight = new List<Transform>();
    }
    private void OnEnable()
    {
        // On the first enable, OnEnable runs before Start, when the list does not exist yet. On
        // later enables it empties the list and clears the target.
        if (EnemiesInSight != null)
            ClearSight();
    }
    void OnTriggerEnter(Collider potentialEnemy)
    {
        // Roots are stored, so several colliders of one body count once.
        if (!EnemiesInSight.Contains(potentialEnemy.transform.root))
        {
            if (ai.IsEnemy)
            {
                if (potentialEnemy.transform.root.tag == "GoodGuy")
                {
                    EnemiesInSight.Add(potentialEnemy.transform.root);
                }
                else if (potentialEnemy.tag == "Player")
                {
                    EnemiesInSight.Add(potentialEnemy.transform.root);
                }
            }
            else
            {
                if (potentialEnemy.transform.root.tag == "BadGuy")
                {
                    EnemiesInSight.Add(potentialEnemy.transform.root);
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (EnemiesInSight.Contains(other.transform.root))
        {
            if (ai.Target == other.transform.root)
            {
                enemyInSight = false;
                ai.Target = null;
            }
            EnemiesInSight.Remove(other.transform.root);
        }
    }
    void Update()
    {
        if (!ai.Target)
        {
            foreach (Transform enemy in EnemiesInSight)
            {
                // Only runs while there is no target, and stops at the first enemy that becomes it.
                // The root's tag is the one passed on to the line-of-sight check.
                CheckEnemyInSight(enemy, enemy.tag);
                if (ai.Target)
                    break;
            }
        }
    }
    void CheckEnemyInSight(Transform other, string opptag)
    {
        enemyInSight = false;
        Vector3 direction = other.transform.position - transform.position;
        Debug.DrawLine(transform.position + transform.up * 2, other.transform.position + other.transform.up * 0.5f, Color.green);
        float angle = Vector3.Angle(direction, transform.forward);
        // The angle is measured from forward, so 90 degrees allows 45 on each side.
        if (angle < fieldOfViewAngle * 0.5f)
        {
            CheckLineOfSight(other.transform, opptag);
        }
        else
        {
            if (ai.Target != null)
            {
                enemyInSight = false;
                ai.Target = null;
            }
        }

    }
    void CheckLineOfSight(Transform other, string opptag)
    {
        Vector3 direction = other.transform.position - transform.position;
        RaycastHit hit;
        // The ray is cast from one unit above the soldier and reaches no farther than the trigger
        // radius. The first hit decides, so anything in between hides the opponent.
        if (Physics.Raycast(transform.position + transform.up, direction.normalized, out hit, col.radius))
        {
            // Any object whose root has the same tag counts, not only the opponent being checked.
            if (hit.collider.transform.root.tag == opptag)
            {
                enemyInSight = true;
                if (ai.Target != other.transform)
                {
                    ai.Target = other.transform.root;
                }
            }
        }
    }
    public void HeardSomething(Transform shooter)
    {
        ai.LookAtGunShotPos(shooter);
        // The soldier moves only when the shooter is within 2 units of the sight radius or beyond
        // it. With radius 20, a shooter 19 away gives 21 > 20 and is approached; one 10 away is
        // not.
        if (Vector3.Distance(shooter.position, transform.position) + 2 > col.radius)
        {
            ai.Move(shooter.position);
        }
    }
    public void ClearSight() {
        EnemiesInSight.Clear();
        ai.Target = null;
    }
}
