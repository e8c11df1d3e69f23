/*
 * Chooses a cover point for a soldier. Each instance's Start refills a static array, shared by all
 * soldiers, with the objects tagged "Cover". FindCover keeps the point with the shortest NavMesh
 * path from the soldier among those whose sphere cast toward the threat hits something outside the
 * threat.
 */
using UnityEngine;

public class NPCCover : MonoBehaviour {
    static GameObject[] AllCoverPoints;
    NavMeshAgent nav;
    // Use this for initialization
    void Start()
    {
        AllCoverPoints = GameObject.FindGameObjectsWithTag("Cover");
        nav = GetComponent<NavMeshAgent>();

    }
    public Vector3 FindCover(Transform threat)
    {
        // The first cover point is the starting answer and is returned if no other qualifies, even
        // when it does not block; an empty array throws here.
        Vector3 currPos = AllCoverPoints[0].transform.position;
        foreach (GameObject Cover in AllCoverPoints)
        {
            // Only a candidate lying exactly at the world origin skips the distance test, so the
            // first blocking point replaces it.
            if (currPos != Vector3.zero)
            {
                RaycastHit hit;
                if (GetDistance(Cover.transform.position) < GetDistance(currPos))
                {
                    if (Physics.SphereCast(Cover.transform.position, 0.1f, threat.position - Cover.transform.position, out hit) && !hit.transform.IsChildOf(threat))
                    {
                        currPos = Cover.transform.position;
                    }
                }
            }
            else
            {
                RaycastHit hit;
                if (Physics.SphereCast(Cover.transform.position, 0.1f, threat.position - Cover.transform.position, out hit) && !hit.transform.IsChildOf(threat))
                {
                    currPos = Cover.transform.position;
                }
            }

        }
        Debug.DrawRay(currPos, threat.position - currPos, Color.magenta, 10f);
        return currPos;
    }
    /// <summary>
    /// Sums straight segments from the soldier through the path corners to targetPosition. With the
    /// agent disabled, the path has no corners, so the result is the straight-line distance.
    /// </summary>
    float GetDistance(Vector3 targetPosition)
    {
        NavMeshPath nPath = new NavMeshPath();
        if (nav.enabled)
        {
            nav.CalculatePath(targetPosition, nPath);
        }
        Vector3[] allWayPoints = new Vector3[nPath.corners.Length + 2];
        allWayPoints[0] = transform.position;
        allWayPoints[allWayPoints.Length - 1] = targetPosition;
        for (int i = 0; i < nPath.corners.Length; i++)
        {
            allWayPoints[i + 1] = nPath.corners[i];
        }
        float pathDistance = 0;
        for (int i = 0; i < allWayPoints.Length - 1; i++)
        {
            pathDistance += Vector3.Distance(allWayPoints[i], allWayPoints[i + 1]);
        }
        return pathDistance;
    }
}
