/*
 * Plays the NewGame scene with GamePlayer commands: touches on the pad, releases and timed waits,
 * then reads the map, hero, ball, pet and camera singletons. Each test starts from fresh data with
 * the scene already booted and the log silenced. Some steps set fields directly, such as stage
 * type, hero class or item state, to reach a case without playing up to it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Issue 10 (stage play: maps, the hero on the pad, the ball, the camera), through the NewGame scene as the player
// builds it.
public class StageTests : IDisposable
{
	public StageTests()
	{
		LobbyPlay.NewData();
		GamePlayer.Boot("NewGame");
		// The log is silenced after booting so nothing set during boot brings it back.
		Engine.Log = s => { };
	}

	public void Dispose()
	{
		LobbyPlay.End();
		Engine.Log = Console.WriteLine;
	}

	/// <summary>
	/// Command output is discarded; these tests check game state instead.
	/// </summary>
	static void Run(string line)
	{
		GamePlayer.Exec(line);
	}

	// Swinging: the hero runs round the pad's centre (180, 180), a quarter circle each 0.4 s.
	static readonly string[] circle = { "touch 240 180", "touch 180 240", "touch 120 180", "touch 180 120" };

	[Fact]
	public void EachMapBuildsItsGroundWeatherAndPlacesTheHeroOnIt()
	{
		// an inactive ground variant is never the one laid
		DynamicMapMaker.instance.Ground[0].transform.GetChild(0).gameObject.active = false;
		Run("wait 1.5");
		// With child 0 inactive, the variant laid on the normal map must be Ground1.
		Assert.Equal("NORMALGround1(Clone)", DynamicMapMaker.instance.collider.name);

		// Stage type is an index into this order; stage 0 is NORMAL and stage 6 is CURSE.
		MAPTYPE[] byStage = { MAPTYPE.NORMAL, MAPTYPE.MAPLE, MAPTYPE.SNOW, MAPTYPE.DESERT, MAPTYPE.CEMETERY, MAPTYPE.RED, MAPTYPE.CURSE };
		for (int stage = 0; stage < 7; stage++)
		{
			InGameData.instance.data.stageType = stage;
			// Reloading the scene after setting stageType makes the map maker build that stage.
			Application.LoadLevel("NewGame");
			Run("wait 1.5");

			DynamicMapMaker map = DynamicMapMaker.instance;
			Assert.Equal(byStage[stage], map.type);
			Assert.StartsWith(map.type + "Ground", map.collider.name);
			Assert.True(map.CheckOnNavMesh(PlayerControl.instance.transform.position));
			Assert.True(map.InsObj.transform.childCount > 0);
			Assert.False(map.DynamicRoot.active);
			// Only CURSE and CEMETERY have rain and thunder. Either rain object counts, because
			// the shown variant may differ.
			bool rain = map.type == MAPTYPE.CURSE || map.type == MAPTYPE.CEMETERY;
			Assert.Equal(rain, EffectManager.instance.thunder.enabled);
			Assert.Equal(rain, EffectManager.instance.Rain.active || EffectManager.instance.RainBlack.active);
		}

		// on the last (CURSE) map: the wave sign goes once faded, thunder flashes and fades back, the walker
		// reaches its first waypoint
		Light flash = EffectManager.instance.thunder.light;
		move walker = (move)UnityEngine.Object.FindObjectOfType(typeof(move));
		Transform first = walker.goal;
		bool flashed = false, back = false, reached = false;
		// 150 waits of 0.1 s give 15 s to see the flash, the return to exactly 0.5 and the
		// walker's arrival.
		for (int i = 0; i < 150; i++)
		{
			Run("wait 0.1");
			flashed |= flash.intensity > 0.5f;
			back |= flashed && flash.intensity == 0.5f;
			reached |= walker.transform.position == first.position;
		}
		Assert.False(WaveManager.instance.root.gameObject.active);
		Assert.True(flashed && back);
		Assert.True(reached);
	}

	[Fact]
	public void TheBallsCriticalFollowsClassAndMapAndItsDamageHalvesInARush()
	{
		Run("wait 0.5");
		PlayerControl hero = PlayerControl.instance;
		BallControl ball = hero.Weapon;
		ball.fCritical = 0.3f;
		ball.fCriticalRate = 0f;
		// The local function sets the hero class and the map, then reads the rate, so each assert
		// is one class and map pair.
		float Critical(PlayerControl.Type type, MAPTYPE map)
		{
			hero.type = type;
			DynamicMapMaker.instance.type = map;
			return ball.GetCriticalRate();
		}
		// From a base of 0.3, the pairs move it by ±0.1: Archer gains on CEMETERY and loses on
		// DESERT, Viking gains on SNOW, Alien loses on CURSE, and Alien on NORMAL keeps the base.
		Assert.Equal(0.4f, Critical(PlayerControl.Type.Archer, MAPTYPE.CEMETERY), 3);
		Assert.Equal(0.2f, Critical(PlayerControl.Type.Archer, MAPTYPE.DESERT), 3);
		Assert.Equal(0.4f, Critical(PlayerControl.Type.Viking, MAPTYPE.SNOW), 3);
		Assert.Equal(0.2f, Critical(PlayerControl.Type.Alien, MAPTYPE.CURSE), 3);
		Assert.Equal(0.3f, Critical(PlayerControl.Type.Alien, MAPTYPE.NORMAL), 3);

		// a roll lies between the balance share (at most 0.8) of the base and the base; a rush halves it
		InGameData.instance.powerUP = false;
		// powerUP off and balance 1 narrow the roll to between 0.8 of top and top, as the comment
		// above gives.
		ball.fBalance = 1f;
		float top = ball.fDamage + ball.fDamageLevelUP * hero.AttackLevel;
		Assert.InRange(ball.GetDamage(), 0.8f * top, top);
		hero.attackTime = 1f;
		// Setting attackTime starts a rush, which halves both bounds.
		Assert.InRange(ball.GetDamage(), 0.4f * top, 0.5f * top);
	}

	[Fact]
	public void HeldPadTouchMovesTheHeroAndReleaseStopsIt()
	{
		Run("wait 1.5");
		Transform hero = PlayerControl.instance.transform;
		Vector3 start = hero.position;

		// The touch is 80 units above the pad centre; after one second the hero has gone one
		// speed's worth toward −z with x unchanged.
		Run("touch 180 260");
		Run("wait 1");
		Assert.Equal(565f, ControlManager.instance.PadPoint.transform.localPosition.y, 2);
		Assert.InRange(start.z - hero.position.z, 0.9f * PlayerControl.instance.speed, 1.1f * PlayerControl.instance.speed);
		Assert.Equal(start.x, hero.position.x, 3);

		Run("release");
		// After 0.1 s for the stop to settle, the position must hold still.
		Run("wait 0.1");
		Vector3 stopped = hero.position;
		Run("wait 0.5");
		Assert.Equal(stopped, hero.position);
		// the pet came (at 3 s) behind the hero where it stood
		Vector3 pet = PetManager.instance.transform.position - hero.position;
		pet.y = 0f;
		Assert.InRange(pet.magnitude, 1.4f, 1.6f);
		// On release the pad point returns to (500, 500, 0).
		Assert.Equal(new Vector3(500f, 500f, 0f), ControlManager.instance.PadPoint.transform.localPosition);

		// A touch far from the pad must not move the hero.
		Run("touch 1000 500");
		Run("wait 0.5");
		Assert.Equal(stopped, hero.position);
	}

	[Fact]
	public void SwingingChargesTheGaugeAndZoomsOutWithinBounds()
	{
		Run("wait 1");
		PlayerControl pc = PlayerControl.instance;
		// Unbeatable keeps the hero alive through ten seconds of swinging.
		pc.itemState = Item.TYPE.Unbeatable;
		// min starts at 10 and max at 8, so the asserts pass only if the camera size really
		// reaches both 8 and 10.
		float min = 10f, max = 8f;
		// 25 quarter circles of 0.4 s each make 10 s of swinging.
		for (int i = 0; i < 25; i++)
		{
			Run(circle[i % 4]);
			Run("wait 0.4");
			min = Math.Min(min, CameraControl.instance.size);
			max = Math.Max(max, CameraControl.instance.size);
			// The ball never goes beyond LimitLength from the hero, with 0.01 slack for rounding.
			Assert.InRange((pc.Weapon.transform.position - pc.transform.position).magnitude, 0f, pc.LimitLength + 0.01f);
		}
		Assert.True(pc.AtomicNumber > 20f);
		Assert.Equal(8f, min);
		Assert.Equal(10f, max);
		Assert.Equal(10f, CameraControl.instance.Cameras[0].orthographicSize);

		float charged = pc.AtomicNumber;
		Run("release");
		Run("wait 4");
		// Without swinging the charge falls, and the camera settles back at size 8.
		Assert.True(pc.AtomicNumber < charged);
		Assert.Equal(8f, CameraControl.instance.size);
	}
}
