/*
 * Walks an enemy along LevelManager's path waypoints in order. FixedUpdate sets its velocity
 * toward the current waypoint, and Update switches to the next waypoint once the enemy is within
 * 0.1 units of the current one.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    [Header("Refrences")]
    [SerializeField] private Rigidbody2D rb;

    [Header("Attrabutes")]
    [SerializeField] private float moveSpeed = 2f;

    private Transform target;
    private int currentTarget = 0;

    private void Start()
    {
        target = LevelManager.main.path[currentTarget];
    }

    private void Update()
    {

        if(Vector2.Distance(target.position, transform.position) < 0.1f)
        {
            currentTarget++;
            // Reaching the last waypoint counts as escaping: enemyKilled lowers the spawner's
            // alive count, the enemy is removed, and the player loses one life.
            if(currentTarget == LevelManager.main.path.Length)
            {
                EnemySpawner.enemyKilled.Invoke();
                Destroy(gameObject);
                LevelManager.main.TakeDamage();
                return;
            }
            else
            {
                target = LevelManager.main.path[currentTarget];

                float angle = Mathf.Atan2(target.position.y - transform.position.y, target.position.x - transform.position.x) * Mathf.Rad2Deg;

                Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, angle));

                transform.rotation = rotation;
            }
        }
    }

    private void FixedUpdate()
    {
        Vector2 direction = (target.position - transform.position).normalized;


        rb.velocity = direction * moveSpeed ;  
    }

}
