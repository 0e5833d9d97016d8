/*
 * A marker point with a position, an id and an easing type. CreateInterpolation returns a new
 * point moved from this one toward another by an eased fraction. The easing type is taken from
 * this point, not from the next one.
 */
using UnityEngine;

public class FlagPointEX
{
	public	Vector2		position;
	public	int			flagID;
	public DataType.INTERPOLATION	interpolation;
	
	public
	FlagPointEX()
	{
		Init();
	}
	
	private void 
	Init()
	{
		position		= Vector2.zero;
		flagID			= -1;
		interpolation	= DataType.INTERPOLATION.NONE;
	}
	
	public FlagPointEX Clone() {
		return new FlagPointEX() {
			position				= this.position,
			flagID					= this.flagID,
			interpolation			= this.interpolation
		};
	}

	/** 
	 * 보간을 시키는 함수
	 * 
	 * @param rate(0~1 사이의)
	 * @return 계산된 포인트
	 */
	public FlagPointEX
	CreateInterpolation(FlagPointEX next, float rate) {
		float realrate = 0;
		switch (this.interpolation) {
		case DataType.INTERPOLATION.DCC:
			// Ease-out curve that maps 0 to 0 and 1 to 1; for example, rate 0.5 gives log10(5.5),
			// about 0.74.
			realrate = (float)System.Math.Log10(rate * 9 + 1);
			break;
		case DataType.INTERPOLATION.ACC:
			// Ease-in curve; rate 0.5 gives 0.25.
			realrate = rate * rate;
			break;
		case DataType.INTERPOLATION.SIN:
			// Quarter sine wave; rate 0.5 gives sin(π/4), about 0.707.
			realrate = (float)System.Math.Sin(rate * (System.Math.PI/2));
			break;
		case DataType.INTERPOLATION.NOR:
			realrate = rate;
			break;
		case DataType.INTERPOLATION.NONE:
			realrate = rate;
			break;
		}
		
		// Only flagID and position are set on the result, so its interpolation stays NONE.
		FlagPointEX retFlag = new FlagPointEX();
		retFlag.flagID					= this.flagID;
		Vector2		delta;
		delta.x							= next.position.x-this.position.x;
		delta.y							= next.position.y-this.position.y;
		// Linear step along the eased fraction: going from (0,0) to (10,0) with ACC at rate 0.5
		// gives (2.5,0).
		retFlag.position 				= this.position + delta * realrate;
		
		return retFlag;
	}
}
