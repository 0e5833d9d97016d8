/*
 * Drives a melee skeleton enemy through a state machine held in AIState, loading its stats one
 * frame after base setup. Update runs ProcessAI until CheckFinish reports the current state done,
 * then ProcessFinish chooses the next state and ProcessAni starts a clip, picking randomly between
 * some idle and attack animations. While chasing it walks straight at the player with no range
 * check, so its only attack here is contact: touching the "Player" deals Power damage and enters
 * SHORT_ATTACK with the collider off. "Ball" collisions apply weapon damage through Hit, which
 * switches to DIE once Hp runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonKnight : AIBase
{
    // Start is called before the first frame update
    private IEnumerator Start()
    {
        base.Start();
        // Because Start is a coroutine, the stats below are set one frame later; until then they
        // keep their earlier values.
        yield return null;
        Type = MONSTERTYPE.SKELETON_WARRIOR;
        // Type must be set before this lookup, since the seed is chosen by type and Level.
        EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type,Level);
        Hp = seed.Hp_Rate;
        Speed = seed.Speed_Rate;
        OriginalSpeed = Speed;
        Power = seed.Power_Rate;
        Exp = seed.Exp_Rate;
        MaxHp = Hp;
        Undead = true;
        PlayAni("Idle",WrapMode.Loop);
    }

    /// <summary>
    /// Hp at zero or below after base damage enters DIE and disables the collider, ending further
    /// collision handling.
    /// </summary>
    public override void Hit()
    {
        base.Hit();
        if(Hp <= 0)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();
            collider.enabled = false;
        }
    }
    /// <summary>
    /// KNOCKBACK lets ProcessAI run processKnockback each frame; whether the knight resumes chasing
    /// or dies is decided in ProcessFinish.
    /// </summary>
    public override void Knockback()
    {
        base.Hit();
        KnockBack = BindTime;
        AIState = AISEGMENT.KNOCKBACK;
        ProcessAni();
    }

    /// <summary>
    /// Only KNOCKBACK and MOVE_PLAYER act per frame; the other states wait for CheckFinish.
    /// </summary>
    void ProcessAI()
    {
        switch(AIState)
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
                // dir runs from the player to the knight with height removed; subtracting it steps
                // toward the player, e.g. Speed 4 at 0.02 seconds moves 0.08 units.
                Vector3 dir = transform.position - PlayerControl.instance.transform.position;
                dir.y = 0;
                dir = dir.normalized;
                Vector3 destination = transform.position;
                destination = destination - dir * Speed * Time.deltaTime; 
                Move(destination);
                // Turning happens after the step, so the knight faces the player from its new
                // position.
                transform.LookAt(PlayerControl.instance.transform);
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
        }
    }

    /// <summary>
    /// rnd is drawn once per finish, from 0 to 99; states with empty cases keep their AIState, so
    /// Update restarts the same state and clip.
    /// </summary>
    void ProcessFinish()
    {
        leftTime = 0;
        int rnd = Random.Range(0, 100);
        switch(AIState)
        {
            case AISEGMENT.APPEAR:
                SetOriginal();
                AIState = AISEGMENT.IDLE;
                collider.enabled = true;
                break;
            case AISEGMENT.STUN:
                
                break;
            case AISEGMENT.CALL_FRIENDS:
               
                break;
            // The finished death clip leads to Die, and the object is passed to EmptyBox.
            case AISEGMENT.DIE:
                Die();
                EmptyBox.instance.AddObject(gameObject);
                break;
            case AISEGMENT.HIT:
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            case AISEGMENT.IDLE:
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            // Knockback never checks Hp, so death after a knockback is decided here.
            case AISEGMENT.KNOCKBACK:
                if (Hp > 0)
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
            // 0 to 24 is a quarter of the range, so about one finished chase in four pauses in
            // IDLE.
            case AISEGMENT.MOVE_PLAYER:
                if ( rnd < 25)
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
                // Re-enables the collider that was turned off when the knight touched the player.
                collider.enabled = true;
                break;
            case AISEGMENT.TELEPORT:
               
                break;
        }
    }
    // Update is called once per frame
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
    /// Unlike the other state handlers, this one does not clear leftTime.
    /// </summary>
    void ProcessAni()
    {
        switch (AIState)
        {
            case AISEGMENT.APPEAR:
                PlayAni("Idle" ,WrapMode.Loop);
                break;
            case AISEGMENT.STUN:
                PlayAni("Idle" ,WrapMode.Loop);
                break;
            case AISEGMENT.CALL_FRIENDS:
                PlayAni("CastSpell" ,WrapMode.Once );
                break;
            case AISEGMENT.DIE:
                PlayAni("Die" ,WrapMode.Once);
                break;
            case AISEGMENT.HIT:
                PlayAni("TakeDamage"   );
                break;
            case AISEGMENT.IDLE:
                // Integer Random.Range excludes its maximum, so rnd is 0 or 1 and each idle clip
                // has an even chance; both loop.
                int rnd = Random.Range(0, 2);
                if (rnd == 0)
                {
                    PlayAni("Idle" ,WrapMode.Loop);
                }
                else
                {
                    PlayAni("CastSpell" ,WrapMode.Loop);
                    
                }
                break;
            case AISEGMENT.KNOCKBACK:
                PlayAni("TakeDamage");
                break;
            case AISEGMENT.LONG_ATTACK:
                // rnd2 is 0, 1 or 2, so each of the three attack clips has a one-in-three chance.
                int rnd2 = Random.Range(0, 3);
                if (rnd2 == 0)
                {
                    PlayAni("JumpAttack"  );
                }
                else if (rnd2 == 1)
                {
                    PlayAni("MeleeAttack01" );
                }
                else
                {
                    PlayAni("MeleeAttack02" );
                }
                break;
            case AISEGMENT.MOVE_BACK:
                PlayAni("Run" ,WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_LSIDE:
                PlayAni("Run" ,WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_PLAYER:
                PlayAni("Run" ,WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RSIDE:
                PlayAni("Run"  ,WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                PlayAni("Run" ,WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUSH:
                PlayAni("Run" ,WrapMode.Loop);
                break;
            case AISEGMENT.SHORT_ATTACK:
                // Reuses rnd2 declared in the LONG_ATTACK section, since all sections of one
                // switch share a scope; here it is only reassigned.
                rnd2 = Random.Range(0, 3);
                if (rnd2 == 0)
                {
                    PlayAni("JumpAttack"  );
                }
                else if (rnd2 == 1)
                {
                    PlayAni("MeleeAttack01" );
                }
                else
                {
                    PlayAni("MeleeAttack02" );
                }
                break;
            case AISEGMENT.TELEPORT:
                PlayAni("CastSpell"  );
                break;
            default:
                break;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // A dying knight ignores all collisions.
        if (AIState == AISEGMENT.DIE)
            return;

        if (collision.gameObject.tag.Equals("Ball"))
        {
            if (AIState == AISEGMENT.APPEAR)
            {
                return;
            }
            // Entering HIT only once keeps the clip from restarting on repeated ball contacts,
            // while damage is still applied each time.
            if (AIState != AISEGMENT.HIT)
            {
                AIState = AISEGMENT.HIT;
                ProcessAni();
            }
            SetWhite();
            // Damage uses the player's current weapon; if there is none, no damage is dealt but
            // processSlow is still called with the null.
            BallControl control = PlayerControl.instance.Weapon;
            if (control != null)
            {
                Hit(control, collision.contacts[0].point);
            }
            processSlow(control);
        }
        else if (collision.gameObject.tag.Equals("Player"))
        {
            // No contact damage while already attacking, while appearing, or while the player is
            // Unbeatable.
            if (AIState == AISEGMENT.SHORT_ATTACK || AIState == AISEGMENT.APPEAR || PlayerControl.instance.itemState == Item.TYPE.Unbeatable)
                return;
            // With the collider off until SHORT_ATTACK finishes, one touch costs the player Power
            // once.
            collider.enabled = false;
            AIState = AISEGMENT.SHORT_ATTACK;
            ProcessAni();
            PlayerControl.instance.AddDamage(Power);
        }
    }


    /// <summary>
    /// Weapon damage at the contact point, followed by the same death check as the parameterless
    /// Hit.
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
