/*
 * Builds a random level for the current type. Init runs makeTotalProcess in the same frame, and
 * lateStart then sets music and weather one frame later. makeTotalProcess clones one active ground
 * child for the theme and keeps its MeshCollider in collider. It then spins this object to a
 * random Y angle and moves the player to a random spot over that ground. Next it gathers the
 * active template children into lists, and each make method scatters clones around the ground's
 * world position. A spot is kept only where downward raycasts hit collider, and the template
 * holders are deactivated afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DynamicMapMaker : MonoBehaviour
{

    /// <summary>
    /// Set by the first Start that finds it empty and cleared in OnDestroy; later instances leave
    /// it unchanged.
    /// </summary>
    public static DynamicMapMaker instance;

    /// <summary>
    /// Cast to int, it indexes Ground, GrassRoot, FlowerRoot, MushroomRoot, TreeRoot, ShrineRoot,
    /// RockRoot and BuildingRoot, so each of those arrays needs an entry at that index. It also
    /// picks the music and weather in lateStart.
    /// </summary>
    public MAPTYPE type;

    /// <summary>
    /// Each Min/Max pair goes to Random.Range(int, int), whose upper bound is exclusive: Min 10 and
    /// Max 20 gives 10 to 19 attempts. Attempts that fail the raycast test are dropped, so fewer
    /// objects may appear.
    /// </summary>
    public int GrassMin;
    public int GrassMax;
    public int TreeMin;
    public int TreeMax;
    public int ShrineMin;
    public int ShrineMax;
    public int RockMin;
    public int RockMax;
    public int OthersMin;
    public int OthersMax;
    public int BuildMin;
    public int BuildMax;

    /// <summary>
    /// For each theme, the children of these holders that are active at gather time become
    /// templates to clone.
    /// </summary>
    public GameObject[] GrassRoot;
    public GameObject[] FlowerRoot;
    public GameObject[] MushroomRoot;
    public GameObject[] BushRoot;
    public GameObject[] TreeRoot;
    public GameObject[] ShrineRoot;
    public GameObject[] RockRoot;
    /// <summary>
    /// A single holder used for every theme, not indexed by type.
    /// </summary>
    public GameObject OthersRoot;
    public GameObject[] BuildingRoot;
    public GameObject[] HouseRoot;

    /// <summary>
    /// For each theme, one active child is cloned to become the playable ground.
    /// </summary>
    public GameObject[] Ground;
    public GameObject GroundRoot;
    public GameObject DynamicRoot;

    public GameObject EnvironmentRoot;


    public GameObject DynamicCroodRoot;
    /// <summary>
    /// Parent of every scattered clone. Positions are assigned as local values, so they are
    /// relative to this transform.
    /// </summary>
    public GameObject InsObj;
    /// <summary>
    /// makeTotalProcess fills these lists and nothing here clears them, so each further run appends
    /// the same templates again.
    /// </summary>
    public List<GameObject> listGrass = new List<GameObject>();
    public List<GameObject> listTree = new List<GameObject>();
    public List<GameObject> listShrine = new List<GameObject>();
    public List<GameObject> listRocks = new List<GameObject>();
    public List<GameObject> listOther = new List<GameObject>();
    public List<GameObject> listBuilding = new List<GameObject>();

    /// <summary>
    /// MeshCollider of the cloned ground, set in makeTotalProcess; every placement test raycasts
    /// against it alone.
    /// </summary>
    public MeshCollider collider;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Sets timeScale to 1 and the speed a pause goes back to to the stage's, builds the whole map
    /// synchronously, then starts lateStart for music and weather.
    /// </summary>
    public void Init()
    {
		Time.timeScale = 1;
		InGameData.resumeSpeed = InGameData.defaultSpeed;
        makeTotalProcess();
        StartCoroutine(lateStart());
    }

    IEnumerator lateStart()
    {
        // Waits one frame before touching SoundControl and EffectManager.
        yield return null;

        SoundControl.instance.SetBGM(type);
        // Each theme turns on one weather effect object. Only CURSE and CEMETERY enable thunder
        // and start the rain sound, and MAPLE and DESERT share Fall2. Any other type gets music
        // only.
        switch (type)
        {
            case MAPTYPE.NORMAL:
                EffectManager.instance.Fall1.active = true;
                EffectManager.instance.thunder.enabled = false;
                break;
            case MAPTYPE.CURSE:
                EffectManager.instance.RainBlack.active = true;
                EffectManager.instance.thunder.enabled = true;
                SoundControl.instance.SetRain();
                break;
            case MAPTYPE.CEMETERY:
                EffectManager.instance.Rain.active = true;
                EffectManager.instance.thunder.enabled = true;
                SoundControl.instance.SetRain();
                break;
            case MAPTYPE.SNOW:
                EffectManager.instance.Snow.active = true;
                EffectManager.instance.thunder.enabled = false;
                break;
            case MAPTYPE.RED:
                EffectManager.instance.SnowRed.active = true;
                EffectManager.instance.thunder.enabled = false;
                break;
            case MAPTYPE.MAPLE:
                EffectManager.instance.Fall2.active = true;
                EffectManager.instance.thunder.enabled = false;
                break;
            case MAPTYPE.DESERT:
                EffectManager.instance.Fall2.active = true;
                EffectManager.instance.thunder.enabled = false;
                break;


        }

    }

    public void OnDestroy()
    {
        instance = null;
    }

    void Update()
    {
    }

    /// <summary>
    /// Casts a single ray straight down from 10 units above position, up to 1000 units long,
    /// against the ground collider only. Ground lying up to 990 below position still counts, and a
    /// null collider counts as on ground.
    /// </summary>
    public bool CheckOnNavMesh(Vector3 position)
    {
        if (collider == null)
        {
            return true;
        }
        Vector3 vPos = position;
        vPos.y += 10f;

        Ray r = new Ray(vPos, Vector3.down);
        RaycastHit hit;
        if (collider.Raycast(r, out hit, 1000f))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Needs all four rays, offset 10 units along +x, -x, +z and -z, to hit the ground, and returns
    /// false at the first miss. This keeps a point at least 10 units inside the ground along each
    /// axis. Unlike the single-ray overload, it reads collider without a null check, so
    /// makeTotalProcess must have set it.
    /// </summary>
    public bool CheckOnNavMesh2(Vector3 position)
    {
        bool IsOnMesh = true;
        Vector3 vPos = position;
         vPos.x += 10f;
        vPos.y += 10f;

        Ray r = new Ray(vPos, Vector3.down);
        RaycastHit hit; 
        if (!collider.Raycast(r, out hit, 1000f)) { 
			IsOnMesh = false;
			return IsOnMesh;
        }

        vPos = position;
        vPos.x -= 10f;
        vPos.y += 10f;
        r = new Ray(vPos, Vector3.down);
        if (!collider.Raycast(r, out hit, 1000f)) { 
			IsOnMesh = false;
			return IsOnMesh;
        }

		vPos = position;
		vPos.z += 10f;
		vPos.y += 10f;

		r = new Ray(vPos, Vector3.down);
        if (!collider.Raycast(r, out hit, 1000f))
        {
			IsOnMesh = false;
			return IsOnMesh;
        }

		vPos = position;
		vPos.z -= 10f;
		vPos.y += 10f;

		r = new Ray(vPos, Vector3.down);
        if (!collider.Raycast(r, out hit, 1000f))
        {
			IsOnMesh = false;
			return IsOnMesh;
        }

		return IsOnMesh;
    }

    /// <summary>
    /// The same four-ray test as CheckOnNavMesh2, with 8-unit offsets and a caller-supplied
    /// collider.
    /// </summary>
    public bool CheckOnNavMesh(MeshCollider coll, Vector3 position)
    {
        bool IsOnMesh = true;
        Vector3 vPos = position;
        vPos.x += 8f;
        vPos.y += 10f;

        Ray r = new Ray(vPos, Vector3.down);
        RaycastHit hit;
        if (!coll.Raycast(r, out hit, 1000f))
        { 
			IsOnMesh = false;
			return IsOnMesh;
        }

        vPos = position;
        vPos.x -= 8f;
        vPos.y += 10f;
        r = new Ray(vPos, Vector3.down);
        if (!coll.Raycast(r, out hit, 1000f))
        { 
			IsOnMesh = false;
			return IsOnMesh;
        }

        vPos = position;
        vPos.z += 8f;
        vPos.y += 10f;

        r = new Ray(vPos, Vector3.down);
        if (!coll.Raycast(r, out hit, 1000f))
        {
			IsOnMesh = false;
			return IsOnMesh;
        }

        vPos = position;
        vPos.z -= 8f;
        vPos.y += 10f;

        r = new Ray(vPos, Vector3.down);
        if (!coll.Raycast(r, out hit, 1000f))
        {
			IsOnMesh = false;
			return IsOnMesh;
        }
  

        return IsOnMesh;
    }

    public void makeTotalProcess()
    {

        // Theme index shared by all the per-theme arrays below.
        int theme = (int)type;
        // The exclusive upper bound makes any child index possible. A ground holder with no
        // children gives 0, and GetChild(0) then throws.
        int i = Random.Range(0, Ground[theme].transform.GetChildCount());
        // Inactive children are not grounds to pick: draw again until an active one comes up.
        while (!Ground[theme].transform.GetChild(i).gameObject.active)
            i = Random.Range(0, Ground[theme].transform.GetChildCount());
        Vector3 pos = Vector3.zero;
        // The chosen child is active, so a ground is cloned and collider set; later steps read
        // collider.gameObject.
        if (Ground[theme].transform.GetChild(i).gameObject.active)
        {
            // The clone is parented to this object and placed at local (0, -1.5, 0).
            GameObject go = Instantiate(Ground[theme].transform.GetChild(i).gameObject);
			collider = go.GetComponent<MeshCollider>();
			go.transform.parent = transform;
			Vector3 vec = go.transform.localPosition;
            vec.x = 0;
            vec.y = -1.5f;
            vec.z = 0;
            go.transform.localPosition = vec;
            float rand = Random.Range(0f, 360f);
            Vector3 randVec = Vector3.zero;
            randVec.y = rand;

            // Rotating this object also turns the cloned ground under it, so the player test below
            // sees the rotated collider.
            transform.localEulerAngles = randVec;

            // pos starts at zero, so the origin is tried first. After that, x and z are drawn in
            // ±1000 until the downward ray hits, and the loop has no exit while the ground covers
            // none of the sampled points.
            while (!CheckOnNavMesh(pos))
            {
                pos.x = Random.Range(-1000f, 1000f);
                pos.z = Random.Range(-1000f, 1000f);
            }

            // Assigned as a local position, although the test treated it as a world point. The two
            // agree only when the player's parent sits at the origin without rotation or scale.
            PlayerControl.instance.transform.localPosition = pos;
            go.isStatic = true;
        }

        GroundRoot.active = false;

        // Grass, flowers and mushrooms all go into listGrass, so each active template among them
        // has an equal chance of being picked.
        for (int j = 0; j < GrassRoot[theme].transform.GetChildCount(); j++)
        {
            if (GrassRoot[theme].transform.GetChild(j).gameObject.active)
            {
                listGrass.Add(GrassRoot[theme].transform.GetChild(j).gameObject);
            }
        }

        for (int j = 0; j < FlowerRoot[theme].transform.GetChildCount(); j++)
        {
            if (FlowerRoot[theme].transform.GetChild(j).gameObject.active)
            {
                listGrass.Add(FlowerRoot[theme].transform.GetChild(j).gameObject);
            }
        }

        for (int j = 0; j < MushroomRoot[theme].transform.GetChildCount(); j++)
        {
            if (MushroomRoot[theme].transform.GetChild(j).gameObject.active)
            {
                listGrass.Add(MushroomRoot[theme].transform.GetChild(j).gameObject);
            }
        }

        for (int j = 0; j < TreeRoot[theme].transform.GetChildCount(); j++)
        {
            if (TreeRoot[theme].transform.GetChild(j).gameObject.active)
            {
                listTree.Add(TreeRoot[theme].transform.GetChild(j).gameObject);
            }
        }

        for (int j = 0; j < ShrineRoot[theme].transform.GetChildCount(); j++)
        {
            if (ShrineRoot[theme].transform.GetChild(j).gameObject.active)
            {
                listShrine.Add(ShrineRoot[theme].transform.GetChild(j).gameObject);
            }
        }

        for (int j = 0; j < RockRoot[theme].transform.GetChildCount(); j++)
        {
            if (RockRoot[theme].transform.GetChild(j).gameObject.active)
            {
                listRocks.Add(RockRoot[theme].transform.GetChild(j).gameObject);
            }
        }

        // Other props come from the shared OthersRoot, whatever the theme.
        for (int j = 0; j < OthersRoot.transform.GetChildCount(); j++)
        {
            if (OthersRoot.transform.GetChild(j).gameObject.active)
            {
                listOther.Add(OthersRoot.transform.GetChild(j).gameObject);
            }
        }

		for (int j = 0; j < BuildingRoot[theme].transform.GetChildCount(); j++)
		{
			if (BuildingRoot[theme].transform.GetChild(j).gameObject.active)
			{
				listBuilding.Add(BuildingRoot[theme].transform.GetChild(j).gameObject);
			}
		}

        collider.gameObject.isStatic = true;

		// Every scatter area is centred on the cloned ground's world position.
		pos = collider.transform.position;

        makeGrass(pos);
        makeTree(pos);
        makeRock(pos);
        makeShirine(pos);
        makeOthers(pos);
        makeBuilding(pos);

        // Clones live under InsObj, so hiding the template holders leaves only the placed copies
        // visible.
        DynamicRoot.active = false;

        GroundRoot.active = false;
				// Asks Unity to release assets that nothing references any more.
				Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Tries count random points within ±1000 on x and z around the ground, using the single-ray
    /// test. Each hit clones a random template, adds a 0–360° turn about Z and multiplies its scale
    /// by 1 to 1.25. A template at scale 2 with a draw of 1.1 ends up at 2.2.
    /// </summary>
    public void makeGrass(Vector3 position)
    {
        if (listGrass.Count == 0)
        {
            return;
        }

        int count = Random.Range(GrassMin, GrassMax);

        for (int i = 0; i < count; i++)
        {
            Vector3 vPos = Vector3.zero;
			vPos = collider.gameObject.transform.position;
            vPos.x += Random.Range(-1000f, 1000f);
            // Height is fixed at -1 for every piece, whatever the ground shape. The test ray
            // therefore starts at y 9.
            vPos.y = -1f;
            vPos.z += Random.Range(-1000f, 1000f);

            // A missed point is dropped, not redrawn, so count is an upper bound.
            if (CheckOnNavMesh(vPos))
            {
                float rand = Random.Range(0f, 360f);
                Vector3 vRand = Vector3.zero;
                vRand.z = rand;

                float randScale = Random.Range(1f, 1.25f);

                int j = Random.Range(0, listGrass.Count);

                GameObject go = Instantiate(listGrass[j]);
                // The parent is set before the local values, so rotation, position and scale are
                // relative to InsObj.
                go.transform.parent = InsObj.transform;
                Vector3 vEul = go.transform.localEulerAngles;
                vEul += vRand;
                go.transform.localEulerAngles = vEul;
                go.transform.localPosition = vPos;
                Vector3 vScale = go.transform.localScale;
                vScale *= randScale;
                go.transform.localScale = vScale;

                go.isStatic = true;
            }


        }




    }

    /// <summary>
    /// Samples a tighter ±500 area and uses the four-ray test, so a tree is placed only at least 10
    /// units inside the ground edge along each axis. Otherwise it clones, turns and scales like
    /// makeGrass.
    /// </summary>
    public void makeTree(Vector3 position)
    {
        if (listTree.Count == 0)
        {
            return;
        }

        int count = Random.Range(TreeMin, TreeMax);

        for (int i = 0; i < count; i++)
        {
            Vector3 vPos = Vector3.zero;

			vPos = collider.gameObject.transform.position;

			vPos.x += Random.Range(-500f, 500f);
            vPos.y = -1f;
            vPos.z += Random.Range(-500f, 500f);



            if (CheckOnNavMesh2(vPos))
            {

                float rand = Random.Range(0f, 360f);
                Vector3 vRand = Vector3.zero;
                vRand.z = rand;

                float randScale = Random.Range(1f, 1.25f);

                int j = Random.Range(0, listTree.Count);

                GameObject go = Instantiate(listTree[j]);
                go.transform.parent = InsObj.transform;
                Vector3 vEul = go.transform.localEulerAngles;
                vEul += vRand;
                go.transform.localEulerAngles = vEul;
                go.transform.localPosition = vPos;
                Vector3 vScale = go.transform.localScale;
                vScale *= randScale;
                go.transform.localScale = vScale;

                go.isStatic = true;
            }


        }




    }

    /// <summary>
    /// Same area, four-ray test and random turn and scale as makeTree, drawing from the rock
    /// templates.
    /// </summary>
    public void makeRock(Vector3 position)
    {
        if (listRocks.Count == 0)
        {
            return;
        }

        int count = Random.Range(RockMin, RockMax);

        for (int i = 0; i < count; i++)
        {
            Vector3 vPos = Vector3.zero;
			vPos = collider.gameObject.transform.position;
			vPos.x += Random.Range(-500f, 500f);
            vPos.y = -1f;
            vPos.z += Random.Range(-500f, 500f);



            if (CheckOnNavMesh2(vPos))
            {
                float rand = Random.Range(0f, 360f);
                Vector3 vRand = Vector3.zero;
                vRand.z = rand;

                float randScale = Random.Range(1f, 1.25f);

                int j = Random.Range(0, listRocks.Count);

                GameObject go = Instantiate(listRocks[j]);
                go.transform.parent = InsObj.transform;
                Vector3 vEul = go.transform.localEulerAngles;
                vEul += vRand;
                go.transform.localEulerAngles = vEul;
                go.transform.localPosition = vPos;
                Vector3 vScale = go.transform.localScale;
                vScale *= randScale;
                go.transform.localScale = vScale;

                go.isStatic = true;
            }


        }




    }

    /// <summary>
    /// The tightest area, ±250, keeps shrines near the centre of the ground; it uses the four-ray
    /// test.
    /// </summary>
    public void makeShirine(Vector3 position)
    {
        if (listShrine.Count == 0)
        {
            return;
        }

        int count = Random.Range(ShrineMin, ShrineMax);

        for (int i = 0; i < count; i++)
        {
            Vector3 vPos = Vector3.zero;
            vPos = collider.gameObject.transform.position;
            vPos.x += Random.Range(-250f, 250f);
            vPos.y = -1f;
            vPos.z += Random.Range(-250f, 250f);




            // Unlike the player loop, a failed point is not retried.
            if (CheckOnNavMesh2(vPos))
            {
                float rand = Random.Range(0f, 360f);
                Vector3 vRand = Vector3.zero;
                vRand.z = rand;

                float randScale = Random.Range(1f, 1.25f);

                int j = Random.Range(0, listShrine.Count);

                GameObject go = Instantiate(listShrine[j]);
                go.transform.parent = InsObj.transform;
                Vector3 vEul = go.transform.localEulerAngles;
                vEul += vRand;
                go.transform.localEulerAngles = vEul;
                go.transform.localPosition = vPos;
                Vector3 vScale = go.transform.localScale;
                vScale *= randScale;
                go.transform.localScale = vScale;

                go.isStatic = true;
            }


        }




    }

    /// <summary>
    /// Uses the shared other-prop templates in a ±500 area with the four-ray test.
    /// </summary>
    public void makeOthers(Vector3 position)
    {
        if (listOther.Count == 0)
        {
            return;
        }

        int count = Random.Range(OthersMin, OthersMax);

        for (int i = 0; i < count; i++)
        {
            Vector3 vPos = Vector3.zero;
			vPos = collider.gameObject.transform.position;
			vPos.x += Random.Range(-500f, 500f);
            vPos.y = -1f;
            vPos.z += Random.Range(-500f, 500f);


            if (CheckOnNavMesh2(vPos))
            {
                float rand = Random.Range(0f, 360f);
                Vector3 vRand = Vector3.zero;
                vRand.z = rand;

                float randScale = Random.Range(1f, 1.25f);

                int j = Random.Range(0, listOther.Count);

                GameObject go = Instantiate(listOther[j]);
                go.transform.parent = InsObj.transform;
                Vector3 vEul = go.transform.localEulerAngles;
                vEul += vRand;
                go.transform.localEulerAngles = vEul;
                go.transform.localPosition = vPos;
                Vector3 vScale = go.transform.localScale;
                vScale *= randScale;
                go.transform.localScale = vScale;

                go.isStatic = true;
            }


        }




    }

    /// <summary>
    /// Buildings use the ±500 area and four-ray test. Scale 1 to 1.25 and the Z turn are applied as
    /// for the other props.
    /// </summary>
    public void makeBuilding(Vector3 position)
    {
        if (listBuilding.Count == 0)
        {
            return;
        }

        int count = Random.Range(BuildMin, BuildMax);

        for (int i = 0; i < count; i++)
        {
            Vector3 vPos = Vector3.zero;
			vPos = collider.gameObject.transform.position;
			vPos.x += Random.Range(-500f, 500f);
            vPos.y = -1f;
            vPos.z += Random.Range(-500f, 500f);

            // The edge margin from the four rays is 10 units no matter how large the building
            // template is.
            if (CheckOnNavMesh2(vPos))
            {
                float rand = Random.Range(0f, 360f);
                Vector3 vRand = Vector3.zero;
                vRand.z = rand;

                float randScale = Random.Range(1f, 1.25f);

                int j = Random.Range(0, listBuilding.Count);

                GameObject go = Instantiate(listBuilding[j]);
                go.transform.parent = InsObj.transform;
                Vector3 vEul = go.transform.localEulerAngles;
                vEul += vRand;
                go.transform.localEulerAngles = vEul;
                go.transform.localPosition = vPos;
                Vector3 vScale = go.transform.localScale;
                vScale *= randScale;
                go.transform.localScale = vScale;

                go.isStatic = true;
            }
        }
    }


}
