/*
 * Drives a spell-casting skeleton enemy through a state machine held in AIState, with stats loaded
 * one frame after base setup. Update runs ProcessAI until CheckFinish reports a state done, then
 * ProcessFinish picks the next state and ProcessAni plays its clip. While chasing, the mage shoots
 * when within AttackLength, teleports when within twice that, and walks closer otherwise; after
 * each shot it may also teleport. Teleport shows a start effect, searches for a random navmesh
 * point near the player and moves there after two 0.8 second waits. "Ball" and "Player" collisions
 * handle damage as in the other skeletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonMage : AIBase
{
   /// <summary>
   /// Prefab cloned for each projectile; makeBullet needs a Bullet component on it, or the lines
   /// after GetComponent throw.
   /// </summary>
   public GameObject bullet;
    // Start is called before the first frame update
    private IEnumerator Start()
    {
        base.Start();
        // Start is a coroutine, so the stats are assigned one frame after base.Start; during the
        // first frame they keep their earlier values.
        yield return null;
        Type = MONSTERTYPE.SKELETON_WIZARD;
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
    /// Hp at zero or below after base damage enters DIE and disables the collider so no more
    /// contacts are handled.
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
    /// Knockback does not test Hp; ProcessFinish makes that decision once the KNOCKBACK state ends.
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
                // Facing is updated through the wind-up because the projectile flies along
                // transform.forward when it is created.
                transform.LookAt(PlayerControl.instance.transform);
                break;
            case AISEGMENT.MOVE_BACK:
                break;
            case AISEGMENT.MOVE_LSIDE:
                break;
            case AISEGMENT.MOVE_PLAYER:
                transform.LookAt(PlayerControl.instance.transform);
                // dir is the ground-plane vector from the player to the mage; its length decides
                // between shooting, teleporting and walking.
                Vector3 dir = transform.position - PlayerControl.instance.transform.position;
                dir.y = 0;
                if(dir.magnitude < AttackLength)
                {
                    StartCoroutine(shot());
                    AIState = AISEGMENT.LONG_ATTACK;
                    ProcessAni();
                    return;
                }
                else if(dir.magnitude < AttackLength *2)
                {
                    AIState = AISEGMENT.TELEPORT;
                    StartCoroutine(Teleport());
                    ProcessAni();
                    return;

                }
                dir = dir.normalized;
                Vector3 destination = transform.position;
                // Subtracting dir moves the mage toward the player by Speed times frame time.
                destination = destination - dir * Speed * Time.deltaTime; 
                Move(destination);
                break;
            case AISEGMENT.MOVE_RSIDE:
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                break;
            case AISEGMENT.MOVE_RUSH:
                Vector3 destination2 = transform.position;
                // Rush moves along the current facing at triple Speed without turning.
                destination2+= transform.forward * Speed * Time.deltaTime * 3;
                Move(destination2);
                break;
            case AISEGMENT.SHORT_ATTACK:
                break;
            case AISEGMENT.TELEPORT:
                break;
        }
    }
    /// <summary>
    /// Fires only if still in LONG_ATTACK after half a second, so any state change during the
    /// wind-up cancels the shot.
    /// </summary>
    IEnumerator shot()
    {
        yield return new WaitForSeconds(0.5f);
        if (AIState == AISEGMENT.LONG_ATTACK)
        {
            makeBullet();
        }
    }
    void makeBullet()
    {
        // The clone is parented under FXEffectRoot, aimed along the mage's facing, given Power as
        // damage and placed at the mage.
        GameObject obj = GameObject.Instantiate(bullet);
        Bullet ball = obj.GetComponent<Bullet>();
        ball.transform.parent = EffectManager.instance.FXEffectRoot.transform;
        ball.direct = transform.forward;
        ball.damage = Power;
        ball.transform.position = transform.position;
        obj.active = true;
    }
    /// <summary>
    /// rnd is drawn once, 0 to 99, and shared by the random choices below; Update plays the new
    /// state's clip right after.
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
            case AISEGMENT.DIE:
                // The finished death clip leads to Die, then the object goes to EmptyBox.
                Die();
                EmptyBox.instance.AddObject(gameObject);
                break;
            case AISEGMENT.HIT:
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            case AISEGMENT.IDLE:
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            // Knockback leaves Hp unchecked, so a fatal knockback becomes DIE here.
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
                // Values 0 to 39 are 40 of 100, so about two shots in five are followed by a
                // teleport instead of idling.
                if (rnd < 40)
                {
                    StartCoroutine(Teleport());
                    AIState = AISEGMENT.TELEPORT;
                }
                else
                {
                    AIState = AISEGMENT.IDLE;
                }
                break;
            case AISEGMENT.MOVE_BACK:
                
                break;
            case AISEGMENT.MOVE_LSIDE:
                
                break;
            case AISEGMENT.MOVE_PLAYER:
                // About a quarter of finished chases pause in IDLE.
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
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            case AISEGMENT.MOVE_RUSH:
                AIState = AISEGMENT.MOVE_PLAYER;
                break;
            case AISEGMENT.SHORT_ATTACK:
                AIState = AISEGMENT.MOVE_PLAYER;
                // Restores the collider disabled by the player contact.
                collider.enabled = true;
                break;
            case AISEGMENT.TELEPORT:
                // Ending TELEPORT does not stop the Teleport coroutine, which keeps its own timing
                // and moves the mage when it completes.
                AIState = AISEGMENT.IDLE;
               
                break;
        }
    }
    /// <summary>
    /// Takes at least 1.6 seconds: one wait after the start effect, then another after a valid
    /// destination is found.
    /// </summary>
    IEnumerator Teleport()
    {
        EffectManager.instance.MakeTeleportStart(transform.position);
        yield return new WaitForSeconds(0.8f);
        while (true)
        {
            // Offsets fall in a square whose half-width is the square root of AttackLength;
            // AttackLength 16 gives offsets from -4 to 4 on x and z, with height taken from the
            // player.
            float length = Mathf.Sqrt(AttackLength);
            float x = Random.Range(-length, length);
            float z = Random.Range(-length, length);
            Vector3 position = PlayerControl.instance.transform.position;
            position.x += x;
            position.z += z;
            // A rejected point is retried on the next frame, with no limit on the number of tries.
            bool ret = DynamicMapMaker.instance.CheckOnNavMesh(position);
            if (ret)
            {
                // The destination is fixed before this wait, so the mage lands near where the
                // player was when the point was chosen.
                yield return new WaitForSeconds(0.8f);
                transform.position = position;
                EffectManager.instance.MakeTeleportEnd(transform.position);
                break;
            }
            yield return null;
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
    /// Maps each state to a clip; idle, run and death clips set wrap modes, while the others use
    /// PlayAni's default.
    /// </summary>
    void ProcessAni()
    {
        leftTime = 0;
        switch (AIState)
        {
            case AISEGMENT.APPEAR:
                PlayAni("Idle" ,WrapMode.Loop);
                break;
            case AISEGMENT.STUN:
                PlayAni("Idle" ,WrapMode.Loop);
                break;
            case AISEGMENT.CALL_FRIENDS:
                PlayAni("CastSpell"  );
                break;
            case AISEGMENT.DIE:
                PlayAni("Die"  ,WrapMode.Once);
                break;
            case AISEGMENT.HIT:
                PlayAni("TakeDamage"   );
                break;
            case AISEGMENT.IDLE:
                PlayAni("Idle" ,WrapMode.Loop);
                break;
            case AISEGMENT.KNOCKBACK:
                PlayAni("TakeDamage");
                break;
            case AISEGMENT.LONG_ATTACK:
                PlayAni("ProjectileAttack"  );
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
                PlayAni("ProjectileAttack" );
                break;
            case AISEGMENT.TELEPORT:
                PlayAni("RaiseDead"  );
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
            {
                return;
            }
            // Entering HIT only once keeps repeated ball contacts from restarting the clip; damage
            // is still dealt each time.
            if (AIState != AISEGMENT.HIT)
            {
                AIState = AISEGMENT.HIT;
                ProcessAni();
            }
            SetWhite();
            // Damage comes from the player's current weapon; with none, processSlow is still
            // called with the null.
            BallControl control = PlayerControl.instance.Weapon;
            if (control != null)
            {
                Hit(control, collision.contacts[0].point);
            }
            processSlow(control);
        }
        else if (collision.gameObject.tag.Equals("Player"))
        {
            // No contact damage while attacking, appearing, or while the player is Unbeatable.
            if (AIState == AISEGMENT.SHORT_ATTACK || AIState == AISEGMENT.APPEAR || PlayerControl.instance.itemState == Item.TYPE.Unbeatable)
                return;
            // The collider stays off until SHORT_ATTACK finishes, so one touch deals Power once.
            collider.enabled = false;
            AIState = AISEGMENT.SHORT_ATTACK;
            ProcessAni();
            PlayerControl.instance.AddDamage(Power);
        }
    }


    /// <summary>
    /// Applies weapon damage at the contact point, then switches to DIE when Hp runs out.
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
