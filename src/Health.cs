/*
 * Tracks hit points and hands events to an optional IHealthListener on the same object. Damage
 * subtracts and notifies the listener. At zero or below it asks the listener for a delay, after
 * which Die tells the player's Hud to check enemies and destroys the object.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public int InitialValue = 100;
    private IHealthListener listener;

    public int Value { get; set; }

    public void Start()
    {
        listener = GetComponent<IHealthListener>();
        if (listener != null)
        {
            // If the listener returns null, the value falls back to InitialValue.
            var initialValue = listener.GetInitialHealthValue();
            if (initialValue != null)
                Value = initialValue.Value;
            else
                Value = InitialValue;
        }
        else
        {
            Value = InitialValue;
        }
    }
    public void Damage(int damageValue, Vector3 hitMakerPosition)
    {
        Value -= damageValue;
        if (listener != null)
            listener.OnHealthDamaged();
        if (Value <= 0)
        {
            float deathTime = 0f;
            if (listener != null)
                deathTime = listener.OnDie(hitMakerPosition);
            Invoke("Die", deathTime);
        }
    }

    private void Die()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<Hud>().CheckEnemies();
        }
        Destroy(gameObject);
    }
}
