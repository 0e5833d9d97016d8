using UnityEngine;

public class DataType
{
	//텍스턱 타입 정보.
	public class TexturePackEX
	{
		public string _strFullName;				// 팩 이름
		public Texture2D _TexRGB;					// RGB 텍스턱
		public Texture2D _TexA;					// A 텍스턱
	}
	// 스팍 텍스처
	public class	TextureInfoEX
	{
		public Rect _rect;
		public int _atlasID;
	}
	public enum RENDERTYPE
	{
		SPRITE	= 0,
		TEXT
	}

	public enum IMAGE_TYPE
	{
		ORIGINAL		= 0,	// 원본
		MASK			= 1,	// 마스크
		GRAYSCALE		= 2		// 그레이스케일
	}
	
	public enum FLIP
	{
		NONE			= 0,	// 좌우상하 모두 변하지 않음.
		HORIZONTAL		= 1,	// 수평으로 뒤집음.
		VERTICAL		= 2,	// 수직으로 뒤집음.
		DIAGONAL		= 3		// 대각으로 뒤집음.
	}
	
	public enum LAYER_BLEND
	{
		NORMAL			= 0,	// 일반
		SCREEN			= 1,	// 겹침
		MULTIPLY		= 2,	// 곱하기
		LINEAR_DODGE	= 3,	// 선형 닷지	
		SIMILAR_OVERLAY	= 4		// 오버레이
	}
	
	public enum INTERPOLATION
	{
		NONE			= 0,	// 없음
		NOR		= 1,	// 일반
		ACC				= 2,	// 가속
		DCC				= 3,	// 감속
		SIN				= 4		// 사인
	}

	public enum FRAMESKIP {
		PLAY = 0, // 일반 재생
		SKIP_1, // 1단계 생략 - 연산 (2개 프레임중 1개)
		SKIP_2, // 2단계 생략 - 연산 ( 3개 프레임중 1개)
		SKIP_3, // 3단계 생략 - 연산 (4개 프레임중 1개)
		SKIP_4, // 4단계 생략 - 연산 (5개 프레임중 1개)
		SKIP_5, // 5단계 생략 - 연산 (6개 프레임중 1개)
		OVERLAP // 겹치기
	}

	public DataType() {}

}
