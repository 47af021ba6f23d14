/*
 * Contract for an object told of its start health, each damage taken, and its death.
 */
using UnityEngine;

public interface IHealthListener
{
    int? GetInitialHealthValue();
    void OnHealthDamaged();
    float OnDie(Vector3 hitMakerPosition);
}
