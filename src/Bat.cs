/*
 * Bat enemy built on AIBase. After loading its stats from EnemyMaker, each Update either runs the
 * current state's behavior or, once CheckFinish reports the state over, picks the next state and
 * plays its animation. The bat appears, idles, then chases the player, pausing to idle one time in
 * four. A ball hit sends it into HIT and then flying away, touching the player deals Power damage
 * through SHORT_ATTACK, and knockback or zero Hp leads to DIE.
 */
using UnityEngine;
using System.Collections;

public class Bat : AIBase {

	/// <summary>
	/// base.Start must run first so the materials and HUD are set up; stats are assigned one frame
	/// later, before AIBase.SetWeak divides them.
	/// </summary>
	IEnumerator Start(){
		base.Start();
		yield return null;

		Type = MONSTERTYPE.BAT;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;

		MaxHp = Hp;

		PlayAni("idle", WrapMode.Loop);
	}

	public override void Hit()
	{
		base.Hit();

		if(Hp <= 0){
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}

	public override void Knockback()
	{
		// Knockback still deals damage through AIBase.Hit; its strength starts at BindTime, which
		// AIBase.Start sets to 3.
		base.Hit();
		KnockBack = BindTime;
		AIState = AISEGMENT.KNOCKBACK;
		ProcessAni();
	}

	void ProcessAI(){
		switch(AIState){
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
				// The vector points away from the player, so subtracting it moves the bat toward
				// the player; y is zeroed to keep movement flat.
				Vector3 dir = transform.position - PlayerControl.instance.transform.position;
				dir.y = 0; dir = dir.normalized;

				Vector3 position = transform.position;
				position -= dir * Speed * Time.deltaTime;

				Move(position);
				transform.LookAt(PlayerControl.instance.transform);
				break;
			case AISEGMENT.MOVE_RSIDE:
				break;
			case AISEGMENT.MOVE_RUNAWAY:
				Vector3 dir2 = transform.position - PlayerControl.instance.transform.position;
				dir2.y = 0f; dir2 = dir2.normalized;

				Vector3 position2 = transform.position;
				position2 += dir2 * Speed * Time.deltaTime;
				transform.LookAt(position2);
				Move(position2);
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

	void ProcessFinish(){
		// Resetting leftTime starts the next state's timer from zero; percent is rolled on every
		// call.
		leftTime = 0;
		int percent = Random.Range(0, 100);
		switch(AIState){
			case AISEGMENT.APPEAR:
				// Called while still in APPEAR, which lets SetOriginal replace the translucent
				// white look.
				SetOriginal();
				AIState = AISEGMENT.IDLE;
				collider.enabled = true;
				break;
			case AISEGMENT.STUN:
				break;
			case AISEGMENT.CALL_FRIENDS:
				break;
			case AISEGMENT.DIE:
				Die();
				EmptyBox.instance.AddObject(gameObject);
				break;
			case AISEGMENT.HIT:
				AIState = AISEGMENT.MOVE_RUNAWAY;
				break;
			case AISEGMENT.IDLE:
				AIState = AISEGMENT.MOVE_PLAYER;
				break;
			case AISEGMENT.KNOCKBACK:
				// Death during knockback is decided here, since AIBase.Update skips KNOCKBACK.
				if(Hp > 0){
					AIState = AISEGMENT.MOVE_PLAYER;
				}else{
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
				// One chance in four to pause in IDLE after each chase period.
				if(percent < 25){
					AIState = AISEGMENT.IDLE;
				}else{
					AIState = AISEGMENT.MOVE_PLAYER;
				}
				break;
			case AISEGMENT.MOVE_RSIDE:
				break;
			case AISEGMENT.MOVE_RUNAWAY:
				AIState = AISEGMENT.MOVE_PLAYER;
				break;
			case AISEGMENT.MOVE_RUSH:
				break;
			case AISEGMENT.SHORT_ATTACK:
				AIState = AISEGMENT.MOVE_PLAYER;
				// Re-enables the collider that touching the player turned off.
				collider.enabled = true;
				break;
			case AISEGMENT.TELEPORT:
				break;
			default:
				break;
		}
	}

	public void Update(){

		base.Update();

		// A finished state changes and restarts its animation in the same frame; the new state's
		// behavior starts on the next frame.
		if(CheckFinish() == false){
			ProcessAI();
		}else{
			ProcessFinish();
			ProcessAni();
		}
	}

	void ProcessAni(){
		switch(AIState){
			case AISEGMENT.APPEAR:
				PlayAni("idle", WrapMode.Loop);
				break;
			case AISEGMENT.STUN:
				PlayAni("idle", WrapMode.Loop);
				break;
			case AISEGMENT.CALL_FRIENDS:
				PlayAni("attackbite", WrapMode.Once);
				break;
			case AISEGMENT.DIE:
				PlayAni("die", WrapMode.Once);
				break;
			case AISEGMENT.HIT:
				PlayAni("takedamage", WrapMode.Once);
				break;
			case AISEGMENT.IDLE:
				PlayAni("idle", WrapMode.Loop);
				break;
			case AISEGMENT.KNOCKBACK:
				PlayAni("takedamage", WrapMode.Once);
				break;
			case AISEGMENT.LONG_ATTACK:
				PlayAni("attackbite", WrapMode.Once);
				break;
			case AISEGMENT.MOVE_BACK:
				PlayAni("flyforward", WrapMode.Loop);
				break;
			case AISEGMENT.MOVE_LSIDE:
				PlayAni("flyforward", WrapMode.Loop);
				break;
			case AISEGMENT.MOVE_PLAYER:
				PlayAni("flyforward", WrapMode.Loop);
				break;
			case AISEGMENT.MOVE_RSIDE:
				PlayAni("flyforward", WrapMode.Loop);
				break;
			case AISEGMENT.MOVE_RUNAWAY:
				PlayAni("flyforward", WrapMode.Loop);
				break;
			case AISEGMENT.MOVE_RUSH:
				PlayAni("flyforward", WrapMode.Loop);
				break;
			case AISEGMENT.SHORT_ATTACK:
				PlayAni("attackbite", WrapMode.Once);
				break;
			case AISEGMENT.TELEPORT:
				PlayAni("idle", WrapMode.Once);
				break;
			default:
				break;
		}
	}

	public void OnCollisionEnter(Collision collision){
		if(AIState == AISEGMENT.DIE){
			return;
		}

		if(collision.gameObject.tag.Equals("Ball")){

			if(AIState == AISEGMENT.APPEAR){
				return;
			}

			// Only the switch into HIT restarts the animation, so repeated hits do not replay it
			// each time.
			if(AIState != AISEGMENT.HIT){
				AIState = AISEGMENT.HIT;
				ProcessAni();
			}

			SetWhite();

			// Damage comes from the player's current weapon, not from the colliding object.
			BallControl ballControl = PlayerControl.instance.Weapon;

			if(ballControl != null){
				Hit(ballControl, collision.contacts[0].point);
			}

			//느려지기 Slow
			processSlow(ballControl);
		}
		else if(collision.gameObject.tag.Equals("Player") && AIState != AISEGMENT.SHORT_ATTACK && AIState != AISEGMENT.APPEAR && PlayerControl.instance.itemState != Item.TYPE.Unbeatable){
			// The collider goes off so that one contact deals Power only once; ProcessFinish turns
			// it back on after SHORT_ATTACK.
			collider.enabled = false;
			AIState = AISEGMENT.SHORT_ATTACK;
			ProcessAni();

			PlayerControl.instance.AddDamage(Power);
		}
	}

	/// <summary>
	/// Declared without override, so it hides AIBase's method; only calls through a Bat reference,
	/// as in OnCollisionEnter, reach this death check.
	/// </summary>
	public void Hit(BallControl control, Vector3 position){
		base.Hit(control, position);

		if(Hp <= 0){
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
}
