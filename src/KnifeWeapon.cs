/*
 * A melee weapon. Each use, at most once per 0.3 seconds, plays a sound, spawns 30 line sparks
 * that last 0.1 seconds, and raycasts up to 3 units along the player's facing. It deals 200 damage
 * to the hit object if that object has a Health component and is not the player.
 */
using UnityEngine;

public class KnifeWeapon : MonoBehaviour, IPlayerWeapon {

	public AudioClip HitSound;
	public GameObject ZapperPrefab;

	float lastHitTime = 0f;

	public void UseWeapon(Player player) {
		if (Time.time - lastHitTime < 0.3f) {
			return;
		}
		lastHitTime = Time.time;
		AudioHelper.PlayClip(HitSound);
		for (int i = 0; i < 30; i++) {
			var line = Instantiate(ZapperPrefab);
			var pos = line.transform.position;
			line.transform.parent = transform;
			// Keeps the prefab's own position as its offset under the weapon.
			line.transform.localPosition = pos;
			var renderer = line.GetComponent<LineRenderer>();
			renderer.SetPosition(1, Random.insideUnitSphere * Random.Range(0.5f, 2f));
			Destroy(line, 0.1f);
		}

		RaycastHit hit;
		if (!Physics.Raycast(new Ray(player.transform.position, player.transform.forward), out hit, 3)) {
			return;
		}
		if (!hit.collider.enabled) {
			return;
		}
		var health = hit.transform.gameObject.GetComponent<Health>();
		if (health == null || hit.transform.gameObject.CompareTag("Player")) {
			return;
		}
		
		health.Damage(200, player.transform.position);
	}
}
