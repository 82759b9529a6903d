/*
 * Handles the ball's own contacts: a bonus pickup adds the level point value and a star and is
 * then hidden, while any other trigger goes to Level.OnPlatformTrigger. Level calls Enable and
 * EnableTrail, which rely on the components cached in Awake.
 */
using UnityEngine;

public class BounceBall : MonoBehaviour
{
    public float bounceVelocity;
    public Rigidbody rigidBody;
    public GameObject fireTrail;
    public ParticleSystem splatter;

    private MeshRenderer meshRenderer;
    private CapsuleCollider capsuleCollider;
    private TrailRenderer trail;

    private void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
        meshRenderer = GetComponent<MeshRenderer>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        trail = GetComponent<TrailRenderer>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("bonus"))
        {
            GameData.Instance.IncrementScore((int)GameData.Instance.GetLevelPoint(), true);
            GameData.Instance.IncrementStars();
            other.gameObject.SetActive(false);
            return;
        }

        Level.Instance.OnPlatformTrigger(other);
    }

    public void Enable(bool val)
    {
        // Disabling makes the body kinematic, so physics stops moving the hidden ball.
        rigidBody.isKinematic = !val;
        meshRenderer.enabled = val;
        capsuleCollider.enabled = val;
    }

    public void EnableTrail(bool val)
    {
        // Turning on shows the fire trail and turns the plain trail off at once; turning off
        // reverses both after 0.15 s in DelayedTrailOff.
        if (val)
        {
            fireTrail.SetActive(val);
            trail.enabled = !val;
        }
        else
        {
            Invoke("DelayedTrailOff", 0.15f);
        }
    }

    void DelayedTrailOff()
    {
        trail.enabled = true;
        fireTrail.SetActive(false);

    }
}
