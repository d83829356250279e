/*
 * Moves a fired projectile upward each physics step and schedules its removal after five seconds.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
    public float speed; Rigidbody rigidBody;

    private void FixedUpdate()
    {
        rigidBody = GetComponent<Rigidbody>();
        // Counter raises speed to 100 after a contact that does not score.
        rigidBody.velocity = new Vector2(0, speed * Time.deltaTime);

        // destroy a bullet after 5 seconds for performance 
        Invoke("DestroyEnemy", 5);
    }

    void DestroyEnemy()
    {
        Destroy(gameObject);
    }
}
