/*
 * Controls a ghost enemy on AIBase that loads its stats by type and level after one frame, sets
 * the inherited Devil flag, and runs per frame as a state machine. Update either applies the
 * current state's behaviour, such as walking toward the player, straight rushes along its facing
 * or knockback handling, or on CheckFinish picks a new state and its clip. Every ball contact puts
 * it into HIT, deals weapon damage and calls processSlow. Touching the player starts an attack
 * that disables the collider until the attack ends. Reaching zero Hp leads to DIE, and finishing
 * DIE hands the object to EmptyBox.
 */
using UnityEngine;
using System.Collections;

public class Ghost : AIBase
{
    // Use this for initialization
    IEnumerator Start()
    {
        base.Start();

        // Everything after this yield runs on the next frame, since Unity runs an IEnumerator
        // Start as a coroutine.
        yield return null;


        Type = MONSTERTYPE.GHOST;
        EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
        Hp = seed.Hp_Rate;
        Speed = seed.Speed_Rate;
        OriginalSpeed = Speed;
        Power = seed.Power_Rate;
        Exp = seed.Exp_Rate;
        // MaxHp records the starting Hp from the seed.
        MaxHp = Hp;

        PlayAni("ghost_idle", WrapMode.Loop);

        Devil = true;
    }

    public override void Hit()
    {
        base.Hit();

        if (Hp <= 0f)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Uses the parameterless base.Hit for the damage, stores BindTime in KnockBack and switches to
    /// KNOCKBACK with its clip.
    /// </summary>
    public override void Knockback()
    {
        base.Hit();

        KnockBack = BindTime;
        AIState = AISEGMENT.KNOCKBACK;
        ProcessAni();
    }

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
                // KNOCKBACK is the only state besides the two movement states with per-frame work,
                // and that work is delegated to processKnockback.
                processKnockback();
                break;
            case AISEGMENT.LONG_ATTACK:
                break;
            case AISEGMENT.MOVE_BACK:
                break;
            case AISEGMENT.MOVE_LSIDE:
                break;
            case AISEGMENT.MOVE_PLAYER:
                // The direction runs from the player to the ghost on the ground plane, so
                // subtracting it approaches the player by Speed times deltaTime, for example 2 ×
                // 0.05 = 0.1 units.
                Vector3 dirPlayer = transform.position - PlayerControl.instance.transform.position;
                dirPlayer.y = 0f;
                dirPlayer = dirPlayer.normalized;
                Vector3 nextpos = transform.position;
                nextpos -= dirPlayer * Speed * Time.deltaTime;
                Move(nextpos);
                transform.LookAt(PlayerControl.instance.transform);

                break;
            case AISEGMENT.MOVE_RSIDE:
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                break;
            case AISEGMENT.MOVE_RUSH:
                // Moves along the current facing, which was set by LookAt at the transition, so
                // the rush does not steer toward the player.
                Vector3 destination = transform.position;
                destination += transform.forward * Speed * Time.deltaTime;
                Move(destination);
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
    /// Chooses the state that follows a finished one. rand is drawn once per call from 0 to 99 and
    /// is used by the MOVE_PLAYER and MOVE_RUSH branches.
    /// </summary>
    void ProcessFinish()
    {
        leftTime = 0f;

        int rand = Random.Range(0, 100);

        if (AIState == AISEGMENT.APPEAR)
        {
            SetOriginal();

            AIState = AISEGMENT.IDLE;
            collider.enabled = true;
        }
        else if (AIState == AISEGMENT.STUN)
        {
        }
        else if (AIState == AISEGMENT.CALL_FRIENDS)
        {
           
        }
        else if (AIState == AISEGMENT.DIE)
        {
            Die();
            EmptyBox.instance.AddObject(gameObject);
        }
        else if (AIState == AISEGMENT.HIT)
        {
            AIState = AISEGMENT.MOVE_RUSH;
            transform.LookAt(PlayerControl.instance.transform);
        }
        else if (AIState == AISEGMENT.IDLE)
        {
            AIState = AISEGMENT.MOVE_RUSH;
            transform.LookAt(PlayerControl.instance.transform);
        }
        else if (AIState == AISEGMENT.KNOCKBACK)
        {

            // Knockback damage can reach zero Hp. With Hp left the ghost chases again; otherwise
            // it goes to DIE with the collider disabled, and the die clip is played by Update
            // right after.
            if (Hp > 0) {
                AIState = AISEGMENT.MOVE_PLAYER;

            }
            else
            {
                AIState = AISEGMENT.DIE;
                collider.enabled = false;
            }
        }
        else if (AIState == AISEGMENT.LONG_ATTACK)
        {
            
        }
        else if (AIState == AISEGMENT.MOVE_BACK)
        {

        }
        else if (AIState == AISEGMENT.MOVE_LSIDE)
        {

        }
        else if (AIState == AISEGMENT.MOVE_PLAYER)
        {
            if (rand < 25)
            {
                AIState = AISEGMENT.IDLE;
            }
            else
            {
                AIState = AISEGMENT.MOVE_PLAYER;
            }
        }
        else if (AIState == AISEGMENT.MOVE_RSIDE)
        {

        }
        else if (AIState == AISEGMENT.MOVE_RUNAWAY)
        {
            
        }
        else if (AIState == AISEGMENT.MOVE_RUSH)
        {
            // 25 of 100 values stop to idle. The other 75% re-aim at the player and start another
            // straight rush.
            if (rand < 25)
            {
                AIState = AISEGMENT.IDLE;
            }
            else
            {
                AIState = AISEGMENT.MOVE_RUSH;
                transform.LookAt(PlayerControl.instance.transform);
            }
        }
        else if (AIState == AISEGMENT.SHORT_ATTACK)
        {
            // Brings back the collider disabled at the start of the attack.
            AIState = AISEGMENT.MOVE_RUSH;
            collider.enabled = true;

        }
        else if (AIState == AISEGMENT.TELEPORT)
        {
        }
    }

    // Update is called once per frame
    public new void Update()
    {
        // Runs the base update, then either a transition plus clip change or the per-frame state
        // action.
        base.Update();

        if (CheckFinish())
        {
            ProcessFinish();
            ProcessAni();
        }
        else
        {
            ProcessAI();
        }
    }

    /// <summary>
    /// Selects the ghost clip for each state, looping for idle and movement and playing once for
    /// hits, attacks and death.
    /// </summary>
    void ProcessAni()
    {
        if (AIState == AISEGMENT.APPEAR)
        {
            PlayAni("ghost_idle", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.STUN)
        {
            PlayAni("ghost_idle", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.CALL_FRIENDS)
        {
            PlayAni("ghost_atk", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.DIE)
        {
            PlayAni("ghost_die", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.HIT)
        {
            PlayAni("ghost_hit", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.IDLE)
        {
            PlayAni("ghost_idle", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.KNOCKBACK)
        {
            PlayAni("ghost_hit", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.LONG_ATTACK)
        {
            PlayAni("ghost_atk", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.MOVE_BACK)
        {
            PlayAni("ghost_run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_LSIDE)
        {
            PlayAni("ghost_run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_PLAYER)
        {
            PlayAni("ghost_run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_RSIDE)
        {
            PlayAni("ghost_run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_RUNAWAY)
        {
            PlayAni("ghost_run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_RUSH)
        {
            PlayAni("ghost_run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.SHORT_ATTACK)
        {
            PlayAni("ghost_atk", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.TELEPORT)
        {
            PlayAni("ghost_idle", WrapMode.Once);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (AIState == AISEGMENT.DIE) return;

        if (collision.gameObject.tag.Equals("Ball"))
        {
            if (AIState == AISEGMENT.APPEAR) return;
            // Unlike a rush-protected enemy, any ball contact outside APPEAR and DIE enters HIT,
            // so a rush is interrupted. The clip starts only on entering HIT.
            if (AIState != AISEGMENT.HIT)
            {
                AIState = AISEGMENT.HIT;
                ProcessAni();
            }
            SetWhite();

            // Damage uses the player's current Weapon and the first contact point. processSlow
            // then receives that same weapon reference.
            BallControl ball = PlayerControl.instance.Weapon;
            if (ball != null) Hit(ball, collision.contacts[0].point);

            processSlow(ball);
        }
        else if (collision.gameObject.tag.Equals("Player"))
        {
            if (AIState == AISEGMENT.SHORT_ATTACK || AIState == AISEGMENT.APPEAR) return;
            if (PlayerControl.instance.itemState == Item.TYPE.Unbeatable) return;
            // The collider stays off until SHORT_ATTACK finishes, and this contact deals only
            // AddDamage with Power.
            collider.enabled = false;
            AIState = AISEGMENT.SHORT_ATTACK;
            ProcessAni();
            PlayerControl.instance.AddDamage(Power);
        }
    }

    /// <summary>
    /// Applies base damage for the ball at the contact point, then switches to DIE, plays the clip
    /// and disables the collider once Hp reaches zero or below.
    /// </summary>
    public void Hit(BallControl control, Vector3 position)
    {
        base.Hit(control, position);

        if (Hp <= 0f)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();
            collider.enabled = false;
        }
    }
}
