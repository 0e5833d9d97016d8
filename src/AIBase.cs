/*
 * Shared enemy logic. Start records each renderer's original material, gives the enemy a random
 * yaw, shows a translucent white appear look, borrows a HUD text object and starts a watchdog that
 * returns the enemy to the nav mesh. Update advances the state timers, switches to DIE when Hp
 * drops below zero, restores materials after a hit flash and toggles the collider by distance to
 * the player. The Hit overloads and AllHit roll for a critical, scale damage by element and rush
 * state, subtract it from Hp and show the number. Subclasses drive AIState and call CheckFinish to
 * learn when the current state is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIBase : MonoBehaviour {
	public MONSTERTYPE Type;
	public AISEGMENT AIState;
	public float MaxHp;
	public float Hp;
	public float OriginalSpeed;
	public float Speed;
	public float Power;

	public int Level;
	public float Exp;

	/// <summary>
	/// Counts up from a negative value set by SetWhite; once it passes zero, Update restores the
	/// original materials.
	/// </summary>
	public float hitTime;

	/// <summary>
	/// Seconds spent in the current state, which CheckFinish compares against IdleTime, BindTime or
	/// MoveTime; subclasses reset it when they change state.
	/// </summary>
	public float leftTime;
	public float IdleTime;
	public float MoveTime;
	public float BindTime;
	public float AttackLength;

	public Animation animation;
	public List<Renderer> renderers;
	/// <summary>
	/// Parallel to renderers: index i holds the material renderers[i] had when CollectMaterials
	/// ran, and SetOriginal relies on that pairing.
	/// </summary>
	public List<Material> originalmaterials;

	public SphereCollider collider;

	public bool notOriginal;

	public bool Undead;
	public bool Devil;

	public float SlowTime;
	/// <summary>
	/// Knockback strength; processKnockback uses it up at 5 per second.
	/// </summary>
	public float KnockBack;

	public bool Boss;
	public bool Weak;

	public HUDText hudUI;
	public UIFollowTarget hudUIUFT;

	public void Start(){

		// Materials must be recorded before SetTransWhite replaces them, or SetOriginal would
		// restore the white look.
		CollectMaterials(gameObject);
		collider = GetComponent<SphereCollider>();
		collider.enabled = false;

		float angle = Random.RandomRange(0f, 360f);
		Vector3 euler = transform.localEulerAngles;
		euler.y = angle;
		transform.localEulerAngles = euler;

		AIState = AISEGMENT.APPEAR;

		animation = GetComponent<Animation>();

		SetTransWhite();

		StartCoroutine(checkOnMap());

		// Also serves as the stun duration in CheckFinish and as the starting knockback strength
		// in subclasses.
		BindTime = 3f;

		hudUI = EffectManager.instance.GetHudObject();
		hudUIUFT = hudUI.gameObject.GetComponent<UIFollowTarget>();
		hudUIUFT.target = transform;
		hudUIUFT.enabled = true;

		if(Weak){
			StartCoroutine(SetWeak());
		}
	}

	/// <summary>
	/// Waits three frames so that a subclass Start that assigns Hp after yielding (Bat waits one
	/// frame) has already done so; for example, Hp 350 becomes 100 and MaxHp follows.
	/// </summary>
	public IEnumerator SetWeak(){
		yield return null;
		yield return null;
		yield return null;

		Hp /= 3.5f;
		MaxHp = Hp;
	}

	public void Move(Vector3 position){
		// Positions off the nav mesh are rejected, and the enemy stays where it is.
		if(DynamicMapMaker.instance.CheckOnNavMesh(position)){
			transform.position = position;
		}
	}

	public void SetTransWhite(){
		int size = renderers.Count;
		for(int i = 0; i < size; i++){
			renderers[i].material = EnemyMaker.instance.transWhite;
		}
	}

	public void SetWhite(){
		// The negative start makes the flash last HitTime seconds: with HitTime 0.2, hitTime
		// climbs from -0.2 and Update restores the materials once it passes 0.
		hitTime = -EnemyMaker.instance.HitTime;

		int size = renderers.Count;
		for(int i = 0; i < size; i++){
			renderers[i].material = EnemyMaker.instance.White;
		}

		notOriginal = true;
	}

	public void SetOriginal(){
		// Returns only when no flash is on and the enemy is past APPEAR, so during APPEAR this
		// also swaps out the translucent white look.
		if(notOriginal == false && AIState != AISEGMENT.APPEAR){
			return;
		}

		int size = renderers.Count;
		for(int i = 0; i < size; i++){
			renderers[i].material = originalmaterials[i];
		}

		notOriginal = false;
	}

	public void PlayAni(string name, WrapMode mode = WrapMode.Once){
		animation.wrapMode = mode;
		animation.CrossFade(name, 0.1f);
	}

	/// <summary>
	/// Walks the hierarchy depth first, parent before children, and adds every renderer whose
	/// material is not null.
	/// </summary>
	public void CollectMaterials(GameObject obj){
		//Main Renderer
		Renderer renderer = obj.GetComponent<Renderer>();
		if( renderer != null && renderer.material != null ){
			renderers.Add(renderer);
			originalmaterials.Add(renderer.material);
		}

		//Childs Renderer
		int childrenCount = obj.transform.GetChildCount();
		for(int i = 0; i < childrenCount; i++){
			GameObject child = obj.transform.GetChild(i).gameObject;
			CollectMaterials(child);
		}
	}

	public virtual void Knockback(){

	}

	public virtual void AllHit(){
		SetWhite();

		Vector3 point = transform.position;

		// Area hits start from the player's level multipliers instead of 1, and the Air element
		// bonus is multiplied on top.
		float soldierAttcheck = PlayerValues.instance.AllAttackLevelUP * PlayerControl.instance.AAttackLevel;

		float eleCheck = soldierAttcheck;
		if(PlayerControl.instance.Weapon.element == ELEMENT.Air){
			if(Undead){
				eleCheck *= 2.5f;
			}else if(Devil){
				eleCheck *= 1.5f;
			}
		}

		// Values above the critical rate give a normal hit, so a rate of 0.2 gives about 20
		// percent criticals.
		float checking = Random.Range(0f, 1f);
		if(checking > PlayerControl.instance.Weapon.GetCriticalRate()){
			EffectManager.instance.MakeHit(point);
			SoundControl.instance.MakeEffectHit(point);


			float damageLevel = eleCheck;
			// A normal hit while rushing does half damage, truncated by the int cast: damage 10
			// from an Air weapon on an Undead gives (10 / 2) * 2.5 = 12.5, which is subtracted and
			// shown as 12.
			if(AIState == AISEGMENT.MOVE_RUSH){
				int damageCount = (int)((PlayerControl.instance.Weapon.GetDamage() / 2f) * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f - 1.5f);
			}else{
				int damageCount = (int)(PlayerControl.instance.Weapon.GetDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f - 1.5f);
			}
		}else{
			if(PlayerControl.instance.Weapon.element == ELEMENT.Air && (Undead || Devil)){
				EffectManager.instance.MakeTurnUndead(transform.position);
			}else{
				EffectManager.instance.MakeCritical(transform.position, PlayerControl.instance.Weapon.element);
			}
			SoundControl.instance.MakeExplosionEffect(point, PlayerControl.instance.Weapon.element);

			float damageLevel = eleCheck;
			// While rushing, a critical deals normal damage rather than critical damage.
			if(AIState == AISEGMENT.MOVE_RUSH){
				int damageCount = (int)(PlayerControl.instance.Weapon.GetDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f -1.5f);
			}else{
				int damageCount = (int)(PlayerControl.instance.Weapon.GetCriticalDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f -1.5f);
			}
		}
	}

	public virtual void Hit(){
		SetWhite();

		Vector3 point = transform.position;

		// Single hits start at 1; Air weapons multiply by 2.5 against Undead and 1.5 against
		// Devil, and Undead is checked first when both flags are set.
		float eleCheck = 1f;
		if(PlayerControl.instance.Weapon.element == ELEMENT.Air){
			if(Undead){
				eleCheck = 2.5f;
			}else if(Devil){
				eleCheck = 1.5f;
			}
		}

		float checking = Random.Range(0f, 1f);
		if(checking > PlayerControl.instance.Weapon.GetCriticalRate()){
			EffectManager.instance.MakeHit(point);
			SoundControl.instance.MakeEffectHit(point);

			float damageLevel = eleCheck;
			if(AIState == AISEGMENT.MOVE_RUSH){
				int damageCount = (int)((PlayerControl.instance.Weapon.GetDamage() / 2f) * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f - 1.5f);
			}else{
				int damageCount = (int)(PlayerControl.instance.Weapon.GetDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f -1.5f);
			}
		}else{
			if(PlayerControl.instance.Weapon.element == ELEMENT.Air && (Undead || Devil)){
				EffectManager.instance.MakeTurnUndead(transform.position);
			}else{
				EffectManager.instance.MakeCritical(transform.position, PlayerControl.instance.Weapon.element);
			}
			SoundControl.instance.MakeExplosionEffect(point, PlayerControl.instance.Weapon.element);

			float damageLevel = eleCheck;
			if(AIState == AISEGMENT.MOVE_RUSH){
				int damageCount = (int)(PlayerControl.instance.Weapon.GetDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f -1.5f);
			}else{
				int damageCount = (int)(PlayerControl.instance.Weapon.GetCriticalDamage()* damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f -1.5f);
			}
		}
	}

	/// <summary>
	/// Same roll and damage rules as Hit(), but the rates, damage and element come from the given
	/// ball, and the effects play at the contact position. This overload does not call SetWhite.
	/// </summary>
	public void Hit(BallControl control, Vector3 position){

		float eleCheck = 1f;
		if(control.element == ELEMENT.Air){
			if(Undead){
				eleCheck = 2.5f;
			}else if(Devil){
				eleCheck = 1.5f;
			}
		}

		float checking = Random.Range(0f, 1f);
		if(checking > control.GetCriticalRate()){
			EffectManager.instance.MakeHit(position);
			SoundControl.instance.MakeEffectHit(position);

			float damageLevel = eleCheck;
			if(AIState == AISEGMENT.MOVE_RUSH){
				int damageCount = (int)((control.GetDamage() / 2f) * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f - 1.5f);
			}else{
				int damageCount = (int)(control.GetDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f - 1.5f);
			}
		}else{
			if(control.element == ELEMENT.Air && (Undead || Devil)){
				EffectManager.instance.MakeTurnUndead(transform.position);
			}else{
				EffectManager.instance.MakeCritical(transform.position, control.element);
			}
			SoundControl.instance.MakeExplosionEffect(position, control.element);

			float damageLevel = eleCheck;
			if(AIState == AISEGMENT.MOVE_RUSH){
				int damageCount = (int)(control.GetDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f - 1.5f);
			}else{
				int damageCount = (int)(control.GetCriticalDamage() * damageLevel);
				Hp -= damageCount;
				hudUI.Add(damageCount, Color.white, -0.25f - 1.5f);
			}
		}
	}

	/// <summary>
	/// Timed states end when leftTime passes their limit, and animated states end when the
	/// animation stops playing; any state without a case here never reports finished.
	/// </summary>
	public bool CheckFinish(){
		bool isFinish = false;
		switch(AIState){
			case AISEGMENT.APPEAR:
				if(leftTime > IdleTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.STUN:
				if(leftTime > BindTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.CALL_FRIENDS:
				if(animation.isPlaying == false){
					isFinish = true;
				}
				break;
			case AISEGMENT.DIE:
				Vector3 toPlayer = PlayerControl.instance.transform.position - transform.position;
				if(animation.isPlaying == false){
					isFinish = true;
				}
				// A dying enemy also finishes as soon as it is more than 14 units from the player,
				// without waiting for the die animation.
				if(toPlayer.magnitude > 14f){
					isFinish = true;
				}
				break;
			case AISEGMENT.HIT:
				if(animation.isPlaying == false){
					isFinish = true;
				}
				break;
			case AISEGMENT.IDLE:
				if(leftTime > IdleTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.KNOCKBACK:
				if(animation.isPlaying == false){
					isFinish = true;
				}
				break;
			case AISEGMENT.LONG_ATTACK:
				if(animation.isPlaying == false){
					isFinish = true;
				}
				break;
			case AISEGMENT.MOVE_BACK:
				if(leftTime > MoveTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.MOVE_LSIDE:
				if(leftTime > MoveTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.MOVE_PLAYER:
				if(leftTime > MoveTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.MOVE_RSIDE:
				if(leftTime > MoveTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.MOVE_RUNAWAY:
				if(leftTime > MoveTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.MOVE_RUSH:
				if(leftTime > MoveTime){
					isFinish = true;
				}
				break;
			case AISEGMENT.SHORT_ATTACK:
				if(animation.isPlaying == false){
					isFinish = true;
				}
				break;
			case AISEGMENT.TELEPORT:
				if(animation.isPlaying == false){
					isFinish = true;
				}
				break;
			default:
				break;
		}
		return isFinish;
	}

	public void MakeCoin(){
		EffectManager.instance.MakeCoin(transform.position);
	}

	public void AllKillDie(){
		// Bosses ignore kill-all effects.
		if(Boss){
			return;
		}

		// Unlike Die, this also sets DIE and queues the object itself, but it does not count the
		// kill, add score or roll for a coin.
		Hp = -1f;
		AIState = AISEGMENT.DIE;

		PlayerControl.instance.AddExp(Exp);

		if(Devil){
			EffectManager.instance.MakeDeadDevil(transform.position);
		}else if(Undead){
			EffectManager.instance.MakeDeadUndead(transform.position);
		}
		EffectManager.instance.MakeDead(transform.position, 1f);
		SoundControl.instance.MakeEffectMonsterDie(transform.position);

		EmptyBox.instance.AddObject(gameObject);

		hudUIUFT.target = null;
	}

	public void Die(){

		// Nothing is granted while time is nearly stopped.
		if(Time.timeScale < 0.1f){
			return;
		}

		PlayerControl.instance.AddExp(Exp);

		if(Devil){
			EffectManager.instance.MakeDeadDevil(transform.position);
		}else if(Undead){
			EffectManager.instance.MakeDeadUndead(transform.position);
		}
		EffectManager.instance.MakeDead(transform.position, 1f);
		SoundControl.instance.MakeEffectMonsterDie(transform.position);

		InGameData.instance.killMons ++;
		InGameData.instance.highScore += 10 + InGameData.instance.data.stageLevel * 1;

		// The coin chance in percent grows with the stage: stage 5 gives 45, and the integer roll
		// of 0 to 99 must fall below it, so about 45 percent.
		float checkCoin = 30 + InGameData.instance.data.stageLevel * 3;
		float given = Random.Range(0, 100);
		if(given < checkCoin){
			MakeCoin();
		}
		// Clearing the HUD target stops the damage text from following this enemy.
		hudUIUFT.target = null;
	}

	/// <summary>
	/// Every 5 seconds, if the enemy is off the nav mesh, tries one random point per frame within
	/// 10 units of the player on x and z until one lands on the mesh, then moves there and plays
	/// the dead effect at that spot. Stops once Hp has reached 0 after a check.
	/// </summary>
	IEnumerator checkOnMap(){
		yield return null;
		while(true){
			yield return new WaitForSeconds(5f);
			if(DynamicMapMaker.instance.CheckOnNavMesh(transform.position) == false){
				while(true){
					Vector3 pos = PlayerControl.instance.transform.position;
					float randX = Random.Range(-10f, 10f);
					float randZ = Random.Range(-10f, 10f);
					pos.x += randX;
					pos.z += randZ;
					if(DynamicMapMaker.instance.CheckOnNavMesh(pos)){
						transform.position = pos;
						EffectManager.instance.MakeDead(pos, 1f);
						break;
					}
					yield return null;

				}
			}

			if(Hp <= 0){
				break;
			}
		}
	}

	public virtual void processKnockback(){
		transform.LookAt(PlayerControl.instance.transform);
		Vector3 dir = transform.position - PlayerControl.instance.transform.position;
		dir.y = 0; dir = dir.normalized;

		Vector3 position = transform.position;
		// Dividing by timeScale offsets the scaling in deltaTime, so slow motion does not slow the
		// push; with KnockBack 3 the push starts at 45 units per second away from the player.
		position += dir * KnockBack * Time.deltaTime / Time.timeScale * 15f;
		KnockBack -= Time.deltaTime * 5f;

		Move(position);
	}

	public void processStun(BallControl ball){
		if(PlayerControl.instance.StunLevel > 0){
			// The chance in percent is the stun level times the per-level bonus, truncated: level
			// 2 at 10 per level gives 20, so rolls of 0 to 19 stun.
			int given = (int)((float)PlayerControl.instance.StunLevel * PlayerValues.instance.BallStunLevelUP);
			int checking = Random.Range(0, 100);
			if(checking < given){
				AIState = AISEGMENT.STUN;
			}
		}
	}

	public void processSlow(BallControl ball){
		if(PlayerControl.instance.SlowLevel > 0){
			int given = (int)((float)PlayerControl.instance.SlowLevel * PlayerValues.instance.BallSlowLevelUP);
			int checking = Random.Range(0, 100);
			if(checking < given){
				// Update halves Speed while SlowTime is above zero.
				SlowTime = 5f;
			}
		}
	}

	public void Update(){

		if(Boss){
			if(INUIObjects.instance.bossHPBar.gameObject.active == false){
				INUIObjects.instance.bossHPBar.gameObject.active = true;
			}
			INUIObjects.instance.bossHPBar.value = Hp / MaxHp;
		}

		if(AIState == AISEGMENT.APPEAR){
			// Together with the increment below, the APPEAR timer runs three times as fast: with
			// IdleTime 3, the appearance ends after 1 second.
			leftTime += Time.deltaTime * 2f;
		}

		// KNOCKBACK is excluded so the knockback can play out; the subclass decides on death when
		// it finishes.
		if(Hp < 0f && AIState != AISEGMENT.DIE && AIState != AISEGMENT.KNOCKBACK){
			AIState = AISEGMENT.DIE;
			collider.enabled = false;
		}

		leftTime += Time.deltaTime;
		hitTime += Time.deltaTime;

		if(notOriginal && hitTime > 0){
			SetOriginal();
		}

		float distance = (transform.position - PlayerControl.instance.transform.position).magnitude;
		// Collisions are only possible within 16 units of the player.
		if(distance > 16f){
			collider.enabled = false;
		}else{
			collider.enabled = true;
		}

		if(SlowTime > 0){
			Speed = OriginalSpeed / 2f;
		}else{
			Speed = OriginalSpeed;
		}
	}
}
