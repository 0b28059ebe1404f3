/*
 * Fires bullets from gunFront. Each shot is one straight bullet plus a muzzle effect, and while
 * the player's bullet buff is on, two extra bullets are angled at plus and minus intervalAngle
 * around the Y axis.
 */
using UnityEngine;
#pragma warning disable IDE0051, IDE0044
public class Weapon : MonoBehaviour {

    [Header("子弹")]
    public GameObject bulletPrefab;

    [Header("发射子弹位置")]
    public Transform gunFront;

    [Header("开火特效")]
    public GameObject fireEffect;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// 用来初始化武器数据
    /// </summary>
    /// <param name="_bullet"></param>
    public void InitData(GameObject _bullet)
    {
        // Replaces the prefab used by all later shots.
        bulletPrefab = _bullet;
    }
    /// <summary>
    /// 发射子弹
    /// </summary>
    public void Fire()
    {
        CreateBullet(bulletPrefab);
        // The effect is spawned unparented at the muzzle position and is not destroyed here.
        GameObject fireEffectGo = Instantiate(fireEffect);
        fireEffectGo.transform.position = gunFront.position;
        if (PlayerController.Instance.IsAddBulletBuff)
        {
            float _angle = PlayerController.Instance.intervalAngle;
            // With intervalAngle 15, one shot yields bullets at 0°, 15° and −15°.
            CreateBullet(bulletPrefab, _angle);
            CreateBullet(bulletPrefab, -_angle);
        }
    }

    /// <summary>
    /// 创建子弹
    /// </summary>
    private void CreateBullet(GameObject prefab,float _angle=0f)
    {
        GameObject bullet = Instantiate(prefab);
        bullet.transform.position = gunFront.position;
        // The angle is set as world Y rotation and also passed to SetVelocity, so the bullet's
        // facing and its motion use the same value.
        bullet.transform.eulerAngles = Vector3.up * _angle;
        bullet.transform.GetComponent<Bullet>().SetVelocity(_angle);
    }
}
