/*
 * Drives a boss enemy with the same Update cycle of ProcessAI, CheckFinish, ProcessFinish and
 * ProcessAni, plus extra behaviour. At startup it copies the children of privateFriendRoot into
 * privateFriend. It then starts a once-per-second loop that asks EnemyMaker to spawn from that
 * list near the player while health is below three quarters. A finished hit reaction becomes a
 * double-speed rush that ball hits do not interrupt. When its death finishes, it calls Die, hands
 * itself to EmptyBox and calls KillAllEnemy.
 */
using System.Collections;
using System.Collections.Generic;
using CL_SoundName;
using UnityEngine;
using UnityEngine.UI;

public class DeathKnight : AIBase // 전사신착
{
	public GameObject privateFriendRoot;
	public List<GameObject> privateFriend = new List<GameObject>();
	public DeathKnight()
	{
	}
	private IEnumerator Start()
	{
		base.Start();
		yield return null;
		Type = MONSTERTYPE.BOSS_DEATHKNIGHT;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;
		MaxHp = Hp;
		PlayAni("Idle", WrapMode.Loop);
		GetEnemys ();
		// GetEnemys fills privateFriend before the summon loop first reads it, one second later.
		StartCoroutine (processCallFriend ());
	}
	private IEnumerator processCallFriend()
	{
		while (true) 
		{
			yield return new WaitForSeconds (1);
			// The health ratio is a fraction: MaxHp 1000 and Hp 700 give 0.7, which is below 0.75.
			// A spawn is then requested whenever InsMonsters holds fewer than 10 children.
			float rate = Hp / MaxHp;
			if (rate < 0.75f
				&& EnemyMaker.instance.InsMonsters.transform.GetChildCount () < 10) {
				EnemyMaker.instance.MakeEnemyNearPlayer (privateFriend);
			}

			// The exit check comes after the summon step, so on the tick where Hp has reached
			// zero, one more spawn can still be requested before the loop ends.
			if (Hp <= 0f) {
				break;
			}
		}
	}
	private void GetEnemys()
	{
		// Rebuilds the list from scratch in hierarchy order, so repeated calls do not duplicate
		// entries.
		int childCount = privateFriendRoot.transform.GetChildCount ();
		privateFriend.Clear ();
		for (int i = 0; i < childCount; i++) {
			privateFriend.Add (privateFriendRoot.transform.GetChild (i).gameObject);
		}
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
	private IEnumerator Teleport()
	{
		yield return new WaitForSeconds (0.8f);
		while (true) {
			// Candidate spots lie in a square around the player whose half-width is the square
			// root of AttackLength; e.g. AttackLength 16 allows offsets up to 4 on x and z. A spot
			// off the navmesh is retried on the next frame until one fits, so this can span
			// several frames.
			float length = Mathf.Sqrt (AttackLength);
			float x = Random.Range (-length, length);
			float z = Random.Range (-length, length);
			Vector3 pos = PlayerControl.instance.transform.position;
			pos.x += x;
			pos.z += z;
			if (DynamicMapMaker.instance.CheckOnNavMesh(pos)) {
				transform.position = pos;
                break;
			}
			yield return null;
		}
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
			break;
		case AISEGMENT.LONG_ATTACK:
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			{
				transform.LookAt (PlayerControl.instance.transform);
				Vector3 dest = transform.position - PlayerControl.instance.transform.position;
				dest.y = 0;
				dest = dest.normalized;
				Vector3 dir = transform.position;
				// Steps toward the player on the ground plane at Speed per second.
				dir -= dest * Speed * Time.deltaTime;
				Move (dir);

			}
			break;
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
			{
				transform.LookAt (PlayerControl.instance.transform);
				Vector3 dest = transform.position - PlayerControl.instance.transform.position;
				dest.y = 0;
				dest = dest.normalized;
				Vector3 dir = transform.position;
				// Twice the chase step: Speed 4 on a 0.02 s frame covers 0.16 instead of 0.08.
				dir -= dest * Speed * Time.deltaTime * 2;
				Move (dir);

			}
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
			EnemyMaker.instance.KillAllEnemy ();
			break;
		case AISEGMENT.HIT:
			// A finished hit reaction turns into a rush rather than a plain chase; the rush then
			// returns to MOVE_PLAYER.
			AIState = AISEGMENT.MOVE_RUSH;
			break;
		case AISEGMENT.IDLE:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.KNOCKBACK:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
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
		case AISEGMENT.MOVE_RUSH:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.SHORT_ATTACK:
			AIState = AISEGMENT.MOVE_PLAYER;
			collider.enabled = true;
			break;
		case AISEGMENT.TELEPORT:

			AIState = AISEGMENT.MOVE_PLAYER;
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
		// Clears leftTime here too, so starting a clip from a collision resets it just as
		// ProcessFinish does.
		leftTime = 0;
		switch (AIState) {
		case AISEGMENT.APPEAR:
			PlayAni ("Idle", WrapMode.Loop);
			break;
		case AISEGMENT.STUN:
			PlayAni ("Idle", WrapMode.Loop);
			break;
		case AISEGMENT.CALL_FRIENDS:
			PlayAni ("CastSpell", WrapMode.Once);
			break;
		case AISEGMENT.DIE:
			PlayAni ("Die", WrapMode.Once);
			break;
		case AISEGMENT.HIT:
			PlayAni ("TakeDamage", WrapMode.Once);
			break;
		case AISEGMENT.IDLE:
			PlayAni ("Idle", WrapMode.Loop);
			break;
		case AISEGMENT.KNOCKBACK:
			PlayAni ("TakeDamage", WrapMode.Once);
			break;
		case AISEGMENT.LONG_ATTACK:
			PlayAni ("JumpAttack", WrapMode.Once);
			break;
		case AISEGMENT.MOVE_BACK:
			PlayAni ("Walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_LSIDE:
			PlayAni ("Walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_PLAYER:
			PlayAni ("Walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RSIDE:
			PlayAni ("Walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			PlayAni ("Run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUSH:
			PlayAni ("Run", WrapMode.Loop);
			break;
		case AISEGMENT.SHORT_ATTACK:
			PlayAni ("SlashAttack01", WrapMode.Once);
			break;
		case AISEGMENT.TELEPORT:
			PlayAni ("CastSpell", WrapMode.Once);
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

			// During MOVE_RUSH, a ball hit damages and flashes the boss but leaves the state and
			// clip alone, so the charge continues. In any other state the boss first switches to
			// HIT.
			if (AIState == AISEGMENT.MOVE_RUSH) {
				BallControl control = PlayerControl.instance.Weapon;
				if (control != null) 
				{
					Hit (control, collision.contacts [0].point);
				}
				SetWhite ();
			} else {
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
			}



		} else if (collision.gameObject.tag.Equals("Player")) {
			if (AIState != AISEGMENT.SHORT_ATTACK 
				&& AIState != AISEGMENT.APPEAR
				&& PlayerControl.instance.itemState != Item.TYPE.Unbeatable) {
				collider.enabled = false;
				AIState = AISEGMENT.SHORT_ATTACK;
				ProcessAni ();
				PlayerControl.instance.AddDamage (Power);
				// Unlike CrawlingBug, which passes 0, the third argument here is MoveTime / 3:
				// Power 12 with MoveTime 3 passes 2, 6 and 1.
				PlayerControl.instance.AddSPDamage (Power / (MoveTime * 2), MoveTime * 2, MoveTime / 3);
			}
		}
	}

	public void Hit(BallControl control, Vector3 position)
	{
		base.Hit (control, position);
		// Zero Hp overrides HIT or MOVE_RUSH with DIE, and the disabled collider stops further
		// contacts. processCallFriend exits on its next tick.
		if (Hp <= 0)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
}
