/*
 * Loads animation records from two binary text assets under one resource folder. The constructor
 * reads the "tables" asset once into a map from animation ID to byte offset. Each GetAnimation
 * call reloads the "animations" asset, seeks to that offset and parses a fixed field order into an
 * AnimationEX of key frames. Each frame holds draw objects, attack and damage rectangles and flag
 * points. The overload taking drawFront also fetches sprite and atlas data from the front or back
 * graphic manager. After parsing, MakeDummyInfomation loads nested animations through the same
 * overload, and CloneChildInfomation shares each one with every matching draw object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class AnimationTable
{
    /// <summary>
    /// Resources folder prefix for both loads ("/tables" and "/animations" are appended), also
    /// copied into every parsed AnimationEX as strPath.
    /// </summary>
    private string m_pathName = string.Empty;
    /// <summary>
    /// Animation ID to byte offset inside the animations asset, filled only by the constructor;
    /// when the tables asset is missing it stays empty and every GetAnimation call returns null.
    /// </summary>
    private Dictionary<int, int> m_tableAddress = new Dictionary<int, int>();

	/// <summary>
	/// Reads the table asset as one Int32 count followed by that many (ID, offset) Int32 pairs; for
	/// example the ints 2, 10, 0, 11, 120 give {10→0, 11→120}. A repeated ID makes Dictionary.Add
	/// throw, so the constructor fails.
	/// </summary>
	public AnimationTable(string path)
	{
		m_pathName = path;

		TextAsset tableData = (TextAsset)Resources.Load(m_pathName + "/tables");
        // A missing asset is not treated as an error: the constructor returns with an empty map.
        if (tableData == null)
        {
			return;
		}

		Stream tableStream = new MemoryStream(tableData.bytes);
		BinaryReader tableReader = new BinaryReader(tableStream);

		// A zero or negative count reads no pairs; a count larger than the data makes ReadInt32
		// throw EndOfStreamException.
		int tableCount = tableReader.ReadInt32();

		for (int i = 0; i < tableCount; i++ )
		{
			int animationID = tableReader.ReadInt32();
			int address = tableReader.ReadInt32();

			m_tableAddress.Add(animationID, address);
		}

		tableReader.Close();
		tableStream.Close();
	}

	/// <summary>
	/// Runs only when the collector finalizes the object; it just resets the path and empties the
	/// map.
	/// </summary>
	~AnimationTable()
	{
		m_pathName = string.Empty;
		m_tableAddress.Clear();
	}

	/// <summary>
	/// Parses one animation without resolving textures: nothing here assigns drawObject.info or
	/// pack, so the checks below only report whatever DrawObjectEX starts with. Children found by
	/// MakeDummyInfomation are loaded through this same overload. Returns null for an ID not in the
	/// table.
	/// </summary>
	public AnimationEX GetAnimation(int id)
	{
		if (m_tableAddress.ContainsKey(id))
		{
			int tableAddress = m_tableAddress[id];

			// The animations asset is loaded again on every call; only the table offset differs
			// between animations.
			TextAsset animaitionData = (TextAsset)Resources.Load(m_pathName + "/animations");

			Stream stream = new MemoryStream(animaitionData.bytes);
			// The record starts at the table offset with its own ID as an Int32, then the frame
			// count.
			stream.Seek(tableAddress, SeekOrigin.Begin);

			BinaryReader r = new BinaryReader(stream);
			
			
			AnimationEX Aniinfo = new AnimationEX();
			Aniinfo.strPath = m_pathName;

			// The ID read from the record, not the lookup key, becomes Aniinfo.id.
			int animationID = r.ReadInt32();	DebugEX.LogEngineParser("Animation ID : " + animationID);			Aniinfo.id = animationID;
			int frameSize = r.ReadInt32();	DebugEX.LogEngineParser("FrameSize : " + frameSize);

			// Per frame the layout is: length, draw object count and draw objects, attack count
			// and rectangles, damage count and rectangles, flag count and flags, each count an
			// Int32.
			for (int frameIndex = 0; frameIndex < frameSize; frameIndex++)
			{
				FrameEX frame = new FrameEX();

				int frameLength = r.ReadInt32();
				DebugEX.LogEngineParser("FrameLength : " + frameLength);
				frame.frameLength = frameLength;

				int DrawObjectSize = r.ReadInt32();
				DebugEX.LogEngineParser("DrawObjectSize : " + DrawObjectSize);

				// Each draw object occupies 63 bytes in a fixed order: sprite ID 4, position 8,
				// color 4, rotation 4, origin 8, scale 8, four Int32 enums 16, interpolation flag
				// 1, connect ID 4, dummy flag 1, dummy animation ID 4, dummy loop flag 1. Reading
				// one field too many or too few shifts every later field.
				for (int DrawObjectIndex = 0; DrawObjectIndex < DrawObjectSize; DrawObjectIndex++)
				{
					DrawObjectEX drawObject= new DrawObjectEX();

					int spriteID = r.ReadInt32();
					DebugEX.LogEngineParser("SpriteID : " + spriteID);
					drawObject.originalSpriteID = spriteID;

					// DebugEX.LogEngineParser has an empty body, so these error reports produce no
					// output.
					if (object.ReferenceEquals(drawObject.info ,null))
					{
						DebugEX.LogEngineParser("Error drawObject.Info is null");
						DebugEX.LogEngineParser(m_pathName + "Error drawObjectID = " + drawObject.originalSpriteID);

					}
					if (object.ReferenceEquals(drawObject.pack ,null))
					{
						DebugEX.LogEngineParser("Error drawObject.pack is null");
						DebugEX.LogEngineParser(m_pathName + "Error drawObjectID = " + drawObject.originalSpriteID);
					}

					float[] position = new float[2];
					// Each float is four raw bytes turned into a Single by BitConverter.
					position[0] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					position[1] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Position : " + position[0] + "," + position[1]);
					drawObject.position = new Vector2(position[0], position[1]);

					byte[] color = new byte[4];
					for (int colorIndex = 0; colorIndex < 4; colorIndex++)
					{
						color[colorIndex] = r.ReadByte();
					}
					DebugEX.LogEngineParser("Color : " + color[0] + "," + color[1] + "," + color[2] + "," + color[3]);
					// Color channels are bytes scaled into Unity's 0–1 range; for example 255,
					// 128, 0, 255 becomes (1, about 0.502, 0, 1).
					drawObject.color = new Color(color[0] / 255.0f, color[1] / 255.0f, color[2] / 255.0f, color[3] / 255.0f);

					float rotation = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Rotation : " + rotation);
					drawObject.rotation = rotation;

					float[] originPosition = new float[2];
					originPosition[0] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					originPosition[1] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Origin Position : " + originPosition[0] + " , " + originPosition[1]);
					drawObject.origin = new Vector2(originPosition[0], originPosition[1]);

					float[] scale = new float[2];
					scale[0] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					scale[1] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Scale : " + scale[0] + " , " + scale[1]);
					drawObject.scale = new Vector2(scale[0], scale[1]);

					int layerBlend = r.ReadInt32();
					// The switch only feeds the log; the cast below keeps any integer, so 4
					// becomes SIMILAR_OVERLAY and out-of-range values become unnamed enum values.
					switch (layerBlend)
					{
						case 0: DebugEX.LogEngineParser("LayerBlend : Normal"); break;
						case 1: DebugEX.LogEngineParser("LayerBlend : Screen"); break;
						case 2: DebugEX.LogEngineParser("LayerBlend : Multiply"); break;
						case 3: DebugEX.LogEngineParser("LayerBlend : Linear Dodge"); break;
					}
					drawObject.layerBlend = (DataType.LAYER_BLEND)layerBlend;

					int flip = r.ReadInt32();
					switch (flip)
					{
						case 0: DebugEX.LogEngineParser("Flip : NONE"); break;
						case 1: DebugEX.LogEngineParser("Flip : HORIZONTAL"); break;
						case 2: DebugEX.LogEngineParser("Flip : VERTICAL"); break;
						case 3: DebugEX.LogEngineParser("Flip : HORIZONTAL & VERTICAL"); break;
					}
					// Raw value 3 maps to DataType.FLIP.DIAGONAL, the combined horizontal and
					// vertical flip.
					drawObject.flip = (DataType.FLIP)flip;

					int imageType = r.ReadInt32();
					switch (imageType)
					{
						case 0: DebugEX.LogEngineParser("ImageType : ORIGINAL"); break;
						case 1: DebugEX.LogEngineParser("ImageType : MASK"); break;
						case 2: DebugEX.LogEngineParser("ImageType : GRAYSCALE"); break;
					}
					drawObject.imageType = (DataType.IMAGE_TYPE)imageType;

					int interpolationType = r.ReadInt32();
					switch (interpolationType)
					{
						case 0: DebugEX.LogEngineParser("INTERPOLATION : NONE"); break;
						case 1: DebugEX.LogEngineParser("INTERPOLATION : NORMAL"); break;
						case 2: DebugEX.LogEngineParser("INTERPOLATION : ACC"); break;
						case 3: DebugEX.LogEngineParser("INTERPOLATION : DCC"); break;
						case 4: DebugEX.LogEngineParser("INTERPOLATION : SIN"); break;
					}
					drawObject.interpolationType = (DataType.INTERPOLATION)interpolationType;

					// ReadBoolean consumes a single byte, so fields after this point are not
					// aligned to four bytes.
					bool isInterpolation = r.ReadBoolean();
					DebugEX.LogEngineParser("interpolation : " + isInterpolation);
					drawObject.interpolation = isInterpolation;

					int connectID = r.ReadInt32();
					DebugEX.LogEngineParser("connectID : " + connectID);
					drawObject.connectID = connectID;

					// A dummy draw object stands for a nested animation, dummyAniID, which
					// MakeDummyInfomation attaches after the whole record is parsed.
					bool isDummy = r.ReadBoolean();
					DebugEX.LogEngineParser("dummy : " + isDummy);
					drawObject.dummy = isDummy;
				
					int dummyAniID = r.ReadInt32();
					DebugEX.LogEngineParser("dummyAniID : " + dummyAniID);
					drawObject.dummyAniID = dummyAniID;
				
					bool isDummyLoop = r.ReadBoolean();
					DebugEX.LogEngineParser("dummyLoop : " + isDummyLoop);
					drawObject.dummyLoop = isDummyLoop;
				
					frame.drawObjects.Add(drawObject);
				}

				// Attack and damage entries share a 24-byte layout: x, y, width, height,
				// interpolation and connect index, all Int32.
				int AttackCollisionCount = r.ReadInt32();
				DebugEX.LogEngineParser("Attack Collision Size : " + AttackCollisionCount );
				
				for(int AttackCollisionIndex =0 ; AttackCollisionIndex < AttackCollisionCount; AttackCollisionIndex++)
				{
					CollisionRectangleEX attackCollision = new CollisionRectangleEX();
					int[] rectangle = new int[4];

					for (int AttackCollisionElement = 0; AttackCollisionElement < 4; AttackCollisionElement++)
					{
						rectangle[AttackCollisionElement] = r.ReadInt32();
					}
					DebugEX.LogEngineParser("AttackCollisionRect : " + rectangle[0] + "," + rectangle[1] + "," + rectangle[2] + "," + rectangle[3]);
					// Unity's Rect takes x, y, width and height, so the four ints map in file
					// order.
					Rect attackRect = new Rect(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);

					// Interpolation here is a four-byte Int32, unlike the one-byte flag on draw
					// objects.
					int isInterpolatoion = r.ReadInt32();
					int connectIndex = r.ReadInt32();
					
					attackCollision.rectangle = attackRect;
					attackCollision.isInterpolation = (DataType.INTERPOLATION)isInterpolatoion;
					attackCollision.connectIndex = connectIndex;

					frame.attackCollisions.Add(attackCollision);
				}
				
				
				
				int DamageCollisionCount = r.ReadInt32();
				DebugEX.LogEngineParser("Damage Collision Size : " + DamageCollisionCount);
				
				for(int DamageCollisionIndex =0 ; DamageCollisionIndex < DamageCollisionCount; DamageCollisionIndex++)
				{

					CollisionRectangleEX DamageCollision = new CollisionRectangleEX();
					int[] rectangle = new int[4];

					for (int DamageCollisionElement = 0; DamageCollisionElement < 4; DamageCollisionElement++)
					{
						rectangle[DamageCollisionElement] = r.ReadInt32();
					}

					DebugEX.LogEngineParser("DamageCollisionRect : " + rectangle[0] + "," + rectangle[1] + "," + rectangle[2] + "," + rectangle[3]);
					Rect DamageRect = new Rect(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);
					
					int isInterpolatoion = r.ReadInt32();
					int connectIndex = r.ReadInt32();
					
					DamageCollision.rectangle = DamageRect;
					DamageCollision.isInterpolation =(DataType.INTERPOLATION)isInterpolatoion;
					DamageCollision.connectIndex = connectIndex;
					frame.damageCollisions.Add(DamageCollision);
				}
				
				
				
				int FlagEditPointCount = r.ReadInt32();
				DebugEX.LogEngineParser("Flag Edit Size : " + FlagEditPointCount);
				
				for(int FlagEditPointIndex =0 ; FlagEditPointIndex < FlagEditPointCount; FlagEditPointIndex++)
				{
					FlagPointEX FlagEditPoint = new FlagPointEX ();
					int[] rectangle = new int[4];

					for (int FlagEditPointElement = 0; FlagEditPointElement < 4; FlagEditPointElement++)
					{
						rectangle[FlagEditPointElement] = r.ReadInt32();
					}

					DebugEX.LogEngineParser("FlagEditRect : " + rectangle[0] + "," + rectangle[1] + "," + rectangle[2] + "," + rectangle[3]);
					// Flag entries reuse the four-int block as ID, x, y and interpolation; there
					// is no width or height.
					FlagEditPoint.flagID = rectangle[0];
					FlagEditPoint.position.x = rectangle[1];
					FlagEditPoint.position.y = rectangle[2];
					FlagEditPoint.interpolation = (DataType.INTERPOLATION)rectangle[3];
					frame.flags.Add(FlagEditPoint);
				}
				// The reversal happens after all reads, so the frame's draw objects end up
				// opposite to file order (A, B, C becomes C, B, A). Collisions and flags keep file
				// order.
				frame.drawObjects.Reverse();
				Aniinfo.keyFrames.Add(frame);
			}

			r.Close();
			stream.Close();

			// Passing null tells MakeDummyInfomation to load children through this texture-free
			// overload too.
			MakeDummyInfomation(Aniinfo, null);

			return Aniinfo;
		}
		return null;
	}
	
	/// <summary>
	/// Uses the same record format and read order as GetAnimation(int). In addition, each draw
	/// object gets its texture info and pack from the front or back graphic manager, chosen by
	/// drawFront and keyed by this table's path and the sprite ID.
	/// </summary>
	public AnimationEX GetAnimation(int id ,bool drawFront)
	{
		if (m_tableAddress.ContainsKey(id))
		{
			int tableAddress = m_tableAddress[id];

			TextAsset animaitionData = (TextAsset)Resources.Load(m_pathName + "/animations");

			Stream stream = new MemoryStream(animaitionData.bytes);
			stream.Seek(tableAddress, SeekOrigin.Begin);

			BinaryReader r = new BinaryReader(stream);
			
			
			AnimationEX Aniinfo = new AnimationEX();
			Aniinfo.strPath = m_pathName;
			
			int animationID = r.ReadInt32();	DebugEX.LogEngineParser("Animation ID : " + animationID);			Aniinfo.id = animationID;
			int frameSize = r.ReadInt32();	DebugEX.LogEngineParser("FrameSize : " + frameSize);

			for (int frameIndex = 0; frameIndex < frameSize; frameIndex++)
			{
				FrameEX frame = new FrameEX();

				int frameLength = r.ReadInt32();
				DebugEX.LogEngineParser("FrameLength : " + frameLength);
				frame.frameLength = frameLength;

				int DrawObjectSize = r.ReadInt32();
				DebugEX.LogEngineParser("DrawObjectSize : " + DrawObjectSize);

				for (int DrawObjectIndex = 0; DrawObjectIndex < DrawObjectSize; DrawObjectIndex++)
				{
					DrawObjectEX drawObject= new DrawObjectEX();

					int spriteID = r.ReadInt32();
					DebugEX.LogEngineParser("SpriteID : " + spriteID);
					drawObject.originalSpriteID = spriteID;

					// drawFront picks which manager singleton is asked, for both the info and the
					// pack lookups.
					if (drawFront)
					{
						drawObject.info = GraphicManagerFront.instance.GetTextureInfo(m_pathName, spriteID);
					}
					else
					{
						drawObject.info = GraphicManagerBack.instance.GetTextureInfo(m_pathName, spriteID);
					}
					// When no info is found the pack lookup is skipped, since it needs
					// info._atlasID, so the pack check below reports as well.
					if (object.ReferenceEquals(drawObject.info ,null))
					{
						DebugEX.LogEngineParser("Error drawObject.Info is null");
						DebugEX.LogEngineParser(m_pathName + "Error drawObjectID = " + drawObject.originalSpriteID);

					}
					else if (drawFront)
					{
						// The atlas ID from the texture info selects the texture pack.
						drawObject.pack = GraphicManagerFront.instance.GetTexture(drawObject.info._atlasID);
					}
					else
					{
						drawObject.pack = GraphicManagerBack.instance.GetTexture(drawObject.info._atlasID);
					}
					if (object.ReferenceEquals(drawObject.pack ,null))
					{
						DebugEX.LogEngineParser("Error drawObject.pack is null");
						DebugEX.LogEngineParser(m_pathName + "Error drawObjectID = " + drawObject.originalSpriteID);
					}
					float[] position = new float[2];
					position[0] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					position[1] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Position : " + position[0] + "," + position[1]);
					drawObject.position = new Vector2(position[0], position[1]);

					byte[] color = new byte[4];
					for (int colorIndex = 0; colorIndex < 4; colorIndex++)
					{
						color[colorIndex] = r.ReadByte();
					}
					DebugEX.LogEngineParser("Color : " + color[0] + "," + color[1] + "," + color[2] + "," + color[3]);
					drawObject.color = new Color(color[0] / 255.0f, color[1] / 255.0f, color[2] / 255.0f, color[3] / 255.0f);

					float rotation = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Rotation : " + rotation);
					drawObject.rotation = rotation;

					float[] originPosition = new float[2];
					originPosition[0] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					originPosition[1] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Origin Position : " + originPosition[0] + " , " + originPosition[1]);
					drawObject.origin = new Vector2(originPosition[0], originPosition[1]);

					float[] scale = new float[2];
					scale[0] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					scale[1] = System.BitConverter.ToSingle(r.ReadBytes(4), 0);
					DebugEX.LogEngineParser("Scale : " + scale[0] + " , " + scale[1]);
					drawObject.scale = new Vector2(scale[0], scale[1]);

					int layerBlend = r.ReadInt32();
					switch (layerBlend)
					{
						case 0: DebugEX.LogEngineParser("LayerBlend : Normal"); break;
						case 1: DebugEX.LogEngineParser("LayerBlend : Screen"); break;
						case 2: DebugEX.LogEngineParser("LayerBlend : Multiply"); break;
						case 3: DebugEX.LogEngineParser("LayerBlend : Linear Dodge"); break;
					}
					drawObject.layerBlend = (DataType.LAYER_BLEND)layerBlend;

					int flip = r.ReadInt32();
					switch (flip)
					{
						case 0: DebugEX.LogEngineParser("Flip : NONE"); break;
						case 1: DebugEX.LogEngineParser("Flip : HORIZONTAL"); break;
						case 2: DebugEX.LogEngineParser("Flip : VERTICAL"); break;
						case 3: DebugEX.LogEngineParser("Flip : HORIZONTAL & VERTICAL"); break;
					}
					drawObject.flip = (DataType.FLIP)flip;

					int imageType = r.ReadInt32();
					switch (imageType)
					{
						case 0: DebugEX.LogEngineParser("ImageType : ORIGINAL"); break;
						case 1: DebugEX.LogEngineParser("ImageType : MASK"); break;
						case 2: DebugEX.LogEngineParser("ImageType : GRAYSCALE"); break;
					}
					drawObject.imageType = (DataType.IMAGE_TYPE)imageType;

					int interpolationType = r.ReadInt32();
					switch (interpolationType)
					{
						case 0: DebugEX.LogEngineParser("INTERPOLATION : NONE"); break;
						case 1: DebugEX.LogEngineParser("INTERPOLATION : NORMAL"); break;
						case 2: DebugEX.LogEngineParser("INTERPOLATION : ACC"); break;
						case 3: DebugEX.LogEngineParser("INTERPOLATION : DCC"); break;
						case 4: DebugEX.LogEngineParser("INTERPOLATION : SIN"); break;
					}
					drawObject.interpolationType = (DataType.INTERPOLATION)interpolationType;

					bool isInterpolation = r.ReadBoolean();
					DebugEX.LogEngineParser("interpolation : " + isInterpolation);
					drawObject.interpolation = isInterpolation;

					int connectID = r.ReadInt32();
					DebugEX.LogEngineParser("connectID : " + connectID);
					drawObject.connectID = connectID;

					bool isDummy = r.ReadBoolean();
					DebugEX.LogEngineParser("dummy : " + isDummy);
					drawObject.dummy = isDummy;
				
					int dummyAniID = r.ReadInt32();
					DebugEX.LogEngineParser("dummyAniID : " + dummyAniID);
					drawObject.dummyAniID = dummyAniID;
				
					bool isDummyLoop = r.ReadBoolean();
					DebugEX.LogEngineParser("dummyLoop : " + isDummyLoop);
					drawObject.dummyLoop = isDummyLoop;
				
					frame.drawObjects.Add(drawObject);
				}

				int AttackCollisionCount = r.ReadInt32();
				DebugEX.LogEngineParser("Attack Collision Size : " + AttackCollisionCount );
				
				for(int AttackCollisionIndex =0 ; AttackCollisionIndex < AttackCollisionCount; AttackCollisionIndex++)
				{
					CollisionRectangleEX attackCollision = new CollisionRectangleEX();
					int[] rectangle = new int[4];

					for (int AttackCollisionElement = 0; AttackCollisionElement < 4; AttackCollisionElement++)
					{
						rectangle[AttackCollisionElement] = r.ReadInt32();
					}
					DebugEX.LogEngineParser("AttackCollisionRect : " + rectangle[0] + "," + rectangle[1] + "," + rectangle[2] + "," + rectangle[3]);
					Rect attackRect = new Rect(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);

					int isInterpolatoion = r.ReadInt32();
					int connectIndex = r.ReadInt32();
					
					attackCollision.rectangle = attackRect;
					attackCollision.isInterpolation = (DataType.INTERPOLATION)isInterpolatoion;
					attackCollision.connectIndex = connectIndex;

					frame.attackCollisions.Add(attackCollision);
				}
				
				
				
				int DamageCollisionCount = r.ReadInt32();
				DebugEX.LogEngineParser("Damage Collision Size : " + DamageCollisionCount);
				
				for(int DamageCollisionIndex =0 ; DamageCollisionIndex < DamageCollisionCount; DamageCollisionIndex++)
				{

					CollisionRectangleEX DamageCollision = new CollisionRectangleEX();
					int[] rectangle = new int[4];

					for (int DamageCollisionElement = 0; DamageCollisionElement < 4; DamageCollisionElement++)
					{
						rectangle[DamageCollisionElement] = r.ReadInt32();
					}

					DebugEX.LogEngineParser("DamageCollisionRect : " + rectangle[0] + "," + rectangle[1] + "," + rectangle[2] + "," + rectangle[3]);
					Rect DamageRect = new Rect(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);
					
					int isInterpolatoion = r.ReadInt32();
					int connectIndex = r.ReadInt32();
					
					DamageCollision.rectangle = DamageRect;
					DamageCollision.isInterpolation =(DataType.INTERPOLATION)isInterpolatoion;
					DamageCollision.connectIndex = connectIndex;
					frame.damageCollisions.Add(DamageCollision);
				}
				
				
				
				int FlagEditPointCount = r.ReadInt32();
				DebugEX.LogEngineParser("Flag Edit Size : " + FlagEditPointCount);
				
				for(int FlagEditPointIndex =0 ; FlagEditPointIndex < FlagEditPointCount; FlagEditPointIndex++)
				{
					FlagPointEX FlagEditPoint = new FlagPointEX ();
					int[] rectangle = new int[4];
					
					for (int FlagEditPointElement = 0; FlagEditPointElement < 4; FlagEditPointElement++)
					{
						rectangle[FlagEditPointElement] = r.ReadInt32();
					}
					
					DebugEX.LogEngineParser("FlagEditRect : " + rectangle[0] + "," + rectangle[1] + "," + rectangle[2] + "," + rectangle[3]);
					FlagEditPoint.flagID = rectangle[0];
					FlagEditPoint.position.x = rectangle[1];
					FlagEditPoint.position.y = rectangle[2];
					FlagEditPoint.interpolation = (DataType.INTERPOLATION)rectangle[3];
					frame.flags.Add(FlagEditPoint);
				}
				// Same reversal as the other overload, done after parsing so the reads stay in
				// file order.
				frame.drawObjects.Reverse();
				Aniinfo.keyFrames.Add(frame);
			}
			
			r.Close();
			stream.Close();
			
			// drawFront is passed as a bool? that has a value, so child animations resolve
			// textures from the same manager as their parent.
			MakeDummyInfomation(Aniinfo, drawFront);
			
			return Aniinfo;
		}
		return null;
	}

	/// <summary>
	/// Scans for dummy draw objects with a dummyAniID other than -1 and no child yet. For each, it
	/// loads that animation by ID (which parses it and attaches its own children in turn), wraps it
	/// in ChildAnimationEX with the object's loop flag and hands it to CloneChildInfomation. That
	/// call fills every matching slot before the scan continues, so later matches are skipped:
	/// dummies with sprite 5 and connect 1 in frames 0, 1 and 2 cause one load and share one child.
	/// </summary>
	private void MakeDummyInfomation(AnimationEX animation, bool? drawFront)
	{
		for(int frameIndex=0 ; frameIndex < animation.keyFrames.Count ; frameIndex++)
		{
			FrameEX frame = (FrameEX)animation.keyFrames[frameIndex];
			
			for(int drawIndex =0; drawIndex <frame.drawObjects.Count ; drawIndex++)
			{
				DrawObjectEX drawObject = (DrawObjectEX) frame.drawObjects[drawIndex];
				
				if(drawObject.dummy 
				   && drawObject.dummyAniID != -1
				   && object.ReferenceEquals(drawObject.dummyAnimation, null) )
				{
					// A null drawFront selects the one-argument GetAnimation; a value selects the
					// texture-resolving overload with that value.
					ChildAnimationEX subAni = new ChildAnimationEX(drawFront.HasValue ? GetAnimation( drawObject.dummyAniID, drawFront.Value) : GetAnimation( drawObject.dummyAniID));
					subAni.isLoop = drawObject.dummyLoop;
					CloneChildInfomation(animation, subAni , drawObject.originalSpriteID, drawObject.connectID);	
				}
			}
		}
	}

	/// <summary>
	/// Attaches SubAniInfo to every dummy draw object, in any frame, whose sprite ID and connect ID
	/// match and whose child slot is still empty; filled slots are never overwritten. dummyAniID
	/// and dummyLoop are not compared.
	/// </summary>
	private void CloneChildInfomation(AnimationEX BaseAnimation, ChildAnimationEX SubAniInfo , int OriginalID, int ConnectID)
	{
		for(int frameIndex=0 ; frameIndex < BaseAnimation.keyFrames.Count ; frameIndex++)
		{
			FrameEX frame = (FrameEX)BaseAnimation.keyFrames[frameIndex];
			
			for(int drawIndex =0; drawIndex <frame.drawObjects.Count ; drawIndex++)
			{
				DrawObjectEX drawObject = (DrawObjectEX) frame.drawObjects[drawIndex];
				
				if(drawObject.dummy 
				   && drawObject.originalSpriteID == OriginalID
				   && drawObject.connectID == ConnectID
				   && object.ReferenceEquals(drawObject.dummyAnimation, null) )
				{
					drawObject.dummyAnimation = SubAniInfo;
				}
			}
		}
	}
		
}
