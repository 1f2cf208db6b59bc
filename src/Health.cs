/*
 * Counts down an enemy's hit points. At zero it reports the kill, pays its worth and destroys the
 * object, and IsDead keeps later hits in the same frame from paying again.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    [Header("Attributes")]
    [SerializeField] private int health = 2;

    [SerializeField] public int worth = 10;

    private bool IsDead = false;

    public void TakeDamage(int damage)
    {
        health -= damage;

        if(health <= 0 && IsDead == false)
        {
            EnemySpawner.enemyKilled.Invoke();
            LevelManager.main.InceaseMoney(worth);
            IsDead = true;
            Destroy(gameObject);
        }
    }
}
