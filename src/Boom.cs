/*
 * Moves its object along y at fSpeed per second and hands it to EmptyBox once its height rises
 * above zero.
 */
using UnityEngine;

public class Boom : MonoBehaviour
{
    public float fSpeed,fAttack;

    void Start()
    {

    }

    void Update()
    {
        Vector3 pos = transform.position;
        pos.y += fSpeed * Time.deltaTime;
        transform.position = pos;

        if (pos.y > 0)
        {
            EmptyBox.instance.AddObject(gameObject);
        }
    }
}
