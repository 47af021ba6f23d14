/*
 * Moves a projectile in a straight line once Shoot sets its flight, and removes it after it has
 * flown its range. On first touching a non-trigger collider whose tag differs from the shooter's,
 * it damages any Health there and removes itself.
 */
using UnityEngine;

public class WeaponProjectile : MonoBehaviour
{
    private Vector3 direction;
    private float speed;
    private float range;
    private int damage;
    private string shooterTag;
    private float flownDistance;

    public void Shoot(Vector3 direction, float speed, float range, int damage, string shooterTag)
    {
        this.direction = direction.normalized;
        this.speed = speed;
        this.range = range;
        this.damage = damage;
        this.shooterTag = shooterTag;
    }

    public void Update()
    {
        var step = speed * Time.deltaTime;
        transform.position += direction * step;
        flownDistance += step;
        if (flownDistance >= range)
            Destroy(gameObject);
    }

    public void OnTriggerEnter(Collider other)
    {
        // Skipping the shooter's tag keeps it from hitting whoever fired it.
        if (other.isTrigger || other.CompareTag(shooterTag))
            return;

        var health = other.GetComponent<Health>();
        if (health != null)
            health.Damage(damage, transform.position);
        Destroy(gameObject);
    }
}
