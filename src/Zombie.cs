/*
 * Runs a zombie enemy as a state machine keyed on AIState. Start waits one frame after the base
 * setup, then loads stats from EnemyMaker for its type and level. Each Update either runs the
 * current state's behavior in ProcessAI, or, once CheckFinish reports the state ended, picks the
 * next state in ProcessFinish and plays its animation through ProcessAni. Ball collisions put it
 * in HIT and apply weapon damage, and player collisions start SHORT_ATTACK and damage the player.
 * Reaching zero Hp leads to DIE with the collider off, and finishing DIE hands the object to
 * EmptyBox.
 */
using UnityEngine;
using System.Collections;

public class Zombie : AIBase {

  IEnumerator Start() {
    base.Start();
    // The stat lookup and setup below run one frame after Start begins, not in the same frame.
    yield return null;
    Type = MONSTERTYPE.ZOMBIE;
    var seed = EnemyMaker.instance.GetMonsterState(Type, Level);
    Hp = seed.Hp_Rate;
    Speed = seed.Speed_Rate;
    // Keeps the starting speed apart from Speed so later changes to Speed can be measured against
    // it.
    OriginalSpeed = Speed;
    Power = seed.Power_Rate;
    Exp = seed.Exp_Rate;

    MaxHp = Hp;
    PlayAni("zombie_idle", WrapMode.Loop);
    Undead = true;
  }

  public override void Hit() {
    base.Hit();
    if(Hp <= 0f) {
      AIState = AISEGMENT.DIE;
      ProcessAni();
      collider.enabled = false;
    }
  }
  public override void Knockback() {
    // Calls the parameterless base.Hit rather than this class's Hit, so death is not checked here;
    // the KNOCKBACK branch of ProcessFinish decides between chasing and DIE.
    base.Hit();
    AIState = AISEGMENT.KNOCKBACK;
    KnockBack = BindTime;
    ProcessAni();
  }

  void ProcessAI() {
    switch(AIState) {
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
      case AISEGMENT.MOVE_PLAYER: {
        // Points from the player to the zombie, flattened to the ground plane; subtracting it
        // steps toward the player. With the zombie at (3,0,4), the player at the origin, Speed 2
        // and deltaTime 0.5, the unit vector (0.6,0,0.8) times 1 moves it to (2.4,0,3.2).
        var velocity = transform.position - PlayerControl.instance.transform.position;
        velocity.y = 0f;
        velocity = velocity.normalized;
        var tmp = transform.position;
        tmp -= velocity * Speed * Time.deltaTime;
        Move(tmp);
        transform.LookAt(PlayerControl.instance.transform);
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
  void ProcessFinish() {
    leftTime = 0f;
    // value is 0 to 99 and only MOVE_PLAYER uses it: below 25 gives a 25 percent chance of
    // switching to IDLE.
    var value = Random.Range(0, 100);
    switch(AIState) {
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
      // Knockback itself never sets DIE, so a knockback that drained Hp ends here.
      if(Hp > 0) AIState = AISEGMENT.MOVE_PLAYER;
      else {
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
      if(value < 25) AIState = AISEGMENT.IDLE;
      else AIState = AISEGMENT.MOVE_PLAYER;
      break;
      case AISEGMENT.MOVE_RSIDE:
      break;
      case AISEGMENT.MOVE_RUNAWAY:
      break;
      case AISEGMENT.MOVE_RUSH:
      break;
      case AISEGMENT.SHORT_ATTACK:
        AIState = AISEGMENT.MOVE_PLAYER;
        // Turns the collider back on after it was switched off when the attack began.
        collider.enabled = true;
      break;
      case AISEGMENT.TELEPORT:
      break;
    }
  }
  public void Update() {
    base.Update();
    // ProcessAni runs here only after a state finishes; the state changes made in collisions and
    // hits call it themselves.
    if(!CheckFinish()) ProcessAI();
    else {
      ProcessFinish();
      ProcessAni();
    }
  }
  void ProcessAni() {
    switch(AIState) {
      case AISEGMENT.APPEAR:
        PlayAni("zombie_idle", WrapMode.Loop);
      break;
      case AISEGMENT.STUN:
        PlayAni("zombie_idle", WrapMode.Loop);
      break;
      case AISEGMENT.CALL_FRIENDS:
        PlayAni("zombie_atk", WrapMode.Once);
      break;
      case AISEGMENT.DIE:
        PlayAni("zombie_die", WrapMode.Once);
      break;
      case AISEGMENT.HIT:
        PlayAni("zombie_hit", WrapMode.Once);
      break;
      case AISEGMENT.IDLE:
        PlayAni("zombie_idle", WrapMode.Loop);
      break;
      case AISEGMENT.KNOCKBACK:
        PlayAni("zombie_hit", WrapMode.Once);
      break;
      case AISEGMENT.LONG_ATTACK:
        PlayAni("zombie_atk", WrapMode.Once);
      break;
      case AISEGMENT.MOVE_BACK:
        PlayAni("zombie_run", WrapMode.Loop);
      break;
      case AISEGMENT.MOVE_LSIDE:
        PlayAni("zombie_run", WrapMode.Loop);
      break;
      case AISEGMENT.MOVE_PLAYER:
        PlayAni("zombie_run", WrapMode.Loop);
      break;
      case AISEGMENT.MOVE_RSIDE:
        PlayAni("zombie_run", WrapMode.Loop);
      break;
      case AISEGMENT.MOVE_RUNAWAY:
        PlayAni("zombie_run", WrapMode.Loop);
      break;
      case AISEGMENT.MOVE_RUSH:
        PlayAni("zombie_run", WrapMode.Loop);
      break;
      case AISEGMENT.SHORT_ATTACK:
        PlayAni("zombie_atk", WrapMode.Once);
      break;
      case AISEGMENT.TELEPORT:
        PlayAni("zombie_idle", WrapMode.Once);
      break;
    }
  }
  public void OnCollisionEnter(Collision collision) {
    // A dying zombie ignores every collision.
    if(AIState == AISEGMENT.DIE) return;
    if(collision.gameObject.tag.Equals("Ball")) {
      if(AIState == AISEGMENT.APPEAR) return;
      // Staying in HIT keeps the hit animation from restarting, but damage below still applies on
      // each ball contact.
      if(AIState != AISEGMENT.HIT) {
        AIState = AISEGMENT.HIT;
        ProcessAni();
      }
      SetWhite();
      var control = PlayerControl.instance.Weapon;
      if(control != null) Hit(control, collision.contacts[0].point);
      processSlow(control);
    } else if(collision.gameObject.tag.Equals("Player")) {
      if(AIState == AISEGMENT.SHORT_ATTACK) return;
      if(AIState == AISEGMENT.APPEAR) return;
      if(PlayerControl.instance.itemState == Item.TYPE.Unbeatable) return;
      // The collider stays off for the attack so contact does not start it again until
      // SHORT_ATTACK finishes.
      collider.enabled = false;
      AIState = AISEGMENT.SHORT_ATTACK;
      ProcessAni();
      PlayerControl.instance.AddDamage(Power);
      PlayerControl.instance.AddSPDamage(0f, 0f, MoveTime);
    }
  }

  public void Hit(BallControl control, Vector3 position) {
    base.Hit(control, position);
    // Same death check as the parameterless Hit, applied after the base damage from the ball.
    if(Hp <= 0f) {
      AIState = AISEGMENT.DIE;
      ProcessAni();
      collider.enabled = false;
    }
  }
}
