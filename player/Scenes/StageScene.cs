// The stage ("NewGame" and "Game", the same scene) as Unity's scene holds it: the hero (PlayerControl) with its
// weapon ball (BallControl, trail effect, size particle, sub balls, chain), the pad (ControlManager, TouchBG seen by
// the UI camera), the camera, the HUD (INUIObjects: coin label, vibration label, boss bar, skill buttons), the
// fades, the in-game popups, the ground of every map with the templates DynamicMapMaker scatters, EnemyMaker's
// monster prefabs of every AI class under its roots, EffectManager's effect prefabs, weather, thunder and lights,
// the pet models, CroodMaker, move's walker and the game's singletons when the stage is entered directly. Art is blank
// placeholders. Buttons are named after the method they call; the pad is touched in screen pixels around (180, 180).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneKit;

public static class StageScene
{
	// Monsters of each map (index: MAPTYPE) for EnemyMaker's sub-roots 0–3 (waves 1–2, 3–7, 8–9, boss of every
	// tenth wave), sub-roots split by '|', a sub-root's groups (one is picked per wave) by '/'.
	static readonly string[] maps =
	{
		"Rabbit Slime | Snail MountRabbit Bat | CrawlingBug Orc Werewolf | ForestGuardian",                          // NORMAL
		"Rabbit Snail | MountRabbit Slime Werewolf | Orc CrawlingBug Bat | ForestWolf",                              // MAPLE
		"Slime Bat / Rabbit Slime | Werewolf Orc / Orc Bat | Skeleton SkeletonKnight Ghost | DeathKnight",          // SNOW
		"CrawlingBug Snail | Mummy Skeleton Bat | Dragon SkeletonArcher Mummy | FireDragon",                         // DESERT
		"Zombie Skeleton | Ghost SkeletonArcher Mummy / Zombie Ghost | SkeletonKnight SkeletonMage Zombie | Necromancer / Lich", // CEMETERY
		"Bat Orc | MiniDemon Werewolf | Dragon MiniDemon Ghost | MagmaDemon",                                        // RED
		"Ghost Zombie | MiniDemon SkeletonMage / Ghost MiniDemon | Werewolf SkeletonKnight MiniDemon | FireDemon",   // CURSE
	};

	// The clips each AI class plays (';' between names).
	static readonly Dictionary<string, string> clips = new Dictionary<string, string>
	{
		{ "Bat", "idle;flyforward;attackbite;takedamage;die" },
		{ "CrawlingBug", "idle;run;attack01;TakeDamage;die01" },
		{ "DeathKnight", "Idle;Walk;Run;JumpAttack;SlashAttack01;CastSpell;TakeDamage;Die" },
		{ "Dragon", "dragon_idle;dragon_run;dragon_atk;dragon_hit;dragon_die" },
		{ "FireDemon", "Idle;Walk;walk;Run;MeleeAttack01;MeleeAttack02;ShockwaveAttack;CastSpell;TakeDamage;Die" },
		{ "FireDragon", "Idle;Run;BiteAttack;FireBreathAttacke;CastSpell;TakeDamage;Die" },
		{ "ForestGuardian", "idle;walk;run;meleeattack01;jumpattack;castSpell;castspell;takedamage;die" },
		{ "ForestWolf", "Idle;Run;Bite Attack;Breath Attack;Spell Cast;Take Damage;Die" },
		{ "Ghost", "ghost_idle;ghost_run;ghost_atk;ghost_hit;ghost_die" },
		{ "Lich", "Idle;MeleeAttack;SpinAttack;CastSpell;TakeDamage;Die" },
		{ "MagmaDemon", "idle;move;attack01;attack02;takedamage;die" },
		{ "MiniDemon", "Idle;Fly;ProjectileAttack;CastSpell;TakeDamage;Die" },
		{ "MountRabbit", "idle;hop;attack;takedamage;die" },
		{ "Mummy", "mummy_idle;mummy_run;mummy_atk;mummy_hit;mummy_die" },
		{ "Necromancer", "idle;walk;run;melee attack with wand;cast magic spell 01, curse;hit;takedamage;die" },
		{ "Orc", "orc_idle;orc_run;orc_atk;orc_hit;orc_die" },
		{ "Rabbit", "Emotion;Move;Attack1;Attack2;Attack3;HurtBack;Die" },
		{ "Skeleton", "skeleton_idle;skeleton_run;skeleton_atk;skeleton_hit;skeleton_die" },
		{ "SkeletonArcher", "Idle;Run;ArrowAttack;ProjectileAttack;TakeDamage;Die" },
		{ "SkeletonKnight", "Idle;Run;MeleeAttack01;MeleeAttack02;JumpAttack;CastSpell;TakeDamage;Die" },
		{ "SkeletonMage", "Idle;Run;ProjectileAttack;CastSpell;RaiseDead;TakeDamage;Die" },
		{ "Slime", "Lyme@Idle;Lyme@Move;Lyme@Attack1;Lyme@Attack2;Lyme@Attack3;Lyme@Emotion;Lyme@HurtBack;Lyme@Die" },
		{ "Snail", "Swivel@Idle;Swivel@Move;Swivel@Attack1;Swivel@Attack2;Swivel@Attack3;Swivel@Emotion;Swivel@HurtBack;Swivel@StrikeDamage2" },
		{ "Werewolf", "werewolf_idle;werewolf_run;werewolf_atk;werewolf_hit;werewolf_die" },
		{ "Zombie", "zombie_idle;zombie_run;zombie_atk;zombie_hit;zombie_die" },
	};

	// Where the pad sits: its centre in UI units from the screen's bottom-left corner (pixels × 2000 / height).
	const float PadCentre = 500f;

	public static void Build(string sceneName)
	{
		PlayerValues values = LobbyScene.Globals();
		Obj<SoundControl>("SoundControl");
		Obj<AnalyticsManager>("AnalyticsManager");

		// UI: a root (placed far above the island at the end, 2000 units tall: NGUI's 2/height scale) and its camera
		GameObject ui = Obj("UI Root");
		Camera uiCamera = Obj<Camera>("UICamera");
		uiCamera.orthographicSize = 1f;

		// singletons of the stage; the effects first, as the ball takes its trail from them in Start
		Effects(ui);
		Obj<EmptyBox>("EmptyBox");
		INUIEvent ev = Obj<INUIEvent>("INUIEvent");
		Obj<LevelUPManager>("LevelUPManager");
		Obj<SkillCoolTimes>("SkillCoolTimes");
		Obj<UnityAD>("UnityAD");
		UIEvent uiEvent = Obj<UIEvent>("UIEvent");
		StaticObjectBridge bridge = Obj<StaticObjectBridge>("StaticObjectBridge");

		// hero: tagged Player, collider and rigidbody, a model and the helmet the chain hangs on
		GameObject hero = Obj("Player");
		hero.tag = "Player";
		PlayerControl pc = Add<PlayerControl>(hero);
		Add<SphereCollider>(hero).radius = 0.5f;
		Add<Rigidbody>(hero).constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		Model("Model", hero);
		GameObject helmet = Obj("Helmet", hero);

		// weapon ball under WeaponRoot: tagged Ball, two hit spheres (the second kept at the ball by FixBall),
		// the size particle, sub balls to orbit it and the chain
		GameObject weaponRoot = Obj("WeaponRoot");
		GameObject ballGo = Obj("Ball", weaponRoot);
		ballGo.tag = "Ball";
		BallControl ball = pc.Weapon = Add<BallControl>(ballGo);
		ball.colliderFirst = Add<SphereCollider>(ballGo);
		Add<Rigidbody>(ballGo);
		ball.PlayerControl = pc;
		ball.Helmet = new[] { helmet };
		ball.Line = Art("Chain");
		ball.LengthStart = 2f;
		ball.friction = 2f;
		ball.movefriction = 0.1f;
		ball.elasticty = 5f;
		ball.size = 0.1f;
		ball.fDamageLevelUP = 2f;
		ball.fCriticalDamege = 2f;
		GameObject hit = Obj("BallHit", ballGo);
		hit.tag = "Ball";
		Add<FixBall>(hit);
		ball.colliderSecond = Add<SphereCollider>(hit);
		ball.colliderSecond.radius = 0.6f;
		Add<BallSizeValue>(Obj<ParticleSystem>("BallParticle", ballGo).gameObject);
		SubBallControl subs = Add<SubBallControl>(ballGo);
		subs.listSubs = new List<GameObject>();
		subs.OriginalSubObject = Obj("SubBall", ballGo, false);
		subs.OriginalSubObject.tag = "Ball";
		Add<SphereCollider>(subs.OriginalSubObject).radius = 0.3f;
		bridge.Player = pc;
		bridge.WeaponRoot = weaponRoot;

		// camera following the hero, zooming between 8 and 10
		CameraControl cam = Obj<CameraControl>("Main Camera");
		cam.Cameras = new List<Camera> { Add<Camera>(cam.gameObject) };
		cam.Balls = new List<GameObject> { ballGo };
		cam.Player = hero;
		cam.vecCameraPosition = new Vector3(0f, 15f, 15f);

		// pad: TouchBG under Pad under its bottom-left anchor (the three local positions ControlManager adds up);
		// the knob PadPoint rests at (500, 500) in the anchor
		ControlManager control = Obj<ControlManager>("ControlManager");
		control.uiCamera = uiCamera;
		GameObject anchor = Obj("PadAnchor", ui);
		GameObject pad = Art("Pad", anchor);
		Add<BoxCollider>(Art("TouchBG", pad)).size = new Vector3(800f, 800f, 1f);
		control.PadPoint = Art("PadPoint", anchor);

		UILabel stageInfo;
		GameObject hud = Hud(ui, ev, uiEvent, bridge, out stageInfo);
		Popups(ui, hud, ev);
		Map(stageInfo);
		Pets(values);
		Walker();

		// placed last: a child keeps its world place when parented, so children are made while parents are at rest
		ballGo.transform.position = new Vector3(0f, 0f, -2f);
		cam.transform.localEulerAngles = new Vector3(45f, 180f, 0f);	// looking toward -z, the pad's "up" (ControlManager)
		anchor.transform.localPosition = new Vector3(-Screen.width * 1000f / Screen.height, -1000f, 0f);
		pad.transform.localPosition = control.PadPoint.transform.localPosition = new Vector3(PadCentre, PadCentre, 0f);
		ui.transform.position = new Vector3(0f, 1000f, 0f);
		ui.transform.localScale = Vector3.one * 0.001f;
		uiCamera.transform.position = new Vector3(0f, 1000f, -1f);
	}

	// HUD: INUIObjects' labels, boss bar and skill buttons (off until learned), the other in-game buttons, the wave
	// sign, the stage info, the level-up banner, the skill list and the fades.
	static GameObject Hud(GameObject ui, INUIEvent ev, UIEvent uiEvent, StaticObjectBridge bridge, out UILabel stageInfo)
	{
		GameObject hud = Obj("HUD", ui);
		INUIObjects io = Add<INUIObjects>(hud);
		io.bossHPBar = Obj<UIProgressBar>("BossHPBar", hud, false);
		io.labelVibState = Label(hud, "VibState", "");
		io.labelCoin = new[] { Label(hud, "Coin", "0") };
		io.tweenCoin = Tween<TweenScale>(io.labelCoin[0].gameObject, 0.2f, play: false);
		stageInfo = Label(hud, "StageInfo", "");
		string[] skills = { "TimeSlow", "Attack", "Big", "AllAttack", "Shield", "Healing" };
		string[] fields = { "TimeSlow", "Boomerang", "BigMode", "AllAttack", "Shield", "Healing" };
		for (int i = 0; i < skills.Length; i++)
		{
			UIButton b = Button(hud, null, ev, skills[i]);
			b.SetState(UIButtonColor.State.Disabled, true);
			b.GetComponent<Collider>().enabled = false;
			typeof(INUIObjects).GetField("btn" + fields[i]).SetValue(io, b);
			typeof(INUIObjects).GetField("collider" + fields[i]).SetValue(io, b.GetComponent<Collider>());
		}
		foreach (string m in new[] { "Atomic", "IconLobby", "ChangeVib" })
			Button(hud, null, ev, m);

		WaveManager wave = Obj<WaveManager>("WaveManager", hud);
		wave.root = Obj<UISprite>("Wave", hud, false);
		wave.number0 = Obj<UISprite>("WaveNumber0", wave.root.gameObject);
		wave.number00 = Obj<UISprite>("WaveNumber00", wave.root.gameObject);
		wave.alpha = Tween<TweenAlpha>(wave.root.gameObject, 2f, play: false);
		wave.alpha.to = 0f;

		GameObject levelUp = Obj("LevelUp", hud, false);
		bridge.LevelUpRoot = Add<AnimationMaker>(levelUp);
		Label(levelUp, "LevelUpLabel", "LEVEL UP!");

		// the skill list: icons named by index (UIEvent.SkillIcon), their marks and the texts they show
		GameObject list = Obj("SkillList", hud);
		string[,] texts =
		{
			{ "Atomic", "Spins the ball round the hero", "Charge the gauge by swinging" },
			{ "Time Slow", "Slows all but the hero", "Learn it on a fifth level" },
			{ "Boomerang", "Sends the ball after monsters", "Learn it on a fifth level" },
			{ "Huge Mode", "The hero grows and can not be hurt", "Learn it on a fifth level" },
		};
		for (int i = 0; i < 4; i++)
		{
			Button(list, i.ToString(), uiEvent, "SkillIcon");
			bridge.listSelectSkill.Add(Art("Select" + i, list, false));
			Values v = Obj<Values>("SkillUp" + i, list, false);
			v.strValue1 = texts[i, 0];
			v.strValue2 = texts[i, 1];
			v.strValue3 = texts[i, 2];
			bridge.listSkillUpBTN.Add(v.gameObject);
		}
		bridge.labelContent1 = Label(list, "SkillContent1", "");
		bridge.labelContent2 = Label(list, "SkillContent2", "");
		bridge.labelContent3 = Label(list, "SkillContent3", "");

		// fades: the blind lifting at the start, the one leaving for the lobby, the one to the next stage
		Fade(ui, "Blind", true, 1f, 0f, null).gameObject.AddComponent<BlindChecker>();
		TweenAlpha toLobby = Fade(ui, "BlindFade", false, 0f, 1f, "postGoLobby", ev);
		bridge.BlindFade = toLobby.gameObject;
		io.nextStage = Fade(ui, "NextStage", false, 0f, 1f, "postNextStage", ev).gameObject;
		VolumeControl volume = Obj<VolumeControl>("BGM");
		volume.listener = Add<AudioSource>(volume.gameObject);
		volume.fadeOut = toLobby;
		return hud;
	}

	// A full-screen sprite fading from one alpha to another; its end calls ev's method when given.
	static TweenAlpha Fade(GameObject ui, string name, bool active, float from, float to, string method, INUIEvent ev = null)
	{
		UISprite sprite = Obj<UISprite>(name, ui, active);
		sprite.height = 2000;
		Add<FixFullScreen>(sprite.gameObject);
		TweenAlpha tween = method == null ? Tween<TweenAlpha>(sprite.gameObject, 1f) : Tween<TweenAlpha>(sprite.gameObject, 1f, ev, method);
		tween.from = from;
		tween.to = to;
		return tween;
	}

	// PopupManager with the stage's popups: pause, info, level-up choices, clear and fail, and the 0/1/2-button ones.
	static void Popups(GameObject ui, GameObject hud, INUIEvent ev)
	{
		PopupObjects po = LobbyScene.Popups(ui);
		PopupManager pm = po.GetComponent<PopupManager>();
		Button(hud, null, pm, "OpenPause");
		Button(hud, null, pm, "OpenInfo");

		po.paused = LobbyScene.Pop(po, "Paused");
		Button(po.paused.gameObject, null, pm, "CloseAllPopup");

		po.Infomation = LobbyScene.Pop(po, "Infomation");
		po.InfomationLabel = Label(po.Infomation.gameObject, "InfomationLabel", "");
		Button(po.Infomation.gameObject, null, pm, "CloseInfo");

		po.LevelUP = LobbyScene.Pop(po, "LevelUP");
		LevelUPObjects lo = Add<LevelUPObjects>(po.LevelUP.gameObject);
		lo.Grid = Obj<UIGrid>("Grid", po.LevelUP.gameObject);
		lo.Basic = Choices(lo.Grid.gameObject, ev, typeof(BasicSkill));
		lo.Skill = Choices(lo.Grid.gameObject, ev, typeof(SubSkill));

		po.EndStage = LobbyScene.Pop(po, "EndStage");
		po.EndStageLabelScore = Label(po.EndStage.gameObject, "EndStageLabelScore", "");
		po.EndStageLabelGold = Label(po.EndStage.gameObject, "EndStageLabelGold", "");
		po.EndStageLabelKill = Label(po.EndStage.gameObject, "EndStageLabelKill", "");
		po.EndStageLabelTime = Label(po.EndStage.gameObject, "EndStageLabelTime", "");
		Button(po.EndStage.gameObject, null, ev, "NextStage");
		Button(po.EndStage.gameObject, null, ev, "GoLobby");

		po.FailStage = LobbyScene.Pop(po, "FailStage");
		po.FailStageLabelScore = Label(po.FailStage.gameObject, "FailStageLabelScore", "");
		po.FailStageLabelGold = Label(po.FailStage.gameObject, "FailStageLabelGold", "");
		po.FailStageLabelKill = Label(po.FailStage.gameObject, "FailStageLabelKill", "");
		po.FailStageBtnAdReplay = Button(po.FailStage.gameObject, null, ev, "ADReplay").gameObject;
		Button(po.FailStage.gameObject, null, ev, "GoLobby");
	}

	// The level-up choice buttons for a skill enum's names, in its order (INUIEvent's <Name>SkillUP methods; the
	// great mode's is HugeModeSkillUP).
	static GameObject[] Choices(GameObject grid, INUIEvent ev, Type names)
	{
		string[] n = Enum.GetNames(names);
		GameObject[] buttons = new GameObject[n.Length];
		for (int i = 0; i < n.Length; i++)
			buttons[i] = Button(grid, null, ev, n[i].Replace("GreatMode", "HugeMode") + "SkillUP").gameObject;
		return buttons;
	}

	// EffectManager: every effect prefab (an object with its particle as first child), the weapon trails, the
	// criticals, the coin, the HUD damage text, the weather, thunder and lightning.
	static void Effects(GameObject ui)
	{
		EffectManager fx = Obj<EffectManager>("EffectManager");
		GameObject prefabs = Obj("EffectPrefabs", null, false);
		string[] weathers = { "Rain", "RainBlack", "Snow", "SnowRed", "Fall1", "Fall2" };
		foreach (FieldInfo f in typeof(EffectManager).GetFields())
			if (f.FieldType == typeof(GameObject) && f.Name != "FXEffectRoot" && f.Name != "Coin" && Array.IndexOf(weathers, f.Name) < 0)
				f.SetValue(fx, Effect(f.Name, prefabs));
		fx.DeadEffect = new[] { Effect("DeadEffect0", prefabs), Effect("DeadEffect1", prefabs) };
		foreach (GameObject boom in new[] { fx.Explosion, fx.ExplosionNone, fx.ExplosionIce, fx.ExplosionFire, fx.ExplosionElectric, fx.ExplosionDark })
		{
			Boom b = Add<Boom>(boom.transform.GetChild(0).gameObject);
			b.transform.localPosition = new Vector3(0f, -1f, 0f);
			b.fSpeed = 2f;
		}
		fx.ExplosionBoom = fx.Explosion.transform.GetChild(0).GetComponent<Boom>();
		foreach (string e in Enum.GetNames(typeof(ELEMENT)))
		{
			GameObject trail = Effect("Weapon" + e, prefabs);
			Add<TrailRenderer>(trail).enabled = false;
			fx.listWeaponEffect.Add(trail);
			fx.listCriticals.Add(Effect("Critical" + e, prefabs));
		}
		fx.FXEffectRoot = Obj("FXEffectRoot");
		Coin coin = Obj<Coin>("Coin", prefabs);
		coin.boxCollider = Add<BoxCollider>(coin.gameObject);
		coin.boxCollider.size = new Vector3(1f, 3f, 1f);	// a coin floats one unit up; its box reaches the hero
		Model("Model", coin.gameObject);
		fx.Coin = coin.gameObject;

		fx.TextOriginal = Obj<HUDText>("HUDText", ui);
		Add<UIFollowTarget>(fx.TextOriginal.gameObject);
		fx.listTexts = new List<HUDText>();
		fx.listUFT = new List<UIFollowTarget>();

		GameObject weather = Obj("Weather");
		foreach (string w in weathers)
		{
			GameObject go = Obj(w, weather, false);
			Add<ParticleSystem>(go).duration = float.PositiveInfinity;
			typeof(EffectManager).GetField(w).SetValue(fx, go);
		}
		foreach (GameObject rain in new[] { fx.Rain, fx.RainBlack })
		{
			LightPosition torch = Obj<LightPosition>("Torch", rain);
			Add<Light>(torch.gameObject).intensity = 0.8f;
			torch.MovePosition = 0.1f;
			torch.Seed1 = 1f;
			torch.Seed2 = 1.7f;
			torch.Seed3 = 2.3f;
		}
		fx.thunder = Obj<Thunder>("Thunder");
		Add<Light>(fx.thunder.gameObject).intensity = 0.5f;
		fx.thunder.enabled = false;
		Add<Light>(Obj<Lightning>("Lightning").gameObject).intensity = 0.8f;
	}

	// An effect prefab: the object EffectManager clones and the particle system it watches as the first child.
	static GameObject Effect(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		Obj<ParticleSystem>("Particle", go);
		return go;
	}

	// The island: DynamicMapMaker with the ground of each map and the templates it scatters, EnemyMaker with its
	// monster roots, CroodMaker sampling the ground DynamicMapMaker lays.
	static void Map(UILabel stageInfo)
	{
		DynamicMapMaker map = Obj<DynamicMapMaker>("Map");
		map.GrassMin = 100; map.GrassMax = 150;
		map.TreeMin = 20; map.TreeMax = 30;
		map.ShrineMin = 1; map.ShrineMax = 3;
		map.RockMin = 10; map.RockMax = 20;
		map.OthersMin = 5; map.OthersMax = 10;
		map.BuildMin = 1; map.BuildMax = 3;
		map.GroundRoot = Obj("Grounds");
		map.DynamicRoot = Obj("Templates");
		map.EnvironmentRoot = Obj("Environment");
		map.InsObj = Obj("MapObjects", map.EnvironmentRoot);
		map.OthersRoot = Obj("Others", map.DynamicRoot);
		Model("Barrel", map.OthersRoot);
		Model("Crate", map.OthersRoot);
		int n = (int)MAPTYPE.TOTAL;
		string[] kinds = { "Grass", "Flower", "Mushroom", "Bush", "Tree", "Shrine", "Rock", "Building", "House" };
		foreach (string k in kinds)
			typeof(DynamicMapMaker).GetField(k + "Root").SetValue(map, new GameObject[n]);
		map.Ground = new GameObject[n];

		EnemyMaker maker = Obj<EnemyMaker>("EnemyMaker");
		maker.Default_Hp = 20f; maker.LevelUp_Hp = 0.1f;
		maker.Default_Speed = 2.5f; maker.LevelUp_Speed = 0.01f;
		maker.Default_Power = 2f; maker.LevelUp_Power = 0.05f;
		maker.Default_Exp = 15f; maker.LevelUp_Exp = 0.1f;
		maker.HitTime = 0.1f;
		maker.smallSize = 1f; maker.normalSize = 1.5f; maker.bigSize = 2f;
		maker.bulletSpeed = 8f;
		maker.StageMakeEnemy = 20;
		maker.transWhite = new Material();
		maker.White = new Material();
		maker.InsMonsters = Obj("Monsters");
		maker.stageInfo = stageInfo;
		maker.listEnemyRoot = new List<GameObject>();
		GameObject enemies = Obj("Enemies", null, false);
		Bullet bullet = Obj<Bullet>("Bullet", enemies);
		bullet.lifeTime = 3f;
		Add<SphereCollider>(bullet.gameObject).radius = 0.3f;
		Bullet trace = (Bullet)UnityEngine.Object.Instantiate(bullet);
		trace.name = "TraceBullet";
		trace.transform.parent = enemies.transform;
		trace.trace = true;
		trace.speed = 6f;
		trace.lifeTime = 5f;

		for (int m = 0; m < n; m++)
		{
			string name = ((MAPTYPE)m).ToString();
			GameObject grounds = map.Ground[m] = Obj("Ground_" + name, map.GroundRoot);
			for (int v = 0; v < 2; v++)
			{
				GameObject ground = Model(name + "Ground" + v, grounds);
				ground.transform.localScale = new Vector3(600f - 100f * v, 1f, 600f - 100f * v);
				Add<MeshCollider>(ground);
			}
			GameObject templates = Obj(name, map.DynamicRoot);
			foreach (string k in kinds)
			{
				GameObject holder = Obj(k, templates);
				((GameObject[])typeof(DynamicMapMaker).GetField(k + "Root").GetValue(map))[m] = holder;
				Model(k + "0", holder);
				if (k == "Grass" || k == "Tree")
					Model(k + "1", holder);
			}

			GameObject root = Obj("EnemyRoot_" + name, enemies);
			maker.listEnemyRoot.Add(root);
			string[] subs = maps[m].Split('|');
			GameObject friends = null;
			for (int s = 0; s < subs.Length; s++)
			{
				GameObject sub = Obj("Sub" + s, root);
				string[] groups = subs[s].Split('/');
				for (int g = 0; g < groups.Length; g++)
				{
					GameObject group = Obj("Group" + g, sub);
					friends = friends ?? group;
					foreach (string cls in groups[g].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
						Monster(cls, group, s == 3, friends, bullet.gameObject, trace.gameObject);
				}
			}
		}

		CroodMaker crood = Obj<CroodMaker>("CroodMaker");
		crood.MapRoots = map.gameObject;
	}

	// A monster prefab of an AI class: sphere collider, rigidbody, the clips it plays, a model with its material,
	// and what its class looks up (friends to call, bullets); a boss is twice the size. AttackLength: a boss teleports
	// within its root, a rabbit stops that near, the shooters shoot from there.
	static void Monster(string cls, GameObject parent, bool boss, GameObject friends, GameObject bullet, GameObject trace)
	{
		GameObject go = Obj(cls, parent);
		Type type = typeof(AIBase).Assembly.GetType(cls);
		AIBase ai = (AIBase)go.AddComponent(type);
		foreach (FieldInfo f in type.GetFields())
			if (f.GetValue(ai) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(ai, Activator.CreateInstance(f.FieldType));
		ai.IdleTime = 1f;
		ai.MoveTime = 2f;
		ai.AttackLength = boss ? 25f : cls == "Rabbit" ? 2f : 8f;
		Add<SphereCollider>(go).radius = 1f;
		Add<Rigidbody>(go).constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		Animation ani = Add<Animation>(go);
		foreach (string clip in clips[cls].Split(';'))
			ani.AddClip(clip, clip.ToLower().Contains("hit") || clip.ToLower().Contains("damage") || clip.Contains("Hurt") ? 0.5f : 1f);
		Model("Model", go);
		if (boss)
			go.transform.localScale = Vector3.one * 2f;
		foreach (var (field, value) in new[] { ("privateFriendRoot", friends), ("bullet", bullet), ("TraceBullet", trace) })
			type.GetField(field)?.SetValue(ai, value);
	}

	// The pet beside the hero: PetManager with the pet models (named by PlayerValues' pet table) it picks from.
	static void Pets(PlayerValues values)
	{
		PetManager pet = Obj<PetManager>("Pet");
		pet.animalroot = Obj("Animals", pet.gameObject);
		foreach (Pet p in values.listPetValue)
		{
			GameObject go = Model(p.modelname, pet.animalroot);
			Animation ani = Add<Animation>(go);
			ani.AddClip("idle_01", 1f);
			ani.AddClip("run", 1f);
		}
	}

	// move's walker: a human model whose NavMeshAgent walks the island between four waypoints.
	static void Walker()
	{
		move walker = Add<move>(Model("Walker", null));
		Add<NavMeshAgent>(walker.gameObject).speed = 2f;
		Animation ani = Add<Animation>(walker.gameObject);
		ani.AddClip("HUMAN_WALK", 1f);
		ani.AddClip("HUMAN_IDLE", 1f);
		walker.destinations = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			walker.destinations[i] = Obj("Waypoint" + i).transform;
			walker.destinations[i].position = new Vector3(i % 2 == 0 ? -10f : 10f, 0f, i < 2 ? -10f : 10f);
		}
		walker.goal = walker.destinations[0];
	}

	// Blank art: a placeholder object with a renderer holding its own material.
	static GameObject Model(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		Add<Renderer>(go).material = new Material();
		return go;
	}
}
