using UnityEngine;

public class BaseComponentEX
{
	public DataType.RENDERTYPE RenderType;					// 텍스텨로 그릴지 , 텍스트로 그릴지 결정함.
	public float depth;										// 그리는 순서 as UnityEngine.Z
	
	public BaseComponentEX() {}
	
}


public class TextureComponentEX : BaseComponentEX
{
	public DrawObjectEX drawObject;
	public DrawObjectEX baseDrawObject;						// 원래 데이터 백업하기 위해 사용됨.
	public Material material;								// 재질 정보  as Sprite.material
	public Mesh mesh;										// 드로잉 만들기 위한 정보 as Sprite.mesh
	public Vector2 pos = Vector2.zero;						// 위치 정보 as posX, posY, posZ
	public Vector2 scale = Vector2.one;
	public Color color = Color.white;						// Color 정보 as color.r .g b a

	public TextureComponentEX() :base()
	{	// 초기화
		RenderType = DataType.RENDERTYPE.SPRITE;
	}
	
	~TextureComponentEX()
	{
		mesh = null;
		material = null;
		drawObject = null;
	}
}

public class TextComponentEX : BaseComponentEX
{
	public Vector2 m_vecPosition;		//텍스트 위치 정보
	public string m_strContent;			//텍스트 내용
	public FontStyle m_FontStyle;	//폰트 정보
	public float m_rate;				//스케일
	public float m_rotation;			//회전값
	public int m_size;					//사이즈
	public Color m_color;				//색깔
	
	public Material material;			//재질 정보  as Sprite.material
	public Mesh mesh;					//드로잉 만들기 위한 정보 as Sprite.mesh
	
	public TextComponentEX() :base()
	{

	}


	public TextComponentEX(string strText, Rect rect, FontStyle style, Color color, float scale, float rotation, Vector2 position, int size) :base()
	{
		RenderType = DataType.RENDERTYPE.TEXT;

		m_strContent = strText;
		m_vecPosition = position;
		m_FontStyle = style;
		m_rate = scale;
		m_rotation = rotation;
		m_color = color;
		m_size = size;

	}
	
	public void SetContent(string strText, Rect rect, FontStyle style, Color color, float scale, float rotation, Vector2 position, int size)
	{
		RenderType = DataType.RENDERTYPE.TEXT;
		
		m_strContent = strText;
		m_vecPosition = position;
		m_FontStyle = style;
		m_rate = scale;
		m_rotation = rotation;
		m_color = color;
		m_size = size;
		
	}
	
}
