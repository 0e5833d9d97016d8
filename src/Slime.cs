/*
 * Runs a slime enemy as a state machine over AISEGMENT values, with its stats read from the enemy
 * maker's seed for its type and level. Each frame, Update asks the base class whether the current
 * state has finished. If not, ProcessAI acts on the state; if so, ProcessFinish picks the next
 * state and ProcessAni starts that state's clip. Collisions and the Hit and Knockback overrides
 * can switch state at any moment and call ProcessAni themselves. The collider is off while dying
 * or during a short attack, and it is turned back on when the attack or the appear state finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slime : AIBase
{
    /// <summary>
    /// Unity runs this Start as a coroutine, so base setup happens at once and the stats below are
    /// assigned a frame later.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();

        // Update may already run during this waiting frame, before Hp, Speed and the other stats
        // are set.
        yield return null;

        Type = MONSTERTYPE.SLIME;

        EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);

        Hp = seed.Hp_Rate;
        Speed = seed.Speed_Rate;
        // Speed is what the movement code reads, so the seed value is also kept separately as
        // OriginalSpeed.
        OriginalSpeed = Speed;
        Power = seed.Power_Rate;
        Exp = seed.Exp_Rate;

        // The seed's HP becomes the maximum, so the slime spawns at full health.
        MaxHp = Hp;

        PlayAni("Lyme@Idle", WrapMode.Loop);
    }


    /// <summary>
    /// Once Hp is zero or below, the slime goes straight to DIE and the death clip, without waiting
    /// for the current state to finish.
    /// </summary>
    public override void Hit()
    {
        base.Hit();
        if (Hp <= 0F)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();

            // With the collider off, no further ball or player contacts reach OnCollisionEnter
            // while dying.
            collider.enabled = false;
        }
    }

    /// <summary>
    /// This path has no death check. A knockback that empties Hp becomes DIE only later, in
    /// ProcessFinish's KNOCKBACK case.
    /// </summary>
    public override void Knockback()
    {
        base.Hit();
        KnockBack = BindTime;
        AIState = AISEGMENT.KNOCKBACK;
        ProcessAni();

    }

    /// <summary>
    /// Per-frame work for the current state. Only KNOCKBACK and MOVE_PLAYER act here; every other
    /// state just waits for CheckFinish.
    /// </summary>
    void ProcessAI()
    {
        switch (AIState)
        {
            case AISEGMENT.APPEAR:
                break;
            case AISEGMENT.STUN:
                break;
            case AISEGMENT.CALL_FRIENDS:
                break;
            case AISEGMENT.DIE:
                break;
            case AISEGMENT.HIT:
                break;
            case AISEGMENT.IDLE:
                break;
            case AISEGMENT.KNOCKBACK:

                processKnockback();
                break;
            case AISEGMENT.LONG_ATTACK:
                break;
            case AISEGMENT.MOVE_BACK:
                break;
            case AISEGMENT.MOVE_LSIDE:
                break;
            case AISEGMENT.MOVE_PLAYER:

                {
                    // Points from the player to the slime, flattened to the ground plane so height
                    // differences do not affect the step.
                    Vector3 dir = base.transform.position - PlayerControl.instance.transform.position;
                    dir.y = 0;
                    dir = dir.normalized;

                    Vector3 result = transform.position;
                    // Subtracting dir moves the slime toward the player. Example: slime at
                    // (4,0,3), player at the origin, dir (0.8,0,0.6), Speed 5 and a 0.02 s frame
                    // give a 0.1 step, ending at (3.92,0,2.94).
                    result = result - dir * Speed * Time.deltaTime;
                    Move(result);

                    base.transform.LookAt(PlayerControl.instance.transform);
                }
                break;
            case AISEGMENT.MOVE_RSIDE:
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                break;
            case AISEGMENT.MOVE_RUSH:
                break;
            case AISEGMENT.SHORT_ATTACK:
                break;
            case AISEGMENT.TELEPORT:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called only when a state finishes. Update animates the state chosen here right afterwards.
    /// </summary>
    void ProcessFinish()
    {
        leftTime = 0F;
        
        // An integer roll from 0 to 99, read only by the MOVE_PLAYER case.
        int value = Random.Range(0, 100);

        switch (AIState)
        {



            case AISEGMENT.APPEAR:

                // Leaving APPEAR turns collisions back on. OnCollisionEnter ignores balls and the
                // player while in APPEAR.
                SetOriginal();
                AIState = AISEGMENT.IDLE;
                collider.enabled = true;

                break;
            case AISEGMENT.STUN:
                break;
            case AISEGMENT.CALL_FRIENDS:
                break;
            case AISEGMENT.DIE:

                {
                    // AIState stays DIE after this, so OnCollisionEnter keeps returning early for
                    // the object handed to EmptyBox.
                    Die();

                    EmptyBox.instance.AddObject(this.gameObject);

                }
                break;
            case AISEGMENT.HIT:

                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            case AISEGMENT.IDLE:
                AIState = AISEGMENT.MOVE_PLAYER;

                break;
            case AISEGMENT.KNOCKBACK:

                if (Hp > 0F)
                {
                    AIState = AISEGMENT.MOVE_PLAYER;
                }
                else
                {
                    AIState = AISEGMENT.DIE;
                    collider.enabled = false;
                }


                break;
            case AISEGMENT.LONG_ATTACK:
                break;
            case AISEGMENT.MOVE_BACK:
                break;
            case AISEGMENT.MOVE_LSIDE:
                break;
            case AISEGMENT.MOVE_PLAYER:
                // Rolls 0–24 (25%) drop to IDLE, and IDLE always comes back to MOVE_PLAYER, so
                // chasing is broken by short pauses.
                if (value < 25)
                {
                    AIState = AISEGMENT.IDLE;
                }
                else
                {
                    AIState = AISEGMENT.MOVE_PLAYER;
                }


                break;
            case AISEGMENT.MOVE_RSIDE:
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                break;
            case AISEGMENT.MOVE_RUSH:
                break;
            case AISEGMENT.SHORT_ATTACK:
                AIState = AISEGMENT.MOVE_PLAYER;
                collider.enabled = true;
                break;
            case AISEGMENT.TELEPORT:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// ProcessAni runs only on the finish branch, not every frame.
    /// </summary>
    public void Update()
    {
        base.Update();
        if (CheckFinish() == false)
        {
            ProcessAI();
        }
        else
        {

            ProcessFinish();

            ProcessAni();
        }
    }

    void ProcessAni()
    {
        switch (AIState)
        {
            case AISEGMENT.APPEAR:
                PlayAni("Lyme@Idle", WrapMode.Loop);
                break;
            case AISEGMENT.STUN:
                PlayAni("Lyme@Idle", WrapMode.Loop);
                break;
            case AISEGMENT.CALL_FRIENDS:
                PlayAni("Lyme@Emotion", WrapMode.Once);
                break;
            case AISEGMENT.DIE:
                PlayAni("Lyme@Die", WrapMode.Once);
                break;
            case AISEGMENT.HIT:
                PlayAni("Lyme@HurtBack", WrapMode.Once);
                break;
            case AISEGMENT.IDLE:

                {
                    // Range(0, 2) returns 0 or 1, so entering idle picks the Idle or Emotion loop
                    // with equal odds.
                    int value = Random.Range(0, 2);
                    if (value == 0)
                    {
                        PlayAni("Lyme@Idle", WrapMode.Loop);
                    }
                    else
                    {
                        PlayAni("Lyme@Emotion", WrapMode.Loop);
                    }
                }
                break;
            case AISEGMENT.KNOCKBACK:
                PlayAni("Lyme@HurtBack", WrapMode.Once);
                break;
            case AISEGMENT.LONG_ATTACK:
                {
                    int value = Random.Range(0, 3);
                    if (value == 0)
                    {
                        PlayAni("Lyme@Attack1", WrapMode.Once);
                    }

                    else if (value == 1)
                    {
                        PlayAni("Lyme@Attack2", WrapMode.Once);
                    }

                    else
                    {
                        PlayAni("Lyme@Attack3", WrapMode.Once);
                    }

                }
                break;
            case AISEGMENT.MOVE_BACK:
                PlayAni("Lyme@Move", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_LSIDE:
                PlayAni("Lyme@Move", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_PLAYER:
                PlayAni("Lyme@Move", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RSIDE:
                PlayAni("Lyme@Move", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                PlayAni("Lyme@Move", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUSH:
                PlayAni("Lyme@Move", WrapMode.Loop);
                break;
            case AISEGMENT.SHORT_ATTACK:

                {
                    // Range(0, 3) yields 0, 1 or 2, so each attack clip has a one-in-three chance.
                    int value = Random.Range(0, 3);
                    if (value == 0)
                    {
                        PlayAni("Lyme@Attack1", WrapMode.Once);
                    }

                    else if (value == 1)
                    {
                        PlayAni("Lyme@Attack2", WrapMode.Once);
                    }

                    else
                    {
                        PlayAni("Lyme@Attack3", WrapMode.Once);
                    }
                }
                break;
            case AISEGMENT.TELEPORT:
                PlayAni("Lyme@Emotion", WrapMode.Once);
                break;
            default:
                break;

        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (AIState == AISEGMENT.DIE)
            return;
        if (collision.gameObject.tag.Equals("Ball"))
        {
            if (AIState == AISEGMENT.APPEAR)
                return;
            // Only the first ball contact switches to HIT and restarts the hurt clip. Later
            // contacts during HIT still flash white and deal damage.
            if (AIState != AISEGMENT.HIT)
            {
                AIState = AISEGMENT.HIT;
                ProcessAni();

            }

            SetWhite();


            BallControl ball = PlayerControl.instance.Weapon;
            if (ball != null)
            {
                Hit(ball, collision.contacts[0].point);
            }



            processSlow(ball);
        }
        else if (collision.gameObject.tag.Equals("Player"))
        {
            // An attack starts only when none is under way, the slime has finished appearing and
            // the player's item state is not Unbeatable.
            if (AIState != AISEGMENT.SHORT_ATTACK && AIState != AISEGMENT.APPEAR && PlayerControl.instance.itemState != Item.TYPE.Unbeatable)
            {
                // The collider stays off until ProcessFinish leaves SHORT_ATTACK, so one contact
                // deals Power damage once.
                collider.enabled = false;
                AIState = AISEGMENT.SHORT_ATTACK;
                ProcessAni();

                PlayerControl.instance.AddDamage(Power);

            }
        }
    }

    /// <summary>
    /// Like Hit(), this goes straight to DIE with the collider off once the base ball hit leaves Hp
    /// at zero or below.
    /// </summary>
    public void Hit(BallControl control, Vector3 position)
    {
        base.Hit(control, position);

        if (Hp <= 0)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();
            collider.enabled = false;
        }
    }


}
