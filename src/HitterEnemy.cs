/*
 * A melee enemy that chases the Player-tagged object through AIPath and deals 40 damage when in
 * reach, at most once per second. As the health listener, it turns its death into a mesh explosion
 * and asks Health for a 10 second delay before the object is destroyed. DanceMode skips chasing
 * and only loops its animation faster.
 */
using UnityEngine;
public class HitterEnemy : MonoBehaviour, IHealthListener
{

    private float lastHitTime;

    public AudioClip HitSound;
    public AudioClip DeathSound;
    public bool DanceMode;
    private AIPath aiPath;
    private Animation animation;
    private bool paused;

    public void Start()
    {
        aiPath = GetComponent<AIPath>();

        animation = GetComponentInChildren<Animation>();
        var animationClip = animation.GetClip("HitterAnimation");
        animationClip.wrapMode = WrapMode.Loop;
        // Non-dancers start the loop at a random point in the clip, while dancers start at zero
        // and play at 1.7 times speed.
        if (!DanceMode)
            animation["HitterAnimation"].time = Random.Range(0f, animation["HitterAnimation"].length);
        if (DanceMode)
        {
            animation["HitterAnimation"].normalizedSpeed = 1.7f;
        }
        animation.Play();
    }

    public void Update()
    {
        if(paused || DanceMode)
            return;

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        aiPath.target = player == null ? null : player.transform;

        if (player == null) return;

        float hitTime = 1f;
        // A hit needs more than one second since the last hit and a squared distance below 1.2,
        // which is a distance of about 1.1 units.
        if (Time.time - lastHitTime > hitTime)
            if ((player.transform.position - transform.position).sqrMagnitude < 1.2f)
                Hit(player.GetComponent<Health>());
    }

    private void Hit(Health health)
    {
        lastHitTime = Time.time;

        AudioHelper.PlayClip(HitSound);

        health.Damage(40, transform.position + Vector3.up * GetComponent<CharacterController>().height);
    }

    public void OnHealthDamaged()
    {
    }

    public float OnDie(Vector3 hitMakerPosition)
    {
        animation.Stop();
        paused = true;
        AudioHelper.PlayClip(DeathSound);
        GetComponent<Collider>().enabled = false;
        // The collider and controller are turned off while the body stays in place during the
        // explosion.
        GetComponent<CharacterController>().enabled = false;

        var child = GetComponentInChildren<Renderer>().gameObject;
        child.AddComponent<TriangleExplosion>();
        StartCoroutine(child.GetComponent<TriangleExplosion>().SplitMesh(false));
        // Health waits this many seconds before Die destroys the object.
        return 10f;
    }

    /// <summary>
    /// Returning null makes Health use its InitialValue.
    /// </summary>
    public int? GetInitialHealthValue()
    {
        return null;
    }
}
