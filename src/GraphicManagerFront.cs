/*
 * Gathers one layer's draw requests and caches what they need: animation tables by path, texture
 * infos by path and sprite, and atlases by path. The Draw overloads fill in white tint, unit scale
 * or zero depth and append to m_drawList. Update empties that list each frame, so it holds only
 * the calls made since then. Outside play mode, Update also has each registered UI animation draw
 * its preview.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphicManagerFront : MonoBehaviour
{
	public class DrawCall
	{
		public Vector2 position;
		public Vector2 viewScale;
		public Color tintColor;
		public float depth;
		public DrawObjectEX draw;
	}

	/// <summary>
	/// Set by the first of these to wake; GraphicManagerBack hides it with its own field.
	/// </summary>
	public static GraphicManagerFront instance;

	public int m_workWidth = 1280;
	public int m_workHeight = 720;
	public List<DrawCall> m_drawList = new List<DrawCall>();

	private Dictionary<string, AnimationTable> m_tables = new Dictionary<string, AnimationTable>();
	private Dictionary<string, DataType.TextureInfoEX> m_textureInfos = new Dictionary<string, DataType.TextureInfoEX>();
	private List<DataType.TexturePackEX> m_textures = new List<DataType.TexturePackEX>();
	private List<UIAniplayerR> m_uiAnimations = new List<UIAniplayerR>();

	protected virtual void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public virtual void OnDestroy()
	{
		instance = null;
	}

	// The layer AnimationTable prepares the drawing for.
	protected virtual bool DrawFront
	{
		get { return true; }
	}

	void Update()
	{
		m_drawList.Clear();
		if (!Application.isPlaying)
		{
			for (int i = 0; i < m_uiAnimations.Count; i++)
			{
				m_uiAnimations[i].DrawBasicPreview();
			}
		}
	}

	public AnimationEX GetAnimation(string path, int id)
	{
		AnimationTable table;
		// A table is built once per path and reused for every later id of that path.
		if (!m_tables.TryGetValue(path, out table))
		{
			table = new AnimationTable(path);
			m_tables.Add(path, table);
		}
		// GraphicManagerBack overrides DrawFront to false, so the same table serves both layers.
		return table.GetAnimation(id, DrawFront);
	}

	public void AddUIAnimation(UIAniplayerR ani)
	{
		// Registering twice adds nothing, so each preview draws once per Update.
		if (!m_uiAnimations.Contains(ani))
		{
			m_uiAnimations.Add(ani);
		}
	}

	public Vector2 GetPosition(Matrix4x4 matrix)
	{
		// Reads only the translation column, so the matrix's rotation and scale are ignored.
		return new Vector2(matrix.m03, matrix.m13);
	}

	public void ReadyTexture(string path, int spriteID)
	{
		GetTextureInfo(path, spriteID);
	}

	// The art is missing: every sprite of a path sits in one blank atlas of that path.
	public DataType.TextureInfoEX GetTextureInfo(string path, int spriteID)
	{
		// Sprites 3 and 4 of one path get different keys, but FindIndex returns the same atlas, so
		// both share its atlasID.
		string key = path + "/" + spriteID;
		DataType.TextureInfoEX info;
		if (!m_textureInfos.TryGetValue(key, out info))
		{
			info = new DataType.TextureInfoEX();
			info._atlasID = m_textures.FindIndex(p => p._strFullName == path);
			if (info._atlasID < 0)
			{
				DataType.TexturePackEX pack = new DataType.TexturePackEX();
				pack._strFullName = path;
				pack._TexRGB = new Texture2D(1, 1);
				pack._TexA = pack._TexRGB;
				// The count taken before Add is the new pack's index: with two atlases listed, it
				// gets 2.
				info._atlasID = m_textures.Count;
				m_textures.Add(pack);
			}
			m_textureInfos.Add(key, info);
		}
		return info;
	}

	public DataType.TexturePackEX GetTexture(int atlasID)
	{
		// A negative or past-the-end id, such as -1, gives null rather than throwing.
		if (atlasID < 0 || atlasID >= m_textures.Count)
		{
			return null;
		}
		return m_textures[atlasID];
	}

	public void Draw(Vector2 position, Vector2 viewScale, DrawObjectEX draw)
	{
		Draw(position, viewScale, Color.white, 0, draw);
	}

	public void Draw(Vector2 position, Vector2 viewScale, DrawObjectEX draw, float depth)
	{
		Draw(position, viewScale, Color.white, depth, draw);
	}

	public void Draw(Vector2 position, Color tintColor, DrawObjectEX draw)
	{
		Draw(position, Vector2.one, tintColor, 0, draw);
	}

	public void Draw(Vector2 position, Color tintColor, DrawObjectEX draw, float depth)
	{
		Draw(position, Vector2.one, tintColor, depth, draw);
	}

	/// <summary>
	/// Each request becomes a new DrawCall appended in call order; nothing here sorts by depth.
	/// </summary>
	void Draw(Vector2 position, Vector2 viewScale, Color tintColor, float depth, DrawObjectEX draw)
	{
		DrawCall call = new DrawCall();
		call.position = position;
		call.viewScale = viewScale;
		call.tintColor = tintColor;
		call.depth = depth;
		call.draw = draw;
		m_drawList.Add(call);
	}
}
