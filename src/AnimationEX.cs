/*
 * Holds one animation's id, path, keyframes and generated in-between frames in untyped lists. Both
 * constructors set id to -1 and create two empty lists, and the finalizer clears them.
 */
using System.Collections;

public class AnimationEX	{
	public int id;
	public string strPath = string.Empty;
	public ArrayList keyFrames;
	public ArrayList interpolateFrames;
	//------------------------------------------------------------------
	public 
	AnimationEX()
	{	id = -1;
		keyFrames					= new ArrayList();
		interpolateFrames			= new ArrayList();
	}
	public
	AnimationEX ( AnimationEX original )
	{	id = -1;		
		keyFrames					= new ArrayList();
		interpolateFrames			= new ArrayList();
	}
	//------------------------------------------------------------------
	~ AnimationEX ()
	{	id							= -1;
		keyFrames.Clear			();
		interpolateFrames.Clear	();
		keyFrames					= null;	
		interpolateFrames			= null;					
	}
}
