using System;
using UnityEngine;
using Xunit;

// Issue 16: the spawn-point quad tree.
public class SceneHelperTests : IDisposable
{
	public SceneHelperTests()
	{
		Engine.Reset();
		Engine.Log = s => { };
	}

	public void Dispose()
	{
		Engine.Reset();
		Engine.Log = Console.WriteLine;
	}

	[Fact]
	public void QuadTreeKeepsGroundPointsApartInItsBottomZones()
	{
		// two 50x50 grounds 10 units apart inside one bottom zone: the second one's grid points (every 20 units) all lie
		// within 15 units of the first one's, so only the first one's 3x3 points are kept
		GameObject roots = new GameObject("MapRoots");
		foreach (float x in new[] { 500f, 510f })
		{
			GameObject ground = new GameObject("Ground");
			ground.transform.parent = roots.transform;
			ground.transform.position = new Vector3(x, 0, 500);
			ground.transform.localScale = new Vector3(50, 1, 50);
			ground.AddComponent<MeshCollider>();
		}
		CroodMaker maker = new GameObject("CroodMaker").AddComponent<CroodMaker>();
		maker.MapRoots = roots;
		Engine.Run(0.1f);

		QuadZone zone = Assert.Single(maker.bottomQuad);
		Assert.Equal(78.125f, zone.quadSize);
		Assert.Equal(9, zone.listGenPoint.Count);
		foreach (Vector3 p in zone.listGenPoint)
		{
			Assert.InRange(p.x, zone.start.x, zone.start.x + zone.quadSize);
			Assert.InRange(p.z, zone.start.y, zone.start.y + zone.quadSize);
		}
		Assert.True(maker.quadTree.CheckOverRide(new Vector3(510, 0, 510)));
		Assert.False(maker.quadTree.CheckOverRide(new Vector3(600, 0, 500)));
		Assert.False(maker.CheckOverRideCrood(new Vector3(500, 0, 500)));
		Assert.True(maker.CheckOverRideCrood(new Vector3(550, 0, 550)));
	}
}
