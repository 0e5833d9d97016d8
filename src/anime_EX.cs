/*
 * Holds the data for 2D sprite animation frames: collision rectangles, sprite draw states, and a
 * per-frame container that groups them in ArrayLists alongside meshes and flags. Both rectangles
 * and draw objects can be blended toward a following keyframe. The easing mode of the source
 * object (this, not the target) turns a linear rate into a curved one, and each numeric field
 * moves from this value toward the target's value by that amount. Non-numeric settings and
 * references are copied from the source, so blended and cloned objects share textures, packs and
 * any dummy animation.
 */
using UnityEngine;
using System.Collections;
using static DataType;

/// <summary>
/// A hit rectangle with the easing mode used when blending it toward the next keyframe's rectangle;
/// connectIndex starts at -1.
/// </summary>
public class CollisionRectangleEX
{
	// 矩形の情報
	public Rect rectangle;
	// 補間処理情報
	public INTERPOLATION isInterpolation;
	// 繋がっている要素ID
	public int connectIndex;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CollisionRectangleEX()
	{
		rectangle.x = 0;
		rectangle.y = 0;
		rectangle.width = 0;
		rectangle.height = 0;
		isInterpolation = INTERPOLATION.NONE;
		connectIndex = -1;
	}

	/// <summary>
	/// デストラクタ
	/// </summary>
	~CollisionRectangleEX()
	{
		rectangle.x = 0;
		rectangle.y = 0;
		rectangle.width = 0;
		rectangle.height = 0;
		isInterpolation = INTERPOLATION.NONE;
		connectIndex = -1;
	}

	/// <summary>
	/// 指定した矩形が自分の矩形に含まれているか確認
	/// </summary>
	/// <param name="_imageRectangle">かのうせい矩形</param>
	/// <returns>true: 含まれている<br/>false: 含まれていない</returns>
	public bool IsContain(Rect _imageRectangle)
	{
		bool ret = false;
		Vector2 l_topLeft = Vector2.zero;
		l_topLeft.x = rectangle.left;
		l_topLeft.y = rectangle.top;
		Vector2 l_topRight = Vector2.zero;
		l_topRight.x = rectangle.right;
		l_topRight.y = rectangle.top;
		Vector2 l_botLeft = Vector2.zero;
		l_botLeft.x = rectangle.left;
		l_botLeft.y = rectangle.bottom;
		Vector2 l_botRight = Vector2.zero;
		l_botRight.x = rectangle.right;
		l_botRight.y = rectangle.bottom;
		
		// True when any of the four corners of our rectangle lies inside the given rectangle, or
		// when the given rectangle's top-left lies inside ours. Rect.Contains excludes the max
		// edges, so rectangles that only touch do not count. Example: ours (0,0,10,10) and given
		// (5,5,10,10) gives true, because corner (10,10) falls inside 5..15 on both axes.
		if(_imageRectangle.Contains(l_topLeft) || _imageRectangle.Contains(l_topRight) || _imageRectangle.Contains(l_botLeft) || _imageRectangle.Contains(l_botRight) || rectangle.Contains(new Vector2(_imageRectangle.left, _imageRectangle.top)))
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// 指定したベクトルが自分の矩形に含まれているか
	/// </summary>
	/// <param name="_imageLocation">位置</param>
	/// <returns>true: 含まれている<br/>false: 含まれていない</returns>
	public bool IsContain(Vector2 _imageLocation)
	{
		bool ret = false;
		if(rectangle.Contains(_imageLocation))
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// 指定したベクトルが自分の矩形に含まれているか
	/// </summary>
	/// <param name="_LocalPosition">毒プログラムで使用する仮想フレームの座標</param>
	/// <param name="_imageLocation">位置</param>
	/// <returns>true: 含まれている<br/>false: 含まれていない</returns>
	public bool IsContain(Vector2 _LocalPosition, Vector2 _imageLocation)
	{
		bool ret = false;
		// Moves the point into the rectangle's local frame before testing. Example: _LocalPosition
		// (100,50) and _imageLocation (110,60) give (10,10), which is tested against rectangle.
		Vector2 converted = _imageLocation - _LocalPosition;
		if(rectangle.Contains(converted))
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// 付加情報を持たないレベル1の複製処理
	/// </summary>
	/// <returns></returns>
	public CollisionRectangleEX Clone()
	{
		// Copies all three fields and builds a fresh Rect, so changing the clone's rectangle does
		// not affect this one.
		return new CollisionRectangleEX{
			rectangle = new Rect(rectangle.left, rectangle.top, rectangle.width, rectangle.height),
			isInterpolation = this.isInterpolation,
			connectIndex = this.connectIndex
		};
	}

	/// <summary>
	/// 次の矩形情報のオブジェクトを作成
	/// </summary>
	/// <param name="next"></param>
	/// <param name="rate"></param>
	public CollisionRectangleEX CreateInterpolation(CollisionRectangleEX next, float rate)
	{
		CollisionRectangleEX ret = new CollisionRectangleEX();
		float calcRate = 0.0f;

		// Each curve maps rate 0 to 0 and rate 1 to 1. At rate 0.5, DCC gives log10(5.5) ≈ 0.74
		// (fast start), ACC gives 0.25 (slow start), SIN gives ≈ 0.707, and NOR and NONE stay at
		// 0.5. An enum value not listed here leaves calcRate at 0, so the result matches this
		// rectangle.
		switch(isInterpolation){
		case INTERPOLATION.DCC:
			calcRate = (float)System.Math.Log10(rate * 9 + 1.0f);
			break;
		case INTERPOLATION.ACC:
			calcRate = rate * rate;
			break;
		case INTERPOLATION.SIN:
			calcRate = (float)System.Math.Sin(rate * (System.Math.PI * 0.5));
			break;
		case INTERPOLATION.NOR:
			calcRate = rate;
			break;
		case INTERPOLATION.NONE:
			calcRate = rate;
			break;
		}

		float differenceX = next.rectangle.left - this.rectangle.left;
		float differenceY = next.rectangle.top - this.rectangle.top;
		float differenceWidth = next.rectangle.width - this.rectangle.width;
		float differenceHeight = next.rectangle.height - this.rectangle.height;

		// Convert.ToInt32 rounds each value to the nearest integer, with halves going to the even
		// one. Example: left 0 toward 10 with ACC at rate 0.5 gives 2.5, which becomes 2. The
		// result keeps the constructor defaults (NONE, -1) rather than this object's
		// isInterpolation and connectIndex.
		ret.rectangle = new Rect(System.Convert.ToInt32(rectangle.left + (differenceX * calcRate)),
		                         System.Convert.ToInt32(rectangle.top + (differenceY * calcRate)),
		                         System.Convert.ToInt32(rectangle.width + (differenceWidth * calcRate)),
		                         System.Convert.ToInt32(rectangle.height + (differenceHeight * calcRate))
		                         );
		return ret;
	}
}

/// <summary>
/// The draw state of one sprite within a frame: transform, color, blending, flip, and the texture
/// source, with optional easing toward the next keyframe.
/// </summary>
public class DrawObjectEX
{
	// ダミーかどうか(使用禁止)
	public bool dummy;
	// ダミーのアニメーション
	public int dummyAniID;
	// ダミーのアニメーションをループするかどうか
	public bool dummyLoop;
	/// <summary>
	/// When cloning or blending, this reference is shared with the copy, not duplicated.
	/// </summary>
	public ChildAnimationEX dummyAnimation;
	// xmlで読み込んだスプライトID
	public int originalSpriteID;
	// 接続用ID
	public int connectID;
	// 描画位置
	public Vector2 position;
	// 画像のカラー情報
	public Color color;
	// 回転角度
	public float rotation;
	// 回転中心
	public Vector2 origin;
	// 拡大、縮小の倍率
	public Vector2 scale;
	// レイヤーブレンド(レイヤーごと)
	public LAYER_BLEND layerBlend;
	// 画像反転
	public FLIP flip;
	// 描画する画像の情報
	public TextureInfoEX info;
	public TexturePackEX pack;
	// カスタム用のテクスチャ
	public Texture2D customTexture;
	// 画像の描画部分
	public IMAGE_TYPE imageType;
	// 補間処理情報
	public INTERPOLATION interpolationType;
	// 補間処理をするか
	public bool interpolation;

	/// <summary>
	/// 0番目の配列番号指定時のアクセス省略コンストラクタ
	/// </summary>
	/// <param name="sprite"></param>
	public DrawObjectEX(int sprite)
	{
		// initField does not set the dummy fields, so dummyAniID keeps the C# default of 0, not
		// the -1 set by the parameterless constructor.
		connectID = 0;
		initField(sprite);
	}

	/// <summary>
	/// 通常のコンストラクタ
	/// </summary>
	/// <param name="sprite"></param>
	/// <param name="connectID"></param>
	public DrawObjectEX(int sprite, int connectID)
	{
		this.connectID = connectID;
		initField(sprite);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public DrawObjectEX()
	{
		originalSpriteID = -1;
		info = null;
		pack = null;
		position = Vector2.zero;
		// Starts as fully transparent black (alpha 0).
		color = Color.black;
		color.a = 0.0f;
		rotation = 0;
		origin = Vector2.zero;
		scale = Vector2.one;
		layerBlend = LAYER_BLEND.NORMAL;
		flip = FLIP.NONE;
		imageType = IMAGE_TYPE.ORIGINAL;
		interpolationType = INTERPOLATION.NONE;
		interpolation = false;
		dummy = false;
		dummyLoop = false;
		dummyAniID = -1;
		dummyAnimation = null;
	}

	/// <summary>
	/// デストラクタ
	/// </summary>
	~DrawObjectEX()
	{
		dummyAnimation = null;
		info = null;
		pack = null;
	}

	/// <summary>
	/// フィールドを初期化する
	/// </summary>
	private void initField(int sprite)
	{
		originalSpriteID = sprite;
		info = null;
		pack = null;
		position = Vector2.zero;
		color = Color.black;
		color.a = 0.0f;
		rotation = 0;
		origin = Vector2.zero;
		scale = Vector2.one;
		layerBlend = LAYER_BLEND.NORMAL;
		flip = FLIP.NONE;
		imageType = IMAGE_TYPE.ORIGINAL;
		interpolationType = INTERPOLATION.NONE;
		interpolation = false;
	}

	/// <summary>
	/// 補間処理
	/// </summary>
	/// <param name="target"></param>
	/// <param name="rate"></param>
	/// <returns></returns>
	public DrawObjectEX CreateDrawObject(DrawObjectEX target, float rate)
	{
		float calcRate = 0.0f;

		// Same curves as CollisionRectangleEX. NONE skips blending and returns a copy of this
		// object, so the target has no effect and the value holds until the next keyframe. A value
		// not listed here leaves calcRate at 0, which reproduces this object's numbers.
		switch(interpolationType){
		case INTERPOLATION.DCC:
			calcRate = (float)System.Math.Log10(rate * 9 + 1.0f);
			break;
		case INTERPOLATION.ACC:
			calcRate = rate * rate;
			break;
		case INTERPOLATION.SIN:
			calcRate = (float)System.Math.Sin(rate * (System.Math.PI * 0.5));
			break;
		case INTERPOLATION.NOR:
			calcRate = rate;
			break;
		case INTERPOLATION.NONE:
			return Clone();
		}
		
		// The result keeps this object's sprite and connect IDs. The target's IDs are ignored.
		DrawObjectEX ret = new DrawObjectEX(originalSpriteID, connectID);
		// 座標
		Vector2 difference;
		difference.x = target.position.x - this.position.x;
		difference.y = target.position.y - this.position.y;
		
		// カラーデータ
		float differenceA = target.color.a - this.color.a;
		float differenceR = target.color.r - this.color.r;
		float differenceG = target.color.g - this.color.g;
		float differenceB = target.color.b - this.color.b;
		
		// 回転力
		float differenceRotate = target.rotation - this.rotation;
		
		// 原点
		Vector2 differenceOrigin;
		differenceOrigin.x = target.origin.x - this.origin.x;
		differenceOrigin.y = target.origin.y - this.origin.y;
		
		// 拡大縮小
		Vector2 differenceScale;
		differenceScale.x = target.scale.x - this.scale.x;
		differenceScale.y = target.scale.y - this.scale.y;
		ret.position.x = this.position.x + difference.x * calcRate;
		ret.position.y = this.position.y + difference.y * calcRate;
		
		// Color channels are blended in r, g, b, a order. Example: alpha 0 toward 1 with SIN at
		// rate 0.5 gives about 0.707.
		ret.color = new Color(this.color.r + differenceR * calcRate,
		                      this.color.g + differenceG * calcRate,
		                      this.color.b + differenceB * calcRate,
		                      this.color.a + differenceA * calcRate);
		
		// Rotation is blended as a plain number with no wrap-around. Example: 350 toward 10 with
		// NOR at rate 0.5 gives 180.
		ret.rotation = this.rotation + differenceRotate * calcRate;

		ret.origin.x = this.origin.x + differenceOrigin.x * calcRate;
		ret.origin.y = this.origin.y + differenceOrigin.y * calcRate;

		ret.scale.x = this.scale.x + differenceScale.x * calcRate;
		ret.scale.y = this.scale.y + differenceScale.y * calcRate;

		// All settings and references from here down come only from this object, not the target.
		ret.layerBlend = this.layerBlend;
		ret.flip = this.flip;
		ret.imageType = this.imageType;
		ret.dummyAniID = this.dummyAniID;
		ret.dummy = this.dummy;
		ret.dummyLoop = this.dummyLoop;
		ret.dummyAnimation = dummyAnimation;
		ret.customTexture = this.customTexture;
		ret.interpolation = this.interpolation;
		ret.interpolationType = this.interpolationType;
		ret.info = this.info;
		ret.pack = this.pack;
		return ret;
	}

	/// <summary>
	/// コピー
	/// </summary>
	/// <returns></returns>
	public DrawObjectEX Clone()
	{
		// Makes a shallow copy: value fields are copied, while info, pack, customTexture and
		// dummyAnimation point to the same objects as the source.
		DrawObjectEX ret = new DrawObjectEX(originalSpriteID, connectID);

		// 座標
		ret.position.x = this.position.x;
		ret.position.y = this.position.y;

		// カラーデータ
		ret.color.a = this.color.a;
		ret.color.r = this.color.r;
		ret.color.g = this.color.g;
		ret.color.b = this.color.b;

		// 回転力
		ret.rotation = this.rotation;

		// 原点
		ret.origin.x = this.origin.x;
		ret.origin.y = this.origin.y;

		// 拡大縮小
		ret.scale.x = this.scale.x;
		ret.scale.y = this.scale.y;

		ret.layerBlend = this.layerBlend;
		ret.flip = this.flip;
		ret.imageType = this.imageType;
		ret.interpolation = this.interpolation;
		ret.interpolationType = this.interpolationType;
		ret.dummyAniID = this.dummyAniID;
		ret.dummy = this.dummy;
		ret.dummyLoop = this.dummyLoop;
		ret.dummyAnimation = this.dummyAnimation;
		ret.customTexture = this.customTexture;
		ret.info = this.info;
		ret.pack = this.pack;

		return ret;
	}

}

/// <summary>
/// The contents of one animation frame: its length plus lists of draw objects, meshes, attack and
/// damage collisions, and flags. The constructor creates every list empty.
/// </summary>
public class FrameEX
{
	// フレームの全体の長さ
	public int frameLength = 0;
	// 描画オブジェクト
	public ArrayList drawObjects = null;
	public ArrayList drawMeshs = null;
	// 攻撃判定
	public ArrayList attackCollisions = null;
	// ダメージ判定
	public ArrayList damageCollisions = null;
	// フラグ情報
	public ArrayList flags = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public FrameEX()
	{
		frameLength = 0;
		drawObjects = new ArrayList();
		drawMeshs = new ArrayList();
		attackCollisions = new ArrayList();
		damageCollisions = new ArrayList();
		flags = new ArrayList();
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		// Empties only drawMeshs. Draw objects, collisions and flags are left as they are.
		drawMeshs.Clear();
	}

	/// <summary>
	/// デストラクタ
	/// </summary>
	~FrameEX()
	{
		frameLength = 0;
		drawObjects.Clear();
		drawMeshs.Clear();
		attackCollisions.Clear();
		damageCollisions.Clear();
		flags.Clear();
		drawObjects = null;
		drawMeshs = null;
		attackCollisions = null;
		damageCollisions = null;
		flags = null;
	}
}
