/*
 * Connects the player's weapon, health and death to the level data in GameController. Start caches
 * Health and DamagedFlash and then builds the weapon. UpdateWeapon replaces everything under
 * WeaponParentNode with an instance of the prefab at LevelData.PlayerWeaponPrefabPath, or leaves
 * no weapon when the path is null. Update fires the weapon on Fire1. The health callbacks copy
 * health into the level data, play sounds, and on death start the DeadCamera effect, whose
 * callback restarts the game.
 */
using UnityEngine;

public class Player : MonoBehaviour, IHealthListener {
	DamagedFlash damagedFlash;
	public Transform WeaponParentNode;
	public AudioClip PlayerDamageSound;
	public AudioClip PlayerDeathSound;

	IPlayerWeapon weapon;
	Health health;

	public void Start() {
		this.health = GetComponent<Health>();
		this.damagedFlash = GetComponent<DamagedFlash>();
		UpdateWeapon();
	}

	public void UpdateWeapon() {
		Utils.DestroyAllChildren(WeaponParentNode);
		weapon = null;
		var prefabPath = GameController.LevelData.PlayerWeaponPrefabPath;
		if (prefabPath == null) {
			return;
		}
		var weaponPrefab = Instantiate(ResourcesService.Load<GameObject>(prefabPath));
		weaponPrefab.transform.parent = WeaponParentNode;
		weaponPrefab.transform.localPosition = new Vector3();
		weaponPrefab.transform.localRotation = Quaternion.identity;
		// The weapon is looked up only on the new instance's root object.
		weapon = weaponPrefab.GetComponent<IPlayerWeapon>();
	}

	public float OnDie(Vector3 hitMakerPosition) {
		AudioHelper.PlayClip(this.PlayerDeathSound);
		var deadCamera = Instantiate(ResourcesService.Load<GameObject>("Prefabs/DeadCamera"))
			.GetComponent<DeadCamera>();
		deadCamera.StartDeathEffect(transform.position, transform.rotation, hitMakerPosition, () => {
			GameController.RestartGame();
		});
		return 0f;
	}

	public void OnHealthDamaged() {
		GameController.LevelData.PlayerHealth = health.Value;
		AudioHelper.PlayClip(this.PlayerDamageSound);
		damagedFlash.TookDamage();
	}

	public void Update() {
		if (weapon != null && Input.GetButtonDown("Fire1")) {
			weapon.UseWeapon(this);
		}
	}

	/// <summary>
	/// Returns the health stored in LevelData, which OnHealthDamaged keeps in step with
	/// Health.Value.
	/// </summary>
	public int? GetInitialHealthValue() {
		return GameController.LevelData.PlayerHealth;
	}
}
