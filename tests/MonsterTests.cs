/*
 * Boots NewGame from fresh data and checks waves, hits, deaths, coins and the pet by waiting and
 * then reading game objects. Monsters are the children of EnemyMaker's InsMonsters. Coins are
 * active children with a Coin component under the effect root. Spawn builds one monster of a named
 * class from EnemyMaker's prefab tree. Engine.Log is silenced while a test runs, and Dispose
 * resets the engine and restores console logging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Issue 11 (waves, monsters, hits, deaths, coins and the pet) through the NewGame scene as the player builds it.
public class MonsterTests : IDisposable
{
	public MonsterTests()
	{
		LobbyPlay.NewData();
		GamePlayer.Boot("NewGame");
		Engine.Log = s => { };
	}

	public void Dispose()
	{
		LobbyPlay.End();
		Engine.Log = Console.WriteLine;
	}

	static void Run(string line)
	{
		GamePlayer.Exec(line);
	}

	static Transform Monsters { get { return EnemyMaker.instance.InsMonsters.transform; } }

	/// <summary>
	/// Inactive coin objects still under the root are not counted.
	/// </summary>
	static int Coins()
	{
		int coins = 0;
		Transform fx = EffectManager.instance.FXEffectRoot.transform;
		for (int i = 0; i < fx.childCount; i++)
			if (fx.GetChild(i).gameObject.active && fx.GetChild(i).GetComponent<Coin>() != null)
				coins++;
		return coins;
	}

	[Fact]
	public void AWaveKeepsAtMostFifteenMonstersAlive()
	{
		// Unbeatable keeps the hero alive for the 25 s of waves.
		PlayerControl.instance.itemState = Item.TYPE.Unbeatable;
		for (int second = 0; second < 25; second++)
		{
			Run("wait 1");
			Assert.InRange(Monsters.childCount, 0, 15);
		}
		// By 25 s the wave has filled to its limit of 15, all at level 1.
		Assert.Equal(15, Monsters.childCount);
		Assert.Equal("Wave : 1 / Appear Monster : 15", EnemyMaker.instance.stageInfo.text);
		for (int i = 0; i < Monsters.childCount; i++)
			Assert.Equal(1, Monsters.GetChild(i).GetComponent<AIBase>().Level);
	}

	[Fact]
	public void AMonstersBulletHurtsTheHeroAndIsRecycled()
	{
		PlayerControl hero = PlayerControl.instance;
		float hp = hero.HP;
		Bullet bullet = new GameObject("Bullet").AddComponent<Bullet>();
		bullet.gameObject.AddComponent<SphereCollider>();
		bullet.lifeTime = 3f;
		// More than a full shield can take, so at least 10 reaches HP.
		bullet.damage = hero.MaxShield + 10f;
		bullet.transform.position = hero.transform.position;
		Run("wait 0.1");
		Assert.True(hero.HP < hp);
		// After the hit the bullet is deactivated, not destroyed.
		Assert.False(bullet.gameObject.activeSelf);
	}

	[Fact]
	public void TheTenthWaveBringsTheMapsBossAndItsBar()
	{
		// Stage level 10 makes the next wave a boss wave of a single Forest Guardian.
		EnemyMaker.instance.StageLevel = 10;
		Run("wait 1.5");
		Assert.Equal("BOSS Stage!", EnemyMaker.instance.stageInfo.text);
		Assert.Equal(1, Monsters.childCount);
		AIBase boss = Monsters.GetChild(0).GetComponent<AIBase>();
		Assert.True(boss.Boss);
		Assert.IsType<ForestGuardian>(boss);
		Assert.Equal(MONSTERTYPE.FOREST_GUARDIAN, boss.Type);
		Assert.True(INUIObjects.instance.bossHPBar.gameObject.active);
		Assert.Equal(1f, INUIObjects.instance.bossHPBar.value);
	}

	[Fact]
	public void ABallHitKillsAMonsterForExpKillsScoreAndACoin()
	{
		InGameData.instance.data.stageLevel = 30; // coin chance 30 + 3 × 30 %: always
		// Only one enemy is made, so child 0 is the monster under test.
		EnemyMaker.instance.StageMakeEnemy = 1;
		Run("wait 2.5");
		AIBase monster = Monsters.GetChild(0).GetComponent<AIBase>();
		Assert.NotEqual(AISEGMENT.APPEAR, monster.AIState);
		// At stage level 30 the monster comes out at level 31.
		Assert.Equal(31, monster.Level);
		// Left with 1 HP, so the ball's first hit kills it.
		monster.Hp = 1f;
		BallControl ball = PlayerControl.instance.Weapon;
		monster.transform.position = ball.transform.position;
		ball.SetVelocity(new Vector3(30f, 0f, 0f));

		Run("wait 2");
		Assert.Equal(AISEGMENT.DIE, monster.AIState);
		Assert.False(monster.gameObject.active);
		Assert.Equal(1, InGameData.instance.killMons);
		Assert.Equal(40, InGameData.instance.highScore);
		// The hero gains exactly the monster's exp.
		Assert.Equal(monster.Exp, PlayerControl.instance.Exp, 3);
		Assert.Equal(1, Coins());
	}

	[Fact]
	public void ACoinCollectingPetPullsOnlyNearCoinsIntoTheGold()
	{
		InGameData.instance.data.selectPet = 22; // autoGold and boosterGold
		// The scene is reloaded so the chosen pet is built with it.
		Application.LoadLevel("NewGame");
		Run("wait 4");
		PetManager pet = PetManager.instance;
		Assert.Equal(PlayerValues.instance.listPetValue[22].modelname, pet.model.name);
		Vector3 at = pet.transform.position;
		at.y = 0f;
		float magnet = PlayerValues.instance.MagnetLength;
		// One coin just inside MagnetLength from the pet and one 3 units beyond it.
		EffectManager.instance.MakeCoin(at + new Vector3(magnet - 1f, 0f, 0f));
		EffectManager.instance.MakeCoin(at + new Vector3(magnet + 3f, 0f, 0f));

		Run("wait 2");
		Assert.Equal(2f, InGameData.instance.earnGold);
		Assert.Equal("2", INUIObjects.instance.labelCoin[0].text);
		// One coin is banked, for 2 gold, and the other stays on the ground.
		Assert.Equal(1, Coins());
	}

	// One monster of that class from EnemyMaker's prefabs, made beside the hero as a wave's friend is.
	static AIBase Spawn(string cls)
	{
		// The prefab is looked up under the parent of the first enemy root, and the newest child
		// under InsMonsters is the one just made.
		EnemyMaker.instance.MakeEnemyNearPlayer(new List<GameObject> { Prefab(EnemyMaker.instance.listEnemyRoot[0].transform.parent, cls) });
		return Monsters.GetChild(Monsters.childCount - 1).GetComponent<AIBase>();
	}

	/// <summary>
	/// Depth-first search of the tree for an object named cls, returning null if none has that
	/// name.
	/// </summary>
	static GameObject Prefab(Transform t, string cls)
	{
		if (t.name == cls)
			return t.gameObject;
		for (int i = 0; i < t.childCount; i++)
			if (Prefab(t.GetChild(i), cls) is GameObject found)
				return found;
		return null;
	}

	[Fact]
	public void AHitThatLeavesZeroHealthKillsTheMonster()
	{
		PlayerControl.instance.itemState = Item.TYPE.Unbeatable;
		BallControl ball = PlayerControl.instance.Weapon;
		ball.fDamage = 1.5f; // every hit, critical or not, takes 1
		// No level growth, a balance of 1 and a critical multiplier of 1 leave the 1.5 setting
		// alone in charge of the damage.
		ball.fDamageLevelUP = 0f;
		ball.fBalance = 1f;
		ball.fCriticalDamege = 1f;
		AIBase skill = Spawn("MountRabbit");
		AIBase[] hit = { Spawn("Bat"), Spawn("MountRabbit"), Spawn("Rabbit"), Spawn("Skeleton"), Spawn("MiniDemon") };

		// appeared and standing idle: the all-attack skill, then the ball, leave each one at 1 - 1 = 0
		Run("wait 0.5");
		skill.Hp = 1f;
		PlayerControl.instance.AtomicNumber = 100f;
		// Sending the event straight to INUIEvent fires the skill without a button click.
		Run("send INUIEvent AllAttack");
		Assert.Equal(0f, skill.Hp);
		Assert.Equal(AISEGMENT.DIE, skill.AIState);
		foreach (AIBase monster in hit)
		{
			Assert.Equal(AISEGMENT.IDLE, monster.AIState);
			monster.Hp = 1f;
			monster.transform.position = ball.transform.position;
			ball.SetVelocity(new Vector3(30f, 0f, 0f));
			Run("wait 0.1");
			Assert.Equal(0f, monster.Hp);
			Assert.Equal(AISEGMENT.DIE, monster.AIState);
		}
		// Two seconds after dying, every monster has been deactivated.
		Run("wait 2");
		Assert.False(skill.gameObject.active);
		Assert.All(hit, m => Assert.False(m.gameObject.active));
		// the mini demon, a devil, dies in the devil's own effect
		Transform fx = EffectManager.instance.FXEffectRoot.transform;
		string effects = "";
		for (int i = 0; i < fx.childCount; i++)
			effects += fx.GetChild(i).name + " ";
		Assert.Contains("DeadDevil(Clone)", effects);
	}

	[Fact]
	public async Task AMonsterOffTheGroundComesBackBesideAHeroJustOffIt()
	{
		PlayerControl.instance.itemState = Item.TYPE.Unbeatable;
		Run("wait 1");
		AIBase monster = Spawn("Skeleton"), mage = Spawn("SkeletonMage");
		Vector3 edge = PlayerControl.instance.transform.position;
		// Steps along x from the hero until the point is off the ground, to find its edge.
		while (DynamicMapMaker.instance.CheckOnNavMesh(edge))
			edge.x += 1f;
		// The hero stands 3 units past the edge and the monster 40 units past it, both off the
		// ground.
		PlayerControl.instance.transform.position = edge + new Vector3(3f, 0f, 0f);
		monster.transform.position = edge + new Vector3(40f, 0f, 0f);

		// the check runs every 5 s; a game that freezes never ends the wait
		Task wait = Task.Run(() => Run("wait 6"));
		// Run on another thread so that a 30 s real-time limit can fail the test instead of
		// hanging it.
		Assert.True(await Task.WhenAny(wait, Task.Delay(30000)) == wait, "the game froze");
		Assert.True(DynamicMapMaker.instance.CheckOnNavMesh(monster.transform.position));
		// The monster is back on the ground within 15 units of the hero.
		Assert.InRange((monster.transform.position - PlayerControl.instance.transform.position).magnitude, 0f, 15f);

		// a mage that teleports beside a hero standing far off the ground waits for ground: the game goes on
		Vector3 far = edge + new Vector3(12f, 0f, 0f);
		PlayerControl.instance.transform.position = far;
		mage.transform.position = far + new Vector3(12f, 0f, 0f);
		wait = Task.Run(() => Run("wait 3"));
		Assert.True(await Task.WhenAny(wait, Task.Delay(30000)) == wait, "the game froze");
		// With the hero 12 units off the ground, the mage is still teleporting after 3 s.
		Assert.Equal(AISEGMENT.TELEPORT, mage.AIState);
		// With the hero back on the ground side of the edge, the mage lands within 4 units within
		// 2 s.
		PlayerControl.instance.transform.position = edge - new Vector3(2f, 0f, 0f);
		Run("wait 2");
		Assert.InRange((mage.transform.position - PlayerControl.instance.transform.position).magnitude, 0f, 4f);
	}
}
