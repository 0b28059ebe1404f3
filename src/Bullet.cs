using UnityEngine;

/// <summary>
/// Sits on every bullet prefab. Weapon places it at the muzzle and calls SetVelocity; it then flies
/// straight on, hurts the first boss it touches by the current gun's damage and goes. A bullet that
/// hits nothing is destroyed after lifeTime seconds.
/// </summary>
public class Bullet : MonoBehaviour
{
    [Header("飞行速度")]
    public float speed = 60f;

    [Header("存在时间（秒）")]
    public float lifeTime = 2f;

    private Vector3 velocity;
    private float timer;
    private bool isHit;

    /// <summary>
    /// The angle turns the world forward (+z) about the y axis: 0 flies straight down the road,
    /// 15 veers to the right.
    /// </summary>
    public void SetVelocity(float angle)
    {
        velocity = Quaternion.Euler(0f, angle, 0f) * Vector3.forward * speed;
        timer = 0f;
    }

    private void Update()
    {
        transform.position += velocity * Time.deltaTime;
        timer += Time.deltaTime;
        if (timer >= lifeTime)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Guards a second hit in the same frame, because Destroy only takes effect at its end.
        if (isHit)
        {
            return;
        }
        Boss boss = other.GetComponentInParent<Boss>();
        if (boss == null)
        {
            return;
        }
        isHit = true;
        boss.Hurt(SkinMgr.Instance.GetCurHurt());
        Destroy(gameObject);
    }
}
