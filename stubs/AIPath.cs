// Stand-in for A* Pathfinding Project's AIPath: each frame it moves its object straight toward the target
// over the floor, unless its CharacterController is disabled, and stops close to it.
using UnityEngine;

public class AIPath : MonoBehaviour
{
    public Transform target;
    public float speed = 3f;
    public float endReachedDistance = 1f;

    public void Update()
    {
        if (target == null || !GetComponent<CharacterController>().enabled)
            return;
        var offset = target.position - transform.position;
        offset.y = 0f;
        var distance = offset.magnitude;
        if (distance > endReachedDistance)
            transform.position += offset.normalized * Mathf.Min(speed * Time.deltaTime, distance - endReachedDistance);
    }
}
