/*
 * Drives one enemy through a state machine held in AIState. Each Update runs ProcessAI while
 * CheckFinish says the current state is unfinished; otherwise ProcessFinish chooses the next state
 * and ProcessAni starts its clip. Stats are read from EnemyMaker's seed one frame after startup.
 * Ball hits push the enemy into HIT or DIE, and touching the player triggers SHORT_ATTACK damage.
 * A finished death scores the kill, may drop a coin and hands the object to EmptyBox.
 */
using System.Collections;
using CL_SoundName;
using UnityEngine;
using UnityEngine.UI;

public class CrawlingBug : AIBase // 지렁이 신착
{
	public CrawlingBug()
	{
	}
	private IEnumerator Start()
	{
		base.Start();
		// Waits one frame before the seed lookup; Unity runs Start as a coroutine because it
		// returns IEnumerator.
		yield return null;
		Type = MONSTERTYPE.WORM;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;
		MaxHp = Hp;
		PlayAni ("idle", WrapMode.Loop);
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
	/// <summary>
	/// Arms the knockback timer from BindTime, and ProcessAI then runs processKnockback each frame.
	/// When KNOCKBACK finishes, the enemy resumes MOVE_PLAYER or, with Hp at zero, goes to DIE.
	/// </summary>
	public override void Knockback()
	{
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
			// Dying swells the model by one unit per second on each axis, e.g. 0.02 per axis on a
			// 0.02 s frame, until DIE finishes.
			Vector3 scale = transform.localScale;
			Vector3 addScale = Vector3.one;
			scale += addScale * Time.deltaTime;
			transform.localScale = scale;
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
				// Points from the player to this enemy on the ground plane, so subtracting it
				// steps toward the player at Speed per second: Speed 3 on a 0.02 s frame moves
				// 0.06.
				Vector3 dir = transform.position - PlayerControl.instance.transform.position;
				dir.y = 0;
				dir = dir.normalized;
				Vector3 destination = transform.position;
				destination -= dir * Speed * Time.deltaTime;
				Move (destination);
				transform.LookAt (PlayerControl.instance.transform);
			}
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

	private void ProcessFinish()
	{
		leftTime = 0;
		// Rolls 0 to 99, so comparing against N gives an N percent chance.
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
			EffectManager.instance.MakeExplosionEffect (transform.position, ELEMENT.Fire, Power*2);
			EmptyBox.instance.AddObject (gameObject);
			InGameData.instance.killMons += 1;
			InGameData.instance.highScore += (10 + (InGameData.instance.data.stageLevel * 1));//죽인 갯수
			{
				// Score rose by 10 plus the stage level. Coin chance is 30 percent plus 3 per
				// stage, e.g. 45 on stage 5, and from stage 24 on a coin always drops.
				float rate = 30 + (InGameData.instance.data.stageLevel * 3);
				if (nextLogic < rate)
				{
					MakeCoin ();
				}
			}
			hudUIUFT = null;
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
		case AISEGMENT.LONG_ATTACK:
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			// A finished chase idles one time in four (rolls 0 to 24) and otherwise keeps chasing.
			if (nextLogic < 25) {
				AIState = AISEGMENT.IDLE;
			} else {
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
		switch (AIState) {
		case AISEGMENT.APPEAR:
			PlayAni("idle", WrapMode.Loop);
			break;
		case AISEGMENT.STUN:
			PlayAni("idle", WrapMode.Loop);
			break;
		case AISEGMENT.CALL_FRIENDS:
			PlayAni("attack01", WrapMode.Once);
			break;
		case AISEGMENT.DIE:
			PlayAni("die01", WrapMode.Once);
			break;
		case AISEGMENT.HIT:
			PlayAni("TakeDamage", WrapMode.Once);
			break;
		case AISEGMENT.IDLE:
			PlayAni("idle", WrapMode.Loop);
			break;
		case AISEGMENT.KNOCKBACK:
			PlayAni("TakeDamage", WrapMode.Once);
			break;
		case AISEGMENT.LONG_ATTACK:
			PlayAni("attack01", WrapMode.Once);
			break;
		case AISEGMENT.MOVE_BACK:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_LSIDE:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_PLAYER:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RSIDE:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUSH:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.SHORT_ATTACK:
			PlayAni("attack01", WrapMode.Once);
			break;
		case AISEGMENT.TELEPORT:
			PlayAni("idle", WrapMode.Once);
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

			// The HIT clip restarts only on entering HIT, so repeated ball hits during HIT still
			// deal damage without restarting the animation.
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
				// The collider stays off through SHORT_ATTACK until ProcessFinish restores it, so
				// one touch deals damage once. Power 10 with MoveTime 1 passes 5 and 2 to
				// AddSPDamage.
				collider.enabled = false;
				AIState = AISEGMENT.SHORT_ATTACK;
				ProcessAni ();
				PlayerControl.instance.AddDamage (Power);
				PlayerControl.instance.AddSPDamage (Power/(MoveTime*2), MoveTime*2, 0);
			}
		}
	}

	public void Hit(BallControl control, Vector3 position)
	{
		base.Hit (control, position);
		// Reaching zero Hp overrides HIT with DIE, and the disabled collider stops any further
		// ball or player contacts.
		if (Hp <= 0)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
}
