/*
 * Runs a werewolf enemy with a state flow like the slime's, except that its usual pursuit is a
 * rush. When HIT, IDLE or a short attack ends, it switches to MOVE_RUSH. During the rush it runs
 * along its current facing, aimed at the player only when the rush is chosen. KNOCKBACK instead
 * leads to MOVE_PLAYER, a chase that re-aims every frame and alternates with IDLE. Update calls
 * ProcessFinish and ProcessAni when CheckFinish reports a state done, and ProcessAI otherwise.
 * Each state maps to a single clip, with no random choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Werewolf : AIBase
{
    /// <summary>
    /// A coroutine Start: base setup runs now, and the werewolf's stats are assigned after one
    /// frame.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();

        // Update can run during this frame, before the seed stats below exist.
        yield return null;

        Type = MONSTERTYPE.WEREWOLF;

        // The seed for MONSTERTYPE.WEREWOLF at this Level provides HP, speed, power and experience
        // as they are.
        EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);

        Hp = seed.Hp_Rate;
        Speed = seed.Speed_Rate;
        OriginalSpeed = Speed;
        Power = seed.Power_Rate;
        Exp = seed.Exp_Rate;

        // MaxHp records the spawn HP as the full value.
        MaxHp = Hp;

        PlayAni("werewolf_idle", WrapMode.Loop);
    }


    /// <summary>
    /// A lethal hit switches to DIE immediately and disables the collider, whatever the current
    /// state.
    /// </summary>
    public override void Hit()
    {
        base.Hit();
        if (Hp <= 0F)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();

            collider.enabled = false;
        }
    }

    /// <summary>
    /// Enters KNOCKBACK with KnockBack taken from BindTime. The outcome, chase or death, is settled
    /// in ProcessFinish.
    /// </summary>
    public override void Knockback()
    {
        base.Hit();
        KnockBack = BindTime;
        AIState = AISEGMENT.KNOCKBACK;
        ProcessAni();

    }

    /// <summary>
    /// KNOCKBACK, MOVE_PLAYER and MOVE_RUSH are the only states with per-frame work.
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
                    // The vector from the player to the werewolf on the ground plane. Moving
                    // against it approaches the player.
                    Vector3 dir = base.transform.position - PlayerControl.instance.transform.position;
                    dir.y = 0;
                    dir = dir.normalized;

                    Vector3 result = transform.position;
                    result = result - dir * Speed * Time.deltaTime;
                    Move(result);

                    // Unlike the rush, this chase turns toward the player on every frame.
                    base.transform.LookAt(PlayerControl.instance.transform);
                }
                break;
            case AISEGMENT.MOVE_RSIDE:
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                break;
            case AISEGMENT.MOVE_RUSH:

                {
                    Vector3 result = transform.position;
                    // Advances along the current facing with no re-aim. With Speed 6 and a 0.02 s
                    // frame it covers 0.12 units per frame, so a moving player can leave the line
                    // of the rush.
                    result += base.transform.forward * Speed * Time.deltaTime;
                    Move(result);
                }

                break;
            case AISEGMENT.SHORT_ATTACK:
                break;
            case AISEGMENT.TELEPORT:
                break;
            default:
                break;
        }
    }

    void ProcessFinish()
    {
        // Runs only when a state ends, and chooses the state that ProcessAni then animates.
        leftTime = 0F;
        
        int value = Random.Range(0, 100);

        switch (AIState)
        {



            case AISEGMENT.APPEAR:

                // Collisions start counting only after APPEAR ends.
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
                    // AIState stays DIE, so later contacts still hit the early return in
                    // OnCollisionEnter.
                    Die();

                    EmptyBox.instance.AddObject(this.gameObject);

                }
                break;
            case AISEGMENT.HIT:

                // A rush takes its direction from this single LookAt. A hurt werewolf charges
                // toward where the player is now.
                AIState = AISEGMENT.MOVE_RUSH;
                base.transform.LookAt(PlayerControl.instance.transform);
                break;
            case AISEGMENT.IDLE:
                AIState = AISEGMENT.MOVE_RUSH;
                base.transform.LookAt(PlayerControl.instance.transform);
                break;
            case AISEGMENT.KNOCKBACK:

                if (Hp > 0F)
                {
                    // Recovery from knockback goes to the per-frame chase, not a rush.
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
                // With a 25% chance (rolls 0–24) the chase pauses. Because IDLE leads to
                // MOVE_RUSH, the werewolf then rushes rather than chasing again.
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

                // Each finished rush either pauses in IDLE (25%) or starts a new rush re-aimed at
                // the player's current position.
                if (value < 25)
                {
                    AIState = AISEGMENT.IDLE;
                }
                else
                {
                    AIState = AISEGMENT.MOVE_RUSH;

                    base.transform.LookAt(PlayerControl.instance.transform);

                }
                break;
            case AISEGMENT.SHORT_ATTACK:
                // Resumes rushing along its existing facing, since no LookAt happens here, and
                // restores the collider that was disabled for the attack.
                AIState = AISEGMENT.MOVE_RUSH;
                collider.enabled = true;
                break;
            case AISEGMENT.TELEPORT:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Finished states get a new state and clip; unfinished ones get their per-frame behaviour.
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

    /// <summary>
    /// One fixed clip per state. Attack-like states share werewolf_atk, and all movement states
    /// share the looping run clip.
    /// </summary>
    void ProcessAni()
    {
        switch (AIState)
        {
            case AISEGMENT.APPEAR:
                PlayAni("werewolf_idle", WrapMode.Loop);
                break;
            case AISEGMENT.STUN:
                PlayAni("werewolf_idle", WrapMode.Loop);
                break;
            case AISEGMENT.CALL_FRIENDS:
                PlayAni("werewolf_atk", WrapMode.Once);
                break;
            case AISEGMENT.DIE:
                PlayAni("werewolf_die", WrapMode.Once);
                break;
            case AISEGMENT.HIT:
                PlayAni("werewolf_hit", WrapMode.Once);
                break;
            case AISEGMENT.IDLE:
                PlayAni("werewolf_idle", WrapMode.Loop);
                break;
            case AISEGMENT.KNOCKBACK:
                PlayAni("werewolf_hit", WrapMode.Once);
                break;
            case AISEGMENT.LONG_ATTACK:
                PlayAni("werewolf_atk", WrapMode.Once);
                break;

            case AISEGMENT.MOVE_BACK:
                PlayAni("werewolf_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_LSIDE:
                PlayAni("werewolf_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_PLAYER:
                PlayAni("werewolf_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RSIDE:
                PlayAni("werewolf_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                PlayAni("werewolf_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUSH:
                PlayAni("werewolf_run", WrapMode.Loop);
                break;
            case AISEGMENT.SHORT_ATTACK:

                PlayAni("werewolf_atk", WrapMode.Once);

                break;
            case AISEGMENT.TELEPORT:
                PlayAni("werewolf_idle", WrapMode.Once);
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Ball contacts hurt the werewolf, and player contacts trigger an attack. In DIE, both are
    /// ignored.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        if (AIState == AISEGMENT.DIE)
            return;
        if (collision.gameObject.tag.Equals("Ball"))
        {
            if(AIState == AISEGMENT.APPEAR)
                return;
            // Only the first ball contact enters HIT. Later ones during HIT still flash and
            // damage.
            if (AIState != AISEGMENT.HIT)
            {
                AIState = AISEGMENT.HIT;
                ProcessAni();

            }
            
            SetWhite();


            BallControl ball = PlayerControl.instance.Weapon;
            if (ball != null)
            {
                // The first contact point serves as the hit position.
                Hit(ball, collision.contacts[0].point);
            }



            processSlow(ball);
        }
        else if (collision.gameObject.tag.Equals("Player"))
        {
            // An attack starts only outside SHORT_ATTACK and APPEAR, and only when the player's
            // item state is not Unbeatable.
            if (AIState != AISEGMENT.SHORT_ATTACK && AIState != AISEGMENT.APPEAR && PlayerControl.instance.itemState != Item.TYPE.Unbeatable)
            {
                // The collider stays disabled until ProcessFinish leaves SHORT_ATTACK, so Power
                // damage is dealt once per attack.
                collider.enabled = false;
                AIState = AISEGMENT.SHORT_ATTACK;
                ProcessAni();

                PlayerControl.instance.AddDamage(Power);

            }
        }
    }

    /// <summary>
    /// Performs the base ball hit, then moves directly to DIE with the collider off if Hp fell to
    /// zero or below.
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
