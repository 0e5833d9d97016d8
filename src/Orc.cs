/*
 * Drives an orc enemy as a per-frame state machine over the AISEGMENT states it inherits from
 * AIBase. Update runs ProcessAI each frame until CheckFinish reports the current state done. Then
 * ProcessFinish picks the next state and ProcessAni starts that state's clip. Collisions and the
 * Hit and Knockback overrides switch the state at once and start the clip themselves. The collider
 * is turned off on death and during a contact attack, and turned back on when APPEAR or
 * SHORT_ATTACK ends.
 */
using UnityEngine;
using System.Collections;

public class Orc : AIBase {


    /// <summary>
    /// Runs as a coroutine. Base setup happens at once, but the EnemyMaker seed for this Type and
    /// Level is read only after one frame has passed. MaxHp copies the seeded Hp, and OriginalSpeed
    /// keeps the speed before any slow.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();
        yield return null;
        // 다른 값을 먼저 할당하고 state를 할당해주어야 한다.
        this.Type = MONSTERTYPE.ORC;
        EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
        Hp = seed.Hp_Rate;
        Speed = seed.Speed_Rate;
        OriginalSpeed = Speed;
        Power = seed.Power_Rate;
        Exp = seed.Exp_Rate;
        MaxHp = Hp;
        PlayAni("orc_idle", WrapMode.Loop);
    }

    /** AI 처리 */
    void ProcessAI()
    {
        // Only KNOCKBACK and MOVE_PLAYER do per-frame work; every other state just waits for
        // CheckFinish.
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
                // dir2 points from the player to the orc, flattened to the ground, so subtracting
                // it steps toward the player. With Speed 2 and a 0.02 s frame the orc closes 0.04
                // units, whatever the height difference.
                Vector3 dir2 = transform.position - PlayerControl.instance.transform.position;
                dir2.y = 0;
                dir2 = dir2.normalized;

                Vector3 pos2 = transform.position;
                pos2 -= dir2 * Speed * Time.deltaTime;
                this.Move(pos2);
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
            default:
                break;
        }
    }

    /** AI 끝 처리 */
    void ProcessFinish()
    {
        // Clears the state timer and rolls 0 to 99 once; only the MOVE_PLAYER case uses the roll.
        leftTime = 0;
        int percent = Random.Range(0, 100);

        switch (AIState)
        {
            case AISEGMENT.APPEAR:
                // Once the appear phase ends, the original settings are restored and the orc
                // becomes hittable again.
                SetOriginal();
                AIState = AISEGMENT.IDLE;
                collider.enabled = true;
                break;
            case AISEGMENT.STUN:
                break;
            case AISEGMENT.CALL_FRIENDS:
                break;
            case AISEGMENT.DIE:
                // The death clip has run its course here; Die does the base cleanup and the object
                // is handed to EmptyBox.
                Die();
                EmptyBox.instance.AddObject(gameObject);
                break;
            case AISEGMENT.HIT:
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            case AISEGMENT.IDLE:
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            case AISEGMENT.KNOCKBACK:
                // The Knockback override never sets DIE itself, so a knockback that drops Hp to
                // zero or below becomes DIE only here.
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
            case AISEGMENT.MOVE_PLAYER:
                // 25 of the 100 roll values fall below 25, so after each chase period the orc
                // pauses about a quarter of the time and otherwise keeps chasing.
                if (percent < 25)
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
                // Re-enables the collider that OnCollisionEnter turned off when this attack began.
                collider.enabled = true;
                break;
            case AISEGMENT.TELEPORT:
                break;
            default:
                break;
        }

    }


    public void Update()
    {
        base.Update();

        // 실행이 끝나지 않았으면.
        if (!CheckFinish())
        {
            ProcessAI();

        }
        else
        {
            ProcessFinish();
            // Runs after ProcessFinish has chosen the next state, even when that state is
            // unchanged, so the chosen clip restarts.
            ProcessAni();
        }
    }

    void ProcessAni()
    {

        switch (AIState)
        {
            case AISEGMENT.APPEAR:
                PlayAni("orc_idle", WrapMode.Loop);
                break;
            case AISEGMENT.STUN:
                PlayAni("orc_idle", WrapMode.Loop);
                break;
            case AISEGMENT.CALL_FRIENDS:
                PlayAni("orc_atk", WrapMode.Once);
                break;
            case AISEGMENT.DIE:
                PlayAni("orc_die", WrapMode.Once);
                break;
            case AISEGMENT.HIT:
                PlayAni("orc_hit", WrapMode.Once);
                break;
            case AISEGMENT.IDLE:
                PlayAni("orc_idle", WrapMode.Loop);
                break;
            case AISEGMENT.KNOCKBACK:
                PlayAni("orc_hit", WrapMode.Once);
                break;
            case AISEGMENT.LONG_ATTACK:
                PlayAni("orc_atk", WrapMode.Once);
                break;
            case AISEGMENT.MOVE_BACK:
                PlayAni("orc_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_LSIDE:
                PlayAni("orc_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_PLAYER:
                PlayAni("orc_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RSIDE:
                PlayAni("orc_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                PlayAni("orc_run", WrapMode.Loop);
                break;
            case AISEGMENT.MOVE_RUSH:
                PlayAni("orc_run", WrapMode.Loop);
                break;
            case AISEGMENT.SHORT_ATTACK:
                PlayAni("orc_atk", WrapMode.Once);
                break;
            case AISEGMENT.TELEPORT:
                PlayAni("orc_idle", WrapMode.Once);
                break;
            default:
                break;
        }
    }


    public void OnCollisionEnter(Collision collision)
    {
        // A dead orc ignores all collisions, so it can neither be hit nor attack again.
        if (AIState == AISEGMENT.DIE)
        {
            return;
        }

        if (collision.gameObject.tag.Equals("Ball"))
        {
            // Balls have no effect during APPEAR. In any other state except HIT, the orc switches
            // to HIT and starts the hit clip. A ball landing while it is already in HIT leaves the
            // state and clip alone but still deals damage below.
            if (AIState == AISEGMENT.APPEAR)
            {
                return;
            }
            else if(AIState != AISEGMENT.HIT)
            {
                // 당한다. 
                AIState = AISEGMENT.HIT;
                ProcessAni();
            }

            SetWhite();

            BallControl con = PlayerControl.instance.Weapon;
            if (con != null)
            {
                Hit(con, collision.contacts[0].point);
            }
            processSlow(con);
        }
        // 공격 중이 아니고 Player에게 닿았을 때.
        else if (collision.gameObject.tag.Equals("Player"))
        {
            // Contact damage fires once per attack, because the collider stays off until
            // SHORT_ATTACK finishes. Nothing happens during APPEAR or while the player holds the
            // Unbeatable item.
            if (AIState != AISEGMENT.SHORT_ATTACK && AIState != AISEGMENT.APPEAR && PlayerControl.instance.itemState != Item.TYPE.Unbeatable)
            {
                collider.enabled = false;
                AIState = AISEGMENT.SHORT_ATTACK;
                ProcessAni();

                // 플레이어 한테 데미지 주기
                PlayerControl.instance.AddDamage(Power); ;
            }
   
        }
    }
    public override void Hit() {
        base.Hit();
        // After the base damage, an Hp of zero or below goes straight to DIE with its clip, and
        // the collider is turned off so no further collisions arrive.
        if (Hp <= 0)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();
            collider.enabled = false;
        }
    }
    public override void Knockback()
    {
        // Applies base damage, then holds the orc in KNOCKBACK for BindTime while ProcessAI calls
        // processKnockback each frame.
        base.Hit();
        
        KnockBack = BindTime;
        AIState = AISEGMENT.KNOCKBACK;
        ProcessAni();

    }

    public void Hit(BallControl control, Vector3 position)
    {
        // Same death check as the parameterless Hit, used by ball collisions that supply the
        // weapon and first contact point.
        base.Hit(control, position);
        if (Hp <= 0)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();
            collider.enabled = false;
        }
    }
}
