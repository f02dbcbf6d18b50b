/*
 * Keeps a navmesh built only around the player: Start builds it at the player, and Update rebuilds
 * it whenever the player strays more than resetDistance from the last build centre.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshGenerator : MonoBehaviour
{
    public NavMeshSurface surface;
    public Camera player;
    public float radius = 100;
    public float resetDistance = 70;

    private Vector3 lastNavMeshPosition;
    void Start()
    {
        lastNavMeshPosition = player.transform.position;
        UpdateNavMesh();
    }

    void Update() 
    {
        // With radius 100 and resetDistance 70, the rebuild happens while the player is still 30
        // units inside the 200-unit box.
        if (Vector3.Distance(player.transform.position, lastNavMeshPosition) > resetDistance)
        {
            Debug.Log("Player has moved more than " + resetDistance +" units away from the last NavMesh origin.");
            UpdateNavMesh();
        }
    }

    void UpdateNavMesh() 
    {
        // The old data is cleared first, so only the new box remains.
        surface.RemoveData();
        surface.center = player.transform.position;
        // The box reaches radius units each side of the player, so a player within resetDistance
        // of its centre stays on the mesh.
        surface.size = new Vector3(radius, radius, radius) * 2;
        surface.BuildNavMesh();

        Debug.Log("NavMesh has been re-generated at " + transform.position);
        lastNavMeshPosition = player.transform.position;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(player.transform.position, radius);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(lastNavMeshPosition, resetDistance);
    }
}
