using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A quad tree that divides a square area down to a minimum size
/// and keeps the generated points in its bottom zones.
/// </summary>
public class QuadZone
{
	//vars for tree link
	public QuadZone[] subZone;

	//std of tree Size
	public Vector2 start;
	public float quadSize;

	public List<Vector3> listGenPoint;
	
	public QuadZone(Vector2 startPosition, float Size, float minSize)
	{
		start = startPosition;
		quadSize = Size;
		
		if(Size > minSize)
		{
			//If that is not our minimum size. then division tree
			subZone = new QuadZone[4];
			float half = Size/2.0f;
			Vector2 lt = startPosition;
			Vector2 rt = startPosition;
			rt.x += half;
			Vector2 lb = startPosition;
			lb.y += half;
			Vector2 rb = startPosition;
			rb.x += half;
			rb.y += half;
			
			subZone[0] = new QuadZone( lt, half ,minSize);
			subZone[1] = new QuadZone( rt, half ,minSize);
			subZone[2] = new QuadZone( lb, half ,minSize);
			subZone[3] = new QuadZone( rb, half ,minSize);
		}
		
		
	}
	/// <summary>
	/// insert data
	/// </summary>
	/// <param name="position">Position to Insert.</param>
	public void InsertPoint(Vector3 position)
	{
		if(CheckInsert(position))//check inster
		{
			if(subZone != null)
			{
				subZone[0].InsertPoint(position);
				subZone[1].InsertPoint(position);
				subZone[2].InsertPoint(position);
				subZone[3].InsertPoint(position);
			}
			else
			{
				//여기는 가장 하단의 격백이다.
				//여기에 좌표를 셋팅한다.
				if(listGenPoint == null)
				{
					listGenPoint = new List<Vector3>();
					CroodMaker.instance.bottomQuad.Add(this);
				}

				listGenPoint.Add(position);
			}
		}
	}

	/// <summary>
	/// Checks the override.
	/// </summary>
	/// <returns><c>true</c>, if override was checked, <c>false</c> otherwise.</returns>
	/// <param name="position">Position.</param>
	public bool CheckOverRide(Vector3 position)
	{
		bool returnVar = false;

		// Zones are widened by the 15 units kept between points, so points just over a zone's
		// border are checked too.
		if(start.x - 15.0f < position.x && start.x + quadSize + 15.0f >= position.x
		&& start.y - 15.0f < position.z && start.y + quadSize + 15.0f >= position.z)
		{
			if(listGenPoint != null)
			{
				for(int i=0;i<listGenPoint.Count;i++)
				{
					if((position-listGenPoint[i]).magnitude < 15.0f)
					{
						returnVar = true;
					}
				}
			}
			else 
			if(subZone != null)
			{
				
				if(subZone[0].CheckOverRide(position))
				{
					returnVar = true;
				}
				if(subZone[1].CheckOverRide(position))
				{
					returnVar = true;
				}
				if(subZone[2].CheckOverRide(position))
				{
					returnVar = true;
				}
				if(subZone[3].CheckOverRide(position))
				{
					returnVar = true;
				}
				

			}
		}

		return returnVar;
	}

	/// <summary>
	/// Checks the input.
	/// </summary>
	/// <returns><c>true</c>, if input was checked, <c>false</c> otherwise.</returns>
	/// <param name="position">Position.</param>
	private bool CheckInsert(Vector3 position)
	{
		if(start.x < position.x && start.x + quadSize >= position.x 
		&& start.y < position.z && start.y + quadSize >= position.z ) 
		{
			return true;
		}
		return false;
	}
}

public class CroodMaker : MonoBehaviour
{
	public static CroodMaker instance = null;
	public GameObject MapRoots = null;
	public GameObject cube = null;
	public GameObject cubeRoot = null;

	List<Vector3> listMapPoint = new List<Vector3>();
	List<MeshCollider> listMapCollider = new List<MeshCollider>();

	List<Vector3> listGenPoint = new List<Vector3>();
	public QuadZone quadTree = new QuadZone(Vector3.zero,10000.0f, 100.0f);

	public List<QuadZone> bottomQuad = new List<QuadZone>();
	// Use this for initialization
	void Start () {
		if(CroodMaker.instance == null)
		{
			instance = this;
			StartCoroutine(postStart());
		}
	}
	public void OnDestroy()
	{
		instance = null;
	}
	IEnumerator postStart()
	{
		yield return null;
		int end = MapRoots.transform.GetChildCount();
		
		for(int i=0;i < end; i++)
		{
			GameObject childRoot = MapRoots.transform.GetChild(i).gameObject;
			listMapPoint.Add(childRoot.transform.position);
			listMapCollider.Add(childRoot.GetComponent<MeshCollider>());
		}
	
		
		for(int i=0;i < end; i++)
		{
			Vector3 center = listMapPoint[i];
			for(int j=-25;j <= 25; j++ )
			{
				for(int k=-25;k <= 25; k ++)
				{
					Vector3 genPoint = center;
					genPoint.x += j * 20.0f;
					genPoint.z += k * 20.0f;
					
					if(CheckOnNavMesh(genPoint))
					{
						if(quadTree.CheckOverRide(genPoint))
						{
							continue;
						}
						listGenPoint.Add(genPoint);
						quadTree.InsertPoint(genPoint);
					}
				}
			}
		}

		yield return null;

		
		Debug.Log("Finish");
	}
	public bool CheckOnNavMesh(Vector3 position)
	{
		Vector3 checkPos = position;
		checkPos.y += 10.0f;
		Vector3 checkPos2 = position;
		checkPos2.y -= 10.0f;
		Ray ray = new Ray(checkPos, Vector3.down);
		RaycastHit hit;
		for(int i=0;i < listMapCollider.Count; i++)
		{
			if(listMapCollider[i].Raycast(ray,out hit, 1000.0f))
			{
				return true;
			}
		}
		
		return false;
	}
	public bool CheckOverRideCrood(Vector3 position)
	{
		for(int i=0;i < listGenPoint.Count;i++)
		{
			if((position - listGenPoint[i]).magnitude < 10.0f)
			{
				return false;
			}
		}
		return true;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
