/*
 * Fires bursts of four projectiles from ShootingPoint at random gaps of one to two seconds. Shoot
 * starts a burst and then reschedules itself through Invoke.
 */
using UnityEngine;
using System.Collections;

public class Fireballer : MonoBehaviour {

    private GameObject projectilePrefab;
    public Transform ShootingPoint;

	public void Start ()
    {
        projectilePrefab = ResourcesService.Load<GameObject>("Prefabs/FireballProjectile");
        Invoke("Shoot", Random.Range(1f, 2f));
	}

    private void Shoot()
    {
        StartCoroutine(ShootImpl());
        Invoke("Shoot", Random.Range(1f, 2f));
    }


    /// <summary>
    /// Fires along world forward, left, back and right, 0.05 seconds apart, so one burst spans 0.15
    /// seconds.
    /// </summary>
    private IEnumerator ShootImpl()
    {
        float delay = 0.05f;
        ShootOne(Vector3.forward);
        yield return new WaitForSeconds(delay);
        ShootOne(Vector3.left);
        yield return new WaitForSeconds(delay);
        ShootOne(Vector3.back);
        yield return new WaitForSeconds(delay);
        ShootOne(Vector3.right);
    }

    private void ShootOne(Vector3 direction)
    {
        // The prefab loaded once in Start is copied for every shot.
        var projectileObject = GameObject.Instantiate(projectilePrefab);
        var projectile = projectileObject.GetComponent<WeaponProjectile>();
        projectile.transform.position = ShootingPoint.position;
        projectile.Shoot(direction, 10f, 100f, 40, "Fireballer");
    }
}
