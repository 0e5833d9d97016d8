/*
 * Drives a boss enemy as a per-frame state machine built on AIBase. Start loads stats from
 * EnemyMaker for its type and level and records MaxHp. It then starts a coroutine that, once a
 * second, spawns the prefabs gathered from privateFriendRoot's children near the player while
 * health is below three quarters. Each Update either runs the current state's movement in
 * ProcessAI or, when CheckFinish reports true, picks the next state in ProcessFinish and plays its
 * clip in ProcessAni. Collisions push it into HIT or SHORT_ATTACK; reaching zero Hp sets DIE, and
 * finishing DIE also clears every enemy through EnemyMaker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForestGuardian : AIBase
{
    //privateFriendRoot
    public GameObject privateFriendRoot;

    //privateFriend
    public List<GameObject> privateFriend = new List<GameObject>();

    // Use this for initialization
    IEnumerator Start()
    {
        base.Start();

        // Unity runs an IEnumerator Start as a coroutine, so base.Start runs on the first frame
        // and everything below runs one frame later.
        yield return null;

        Type = MONSTERTYPE.FOREST_GUARDIAN;
        // The seed is looked up by this Type and the Level already set on the object.
        // OriginalSpeed keeps the loaded speed alongside Speed.
        EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
        Hp = seed.Hp_Rate;
        Speed = seed.Speed_Rate;
        OriginalSpeed = Speed;
        Power = seed.Power_Rate;
        Exp = seed.Exp_Rate;

        // MaxHp is fixed at the starting Hp and is the denominator of the health rate in
        // processCallFriend; for example, a seed Hp of 300 gives MaxHp 300.
        MaxHp = Hp;

        PlayAni("idle", WrapMode.Loop);

        // The friend list has to be filled before processCallFriend starts, because its first
        // summon can come one second later.
        GetEnemys();

        StartCoroutine(processCallFriend());
    }

    /// <summary>
    /// Loops for the guardian's life, checking health once a second and asking EnemyMaker to spawn
    /// from privateFriend near the player. It stops only through the break below.
    /// </summary>
    IEnumerator processCallFriend()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Worked example: MaxHp 200 and Hp 140 give 0.7, which is under 0.75, so a summon is
            // attempted. Hp 160 gives 0.8, so nothing is spawned that second.
            float rate = Hp / MaxHp;

            if (rate < 0.75f)
            {
                // Spawning happens only while InsMonsters has fewer than 10 direct children. At 10
                // or more, the tick passes without a summon and is retried a second later.
                if (EnemyMaker.instance.InsMonsters.transform.GetChildCount() < 10)
                {
                    EnemyMaker.instance.MakeEnemyNearPlayer(privateFriend);
                }
            }

            // The death check follows the summon check. On the tick where Hp first reads 0, the
            // rate is 0, so one more summon can happen before the loop ends.
            if (Hp <= 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds privateFriend from the direct children of privateFriendRoot in child order.
    /// Clearing first keeps repeated calls from adding duplicates.
    /// </summary>
    void GetEnemys()
    {
        int count = privateFriendRoot.transform.GetChildCount();

        privateFriend.Clear();

        for (int i = 0; i < count; i++)
        {
            privateFriend.Add(privateFriendRoot.transform.GetChild(i).gameObject);
        }
    }

    public override void Hit()
    {
        base.Hit();

        // After the base damage, zero or negative Hp switches to DIE, plays the die clip and
        // disables the collider so no further contacts are handled.
        if (Hp <= 0f)
        {
            AIState = AISEGMENT.DIE;
            ProcessAni();
            collider.enabled = false;
        }
    }


    /// <summary>
    /// Waits 0.8 seconds, then retries once per frame, picking a random point around the player. It
    /// moves the guardian only when that point passes the nav mesh check.
    /// </summary>
    IEnumerator Teleport()
    {
        yield return new WaitForSeconds(0.8f);
        while (true)
        {
            // The square root of AttackLength gives the offset range; for example, AttackLength 16
            // gives offsets from -4 to 4 on both x and z. The player's y is kept.
            float length = Mathf.Sqrt(AttackLength);

            float x = Random.Range(-length, length);
            float z = Random.Range(-length, length);

            Vector3 pos = PlayerControl.instance.transform.position;
            pos.x += x;
            pos.z += z;

            if (DynamicMapMaker.instance.CheckOnNavMesh(pos))
            {
                transform.position = pos;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Only MOVE_PLAYER and MOVE_RUSH do per-frame work here; every other state stands still until
    /// CheckFinish reports true.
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
                break;
            case AISEGMENT.LONG_ATTACK:
                break;
            case AISEGMENT.MOVE_BACK:
                break;
            case AISEGMENT.MOVE_LSIDE:
                break;
            case AISEGMENT.MOVE_PLAYER:

                transform.LookAt(PlayerControl.instance.transform);
                // The vector points from the player to the guardian with height removed.
                // Normalising it and subtracting it steps toward the player by Speed times
                // deltaTime, for example Speed 3 and deltaTime 0.02 give 0.06 units.
                Vector3 dirPlayer = transform.position - PlayerControl.instance.transform.position;
                dirPlayer.y = 0f;
                dirPlayer = dirPlayer.normalized;
                Vector3 nextpos = transform.position;
                nextpos -= dirPlayer * Speed * Time.deltaTime;
                Move(nextpos);
                
                break;
            case AISEGMENT.MOVE_RSIDE:
                break;
            case AISEGMENT.MOVE_RUNAWAY:
                break;
            case AISEGMENT.MOVE_RUSH:

                transform.LookAt(PlayerControl.instance.transform);
                Vector3 dirPlayer1 = transform.position - PlayerControl.instance.transform.position;
                dirPlayer1.y = 0f;
                dirPlayer1 = dirPlayer1.normalized;
                Vector3 nextpos1 = transform.position;
                // The extra factor of 2 doubles the step, so the same example moves 0.12 units per
                // frame.
                nextpos1 -= dirPlayer1 * Speed * Time.deltaTime * 2f;
                Move(nextpos1);

                break;
            case AISEGMENT.SHORT_ATTACK:
                break;
            case AISEGMENT.TELEPORT:
                break;
        }
    }

    /// <summary>
    /// Picks the next state when the current one finishes. Update calls ProcessAni straight after,
    /// so each assignment here also selects the next clip. rand is an integer from 0 to 99.
    /// </summary>
    void ProcessFinish()
    {
        leftTime = 0f;

        int rand = Random.Range(0, 100);

        if (AIState == AISEGMENT.APPEAR)
        {
            // Leaving APPEAR restores the original state through SetOriginal and turns the
            // collider back on for normal combat.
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
            // After the death handling and the hand-off to EmptyBox, every other enemy is removed
            // as well.
            Die();
            EmptyBox.instance.AddObject(gameObject);


            //delete all enemies
            EnemyMaker.instance.KillAllEnemy();
        }
        else if (AIState == AISEGMENT.HIT)
        {
            // A finished hit reaction turns straight into a rush; OnCollisionEnter does not switch
            // a rushing guardian into HIT, so it keeps charging.
            AIState = AISEGMENT.MOVE_RUSH;
        }
        else if (AIState == AISEGMENT.IDLE)
        {
            AIState = AISEGMENT.MOVE_PLAYER;
        }
        else if (AIState == AISEGMENT.KNOCKBACK)
        {
            AIState = AISEGMENT.MOVE_PLAYER;
        }
        else if (AIState == AISEGMENT.LONG_ATTACK)
        {
            AIState = AISEGMENT.IDLE;
        }
        else if (AIState == AISEGMENT.MOVE_BACK)
        {
        }
        else if (AIState == AISEGMENT.MOVE_LSIDE)
        {
        }
        else if (AIState == AISEGMENT.MOVE_PLAYER)
        {
            // Values 0 to 24 are 25 of the 100 possible values, so there is a 25% chance to stop
            // and idle; otherwise it keeps walking.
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
            AIState = AISEGMENT.MOVE_PLAYER;
        }
        else if (AIState == AISEGMENT.MOVE_RUSH)
        {
            AIState = AISEGMENT.MOVE_PLAYER;
        }
        else if (AIState == AISEGMENT.SHORT_ATTACK)
        {
            AIState = AISEGMENT.MOVE_PLAYER;
            // Re-enables the collider that OnCollisionEnter switched off when the attack began.
            collider.enabled = true;
        }
        else if (AIState == AISEGMENT.TELEPORT)
        {
            AIState = AISEGMENT.MOVE_PLAYER;
        }
    }

    // Update is called once per frame
    public new void Update()
    {
        // Base update runs first. Then a frame either performs a transition or runs the state's
        // movement, never both.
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
    /// Maps each state to a clip, looping for idle and movement and playing once for actions. It
    /// also resets leftTime.
    /// </summary>
    void ProcessAni()
    {
        leftTime = 0f;

        if (AIState == AISEGMENT.APPEAR)
        {
            PlayAni("idle", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.STUN)
        {
            PlayAni("idle", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.CALL_FRIENDS)
        {
            PlayAni("castspell", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.DIE)
        {
            PlayAni("die", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.HIT)
        {
            PlayAni("takedamage", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.IDLE)
        {
            PlayAni("idle", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.KNOCKBACK)
        {
            PlayAni("takedamage", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.LONG_ATTACK)
        {
            PlayAni("jumpattack", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.MOVE_BACK)
        {
            PlayAni("walk", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_LSIDE)
        {
            PlayAni("walk", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_PLAYER)
        {
            PlayAni("walk", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_RSIDE)
        {
            PlayAni("walk", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_RUNAWAY)
        {
            PlayAni("run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.MOVE_RUSH)
        {
            PlayAni("run", WrapMode.Loop);
        }
        else if (AIState == AISEGMENT.SHORT_ATTACK)
        {
            PlayAni("meleeattack01", WrapMode.Once);
        }
        else if (AIState == AISEGMENT.TELEPORT)
        {
            PlayAni("castSpell", WrapMode.Once);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // A dying guardian ignores all collisions.
        if (AIState == AISEGMENT.DIE) return;

        if (collision.gameObject.tag.Equals("Ball"))
        {
            if (AIState == AISEGMENT.APPEAR) return;
            // A ball hit during a rush deals damage and flashes white but leaves the state
            // unchanged, so the rush is not interrupted.
            if (AIState == AISEGMENT.MOVE_RUSH)
            {
                BallControl control = PlayerControl.instance.Weapon;
                if (control != null) Hit(control, collision.contacts[0].point);
                SetWhite();


                return;
            }
            // The hit clip starts only when entering HIT, while damage below is applied on every
            // ball contact.
            if (AIState != AISEGMENT.HIT)
            {
                AIState = AISEGMENT.HIT;
                ProcessAni();
            }
            SetWhite();

            // Damage comes from the player's current Weapon, not the colliding object; the first
            // contact point is passed as the hit position.
            BallControl ball = PlayerControl.instance.Weapon;
            if (ball != null) Hit(ball, collision.contacts[0].point);
        }
        else if (collision.gameObject.tag.Equals("Player"))
        {
            if (AIState == AISEGMENT.SHORT_ATTACK || AIState == AISEGMENT.APPEAR) return;
            if (PlayerControl.instance.itemState == Item.TYPE.Unbeatable) return;
            // The collider stays off until SHORT_ATTACK finishes, so one touch produces a single
            // attack.
            collider.enabled = false;
            AIState = AISEGMENT.SHORT_ATTACK;
            ProcessAni();
            PlayerControl.instance.AddDamage(Power);
            // Worked example: Power 30 and MoveTime 1.5 give AddSPDamage(10, 3, 0.5).
            PlayerControl.instance.AddSPDamage(Power / (MoveTime * 2f), MoveTime * 2f, MoveTime / 3f);
        }
    }

    /// <summary>
    /// Applies base damage at the contact point, then uses the same zero-Hp check as the
    /// parameterless Hit.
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
