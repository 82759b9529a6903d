/*
 * Passes each trigger this object enters on to Level's point-scoring handler.
 */
using UnityEngine;

public class BallPoints : MonoBehaviour
{
    public BounceBall ball;
    private void OnTriggerEnter(Collider other)
    {
        Level.Instance.OnPointTrigger(other);
    }
}
