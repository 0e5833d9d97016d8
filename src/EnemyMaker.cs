/*
 * Runs stage progression and enemy spawning through one scene-wide instance. Start builds the stat
 * table and picks the spawn hierarchy for the map type. It then runs two coroutines: one builds
 * the map and sets the first wave, and the other spawns enemies for the current StageLevel and,
 * once the stage is cleared, moves to the next level through clearStage. Spawned enemies are
 * parented under InsMonsters, and its child count is used as the live-monster count for spawn
 * limits and stage-clear checks. Enemy scripts call GetMonsterState to turn a type and level into
 * stats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyMaker : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Start to run; any later EnemyMaker finds it non-null and does nothing.
	/// </summary>
	public static EnemyMaker instance;
	/// <summary>
	/// Base stat multipliers, indexed by the integer value of MONSTERTYPE and filled by MakeInfo.
	/// </summary>
	public List<EnemySeed> listInfo = new List<EnemySeed> ();
	public float Default_Hp;
	public float Default_Speed;
	public float Default_Power;
	public float Default_Exp;
	public float LevelUp_Hp;
	public float LevelUp_Speed;
	public float LevelUp_Power;
	public float LevelUp_Exp;
	public float HitTime;
	public float smallSize;
	public float normalSize;
	public float bigSize;
	public float bulletSpeed;
	/// <summary>
	/// Spawn quota for a normal stage, compared with makeEnemy, which counts this stage's spawns
	/// and is reset by clearStage.
	/// </summary>
	public int StageMakeEnemy;
	public int StageLevel;
	int makeEnemy;
	public Material transWhite;
	public Material White;
	/// <summary>
	/// One hierarchy per map, indexed by the integer value of MAPTYPE, so its order must follow
	/// that enum.
	/// </summary>
	public List<GameObject> listEnemyRoot;
	/// <summary>
	/// Children of the chosen map root; StartMakeEnemy reads entries 0 to 3, so the root needs at
	/// least four.
	/// </summary>
	public List<GameObject> listEnemySubRoot = new List<GameObject> ();
	/// <summary>
	/// Prefabs of the enemy group in use, cloned by MakeEnemy and MakeBoss.
	/// </summary>
	public List<GameObject> listEnemys = new List<GameObject> ();
	public GameObject InsMonsters;
	public UILabel stageInfo;
	void Start()
	{
		if (instance == null) 
		{
			// Maps the saved stageType index to a map type, so that index must lie in 0 to 6.
			MAPTYPE[] ary = { MAPTYPE.NORMAL, MAPTYPE.MAPLE, MAPTYPE.SNOW, MAPTYPE.DESERT, MAPTYPE.CEMETERY, MAPTYPE.RED, MAPTYPE.CURSE };
			instance = this;
			StageLevel = 1;
			// The stat table must exist before any spawned enemy asks GetMonsterState for its
			// stats.
			MakeInfo ();
			MAPTYPE type = MAPTYPE.NORMAL;
			if(InGameData.instance != null)
			{
				type = ary[InGameData.instance.data.stageType];
			}
			GetEnemyRoot (type);
			StartCoroutine (InitMakeGround (type));
			StartCoroutine (StartMakeEnemy ());
		}
	}

	IEnumerator InitMakeGround(MAPTYPE type)
	{
		// Waits a frame before using DynamicMapMaker.instance, then one second after Init before
		// setting the wave for the starting level.
		yield return null;
		DynamicMapMaker.instance.type = type;
		DynamicMapMaker.instance.Init ();
		yield return new WaitForSeconds (1.0f);
		WaveManager.instance.SetWave (StageLevel);
	}

	IEnumerator StartMakeEnemy()
	{
		yield return new WaitForSeconds (0.5f);
		// Every tenth level is a boss stage; StageLevel starts at 1 and only grows, so the zero
		// test never decides here.
		if (StageLevel % 10 == 0 && StageLevel != 0) 
		{
			int seed = 0;
			seed = Random.Range ( 0, 2 );
			GetEnemys ( listEnemySubRoot[3] );
			AIBase boss = null;
			while(true)
			{
				// The boss is spawned on the first pass; each later frame only polls its Hp.
				if(boss == null)
				{
					GameObject obj = instance.MakeBoss();
					boss = obj.GetComponent<AIBase>();
					stageInfo.text = "BOSS Stage!";
				}
				else if(boss.Hp <= 0)
				{
					yield return new WaitForSeconds( 0.5f );
					// After the boss dies, the remaining monsters are killed every 2.5 seconds
					// until no popup is open and InsMonsters is empty.
					while(true)
					{
						if(PopupManager.Instance.listPopups.Count == 0 &&
						   InsMonsters.transform.GetChildCount() == 0)
						{
							break;
						}
						yield return new WaitForSeconds( 2.5f );
						instance.KillAllEnemy();
					}
					// Pauses scaled time; clearStage still runs because it yields only a frame,
					// but the restarted StartMakeEnemy stalls on its scaled WaitForSeconds until
					// timeScale is restored.
					Time.timeScale = 0;
					if(InGameData.instance != null && InGameData.instance.infinityMission)
					{
						INUIEvent.instance.InfinityNextStage();
					}
					else
					{
						PopupManager.Instance.OpenGameClear();
					}
					break;
				}
				yield return null;
			}
		}
		else
		{
			// Picks the group by position within the decade: levels 1-2 use sub-root 0, 3-7
			// sub-root 1, and 8-9 sub-root 2. For example, level 13 gives 3, so sub-root 1.
			int stage = StageLevel % 10;
			if(stage < 3)
			{
				GetEnemys ( listEnemySubRoot[0] );
			}
			else if ( stage < 8 )
			{
				GetEnemys ( listEnemySubRoot[1] );
			}
			else if( stage < 10 )
			{
				GetEnemys ( listEnemySubRoot[2] );
			}
			while(true)
			{
				// Spawns only while fewer than 15 monsters are alive and the quota is unmet; with
				// both waits, at most one spawn happens per second.
				if ( instance.InsMonsters.transform.GetChildCount () < 15 && StageMakeEnemy > makeEnemy ) 
				{
					instance.MakeEnemy();
					makeEnemy ++;
					stageInfo.text = "Wave : " + StageLevel.ToString() + " / Appear Monster : " + makeEnemy.ToString();
					yield return new WaitForSeconds( 0.5f );
				}
				yield return new WaitForSeconds( 0.5f );
				// The stage ends only when the quota is reached and every spawned monster is gone
				// from InsMonsters.
				if( StageMakeEnemy <= makeEnemy && InsMonsters.transform.GetChildCount() == 0 )
				{
					break;
				}
			}
		}
		StartCoroutine ( clearStage () );
	}

	/// <summary>
	/// Waits a frame, then advances the level, resets the spawn count, sets the new wave and
	/// restarts the spawn coroutine.
	/// </summary>
	IEnumerator clearStage()
	{
		yield return null;
		StageLevel ++;
		makeEnemy = 0;
		WaveManager.instance.SetWave (StageLevel);
		StartCoroutine (StartMakeEnemy ());
	}

	public void KillAllEnemy()
	{
		// The child count is read once, and only active children get AllKillDie.
		int child = InsMonsters.transform.GetChildCount ();
		for ( int i = 0; i < child; i ++ )
		{
			GameObject obj = InsMonsters.transform.GetChild( i ).gameObject;
			if(obj.active)
			{
				AIBase ai = obj.GetComponent<AIBase>();
				ai.AllKillDie();
			}
		}
	}

	void GetEnemyRoot( MAPTYPE type )
	{
		GetEnemySubRoot ( listEnemyRoot [ (int)type ] );
	}

	void GetEnemySubRoot( GameObject root )
	{
		int count = root.transform.GetChildCount ();
		// Rebuilt in hierarchy order, so each index matches its child position under the root.
		listEnemySubRoot.Clear ();
		for ( int i = 0; i < count; i ++ )
		{
			listEnemySubRoot.Add ( root.transform.GetChild(i).gameObject );
		}
	}

	void GetEnemys( GameObject root )
	{
		int count = root.transform.GetChildCount ();
		// Integer Random.Range excludes the upper bound, so seed is always a valid child index;
		// the chosen group's children become listEnemys.
		int seed = Random.Range ( 0, count );
		listEnemys.Clear ();
		GameObject obj = root.transform.GetChild( seed ).gameObject;
		int childEnemy = obj.transform.GetChildCount ();
		for ( int i = 0; i < childEnemy; i ++ )
		{
			listEnemys.Add( obj.transform.GetChild( i ).gameObject );
		}
	}

	public EnemySeed GetMonsterState( MONSTERTYPE type, int level )
	{
		int index = (int)type;
		EnemySeed info = new EnemySeed ();
		EnemySeed state = listInfo [ index ];
		// Each stat equals Default * rate * (LevelUp * level + 1). For example, Default_Hp 100,
		// rate 1.5, LevelUp_Hp 0.1 and level 5 give 75 + 150 = 225.
		info.Hp_Rate = Default_Hp * state.Hp_Rate 		* LevelUp_Hp 	 * level + Default_Hp 	 * state.Hp_Rate;
		info.Speed_Rate = Default_Speed * state.Speed_Rate 	* LevelUp_Speed  * level + Default_Speed * state.Speed_Rate;
		info.Power_Rate = Default_Power * state.Power_Rate 	* LevelUp_Power  * level + Default_Power * state.Power_Rate;
		info.Exp_Rate = Default_Exp * state.Exp_Rate 		* LevelUp_Exp 	 * level + Default_Exp 	 * state.Exp_Rate;
		return info;
	}

	/// <summary>
	/// Rows are appended in order, so row n becomes listInfo[n] and must line up with MONSTERTYPE
	/// value n.
	/// </summary>
	void MakeInfo()
	{
//					Hp Speed  Power Exp
		AddInfo ( 1.5f, 	0.9f, 	2.0f, 	1.5f ); // 0 Mushroom
		AddInfo ( 0.8f, 	0.65f, 	0.7f, 	0.8f ); // 1	Bubble
		AddInfo ( 1.1f, 	2.50f , 1.1f, 	0.9f ); // 2	Carnivorous Plant
		AddInfo ( 1.0f, 	1.00f , 1.0f, 	1.0f ); // 3	Dark Spirit
		AddInfo ( 0.9f, 	0.70f , 0.9f, 	0.9f ); // 4	PeanutMushroom
		AddInfo ( 1.2f, 	3.50f , 0.5f, 	1.1f ); // 5	Thorny Bush
		AddInfo ( 0.7f, 	1.20f , 0.7f, 	1.05f); // 6 Tree Ent005
		AddInfo ( 0.6f, 	1.30f , 0.6f, 	0.6f ); // 7	Bat Red
		AddInfo ( 0.7f, 	0.65f , 1.0f, 	0.9f ); // 8	Beetle
		AddInfo ( 1.0f, 	0.90f , 1.30f, 	1.4f ); // 9	Fire Skull
		AddInfo ( 0.6f, 	1.30f , 0.7f, 	0.7f ); // 10	Gentle Bat
		AddInfo ( 0.8f, 	1.10f , 0.7f, 	0.7f ); // 11	Gentle Slime
		AddInfo ( 0.7f, 	0.55f , 1.0f, 	0.6f ); // 12	Ghosts
		AddInfo ( 2.0f, 	0.55f , 1.5f, 	0.6f ); // 13	Golem
		AddInfo ( 0.8f, 	0.90f , 0.5f, 	1.1f ); // 14	Monk
		AddInfo ( 1.1f, 	1.00f , 1.0f, 	0.9f ); // 15	Red Poison Skull
		AddInfo ( 0.7f, 	0.80f , 0.6f, 	1.0f ); // 16	Scarecrows

		AddInfo ( 30.0f, 	0.76f , 2.0f, 	10.0f); // 17 Guardian Colossus
		AddInfo ( 22.0f, 	0.90f , 1.8f, 	8.0f ); // 18	Djinn Lord
		AddInfo ( 24.0f, 	3.00f , 2.1f, 	9.0f ); // 19 King Crab
		AddInfo ( 26.0f, 	1.20f , 2.4f, 	11.0f); // 20 Sand Golem
		AddInfo ( 30.0f, 	1.20f , 2.2f, 	10.0f); // 21	Tomy
		AddInfo ( 24.0f, 	1.10f , 1.8f, 	12.0f); // 22 Sorceress

		AddInfo ( 40.0f, 	2.8f , 	4.0f, 	15.0f); // 23	Dragon
		AddInfo ( 35.0f, 	1.20f , 3.2f, 	15.0f); // 24	Demon
	}

	void AddInfo( float Hp, float Speed, float Power, float Exp )
	{
		EnemySeed info = new EnemySeed ();
		info.Hp_Rate 	 = Hp;
		info.Speed_Rate  = Speed;
		info.Power_Rate  = Power;
		info.Exp_Rate	 = Exp;
		listInfo.Add ( info );
	}

	public void MakeEnemy()
	{
		while (true) 
		{
			int seed = Random.Range( 0, listEnemys.Count );
			Vector3 position = Vector3.zero;
			float randomX = Random.Range( -10.0f, 10.0f );
			float randomZ = Random.Range( -10.0f, 10.0f );
			position.x += randomX;
			position.y = 0;
			position.z += randomZ;
			
			// A random horizontal direction scaled to 16 places the spawn on a ring of radius 16
			// around the player; the loop retries until that point is on the nav mesh.
			Vector3 normal = position.normalized;
			normal *= 16.0f;
			normal += PlayerControl.instance.transform.position;
			if(DynamicMapMaker.instance.CheckOnNavMesh( normal ))
			{
				GameObject obj = GameObject.Instantiate ( listEnemys [ seed ] ) as GameObject;
				AIBase ai = obj.GetComponent<AIBase>();
				ai.Boss = false;
				// Adds the saved stage level offset, or nothing when no InGameData exists.
				ai.Level = StageLevel + (InGameData.instance != null ? InGameData.instance.data.stageLevel : 0);
				// Parenting under InsMonsters makes the clone count toward the live-monster
				// limits.
				obj.transform.parent = InsMonsters.transform;
				obj.transform.position = normal;
				obj.active = true;
				break;
			}
		}
	}

	/// <summary>
	/// Unlike MakeEnemy, this takes its prefabs from the caller and picks any point in a 20 by 20
	/// square centred on the player.
	/// </summary>
	public void MakeEnemyNearPlayer( List<GameObject> privateEnemy )
	{
		while (true) 
		{
			int seed = Random.Range( 0, privateEnemy.Count );
			Vector3 position = PlayerControl.instance.transform.position;
			float randomX = Random.Range( -10.0f, 10.0f );
			float randomZ = Random.Range( -10.0f, 10.0f );
			position.x += randomX;
			position.z += randomZ;
			
			if(DynamicMapMaker.instance.CheckOnNavMesh( position ))
			{
				GameObject obj = GameObject.Instantiate ( privateEnemy [ seed ] ) as GameObject;
				AIBase ai = obj.GetComponent<AIBase>();
				ai.Boss = false;
				ai.Level = StageLevel + (InGameData.instance != null ? InGameData.instance.data.stageLevel : 0);
				obj.transform.parent = InsMonsters.transform;
				obj.transform.position = position;
				obj.active = true;
				break;
			}
		}
	}

	/// <summary>
	/// Places the clone like MakeEnemy does, but marks it as a boss and returns it so
	/// StartMakeEnemy can watch its Hp.
	/// </summary>
	public GameObject MakeBoss()
	{
		GameObject obj = null;
		while (true) 
		{
			int seed = Random.Range( 0, listEnemys.Count );
			Vector3 position = Vector3.zero;
			float randomX = Random.Range( -10.0f, 10.0f );
			float randomZ = Random.Range( -10.0f, 10.0f );
			position.x += randomX;
			position.y = 0;
			position.z += randomZ;
			
			Vector3 normal = position.normalized;
			normal *= 16.0f;
			normal += PlayerControl.instance.transform.position;
			if(DynamicMapMaker.instance.CheckOnNavMesh( normal ))
			{
				GameObject make = GameObject.Instantiate ( listEnemys [ seed ] ) as GameObject;
				AIBase ai = make.GetComponent<AIBase>();
				ai.Boss = true;
				ai.Level = StageLevel + (InGameData.instance != null ? InGameData.instance.data.stageLevel : 0);
				make.transform.parent = InsMonsters.transform;
				make.transform.position = normal;
				make.active = true;
				obj = make;
				break;
			}
		}
		return obj;
	}
}
