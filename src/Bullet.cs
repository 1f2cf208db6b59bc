/*
 * Flies a bullet toward the target given by SetTarget and turns it to face that target each
 * physics step. On its first collision it damages the hit object's Health and removes itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [Header("Refrences")]
    [SerializeField] private Rigidbody2D rb;

    [Header("Attributes")]
    [SerializeField] private float Speed = 5f;
    [SerializeField] private int Bdamage = 1;
    [SerializeField] private float timeAlive;

    private Transform target;

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    private void FixedUpdate()
    {
        

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so this caps a bullet's life at
        // about five seconds whether or not it hits.
        timeAlive += Time.deltaTime;
        if(timeAlive > 5f)
        {
            Destroy(gameObject);
            return;
        }


        // A destroyed target leaves last step's velocity in place, so the bullet coasts straight
        // on until its lifetime ends.
        if (!target)//If the enemy is null
        {
            return;
        }

        Vector2 direction = (target.position - transform.position).normalized;


        rb.velocity = direction * Speed;

        float angle = Mathf.Atan2(target.position.y - transform.position.y, target.position.x - transform.position.x) * Mathf.Rad2Deg - 90f;

        Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        transform.rotation = rotation;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        collision.gameObject.GetComponent<Health>().TakeDamage(Bdamage);
        Destroy(gameObject);
    }

}
