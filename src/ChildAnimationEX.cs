/*
 * Plays one AnimationEX by moving a frame index over its list of in-between frames.
 * MakeAnimationData rebuilds that list from the keyframes. It pairs each keyframe with the next
 * one, the last wrapping to the first, and expands each pair into frameLength frames that blend
 * matching draw objects. The Play overloads set looping, direction and an optional held frame.
 * Process then moves the index once per call, wrapping or stopping at the ends. Draw reads the
 * frame at the index, so MakeAnimationData must fill the list before Play and Draw use its count
 * and items.
 */
using UnityEngine;
using System.Collections.Generic;
//===================================================================================================================
public class ChildAnimationEX {
//===================================================================================================================
	public AnimationEX			animation;
	public int					frameIndex;
	public bool					isLoop;
	public bool					isPlay;
	public bool					isBackward;
	public int					fixedFrame;
	public bool					isRepeatStart;
//-------------------------------------------------------------------------------------------------------------------
	/** 생성자 */
	//===============================================================================================================
	public 
	ChildAnimationEX	(AnimationEX animation)        
	{
		this.animation				= animation;

	}
	//===============================================================================================================
	~ ChildAnimationEX	()		
	{
		animation					= null;
	}
	//===============================================================================================================
	public void
	MakeAnimationData	()
	{
		if( null	== animation )
			return;

		if( 0 > animation.interpolateFrames.Count )
			return;

		// With no keyframes the existing interpolated list is left as it is.
		if( 0 >= animation.keyFrames.Count )
			return;
		

		// Cleared first so that calling this again rebuilds the list instead of appending a second
		// copy.
		animation.interpolateFrames.Clear();

		for( int c=0; c != animation.keyFrames.Count; c++ )
		{
			FrameEX startFrame	= (FrameEX) animation.keyFrames[c];
			int nextFrameNum	= c+1;
			FrameEX endFrame	= null;
			// The index wraps, so three keyframes give the segments 0→1, 1→2 and 2→0, and the last
			// segment blends back toward the first keyframe.
			if( nextFrameNum < animation.keyFrames.Count )
				endFrame		= (FrameEX) animation.keyFrames[ nextFrameNum ];
			else if( nextFrameNum == animation.keyFrames.Count )
				endFrame		= (FrameEX) animation.keyFrames[ 0 ];

			if( null != endFrame )
			{
				MakeAnimationFrame ( startFrame, endFrame );
			}
			else
			{
				MakeAnimationFrame ( startFrame );
			}
		} // for
	}
	//===============================================================================================================
	private void
	MakeAnimationFrame	( FrameEX source )
	{
		if( null == animation )
			return;
		
		// 복사하라
		for( int c=0; c !=source.frameLength; c++ )
		{
			// Adds the same FrameEX reference frameLength times, so the pose holds still for that
			// many frames.
			animation.interpolateFrames.Add ( source );

		}
		

	}
	//===============================================================================================================
	private void
	MakeAnimationFrame	( FrameEX source, FrameEX target ) 
	{
		// new frame
		List<FrameEX>	frameList	= new List<FrameEX>();

		// One empty frame for each step of this segment; a frameLength of 0 adds nothing for this
		// keyframe.
		for( int c=0; c !=source.frameLength; c++ )
		{
			frameList.Add ( new FrameEX() );
		}

		// Draw Objects loop
		for( int d=0; d != source.drawObjects.Count; d++ )
		{
			DrawObjectEX sourceObject	= (DrawObjectEX) source.drawObjects[d];
			DrawObjectEX targetObject	= null;
			bool	findTarget			= false;
			// calcu
			if( sourceObject.interpolationType !=  DataType.INTERPOLATION.NONE )
			{
				for( int t=0; t != target.drawObjects.Count; t++ )
				{
					targetObject	= (DrawObjectEX) target.drawObjects[t];
					// 연결 되어 있으면
					if( sourceObject.originalSpriteID == targetObject.originalSpriteID &&
						sourceObject.connectID == targetObject.connectID )
					{
						findTarget	= true;
						break;
					}
				}
			}


			// targetObject can still hold the last object examined when nothing matched, so
			// findTarget is what decides the branch.
			if( true == findTarget && null != targetObject )
			{
				// 찾았으면 보간 시키라
				for( int f=0; f != source.frameLength; f++ )
				{
					// For frameLength 4 the rates are 0, 0.25, 0.5 and 0.75. They never reach 1,
					// so the target pose itself first appears as the next segment's first frame.
					float	rate	= 1.0f * f / source.frameLength;
					frameList[f].drawObjects.Add ( sourceObject.CreateDrawObject( targetObject, rate ));
				}
			}
			else
			{
				// 못찾았으면 복사 하라
				for( int f=0; f != source.frameLength; f++ )
				{
					// Unmatched objects are the same reference in every frame of the segment and
					// are never blended.
					frameList[f].drawObjects.Add ( sourceObject );
				} 
			}
		}

		// Segments are appended in keyframe order, so the final list is the segments laid end to
		// end.
		foreach( FrameEX frame in frameList )
		{
			animation.interpolateFrames.Add ( frame );
		}
	}
	//===============================================================================================================
	public void
	Play()
	{
		// -1 means no held frame, and Process treats any other value as a frame to hold.
		fixedFrame			= -1;
		isRepeatStart		= false;

		isBackward	= false;
		isLoop		= false;
		isPlay		= true;
		frameIndex	= 0;
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void 
	Play( bool loop, bool backward, int pFixedFrame )
	{
		isLoop		= loop;
		isBackward	= backward;
		fixedFrame	= pFixedFrame;
		int		left		= 0;
		int		right		= animation.interpolateFrames.Count;
		// Backward play starts at the last frame, which is Count-1. An empty list gives -1.
		if(isBackward)	frameIndex	= right-1;
		else 			frameIndex	= left;
		isPlay		= true;
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void 
	Play( bool loop, bool backward )
	{
		isLoop		= loop;
		isBackward	= backward;
		fixedFrame	= -1;
		int		left		= 0;
		int		right		= animation.interpolateFrames.Count;
		if(isBackward)	frameIndex	= right-1;
		else 			frameIndex	= left;
		isPlay		= true;
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void Play( bool loop )
	{
		isLoop		= loop;
		isBackward	= false;
		fixedFrame	= -1;
		int		left		= 0;
		int		right		= animation.interpolateFrames.Count;
		if(isBackward)	frameIndex	= right-1;
		else 			frameIndex	= left;
		isPlay		= true;
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void Stop()
	{
		isPlay		= false;
		isLoop		= false;
		fixedFrame	= -1;
		frameIndex	= 0;
	}
	//-------------------------------------------------------------------------------------------------------------------
	/** 일시 정지 */
	//-------------------------------------------------------------------------------------------------------------------
	public void Pause()
	{
		// Only isPlay changes, so frameIndex, loop and direction stay as they were. Every Play
		// overload resets frameIndex, so none of them resumes from the paused frame.
		isPlay		= false;
		return;
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void Process()
	{
		if( null == animation )	
			return;

		// Reset on every call, so it is true only right after the call that wrapped around.
		isRepeatStart	= false;
		if( false == isPlay ) 		
			return;
		
		// 프레임 더하기

		if(isBackward)	
			 frameIndex--;
		else 	
			 frameIndex++;

		
		// A held frame replaces the step on every call. A held value outside the list still goes
		// through the wrap-or-stop logic below.
		if(-1 != fixedFrame)
			frameIndex = fixedFrame;

		// left, right를 구한다
		int		left		= 0;
		int		right		= animation.interpolateFrames.Count;

		// 반복되면
		if(left > frameIndex || right <= frameIndex)
		{
			// 반복 재생일 때
			if(isLoop)
			{
				// 반복 체크
				isRepeatStart = true;

				// 정방향인지 역방향인지 검사
				if(isBackward)
				{
					frameIndex	= right-1;
				}
				else 
				{
					frameIndex	= left;
				}
			}
			// 반복 재생이 아닐 때
			else
			{
				// Stop sets frameIndex to 0 and fixedFrame to -1, so it comes first and a one-shot
				// holds the end frame set just below.
				Stop();
				// 정방향인지 역방향인지 검사
				if(isBackward)
				{
					frameIndex	= left; 
				}
				else
				{
					frameIndex	= right-1;
				}
			}

		}
		return;
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void
	Draw( DrawObjectEX BaseObject )
	{
		// Uses a zero position and unit scale.
		Draw( Vector2.zero, Vector2.one, BaseObject );
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void
	Draw( Vector2 position, DrawObjectEX BaseObject )
	{
		Draw( position, Vector2.one, BaseObject );
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void
	Draw( Vector2 position, Vector2 viewScale, DrawObjectEX BaseObject )
	{
		FrameEX					currentFrame;
        DrawObjectEX			drawObject;
        
		// Indexes the list directly, so MakeAnimationData must have filled it and frameIndex must
		// lie in 0 to Count-1.
		currentFrame			= (FrameEX) animation.interpolateFrames [ frameIndex ];

        for( int c = 0; c < currentFrame.drawObjects.Count; c ++ )
        {
			drawObject			= (DrawObjectEX) currentFrame.drawObjects [ c ];
        }
	}
	//-------------------------------------------------------------------------------------------------------------------
	public void
	Draw( Vector2 position, Color tintColor, DrawObjectEX BaseObject )
	{
		FrameEX					currentFrame;
        DrawObjectEX			drawObject;
        
		// Same precondition as the overload above: the list must be filled and frameIndex in
		// range.
		currentFrame			= (FrameEX) animation.interpolateFrames [ frameIndex ];

        for( int c = 0; c < currentFrame.drawObjects.Count; c ++ )
        {
			drawObject			= (DrawObjectEX) currentFrame.drawObjects [ c ];
        }
	}
}
