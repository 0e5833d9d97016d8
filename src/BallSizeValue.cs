/*
 * Registers this particle system with the player's weapon ball, so that size level-ups rescale it.
 */
using UnityEngine;

public class BallSizeValue : MonoBehaviour
{
    void Start()
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();

        PlayerControl.instance.Weapon.AddBallSize(particle);
    }

    void Update()
    {

    }
}
