/*
 * Drives one chained weapon ball around the hero and supplies its damage and critical numbers.
 * Update reads PlayerControl's AtomicState and attackTime each frame and hands movement to one of
 * four steppers: an elastic tether (UpdateValue), a faster spin (UpdateAtomic), a chase toward the
 * nearest living monster (UpdateAttack) or a homing return (UpdateReturn). All four share
 * velocity, vecLength and Length. UpdateLine then stretches the chain between ball and hero, and
 * the ball is flattened to y = 0. Level-up methods change speed, fBalance, fDamage and size, which
 * the steppers and the damage rolls read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallControl : MonoBehaviour {

	public ELEMENT element;
    /// <summary>
    /// fDamage is the base hit; fDamageLevelUP is added once per PlayerControl AttackLevel when
    /// rolling, and LevelUP compounds fDamage by fSkillDamage.
    /// </summary>
    public float fDamage,fSkillDamage,fDamageLevelUP;
    /// <summary>
    /// fBalance sets the low end of the damage roll as a fraction of the top and is read clamped to
    /// 0.05–0.8. fCritical plus fCriticalRate per CriticalLevel gives the critical chance, and
    /// fCriticalDamege multiplies a critical hit.
    /// </summary>
    public float fCritical,fBalance,fCriticalRate,fCriticalDamege;
    float fSpeed;
    /// <summary>
    /// sizeLevel counts the size steps applied and is mirrored into InGameData on every step;
    /// postStart rebuilds it from zero.
    /// </summary>
    public int sizeLevel,speedLevel;
	Vector3 vecLength;
	float Length;
	/// <summary>
	/// Its units depend on the mode: UpdateValue and UpdateAtomic treat it as units per second,
	/// while UpdateAttack and UpdateReturn normalize it to a unit direction and scale by speed when
	/// moving.
	/// </summary>
	Vector3 velocity;
	/// <summary>
	/// Start replaces this with the last active entry of Helmet; the tether, clamp and chain line
	/// all measure from this object rather than from PlayerControl.
	/// </summary>
	public GameObject Player;
	public GameObject Target;
	public GameObject[] Helmet;

    /// <summary>
    /// Particle systems rescaled by SizeLevelUP, filled through AddBallSize.
    /// </summary>
    public List<ParticleSystem> listParticles = new List<ParticleSystem>();
	
	// value
	public PlayerControl PlayerControl;
	public GameObject Line;
	public TrailRenderer tail;
	public Collider coll;
	public Rigidbody rig;
    float swingTime;

	/// <summary>
	/// Tether rest length: UpdateValue and UpdateAtomic add spring pull only for the stretch beyond
	/// it.
	/// </summary>
	public float LengthStart;
	/// <summary>
	/// Hard tether radius; UpdateValue overwrites it from PlayerControl.LimitLength every frame.
	/// </summary>
	public float LengthLimit;
	/// <summary>
	/// Per-second damping used by UpdateValue: friction while the hero stands still, movefriction
	/// while the hero moves.
	/// </summary>
	public float friction;
	public float movefriction;
	public float elasticty;
	/// <summary>
	/// Base ball speed: it scales the spring and the chase and return motion, and it sets the
	/// Update thresholds for the trail and for atomic counting.
	/// </summary>
	public float speed;
	/// <summary>
	/// Growth factor per size level: each level multiplies both collider radii and each particle's
	/// start size and speed by (1 + size).
	/// </summary>
	public float size;
	
	public int level;
    public bool bCollision,bAtomic;
    /// <summary>
    /// Ball 0 plays the swing sound, ball 1 publishes itself as FirstBall, and UpdateAtomic moves
    /// higher IDs more slowly.
    /// </summary>
    public int BallID;

    public SphereCollider colliderFirst;
    public SphereCollider colliderSecond;

    public void AddBallSize(ParticleSystem system)
    {
        listParticles.Add(system);
    }

    /// <summary>
    /// Runs as a coroutine. After five frames it resets sizeLevel and replays up to ten SizeLevelUP
    /// calls; for example, sizeLevel 14 replays 10 steps and ends at 10. Only particles already in
    /// listParticles at that moment are scaled.
    /// </summary>
    public IEnumerator postStart()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        int newSize = 0;
        if (sizeLevel > 10)
        {
            newSize = 10;
            sizeLevel = 0;
        }
        else
        {
            newSize = sizeLevel;
            sizeLevel = 0;
        }

        for (int index = 0; index < newSize; index++)
        {
            SizeLevelUP();
        }
    }

    /// <summary>
    /// The counter always rises, but scaling stops after level 10. The factors compound, so size
    /// 0.1 gives 1.1^10 ≈ 2.59 times the starting radius after ten levels.
    /// </summary>
    public void SizeLevelUP()
    {
        sizeLevel++;
        InGameData.instance.data.sizeLevel = sizeLevel;

        if (sizeLevel < 11)
        {
            colliderFirst.radius *= (1f + size);
            colliderSecond.radius *= (1f + size);

            for (int index = 0; index < listParticles.Count; index++)
            {
                listParticles[index].startSize *= (1f + size);
                listParticles[index].startSpeed *= (1f + size);
            }
        }
    }

    /// <summary>
    /// No clamp is applied here; GetDamage and its min and max siblings clamp fBalance when they
    /// read it.
    /// </summary>
    public void BalanceUP()
    {
        fBalance += PlayerValues.instance.BalanceLevelUP;
    }

    public void BalanceDown()
    {
        fBalance -= PlayerValues.instance.BalanceLevelDown;
    }

    /// <summary>
    /// Raising speed also raises the trail and atomic thresholds in Update.
    /// </summary>
    public void SpeedLevelUP()
    {
        speed += PlayerValues.instance.BallSpeedLevelUP;
    }

    public void SpeedLevelDown()
    {
        speed -= PlayerValues.instance.BallSpeedLevelDown;
    }

    /// <summary>
    /// Rolls between fBalance × base and base. Example: fDamage 10, fDamageLevelUP 2 and
    /// AttackLevel 3 give a base of 16; fBalance 0.5 gives a roll in 8–16, which is halved while
    /// attackTime is positive and then multiplied by 1.2 with powerUP.
    /// </summary>
    public float GetDamage()
    {
        float tmpValue = 0.0f;
        tmpValue = fDamage + fDamageLevelUP * PlayerControl.instance.AttackLevel;
        float tmpRate = 0.05f;

        if (fBalance < 0.05f)
        {
            tmpRate = 0.05f;
        }
        else if (fBalance > 0.8f)
        {
            tmpRate = 0.8f;
        }
        else
        {
            tmpRate = fBalance;
        }

        float tmpMin = tmpValue * tmpRate;
        float tmpMax = tmpValue;

        tmpValue = Random.RandomRange(tmpMin, tmpMax);

        if (PlayerControl.attackTime > 0.0f)
        {
            tmpValue /= 2.0f;
        }

        if (InGameData.instance.powerUP)
        {
            tmpValue *= 1.2f;
        }


        return tmpValue;
    }

    /// <summary>
    /// Top of the GetDamage range, with powerUP applied; unlike GetDamage, it is not halved during
    /// an attack.
    /// </summary>
    public float GetMaxDamage()
    {
        float tmpValue = 0.0f;
        tmpValue = fDamage + fDamageLevelUP * PlayerControl.instance.AttackLevel;
        float tmpRate = 0.05f;

        if (fBalance < 0.05f)
        {
            tmpRate = 0.05f;
        }
        else if (fBalance > 0.8f)
        {
            tmpRate = 0.8f;
        }
        else
        {
            tmpRate = fBalance;
        }

        float tmpMin = tmpValue * tmpRate;
        float tmpMax = tmpValue;

        tmpValue = tmpMax;
        

        if (InGameData.instance.powerUP)
        {
            tmpValue *= 1.2f;
        }

        return tmpValue;
    }

    /// <summary>
    /// Bottom of the range: base × fBalance clamped to 0.05–0.8. For example, base 16 with fBalance
    /// 1 gives 12.8 before powerUP.
    /// </summary>
    public float GetMinDamage()
    {
        float tmpValue = 0.0f;
        tmpValue = fDamage + fDamageLevelUP * PlayerControl.instance.AttackLevel;
        float tmpRate = 0.05f;

        if (fBalance < 0.05f)
        {
            tmpRate = 0.05f;
        }
        else if (fBalance > 0.8f)
        {
            tmpRate = 0.8f;
        }
        else
        {
            tmpRate = fBalance;
        }

        float tmpMin = tmpValue * tmpRate;
        float tmpMax = tmpValue;
        tmpValue = tmpMin;


        if (InGameData.instance.powerUP)
        {
            tmpValue *= 1.2f;
        }

        return tmpValue;
    }

    /// <summary>
    /// Makes its own GetDamage roll, so its result is not tied to the value of any separate
    /// GetDamage call.
    /// </summary>
    public float GetCriticalDamage()
    {
        float tmpcriticalDamage = GetDamage() * fCriticalDamege;

        return tmpcriticalDamage;
    }

    /// <summary>
    /// Uses the same class and map adjustments as GetCriticalRate but skips its 0.1–0.8 clamp; any
    /// change to the table belongs in both methods.
    /// </summary>
    public float GetMaxCriticalRate()
    {
        float tmpCriticalRate = fCritical + fCriticalRate * PlayerControl.instance.CriticalLevel;
        if (PlayerControl.instance.type == PlayerControl.Type.Archer)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
            {
                tmpCriticalRate += 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.DESERT)
            {
                tmpCriticalRate -= 0.1f;
            }
        }
        else if (PlayerControl.instance.type == PlayerControl.Type.Clown)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
            {
                tmpCriticalRate -= 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.DESERT || DynamicMapMaker.instance.type == MAPTYPE.MAPLE || DynamicMapMaker.instance.type == MAPTYPE.RED)
            {
                tmpCriticalRate += 0.1f;
            }
        }
        else if (PlayerControl.instance.type == PlayerControl.Type.Viking)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.SNOW)
            {
                tmpCriticalRate += 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.DESERT)
            {
                tmpCriticalRate -= 0.1f;
            }
        }
        else if (PlayerControl.instance.type == PlayerControl.Type.Barbarian)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
            {
                tmpCriticalRate += 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.NORMAL)
            {
                tmpCriticalRate -= 0.1f;
            }
        }
        else if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
        {
            tmpCriticalRate -= 0.1f;
        }

        return tmpCriticalRate;
    }

    public float GetCriticalRate()
    {
        // Example: fCritical 0.1, fCriticalRate 0.05 and CriticalLevel 4 give 0.3, and an Archer
        // on CEMETERY gets 0.4. Classes other than the four listed lose 0.1 on CURSE and CEMETERY.
        float tmpCriticalRate = fCritical + fCriticalRate * PlayerControl.instance.CriticalLevel;
        if (PlayerControl.instance.type == PlayerControl.Type.Archer)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
            {
                tmpCriticalRate += 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.DESERT)
            {
                tmpCriticalRate -= 0.1f;
            }
        }
        else if (PlayerControl.instance.type == PlayerControl.Type.Clown)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
            {
                tmpCriticalRate -= 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.DESERT || DynamicMapMaker.instance.type == MAPTYPE.MAPLE || DynamicMapMaker.instance.type == MAPTYPE.RED)
            {
                tmpCriticalRate += 0.1f;
            }
        }
        else if (PlayerControl.instance.type == PlayerControl.Type.Viking)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.SNOW)
            {
                tmpCriticalRate += 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.DESERT)
            {
                tmpCriticalRate -= 0.1f;
            }
        }
        else if (PlayerControl.instance.type == PlayerControl.Type.Barbarian)
        {
            if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
            {
                tmpCriticalRate += 0.1f;
            }
            else if (DynamicMapMaker.instance.type == MAPTYPE.NORMAL)
            {
                tmpCriticalRate -= 0.1f;
            }
        }
        else if (DynamicMapMaker.instance.type == MAPTYPE.CURSE || DynamicMapMaker.instance.type == MAPTYPE.CEMETERY)
        {
            tmpCriticalRate -= 0.1f;
        }
        // Clamps to 0.1–0.8, so a raw 0.9 reads as 0.8 and a raw 0.0 reads as 0.1.
        if (tmpCriticalRate < 0.1f)
        {
            tmpCriticalRate = 0.1f;
        }
        if (tmpCriticalRate > 0.8)
        {
            tmpCriticalRate = 0.8f;
        }

        return tmpCriticalRate;
    }

	public void SetVelocity(Vector3 value)
	{
		velocity = value;
	}

	public Vector3 GetVelocity()
	{
		return velocity;
	}

    /// <summary>
    /// Compounds each call: fDamage 10 with fSkillDamage 0.1 becomes 11, then 12.1.
    /// </summary>
    public void LevelUP()
    {
        fDamage *= (1 + fSkillDamage);
    }
	// Use this for initialization
	void Start () {
		// 장신구 착용중인 캐릭터 확인
		for(int i = 0; i < Helmet.Length; i++)
		{
			// A later active entry overrides an earlier one.
			if(Helmet[i].active == true)
			{
				Player = Helmet[i];
			}
		}

		// 원소에 따른 효과 설정
		GameObject obj = (GameObject)Instantiate(EffectManager.instance.listWeaponEffect[(int)element]);
		obj.transform.parent = transform;

		// 계층구조 꼬임 방지를 위해 Parents 설정
		this.transform.parent = StaticObjectBridge.instance.WeaponRoot.transform;
		// The effect prefab has to carry a TrailRenderer, because Update enables tail without a
		// null check.
		tail = obj.GetComponent<TrailRenderer>();
		tail.transform.localPosition = Vector3.zero;

		// Collider 와 Rigidbody 설정
		coll = GetComponent<Collider>();
		rig = GetComponent<Rigidbody>();
	}

    /// <summary>
    /// Repeats Start's effect creation and reparenting and points tail at the new trail; Player,
    /// coll and rig stay as they were.
    /// </summary>
    public void ReMake()
    {
        GameObject obj = (GameObject)Instantiate(EffectManager.instance.listWeaponEffect[(int)element]);
        obj.transform.parent = transform;

        this.transform.parent = StaticObjectBridge.instance.WeaponRoot.transform;
        tail = obj.GetComponent<TrailRenderer>();
        tail.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Walks obj and every descendant depth-first, multiplying each particle system's start size
    /// and start speed by rate.
    /// </summary>
    void SetScale(float rate, GameObject obj)
    {
        if( obj.GetComponent<ParticleSystem>() != null )
        {
            obj.GetComponent<ParticleSystem>().startSize *= rate;
            obj.GetComponent<ParticleSystem>().startSpeed *= rate;
        }
        for (int index = 0; index < obj.transform.childCount; ++index)
        {
            SetScale(rate, obj.transform.GetChild(index).gameObject);
        }

    }

	// Update is called once per frame
	void Update () {

        if (BallID == 1)
        {
            StaticObjectBridge.instance.FirstBall = gameObject;
        }

        fSpeed = velocity.magnitude;

        // With speed 10, the atomic counter is fed above 17.5, and only while attackTime is
        // negative; otherwise it is drained.
        if (velocity.magnitude > speed * 1.75f && PlayerControl.instance.attackTime < 0)
        {
            PlayerControl.AddAtomicNumber();
        }
        else
        {
            PlayerControl.RemoveAtomicNumber();
        }

        // speed / 0.7 is about 1.43 × speed (14.3 for speed 10). Faster balls enable the trail and
        // collider and accumulate swingTime, while slower ones drop the collider and reset
        // swingTime.
        if( velocity.magnitude > speed / 0.7f)
		{
			tail.enabled = true;
			coll.enabled = true;

            swingTime += Time.deltaTime;

            // Plays one swing sound per full second of continuous fast motion, from ball 0 only.
            if (swingTime > 1)
            {
                swingTime = 0;

                if (BallID == 0)
                {
                    SoundControl.instance.MakeEffectSwing(transform.position);
                }
            }
		}
		else
		{
			coll.enabled = false;
            swingTime = 0;
		}
		Line.active = true;
		if(PlayerControl.AtomicState)
		{
			UpdateAtomic();
		}
		else
		{
			// Atomic 상태가 아닐 때
			if(PlayerControl.attackTime < 0.0f)
			{
				// Clearing Target makes the next attack phase start a fresh search in
				// UpdateAttack.
				Target = null;
				UpdateValue();
			}
			else
			{
				Line.active = false;
				// Above 2 the ball chases; from 0 up to 2 it flies back to the hero.
				if(PlayerControl.attackTime > 2.0f)
				{
					UpdateAttack();
				}
				else
				{
					UpdateReturn();
				}
				// 자기Collider 속성간 충돌 방지를 위해 y = 0 설정.
				Vector3 playerPos = PlayerControl.transform.position;
				playerPos.y = 0.0f;
				vecLength = playerPos - transform.position;
				Length = vecLength.magnitude;
				
				// A ball more than 30 units from the hero during the chase sets attackTime to 2.0,
				// which falls into the return branch on the next pass.
				if(PlayerControl.attackTime > 2.1f && Length > 30.0f)
				{
					PlayerControl.instance.attackTime = 2.0f;
				}
			}
			
		}
		
		// 줄 설정
		UpdateLine();

        // Runs after every mode, so no stepper's vertical movement or rotation outlasts the frame.
        Vector3 initPos = transform.position;
        initPos.y = 0.0f;
        transform.position = initPos;
        transform.localEulerAngles = Vector3.zero;
    }

	void UpdateLine()
	{
		
		// The anchor point sits 0.6 above the hero. The chain is placed at the midpoint, aimed at
		// the ball and scaled along z to 0.8 × distance, so 5 units gives a z scale of 4.
		Vector3 playerPosition = Player.transform.position;
		playerPosition.y += 0.6f;


		Vector3 length = playerPosition - transform.position;
		Vector3 scale = new Vector3(0.1f, 0.1f, length.magnitude);

		length = length / 2.0f;
		length = transform.position + length;

		Line.transform.position = length;
		Line.transform.LookAt(transform);
		Line.transform.localScale = scale * 0.8f;
	}

	void UpdateReturn()
	{
        // This also keeps the divisions by timeScale below from running at zero.
        if (Time.timeScale == 0) return;

		Target = PlayerControl.instance.gameObject;
		GameObject target = Target;
		coll.enabled = true;
		rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;

		Vector3 length = target.transform.position;
		length.y = 0.0f;
		vecLength = length - transform.position;
		Length = vecLength.magnitude;

		// Steering nudges the direction by 20 × real time and then renormalizes, so velocity
		// stays a unit vector. Movement divides by timeScale too, so the ball covers about speed × 3
		// per real second even in slow motion.
		velocity += vecLength.normalized * 20.0f * Time.deltaTime / Time.timeScale;
		velocity = velocity.normalized;
		transform.position += velocity * Time.deltaTime / Time.timeScale * speed * 3f;
		velocity.y = 0.0f;
		
		vecLength = Player.transform.position - transform.position;
		Length = vecLength.magnitude;
		
	}

	void UpdateAttack()
	{
        if (Time.timeScale == 0) return;

		// A search runs when there is no target or the target is the hero, when the target is
		// inactive, or when its AIBase reports DIE. Candidates are active children of InsMonsters
		// that are not in DIE and lie within 99 units of the hero; the nearest wins, and ties keep
		// the first one found.
		if(Target == null || Target == PlayerControl.gameObject)
		{
			// Defaulting to the hero makes the ball steer at the player when no monster qualifies.
			Target = PlayerControl.gameObject;
			int MonsterNumber = EnemyMaker.instance.InsMonsters.transform.GetChildCount();
			if(MonsterNumber > 0)
			{
				float distance = 99.0f;
				for(int i = 0; i < MonsterNumber; i++)
				{
					GameObject obj = EnemyMaker.instance.InsMonsters.transform.GetChild(i).gameObject;
					Vector3 objDistance = obj.transform.position - PlayerControl.transform.position;
					// Distance is checked before GetComponent, so distant monsters skip the
					// component lookup.
					if(distance > objDistance.magnitude)
					{
						AIBase ai = obj.GetComponent<AIBase>();
						if(obj.active && ai.AIState != AISEGMENT.DIE)
						{
							distance = objDistance.magnitude;
							Target = obj;
						}
					}
				}
			}
			else
			{
				Target = PlayerControl.instance.gameObject;
			}
		}
		else if(Target.active == false)
		{
			int MonsterNumber = EnemyMaker.instance.InsMonsters.transform.GetChildCount();
			if(MonsterNumber > 0)
			{
				float distance = 99.0f;
				for(int i = 0; i < MonsterNumber; i++)
				{
					GameObject obj = EnemyMaker.instance.InsMonsters.transform.GetChild(i).gameObject;
					Vector3 objDistance = obj.transform.position - PlayerControl.transform.position;
					if(distance > objDistance.magnitude)
					{
						AIBase ai = obj.GetComponent<AIBase>();
						if(obj.active && ai.AIState != AISEGMENT.DIE)
						{
							distance = objDistance.magnitude;
							Target = obj;
						}
					}
				}
			}
			else
			{
				Target = PlayerControl.instance.gameObject;
			}
		}
		else
		{
			AIBase ai = Target.GetComponent<AIBase>();
			if(ai != null)
			{
				int MonsterNumber = EnemyMaker.instance.InsMonsters.transform.GetChildCount();
				if(ai.AIState == AISEGMENT.DIE && MonsterNumber > 0)
				{
					float distance = 99.0f;
					for(int i = 0; i < MonsterNumber; i++)
					{
						GameObject obj = EnemyMaker.instance.InsMonsters.transform.GetChild(i).gameObject;
						Vector3 objDistance = obj.transform.position - PlayerControl.transform.position;
						if(distance > objDistance.magnitude)
						{
							ai = obj.GetComponent<AIBase>();
							if(obj.active && ai.AIState != AISEGMENT.DIE)
							{
								distance = objDistance.magnitude;
								Target = obj;
							}
						}
					}
				}
			}
		}

		GameObject target = Target;
		coll.enabled = true;
		rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		
		Vector3 length = target.transform.position;
		length.y = 0.0f;
		vecLength = length - transform.position;
		Length = vecLength.magnitude;
		
		// Uses the same steering as UpdateReturn, with a weaker turn (12) and slower travel (speed
		// × 2).
		velocity += vecLength.normalized * 12.0f * Time.deltaTime / Time.timeScale;
		velocity = velocity.normalized;
		transform.position += velocity * Time.deltaTime / Time.timeScale * speed * 2f;
		velocity.y = 0.0f;
		
		vecLength = Player.transform.position - transform.position;
		Length = vecLength.magnitude;
		
	}

	void UpdateValue()
	{

        // Pulls toward Player, which is the active Helmet chosen in Start.
        GameObject target = Player;

        float tmpElasticity = elasticty;

        float tmpTime = Time.timeScale;
        if (Time.timeScale == 0)
        {
            return;
        }

        // Capping tmpTime at 1 makes steps real-time during slow motion but game-time when
        // timeScale exceeds 1. At timeScale 0.5 and deltaTime 0.01, each step uses 0.02.
        if (tmpTime > 1)
            tmpTime = 1;
        LengthLimit = PlayerControl.instance.LimitLength;
		coll.enabled = true;
		rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;

        Vector3 length = target.transform.position;
		length.y = 0.0f;
        vecLength = length - transform.position;
		Length = vecLength.magnitude;
		
        // Only the stretch beyond LengthStart pulls. Example: Length 4, LengthStart 3, step 0.02,
        // speed 10 and elasticty 0.5 add 0.1 toward the hero.
        if (Length > LengthStart)
        {
            float value = (Length - LengthStart) * (Time.deltaTime / tmpTime) * speed;
            velocity += vecLength.normalized * value * tmpElasticity;
            velocity.y = 0.0f;
        }

        transform.position += velocity * (Time.deltaTime / tmpTime);

        vecLength = Player.transform.position - transform.position;
        Length = vecLength.magnitude;
        // A ball past LengthLimit is put back on the sphere of that radius around Player and keeps
        // its direction.
        if (Length > LengthLimit)
        {
            transform.position = Player.transform.position - vecLength.normalized * LengthLimit;
        }
        
        // Damping is applied after the move; friction 2 with a step of 0.02 scales velocity by
        // 0.96.
        if (!StaticObjectBridge.instance.PlayerMove)
        {
            velocity *= 1 - friction * (Time.deltaTime / tmpTime);
        }
        else
        {
            velocity *= 1 - movefriction * (Time.deltaTime / tmpTime);
        }

	}
	
	void UpdateAtomic()
	{
        float tmpTime = Time.timeScale;
        if (Time.timeScale == 0)
        {
            return;
        }

        if (tmpTime > 1)
            tmpTime = 1;
        // Unlike UpdateValue, the spring here adds its pull per frame rather than per second, and
        // no friction is applied.
        rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		Vector3 length = Player.transform.position;
		length.y = 0.0f;
		vecLength = length - transform.position;
		Length = vecLength.magnitude;
		if(Length > LengthStart)
		{
			float distance = Length - LengthStart;
			velocity += vecLength.normalized * distance * elasticty;
			velocity.y = 0.0f;
		}
		
		// Higher IDs move more slowly: the multiplier is 2.5 for ball 0, 2.3 for ball 1 and 2.1
		// for ball 2.
		transform.position += velocity * (2.5f - BallID * 0.2f) * Time.deltaTime / tmpTime;
		
		vecLength = Player.transform.position - transform.position;
		Length = vecLength.magnitude;
		if(Length > LengthLimit - BallID * 0.25f)
		{
			transform.position = Player.transform.position - vecLength.normalized * (LengthLimit - BallID * 0.25f);
		}
		
		// Velocity grows by 0.75 × deltaTime each frame, about 1.5% at 50 frames per second, so
		// the spin speeds up for as long as AtomicState lasts.
		velocity *= 1.0f + 0.75f * Time.deltaTime;
	}
}
