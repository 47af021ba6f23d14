/*
 * Each frame, this points the AIPath on the same object at the Player-tagged object, or at null
 * when there is none.
 */
using UnityEngine;

public class EnemyPlayerFinder : MonoBehaviour {

    private AIPath aiPath;

	public void Start () 
    {
        aiPath = GetComponent<AIPath>();
	}
	
	public void Update ()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        aiPath.target = player == null ? null : player.transform;
    }
}
