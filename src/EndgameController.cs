/*
 * Returns to the menu from the end screen when any key goes down.
 */
using UnityEngine;

public class EndgameController : MonoBehaviour {
	public void Update() {
		if (Input.anyKeyDown) {
			GameController.RestartWithMenu();
		}
	}
}
