using System;
using System.IO;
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
		PlayerControl.instance.itemState = Item.TYPE.Unbeatable;
		for (int second = 0; second < 25; second++)
		{
			Run("wait 1");
			Assert.InRange(Monsters.childCount, 0, 15);
		}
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
		bullet.damage = hero.MaxShield + 10f;
		bullet.transform.position = hero.transform.position;
		Run("wait 0.1");
		Assert.True(hero.HP < hp);
		Assert.False(bullet.gameObject.activeSelf);
	}

	[Fact]
	public void TheTenthWaveBringsTheMapsBossAndItsBar()
	{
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
		EnemyMaker.instance.StageMakeEnemy = 1;
		Run("wait 2.5");
		AIBase monster = Monsters.GetChild(0).GetComponent<AIBase>();
		Assert.NotEqual(AISEGMENT.APPEAR, monster.AIState);
		Assert.Equal(31, monster.Level);
		monster.Hp = 1f;
		BallControl ball = PlayerControl.instance.Weapon;
		monster.transform.position = ball.transform.position;
		ball.SetVelocity(new Vector3(30f, 0f, 0f));

		Run("wait 2");
		Assert.Equal(AISEGMENT.DIE, monster.AIState);
		Assert.False(monster.gameObject.active);
		Assert.Equal(1, InGameData.instance.killMons);
		Assert.Equal(40, InGameData.instance.highScore);
		Assert.Equal(monster.Exp, PlayerControl.instance.Exp, 3);
		Assert.Equal(1, Coins());
	}

	[Fact]
	public void ACoinCollectingPetPullsOnlyNearCoinsIntoTheGold()
	{
		InGameData.instance.data.selectPet = 22; // autoGold and boosterGold
		Application.LoadLevel("NewGame");
		Run("wait 4");
		PetManager pet = PetManager.instance;
		Assert.Equal(PlayerValues.instance.listPetValue[22].modelname, pet.model.name);
		Vector3 at = pet.transform.position;
		at.y = 0f;
		float magnet = PlayerValues.instance.MagnetLength;
		EffectManager.instance.MakeCoin(at + new Vector3(magnet - 1f, 0f, 0f));
		EffectManager.instance.MakeCoin(at + new Vector3(magnet + 3f, 0f, 0f));

		Run("wait 2");
		Assert.Equal(2f, InGameData.instance.earnGold);
		Assert.Equal("2", INUIObjects.instance.labelCoin[0].text);
		Assert.Equal(1, Coins());
	}
}
