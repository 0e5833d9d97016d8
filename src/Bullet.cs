/*
 * Moves an enemy projectile toward the player, aimed once at spawn or re-aimed every frame when
 * trace is set, for lifeTime seconds before handing it to EmptyBox. Untraced bullets take
 * EnemyMaker's shared bulletSpeed, and every bullet then gets a random offset in [-1, 1]. A hit
 * from a "Ball"-tagged object removes it with a hit effect and sound unless slow is set.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Vector3 direct;
    public float speed;
    public float damage;
    public float lifeTime;
    public float leftTime;
    public bool trace;
    public bool slow;
    
    void Start()
    {
        transform.LookAt(PlayerControl.instance.transform);
        direct = transform.forward;
        if (!trace)
        {
            speed = EnemyMaker.instance.bulletSpeed;
        }

        float tmp = Random.Range(-1.0f, 1.0f);

        speed += tmp;
    }

    void Update()
    {
        if (lifeTime > leftTime)
        {
            leftTime += Time.deltaTime;
            if (!trace)
            {
                transform.position += direct * speed * Time.deltaTime;
            }
            else
            {
                // Traced bullets aim at StaticObjectBridge's Player, whereas Start aimed at
                // PlayerControl.instance.
                transform.LookAt(StaticObjectBridge.instance.Player.transform);
                direct = transform.forward;
                transform.position += direct * speed * Time.deltaTime;
            }
        }
        else
        {
            EmptyBox.instance.AddObject(gameObject);
        }
    }


    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("Ball") && !slow)
        {
            EffectManager.instance.MakeHit(collision.transform.position);
            EmptyBox.instance.AddObject(gameObject);
            SoundControl.instance.MakeEffectMonsterDie(transform.position);
        }
    }
}
