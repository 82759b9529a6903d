/*
 * Controls a sphere that, while GameManager reports play, moves forward at a speed that grows each
 * frame and takes its sideways velocity from the mouse side, the arrow keys or onButtonDown.
 * Hitting a death-tagged object stops it and ends the game, jump-tagged objects launch it upward,
 * and a perfect trigger adds 10 points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sphere : MonoBehaviour
{
    private Vector3 originalPos;

    public float Speed;
    public float Acceleration;

    private Vector3 movement;
    private Vector3 tempVelocity;
    public Rigidbody rigidBody;

    public float horizontalSpeed;
    private Vector3 _movement;
    public TrailRenderer trail;
    public GameObject sphereTrial;
    public GameObject deathParticles;
    // Start is called before the first frame update
    void Start()
    {
        // Caps the frame rate at 60 for the whole application.
        Application.targetFrameRate = 60;
        originalPos = transform.localPosition;
        
        rigidBody = GetComponent<Rigidbody>();

        // Replaces any inspector-assigned trail with the one under sphereTrial.
        trail = sphereTrial.GetComponentInChildren<TrailRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.isPlaying)
        {
            Move();

        }
    }

    void Move()
    {
        // 10f * Speed / 10f equals Speed, so with Speed 5 the sphere covers 5 units per second,
        // and Acceleration 0.5 raises that to 5.5 after one second.
        _movement = Vector3.forward * (10f * Speed / 10f) * Time.deltaTime;
        transform.Translate(_movement, Space.World);
        Speed += Acceleration * Time.deltaTime;

        UIManager.Instance.UpdateSpeed(Speed);

        if (Input.GetMouseButtonDown(0))
        {
            // A click exactly at the screen's center matches neither branch and keeps the last
            // sideways speed.
            if (Input.mousePosition.x < Screen.width/2)
            {
                tempVelocity.x = -1 * horizontalSpeed;
            }
            else if(Input.mousePosition.x > Screen.width / 2)
            {
                tempVelocity.x = horizontalSpeed; 
            }
            // Only x is replaced; vertical and forward velocity are kept from the body.
            tempVelocity.y = rigidBody.velocity.y;
            tempVelocity.z = rigidBody.velocity.z;
            rigidBody.velocity = tempVelocity;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                tempVelocity.x = -1 * horizontalSpeed;
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                tempVelocity.x = horizontalSpeed;
            }
            tempVelocity.y = rigidBody.velocity.y;
            tempVelocity.z = rigidBody.velocity.z;
            rigidBody.velocity = tempVelocity;
        }


    }

    public void onButtonDown(int dir)
    {
        
            // dir -1 moves left, 1 right, and 0 stops sideways motion.
            tempVelocity.x = dir * horizontalSpeed;
        
        
        tempVelocity.y = rigidBody.velocity.y;
        tempVelocity.z = rigidBody.velocity.z;
        rigidBody.velocity = tempVelocity;
    }

    private void OnCollisionEnter(Collision other)
    {
        // Death counts only during play; it zeroes speed, shows the particles where the sphere
        // was, and hides it.
        if (other.gameObject.CompareTag("death") && GameManager.Instance.isPlaying)
        {
            Speed = 0;
            Debug.Log("DEATH");

            deathParticles.transform.localPosition = transform.localPosition;
            deathParticles.SetActive(true);
            trail.emitting = false;
            GameManager.Instance.GameOver();
            GetComponent<MeshRenderer>().enabled = false;
        }else
        if (other.gameObject.CompareTag("jump"))
        {
            tempVelocity.x = rigidBody.velocity.x;
            // Jump sets upward speed to 10 whatever the current fall, keeping x and z.
            tempVelocity.y = 10f;
            tempVelocity.z = rigidBody.velocity.z;
            rigidBody.velocity = tempVelocity;
            trail.Clear();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (GameManager.Instance.isPlaying)
        {
            if (other.gameObject.CompareTag("point"))
            {
                Debug.Log("POINT");
            }else if (other.gameObject.CompareTag("perfect"))
            {
                Debug.Log("PEFECT");
                GameData.Instance.IncrementScore(10, false);
            }
        }
    }

    void Restart()
    {
        // Reloads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
}
