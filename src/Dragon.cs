/*
 * Drives a ranged enemy through the shared Update cycle, where CheckFinish decides whether
 * ProcessAI keeps running the current state or ProcessFinish and ProcessAni move on. While
 * chasing, it measures its ground distance to the player. Far away it walks closer, at middle
 * range it fires one bullet built by makeBullet, and up close it charges straight ahead at triple
 * speed. A finished death calls Die and hands the object to EmptyBox.
 */
using System.Collections;
using CL_SoundName;
using UnityEngine;
using UnityEngine.UI;

public class Dragon : AIBase
{
	public GameObject bullet;
	public Dragon()
	{
	}
	private IEnumerator Start()
	{
		base.Start();
		yield return null;
		Type = MONSTERTYPE.DRAGON;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;
		MaxHp = Hp;
		PlayAni ("dragon_idle", WrapMode.Loop);
	}
	public override void Hit()
	{
		base.Hit();
		if (Hp <= 0)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
	public override void Knockback()
	{
		// Reuses the plain base hit step before arming the timer from BindTime. ProcessFinish
		// later chooses MOVE_PLAYER or DIE from Hp.
		base.Hit();
		KnockBack = BindTime;
		AIState = AISEGMENT.KNOCKBACK;
		ProcessAni();
	}
	private void ProcessAI()
	{
		switch (AIState) {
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
			processKnockback ();
			break;
		case AISEGMENT.LONG_ATTACK:
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			{
				// Facing is updated every chase frame; the rush below keeps whatever heading was
				// set on the frame it began.
				transform.LookAt (PlayerControl.instance.transform);
				Vector3 dest = transform.position - PlayerControl.instance.transform.position;
				dest.y = 0;
				// Range bands come from the horizontal distance: with AttackLength 10, a distance
				// of 4 starts a rush, 7 fires a bullet and 12 keeps walking. Each switch leaves
				// MOVE_PLAYER at once, so one bullet is made per LONG_ATTACK.
				if (dest.magnitude < AttackLength/2) {
					AIState = AISEGMENT.MOVE_RUSH;
					ProcessAni ();
				} else if (dest.magnitude < AttackLength) {
					AIState = AISEGMENT.LONG_ATTACK;
					ProcessAni ();
					makeBullet ();
				} else {
					dest = dest.normalized;
					Vector3 dir = transform.position;
					dir -= dest * Speed * Time.deltaTime;
					Move (dir);
				}
			}
			break;
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
			{
				Vector3 dir = transform.position;
				// Moves along the fixed forward direction at three times Speed without turning
				// toward the player; e.g. Speed 2 on a 0.02 s frame covers 0.12.
				dir += transform.forward * Speed * Time.deltaTime * 3;
				Move (dir);
			}
			break;
		case AISEGMENT.SHORT_ATTACK:
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}
	private void makeBullet()
	{
		// Instantiates a copy of the bullet prefab under the effect root. It aims the copy along
		// the dragon's current facing, gives it Power as damage and places it at the dragon before
		// activating it.
		GameObject bulletObject = (GameObject)Instantiate (bullet);
		Bullet bulletComponent = bulletObject.GetComponent<Bullet> ();
		bulletComponent.transform.parent = EffectManager.instance.FXEffectRoot.transform;
		bulletComponent.direct = transform.forward;
		bulletComponent.damage = Power;
		bulletComponent.transform.position = transform.position;
		bulletObject.active = true;
	}

	private void ProcessFinish()
	{
		leftTime = 0;
		int nextLogic = Random.Range (0, 100);
		switch (AIState) {
		case AISEGMENT.APPEAR:
			SetOriginal ();
			AIState = AISEGMENT.IDLE;
			collider.enabled = true;
			break;
		case AISEGMENT.STUN:
			break;
		case AISEGMENT.CALL_FRIENDS:
			break;
		case AISEGMENT.DIE:
			Die ();
			EmptyBox.instance.AddObject (gameObject);
			break;
		case AISEGMENT.HIT:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.IDLE:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.KNOCKBACK:
			if (Hp > 0) {
				AIState = AISEGMENT.MOVE_PLAYER;
			} else {
				AIState = AISEGMENT.DIE;
				collider.enabled = false;
			}
			break;
		// After a shot the dragon idles, so the next bullet waits at least until IDLE finishes and
		// chasing resumes.
		case AISEGMENT.LONG_ATTACK:
			AIState = AISEGMENT.IDLE;
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			if (nextLogic < 25) {
				AIState = AISEGMENT.IDLE;
			} else {
				AIState = AISEGMENT.MOVE_PLAYER;
			}
			break;
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		// A finished charge returns to chasing, where the range bands are checked again.
		case AISEGMENT.MOVE_RUSH:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.SHORT_ATTACK:
			AIState = AISEGMENT.MOVE_PLAYER;
			collider.enabled = true;
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}
	// Update is called once per frame
	public void Update ()
	{
		base.Update ();
		if (!CheckFinish ()) {
			ProcessAI ();
		} else {
			ProcessFinish ();
			ProcessAni ();
		}
	}
	private void ProcessAni()
	{
		leftTime = 0;
		switch (AIState) {
		case AISEGMENT.APPEAR:
			PlayAni("dragon_idle", WrapMode.Loop);
			break;
		case AISEGMENT.STUN:
			PlayAni("dragon_idle", WrapMode.Loop);
			break;
		case AISEGMENT.CALL_FRIENDS:
			PlayAni("dragon_atk", WrapMode.Once);
			break;
		case AISEGMENT.DIE:
			PlayAni("dragon_die", WrapMode.Once);
			break;
		case AISEGMENT.HIT:
			PlayAni("dragon_hit", WrapMode.Once);
			break;
		case AISEGMENT.IDLE:
			PlayAni("dragon_idle", WrapMode.Loop);
			break;
		case AISEGMENT.KNOCKBACK:
			PlayAni("dragon_hit", WrapMode.Once);
			break;
		case AISEGMENT.LONG_ATTACK:
			PlayAni("dragon_atk", WrapMode.Once);
			break;
		case AISEGMENT.MOVE_BACK:
			PlayAni("dragon_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_LSIDE:
			PlayAni("dragon_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_PLAYER:
			PlayAni("dragon_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RSIDE:
			PlayAni("dragon_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			PlayAni("dragon_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUSH:
			PlayAni("dragon_run", WrapMode.Loop);
			break;
		case AISEGMENT.SHORT_ATTACK:
			PlayAni("dragon_atk", WrapMode.Once);
			break;
		case AISEGMENT.TELEPORT:
			PlayAni("dragon_idle", WrapMode.Once);
			break;
		}
	}
	public void OnCollisionEnter(Collision collision)
	{
		if (AIState == AISEGMENT.DIE)
			return;
		
		if (collision.gameObject.tag.Equals("Ball")) {
			if (AIState == AISEGMENT.APPEAR)
				return;

			// Outside APPEAR, each ball hit interrupts a charge or shot with HIT; the clip
			// restarts only on entering HIT.
			if (AIState != AISEGMENT.HIT) {
				AIState = AISEGMENT.HIT;
				ProcessAni ();	
			}
			SetWhite ();
			BallControl control = PlayerControl.instance.Weapon;
			if (control != null) 
			{
				Hit (control, collision.contacts [0].point);
			}
			processSlow (control);

		} else if (collision.gameObject.tag.Equals("Player")) {
			if (AIState != AISEGMENT.SHORT_ATTACK 
				&& AIState != AISEGMENT.APPEAR
				&& PlayerControl.instance.itemState != Item.TYPE.Unbeatable)
			{
				collider.enabled = false;
				AIState = AISEGMENT.SHORT_ATTACK;
				ProcessAni ();
				// Contact deals Power once per SHORT_ATTACK with no AddSPDamage call, and
				// ProcessFinish later re-enables the collider.
				PlayerControl.instance.AddDamage (Power);
			}
		}
	}

	public void Hit(BallControl control, Vector3 position)
	{
		base.Hit (control, position);
		// Zero Hp switches to DIE at once and disables the collider against further contacts.
		if (Hp <= 0)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
}
