/*
 * Aims a turret at one enemy at a time and fires at it. With no target it searches its range
 * circle; otherwise it turns toward the target, drops it once it leaves range, and shoots on a
 * timer. Each shot spawns a bullet at the firing point and passes it the target.
 */
using UnityEngine;

public class TurretScript : MonoBehaviour
{

    [Header("Refrences")]
    [SerializeField] private Transform  rotation;
    [SerializeField] private LayerMask enemyMask;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private Transform firingPoint;


    [Header("Attribute")]
    [SerializeField] private float range = 2.5f;
    [SerializeField] private float rotationSpeed = 100f;
    [SerializeField] private float bps = 1f;

    private Transform target;

    private float fireDelay = 0f;



    private void Start()
    {
  
    }

    private void Update()
    {

        // Unity's == treats a destroyed target as null, so a killed enemy sends the turret back to
        // searching.
        if(target == null)
        {
            FindTarget();
            return;
        }

        PointAtTarget();

        if(!CheckTargetInRange())
        {
            target = null;
        }
        else
        {
            fireDelay += Time.deltaTime;


            // fireDelay keeps its count when a target is dropped, so a new target in range can be
            // shot sooner than a full interval.
            if(fireDelay >= bps)
            {
                Shoot();
                fireDelay = 0f;
            }
        }
    }

    private void Shoot()
    {
        GameObject bulletObj = Instantiate(bulletPrefab, firingPoint.position, Quaternion.identity);
        Bullet bulletScr = bulletObj.GetComponent<Bullet>();
        bulletScr.SetTarget(target);



    }

    private void FindTarget()
    {
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, range, transform.position, 0f, enemyMask);

        if(hits.Length > 0)
        {
            target = hits[0].transform;
        }
    }

    private void PointAtTarget()
    {
        float angle = Mathf.Atan2(target.position.y - transform.position.y, target.position.x - transform.position.x) * Mathf.Rad2Deg - 90f;

        Quaternion targetRotation = Quaternion.Euler(new Vector3(0, 0, angle));

        // RotateTowards caps the turn at rotationSpeed degrees per second, so at 100 and a 0.02 s
        // frame the barrel turns at most 2 degrees.
        rotation.rotation = Quaternion.RotateTowards(rotation.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Halves the seconds between shots, so the turret fires twice as often.
    /// </summary>
    public void Upgrade()
    {
        bps = bps / 2f;
    }

    private bool CheckTargetInRange()
    {
        return Vector2.Distance(target.position, transform.position) <= range;
    }
}
