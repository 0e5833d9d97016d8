/*
 * Tests for the animation library. They load animation tables either from the resources folder as
 * shipped or from a set that Write puts in a temporary folder, drive AnimationPlayerEX with
 * Process, and check frame indices, interpolated draw, rectangle and flag values, end and loop
 * behaviour, child animations, easing, rectangle containment and a UI animation's state changes
 * under Engine.Step. xUnit builds a new instance for each test, so every test gets its own folder
 * name and a freshly reset engine holding both graphic managers. Dispose resets the engine again
 * and re-reads Settings, so a redirected resources folder never carries over to the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Issue 15: the 2D animation library, on the placeholder data the game ships (Resources/ani: animation 1, a blank
// sprite sliding (0,0) -> (40,20) in 4 frames, back in 2) or on a set written here in the layout AnimationTable reads.
public class AnimationTests : IDisposable
{
	/// <summary>
	/// Stored as an int because Key writes each easing type as a 4-byte integer field.
	/// </summary>
	const int NOR = (int)DataType.INTERPOLATION.NOR;
	/// <summary>
	/// A unique folder per test instance, so tests never share files; it is only created when Write
	/// runs.
	/// </summary>
	readonly string resources = Path.Combine(Path.GetTempPath(), "anitest-" + Guid.NewGuid().ToString("N"));

	public AnimationTests()
	{
		// Reset comes first so that the managers and their instances belong to this test; the Step
		// runs one engine frame before any test body uses GraphicManagerFront.instance.
		Engine.Reset();
		new GameObject("GraphicManagerFront").AddComponent<GraphicManagerFront>();
		new GameObject("GraphicManagerBack").AddComponent<GraphicManagerBack>();
		Engine.Step();
	}

	public void Dispose()
	{
		Engine.Reset();
		// Load assigns resourcesDir from GAME_RESOURCES again, which drops the temporary folder
		// that Write set, so later tests read the shipped data.
		Settings.Load();
		if (Directory.Exists(resources))
			Directory.Delete(resources, true);
	}

	// Reads the set written here instead: ani 1 as shipped, each key with an attack rectangle and flag 1 following it;
	// ani 2: (0,0) -> (10,0) in 2 frames, back in 2. ani 3: one key of 3 frames holding a child (ani 2, sprite 9, connect id 4).
	void Write()
	{
		MemoryStream table = new MemoryStream(), data = new MemoryStream();
		BinaryWriter t = new BinaryWriter(table), w = new BinaryWriter(data);
		// The table is a count followed by an (id, byte offset) pair per animation. The offset is
		// read from data.Position before that animation's bytes are written, so it is where the
		// animation starts in animations.bytes. Each animation then begins with its id and its key
		// count.
		t.Write(3);
		// Two keys, 4 frames at (0,0) and 2 frames at (40,20), give 6 interpolated frames: 0, 10,
		// 20, 30 towards the second key, then 40 and 20 back towards the first.
		t.Write(1); t.Write((int)data.Position); w.Write(1); w.Write(2); Key(w, 4, 0, 0); Key(w, 2, 40, 20);
		t.Write(2); t.Write((int)data.Position); w.Write(2); w.Write(2); Key(w, 2, 0, 0); Key(w, 2, 10, 0);
		t.Write(3); t.Write((int)data.Position); w.Write(3); w.Write(1); Key(w, 3, 5, 5, 9, 2, 4);
		Directory.CreateDirectory(Path.Combine(resources, "ani"));
		File.WriteAllBytes(Path.Combine(resources, "ani", "tables.bytes"), table.ToArray());
		File.WriteAllBytes(Path.Combine(resources, "ani", "animations.bytes"), data.ToArray());
		// Must run before GetAnimation, which is why the tests that need this set call Write
		// first.
		Settings.ResourcesDir = resources;
	}

	// One key frame: a draw object, an attack rectangle (10x10) and flag 1, all at (x, y), easing NOR.
	static void Key(BinaryWriter w, int length, float x, float y, int sprite = 7, int child = -1, int connect = 0)
	{
		// BinaryWriter writes ints and floats as 4 little-endian bytes and bools as 1 byte. The
		// order must match what AnimationTable reads exactly, since one moved field shifts
		// everything after it.
		w.Write(length); w.Write(1);
		w.Write(sprite); w.Write(x); w.Write(y); w.Write(new byte[] { 255, 255, 255, 255 });
		w.Write(0f); w.Write(0f); w.Write(0f); w.Write(1f); w.Write(1f);
		w.Write(0); w.Write(0); w.Write(0); w.Write(NOR); w.Write(true); w.Write(connect);
		// A bool saying whether a child exists comes first; the child id is written either way, -1
		// when there is none.
		w.Write(child != -1); w.Write(child); w.Write(true);
		// The rectangle and flag positions are cast to int, so a fractional x or y would be
		// truncated; the keys used here are all whole numbers.
		w.Write(1); w.Write((int)x); w.Write((int)y); w.Write(10); w.Write(10); w.Write(NOR); w.Write(-1);
		w.Write(0);
		w.Write(1); w.Write(1); w.Write((int)x); w.Write((int)y); w.Write(NOR);
	}

	/// <summary>
	/// Takes the first draw object of the interpolated frame the player is on; the casts throw if
	/// the loaded frame holds other types.
	/// </summary>
	static DrawObjectEX Drawn(AnimationPlayerEX player)
	{
		return (DrawObjectEX)((FrameEX)player.animation.interpolateFrames[player.frameIndex]).drawObjects[0];
	}

	[Fact]
	public void LoadedAnimationPlaysToTheEndThroughInterpolatedFrames()
	{
		Write();
		AnimationPlayerEX player = new AnimationPlayerEX(GraphicManagerFront.instance.GetAnimation("ani", 1), true);
		player.Play(false);
		// The x value at each of the six frames; y is always half of x because the keys run from
		// (0,0) to (40,20).
		float[] xs = { 0, 10, 20, 30, 40, 20 };
		for (int i = 0; i < xs.Length; i++)
		{
			Assert.Equal(i, player.frameIndex);
			Assert.Equal(xs[i], Drawn(player).position.x, 3);
			Assert.Equal(xs[i] / 2, Drawn(player).position.y, 3);
			Assert.Equal(xs[i], ((CollisionRectangleEX)player.GetCurrentAttackCollisions()[0]).rectangle.x);
			Assert.Equal(xs[i] / 2, ((FlagPointEX)player.GetCurrentFlagPoints()[0]).position.y, 3);
			Assert.NotNull(Drawn(player).pack);
			player.Process();
		}
		// Six Process calls step past the last frame, and without looping the player ends and
		// stops.
		Assert.True(player.IsEnd());
		Assert.False(player.IsPlaying());
		Assert.Null(GraphicManagerFront.instance.GetAnimation("ani", 99));
	}

	/// <summary>
	/// Every case eases from 0 to 10 at t = 0.5. NOR gives 5. ACC's 2.5 is 10 × 0.5², and SIN's
	/// 7.071 is 10 × sin 45°. NONE keeps the draw object at its start value 0 while the flag still
	/// reaches 5, so the two classes treat NONE differently.
	/// </summary>
	[Theory]
	[InlineData(DataType.INTERPOLATION.NONE, 0f, 5f)]
	[InlineData(DataType.INTERPOLATION.NOR, 5f, 5f)]
	[InlineData(DataType.INTERPOLATION.ACC, 2.5f, 2.5f)]
	[InlineData(DataType.INTERPOLATION.DCC, 7.404f, 7.404f)]
	[InlineData(DataType.INTERPOLATION.SIN, 7.071f, 7.071f)]
	public void EasingCurvesAtHalfway(DataType.INTERPOLATION type, float drawX, float flagX)
	{
		DrawObjectEX from = new DrawObjectEX(1), to = new DrawObjectEX(1);
		from.interpolationType = type;
		to.position = new Vector2(10, 0);
		Assert.Equal(drawX, from.CreateDrawObject(to, 0.5f).position.x, 3);
		FlagPointEX flag = new FlagPointEX(), next = new FlagPointEX();
		flag.interpolation = type;
		next.position = new Vector2(10, 0);
		Assert.Equal(flagX, flag.CreateInterpolation(next, 0.5f).position.x, 3);
	}

	[Fact]
	public void LoopBackwardFixedAndHeldLastFrame()
	{
		// No Write here, so this test reads the animation 1 shipped in the resources folder.
		AnimationPlayerEX player = new AnimationPlayerEX(GraphicManagerFront.instance.GetAnimation("ani", 1), true);
		player.Play(true);
		// Six steps with looping wrap from frame 5 back to 0 and mark a repeat start.
		for (int i = 0; i < 6; i++) player.Process();
		Assert.Equal(0, player.frameIndex);
		Assert.True(player.IsRepeatStart());
		Assert.True(player.IsPlaying());

		// With the second argument true, play starts at frame 5 and steps down: five steps reach
		// 0, and the sixth ends.
		player.Play(false, true);
		Assert.Equal(5, player.frameIndex);
		for (int i = 0; i < 5; i++) player.Process();
		Assert.Equal(0, player.frameIndex);
		Assert.False(player.IsEnd());
		player.Process();
		Assert.True(player.IsEnd());

		// With 2 as the third argument, the frame stays at 2 across the two Process calls.
		player.Play(false, false, 2);
		player.Process();
		player.Process();
		Assert.Equal(2, player.frameIndex);

		// After eight steps PlayEX sits on the last frame, 5, still playing and reporting a repeat
		// start.
		player.PlayEX(false);
		for (int i = 0; i < 8; i++) player.Process();
		Assert.Equal(5, player.frameIndex);
		Assert.True(player.IsRepeatStart());
		Assert.True(player.IsPlaying());
	}

	[Fact]
	public void ChildAnimationRunsLoopsAndStopsInsideItsParent()
	{
		Write();
		AnimationPlayerEX player = new AnimationPlayerEX(GraphicManagerFront.instance.GetAnimation("ani", 3), true);
		// Read from frame 0's draw object; ani 2 has two keys of 2 frames, hence 4 interpolated
		// frames.
		ChildAnimationEX child = Drawn(player).dummyAnimation;
		Assert.Equal(4, child.animation.interpolateFrames.Count);
		player.Play(true);
		// The child advances one frame per parent step and wraps after its fourth frame, while the
		// looping parent plays its single 3-frame key.
		int[] frames = { 0, 1, 2, 3, 0 };
		for (int i = 0; i < frames.Length; i++)
		{
			player.Process();
			Assert.Equal(frames[i], child.frameIndex);
		}
		DrawObjectEX inner = (DrawObjectEX)((FrameEX)child.animation.interpolateFrames[1]).drawObjects[0];
		// Frame 1 of ani 2 is halfway through the 2-frame move from 0 to 10.
		Assert.Equal(5f, inner.position.x, 3);
		Assert.NotNull(inner.pack);
		Texture2D face = new Texture2D(1, 1);
		// Connect id 4 matches the connect value written in ani 3's key, so the texture lands on
		// that draw object.
		player.SetCustomTexture(face, 4);
		Assert.Same(face, Drawn(player).customTexture);
		Assert.True(Drawn(player).dummyLoop);

		// Without looping, three steps leave the parent held on its last frame, 2, and the child
		// is stopped.
		player.Play(false);
		for (int i = 0; i < 3; i++) player.Process();
		Assert.Equal(2, player.frameIndex);
		Assert.False(child.isPlay);
	}

	[Fact]
	public void RectangleContainment()
	{
		CollisionRectangleEX hit = new CollisionRectangleEX();
		hit.rectangle = new Rect(0, 0, 10, 10);
		// A rectangle that partly overlaps counts as contained, as does one lying wholly inside; a
		// disjoint one does not.
		Assert.True(hit.IsContain(new Rect(5, 5, 10, 10)));
		Assert.False(hit.IsContain(new Rect(20, 20, 10, 10)));
		Assert.True(hit.IsContain(new Rect(2, 2, 3, 3)));
		Assert.True(hit.IsContain(new Vector2(5, 5)));
		Assert.True(hit.IsContain(new Vector2(100, 100), new Vector2(105, 105)));
		Assert.False(hit.IsContain(new Vector2(100, 100), new Vector2(5, 5)));
	}

	[Fact]
	public void UIExecuteRunsOnceThenBackToBasic()
	{
		GameObject panel = new GameObject("Panel");
		panel.transform.position = new Vector3(100, 50, 0);
		GameObject icon = new GameObject("Icon");
		// The parent setter keeps world position, so the icon's local position is set explicitly
		// afterwards.
		icon.transform.parent = panel.transform;
		icon.transform.localPosition = new Vector3(10, 20, 0);
		icon.AddComponent<UISprite>().depth = 4;
		UIAniplayerR ani = icon.AddComponent<UIAniplayerR>();
		ani.aniPath = "ani";
		ani.Basic = 1;
		ani.Execute = 1;
		ani.drawFront = true;
		UIStateR state = icon.AddComponent<UIStateR>();
		Engine.Step();
		Assert.Equal(UIStateR.STATE.BASIC, state.mSTATE);
		Assert.True(ani.IsPlaying());
		// work area 1280x720, drawn at (width/2 + parent x + local x, height - parent y - local y)
		GraphicManagerFront.DrawCall call = Assert.Single(GraphicManagerFront.instance.m_drawList);
		// 1280/2 + 100 + 10 = 750 and 720 − 50 − 20 = 650.
		Assert.Equal(750f, call.position.x, 3);
		Assert.Equal(650f, call.position.y, 3);
		// The depth comes from the UISprite on the same object.
		Assert.Equal(4f, call.depth, 3);

		state.SetExecute();
		// The Execute animation keeps the state in EXECUTE for five steps; the sixth step returns
		// it to BASIC and marks execution as ended.
		for (int i = 0; i < 5; i++)
		{
			Engine.Step();
			Assert.Equal(UIStateR.STATE.EXECUTE, state.mSTATE);
		}
		Engine.Step();
		Assert.Equal(UIStateR.STATE.BASIC, state.mSTATE);
		Assert.True(state.isExecuteEnded);
		Engine.Step();
		// One step after the return to BASIC, the basic animation is on frame 1.
		Assert.Equal(1, ani.GetCurrentFrame());
	}
}
