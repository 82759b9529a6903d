/*
 * Forwards every collision on this object to Level.OnSpawn, which recycles walls.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        Level.Instance.OnSpawn(other);
    }
}
