/*
 * When a non-trigger collider tagged Player enters, plays the pickup sound, stores the knife
 * prefab path in the level data, destroys the pickup and shows a message through the player's Hud.
 */
using UnityEngine;

public class KnifePickup : MonoBehaviour {

	public AudioClip PickupSound;

	void OnTriggerEnter(Collider other) {
		// Ignore triggers
		if (other.isTrigger) {
			return;
		}
		if (!other.gameObject.CompareTag("Player")) {
			return;
		}
		AudioHelper.PlayClip(this.PickupSound);

		GameController.LevelData.PlayerWeaponPrefabPath = "Prefabs/KnifeWeapon";

		Destroy(gameObject);

		var player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			player.GetComponent<Hud>().ShowMessage("STUN ROD COLLECTED");
		}
	}

}
