/*
 * Plays a keyframed sprite animation by first expanding its key frames into a per-tick frame list,
 * then walking that list one frame per tick. On construction it asks GraphicManagerFront or
 * GraphicManagerBack to ready a texture for every key-frame draw object. It then expands the key
 * frames into animation.interpolateFrames, tweening draw objects, collision rectangles and flag
 * points from each key toward the next, with the last key tweening toward the first. Play sets
 * direction, looping and the start index. Process, called once per tick, moves frameIndex, wraps,
 * holds or stops at either end, and drives child animations attached to the current frame's draw
 * objects. DrawR and Draw render the current frame, and the getters expose its collisions and
 * flags, all by reading interpolateFrames[frameIndex].
 */
using UnityEngine;
using System.Collections;
using DataMap;
using System.Collections.Generic;

public class AnimationPlayerEX
{
    /// <summary>
    /// Shared animation data. The expanded frame list is stored on this object rather than on the
    /// player, so every player built on the same AnimationEX reads and clears the same list.
    /// </summary>
    public AnimationEX animation;
    /// <summary>
    /// Index into animation.interpolateFrames, not into keyFrames, so one key frame with
    /// frameLength 4 covers four consecutive index values.
    /// </summary>
    public int frameIndex;
    public bool isLoop;
    public bool isPlay;
    public bool isEnd;
    /// <summary>
    /// Set only by PlayEX and cleared by the other Play overloads. When it is true and isLoop is
    /// false, running off the end holds the edge frame with isPlay left true instead of stopping.
    /// </summary>
    public bool isEndLastFrame;
    public bool isBackward;

    /// <summary>
    /// -1 means no pinned frame. Any other value overwrites frameIndex on every Process tick, so
    /// playback stays on that index and never reaches the end unless the value is out of range.
    /// </summary>
    public int fixedFrame;
    /// <summary>
    /// True only for the tick on which Process wrapped or clamped at an end, because Process clears
    /// it before doing anything else.
    /// </summary>
    public bool isRepeatStart;

    /// <summary>
    /// Textures are readied from keyFrames before MakeAnimationData expands them. drawFront chooses
    /// which graphic manager receives the request.
    /// </summary>
    public AnimationPlayerEX(AnimationEX animationRef, bool drawFront)
    {
        animation = animationRef;
        frameIndex = 0;
        isLoop = false;
        isPlay = false;
        isEnd = true;
        isBackward = false;
        fixedFrame = -1;
        isRepeatStart = false;

        // Must run while animation is set. A null animation makes both this call and
        // MakeAnimationData return without work.
        ReadyTexture(drawFront);

        //인터폴레이션 없는 프레임 완성
        MakeAnimationData();
    }

    public AnimationPlayerEX(AnimationEX animationRef)
    {
        animation = animationRef;
        frameIndex = 0;
        isLoop = false;
        isPlay = false;
        isEnd = true;
        isBackward = false;
        fixedFrame = -1;
        isRepeatStart = false;

        ReadyTexture();

        //인터폴레이션 없는 프레임 완성
        MakeAnimationData();
    }

    ~AnimationPlayerEX()
    {
        animation = null;
        frameIndex = 0;
        isLoop = false;
        isPlay = false;
        isEnd = true;
        isBackward = false;
        fixedFrame = -1;
        isRepeatStart = false;
    }

    /// <summary>
    /// ClearAnimationData runs before the reference is dropped because it needs animation to reach
    /// the list. A later player built on the same AnimationEX then finds an empty list and rebuilds
    /// it.
    /// </summary>
    public void Clear()
    {
        ClearAnimationData();

        animation = null;
        frameIndex = 0;
        isLoop = false;
        isPlay = false;
        isEnd = true;
        isBackward = false;
        fixedFrame = -1;
        isRepeatStart = false;
    }

    /// <summary>
    /// A child found on the current frame is started with this player's loop and direction on the
    /// first tick it is seen, and advanced one step on every later tick. Children on draw objects
    /// of other frames are left untouched.
    /// </summary>
    void ChildProcess()
    {
        FrameEX current = (FrameEX)animation.interpolateFrames[frameIndex];
        int drawCount = current.drawObjects.Count;
        for (int i = 0; i < drawCount; i++)
        {
            DrawObjectEX draw = (DrawObjectEX)current.drawObjects[i];
            if (!ReferenceEquals(draw.dummyAnimation, null))
            {
                ChildAnimationEX child = draw.dummyAnimation;

                if(!child.isPlay)
                {
                    child.Play(isLoop, isBackward);
                }
				else
				{
			        child.Process(); //프레임
				}
            }
        }
    }

    void RemoveTexture()
    {
        if(!ReferenceEquals(animation, null))
        {
            for (int i = 0; i < animation.keyFrames.Count; i++)
            {
                FrameEX frame = (FrameEX)animation.keyFrames[i];
                for(int j=0; j<frame.drawObjects.Count; j++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[j];
                }
            }
        }
    }

    void ReadyTexture()
    {
        if (!ReferenceEquals(animation, null))
        {
            for (int i = 0; i < animation.keyFrames.Count; i++)
            {
                FrameEX frame = (FrameEX)animation.keyFrames[i];
                for (int j = 0; j < frame.drawObjects.Count; j++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[j];
                }
            }
        }
    }

    /// <summary>
    /// Requests one texture per draw object per key frame, keyed by the animation's path and the
    /// object's originalSpriteID. A sprite that appears in several key frames is therefore
    /// requested once for each frame it appears in.
    /// </summary>
    void ReadyTexture(bool drawFront)
    {
        if (!ReferenceEquals(animation, null))
        {
            for (int i = 0; i < animation.keyFrames.Count; i++)
            {
                FrameEX frame = (FrameEX)animation.keyFrames[i];
                for (int j = 0; j < frame.drawObjects.Count; j++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[j];
                    if (drawFront)
                    {
                        GraphicManagerFront.instance.ReadyTexture(animation.strPath, draw.originalSpriteID);
                    }
                    else
                    {
                        GraphicManagerBack.instance.ReadyTexture(animation.strPath, draw.originalSpriteID);
                    }
				}
            }
        }
    }

    /// <summary>
    /// Returns the current frame's own list, not a copy, so callers that modify it change the
    /// stored frame. Returns null when there is no animation or frameIndex is out of range.
    /// </summary>
    public ArrayList GetCurrentAttackCollisions()
    {
        if (!ReferenceEquals(animation, null))
        {
            int minframe = 0; 
            int maxframe = animation.interpolateFrames.Count;
            if ((minframe <= frameIndex) && (maxframe > frameIndex))
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
                return frame.attackCollisions;
            }
        }
        return null;
    }

    public ArrayList GetCurrentDamageCollisions()
    {
        if (!ReferenceEquals(animation, null))
        {
            int minframe = 0;
            int maxframe = animation.interpolateFrames.Count;
            if ((minframe <= frameIndex) && (maxframe > frameIndex))
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
                return frame.damageCollisions;
            }
        }
        return null;
    }

    /// <summary>
    /// Copies the flags into a new list, so the caller may modify the result freely. Returns an
    /// empty list, never null, when nothing is available.
    /// </summary>
    public ArrayList GetCurrentFlagPoints()
    {
        ArrayList flagList = new ArrayList();

        if (!ReferenceEquals(animation, null))
        {
            int minframe = 0;
            int maxframe = animation.interpolateFrames.Count;
            if ((minframe <= frameIndex) && (maxframe > frameIndex))
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
                for (int i = 0; i < frame.flags.Count; i++)
                {
                    flagList.Add(frame.flags[i]);
                }
            }
        }
        return flagList;
    }

    public bool IsRepeatStart()
    {
        return isRepeatStart;
    }

    AnimationEX GetCurrentAnimation()
    {
        return animation;
    }

    /// <summary>
    /// Resets to the start state. The frame-count check comes after the flags are set, so an empty
    /// animation still ends up stopped.
    /// </summary>
    public void Stop() //완전 정지
    {
        if (ReferenceEquals(animation, null))
        {
            return;
        }

        isPlay = false;
        isEnd = true;
        frameIndex = 0; 
        if (animation.interpolateFrames.Count == 0) return;

        //자식 스탑
        FrameEX current = (FrameEX)animation.interpolateFrames[frameIndex];
        int drawCount = current.drawObjects.Count;
        for (int i = 0; i < drawCount; i++)
        {
            DrawObjectEX draw = (DrawObjectEX)current.drawObjects[i];
            if (!ReferenceEquals(draw.dummyAnimation, null))
            {
                ChildAnimationEX child = draw.dummyAnimation;
                child.Stop();
            }
        }
    }

    /// <summary>
    /// Leaves frameIndex, isEnd and the loop settings unchanged, so Play(loop) restarts from the
    /// beginning rather than resuming. interpolateFrames must contain frameIndex, since no range
    /// check is made here.
    /// </summary>
    public void Pause() //정지
    {
        if (ReferenceEquals(animation, null))
        {
            return;
        }

        //정지
        isPlay = false;

        //자식 정지
        FrameEX current = (FrameEX)animation.interpolateFrames[frameIndex];
        int drawCount = current.drawObjects.Count;
        for(int i=0; i< drawCount; i++)
        {
            DrawObjectEX draw = (DrawObjectEX)current.drawObjects[i];
            if(!ReferenceEquals(draw.dummyAnimation, null))
            {
                ChildAnimationEX child = draw.dummyAnimation;
                child.Pause();
            }
        }
    }

    public bool IsEnd()
    {
        return isEnd;
    }

    /// <summary>
    /// Call once per tick. The index moves before it is used, so the frame set by Play is shown
    /// until the first call. After that, each call shows the next frame.
    /// </summary>
    public void Process() //프레임
    {
        // Cleared every tick so the flag reports only a wrap or clamp that happened on this call.
        isRepeatStart = false;

        if (ReferenceEquals(animation, null))
        {
            isPlay = false;
            isEnd = true;
            return;
        }

        if (!isPlay)
        {
            return;
        }

		//backward
		if(isBackward)
		{
       		frameIndex--;
		}
		else
		{
			frameIndex++;
		}

        // A pinned frame replaces the stepped index. A valid value therefore skips the end
        // handling below on every tick.
        if (fixedFrame != -1)
        {
            frameIndex = fixedFrame;
        }

        int minframe = 0; 
        int maxframe = animation.interpolateFrames.Count;
        // Example with 5 frames playing forward, stepping from index 4 to 5. With looping, the
        // index becomes 0 and isRepeatStart is set. With isEndLastFrame, it stays at 4. Otherwise
        // the player stops on 4 with isEnd set.
        if ((minframe > frameIndex) || (maxframe <= frameIndex))
        {
            if (isLoop)
            {
                isRepeatStart = true;
				if(isBackward)
				{
					frameIndex = maxframe-1;
				}
				else
				{
                	frameIndex = minframe;
				}
            }
            else if (isEndLastFrame)
            {
                isRepeatStart = true;
				if(isBackward)
				{
					frameIndex = minframe; 
				}
				else
				{
                	frameIndex = maxframe - 1; //! 마지막 프레임
				}
            }
            else
            {
                // Stop resets frameIndex to 0 and stops frame 0's children, so the edge index is
                // written back afterwards. That leaves DrawR showing the final frame, or the first
                // frame when playing backward.
                this.Stop(); //! 정지
				if( isBackward )
				{
                	frameIndex = minframe;
				}
				else
				{
                	frameIndex = maxframe - 1;
				}
                // Returns before ChildProcess, so children receive no further Process call from
                // this player.
                isEnd = true;
                return;
            }
        }
        
        // Guards ChildProcess, which indexes the list without checking whether it is empty.
        if (maxframe > 0) //프레임 설정
        {
            //현재 프레임
            ChildProcess();
        }
    }

    /// <summary>
    /// Matches draw objects by connectID across every expanded frame. Where an expanded frame holds
    /// the key frame's own draw object rather than a tweened copy, the texture is set on that
    /// shared object.
    /// </summary>
    public void SetCustomTexture(Texture2D texture, int id)
    {
        if(animation != null)
        {
            int len = animation.interpolateFrames.Count;
            for(int i=0; i<len; i++)
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[i];
                int drawCount = frame.drawObjects.Count;
                for(int j=0; j<drawCount; j++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[j];
                    if(draw.connectID == id)
                    {
                        draw.customTexture = texture;
                    }
                }
            }
        }
    }

    public bool IsPlaying()
    {
        return isPlay;
    }

    /// <summary>
    /// Does not touch isEndLastFrame, which the wrapper overloads set. The start index is 0 going
    /// forward, or the last index going backward; for 10 frames that is 9. With an empty list,
    /// backward gives -1.
    /// </summary>
    public void Play(bool loop, bool backward, int pFixedFrame)
    {
        if (animation == null)
        {
            return;
        }

        //1. 인자체크
        isLoop = loop;

		//backward
		isBackward = backward;

        //고정 프레임 체크
        fixedFrame = pFixedFrame;

        int minframe = 0; //프레임 cnt다. 즉 frames.Count
        int maxframe = animation.interpolateFrames.Count;

        //2. 시작 프레임 체크
        if(isBackward)
        {
		    frameIndex = maxframe - 1; //last frame... -1 !!!
		}
		else
		{
			frameIndex = minframe;
		}
			    
        // isPlay must stay true once set here, because Process only steps while it is true.
        isRepeatStart = false;

        //3. 스킬 경우에는 처음 시작이 루프가 아니다. 하지만 완료 처리를 마지막 프레임 먼저 해야함으로 - 1을 한것.
        isPlay = true; //!이하 Process 폐제 때문에 isPlay를 초기화 해주면 안됨.

        //4. 종료 체크
        isEnd = false;
    }

    //! 1회 출력 루프가 없슴으로
    public void PlayEX(bool loop)
    {
        // Set before delegating, because Play itself leaves isEndLastFrame alone. Always plays
        // forward with no pinned frame.
        isEndLastFrame = true;
        Play(loop, false, -1);
    }

    public void Play(bool loop, bool backward)
    {
        // Keeps the currently stored fixedFrame, so a frame pinned by an earlier call remains
        // pinned.
        isEndLastFrame = false;
        Play(loop, backward, fixedFrame);
    }

    public void Play(bool loop) //재생
    {
        // Reuses the stored direction and pinned frame, changing only looping and the end
        // behaviour.
        isEndLastFrame = false;
        Play(loop, this.isBackward, fixedFrame);
    }

    //애니메이션은 화면 영역을 계산하여 화면에 표시되는 부분만 사용하여 그려야 한다.
    //ex 마을 책상 앞쪽 애니메이션은 축섣에 출려해야 하는데... hierarechy에 있으면 땅밑에 그려짐
    public void DrawR() //!좌표에 그리기
    {
        this.DrawR(false);
    }

    public void DrawR(bool  drawFront)
    {
        this.DrawR(Vector2.zero, drawFront);
    }

    public void DrawR(int depth, bool drawFront) //!명시한 깊이
    {

        this.DrawR(Vector2.zero, (float)depth, drawFront);
    }

    public void DrawR(Vector2 position, bool drawFront) //위치 callback을 하거나, 객체좌표를 넘김
    {
        this.DrawR(position, Vector2.one, drawFront);
    }

    public void DrawR(Vector2 position, float depth, bool drawFront) //위치,깊이,돌리기
    {
        this.DrawR(position, Vector2.one, depth, drawFront);
    }

    /// <summary>
    /// Sends every draw object of the current frame to the chosen graphic manager with no explicit
    /// depth. The shorter DrawR overloads all funnel into this method or the depth variant below.
    /// </summary>
    public void DrawR(Vector2 position, Vector2 viewScale, bool drawFront)
    {
        if (!ReferenceEquals(animation, null))
        {
            if (animation.interpolateFrames.Count > 0)
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
                for (int i = 0; i < frame.drawObjects.Count; i++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];

                    if (drawFront)
                    {
                        GraphicManagerFront.instance.Draw(position, viewScale, draw);
                    }
                    else
                    {
                        GraphicManagerBack.instance.Draw(position, viewScale, draw);
                    }
                }
            }
        }
    }

    //!<여기부터>
    public void DrawR(Vector2 position, Vector2 viewScale, float depth, bool drawFront)
    {
        if (!ReferenceEquals(animation, null))
        {
            if (animation.interpolateFrames.Count > 0)
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
                for (int i = 0; i < frame.drawObjects.Count; i++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];

                    if (drawFront)
                    {
                        // Each later object in the frame is pushed a thousandth deeper to keep
                        // their order. For example, depth 5 with i = 2 gives 5.002. Past 1000
                        // objects the offset reaches the next whole depth value.
                        float d = depth + i / 1000f;
                        GraphicManagerFront.instance.Draw(position, viewScale, draw, d);
                    }
                    else
                    {
                        float d = depth + i / 1000f;
                        GraphicManagerBack.instance.Draw(position, viewScale, draw, d);
                    }
                }
            }
        }
    }


    //!이하 몬스터 투명도용
    //!투명도에 따른 출력(적 객체등. 투명도 각각 처리요함으로)
    public void DrawR(Vector2 position, Color tintColor, bool drawFront)
    {
        // Unlike the overloads above, there is no null or empty check here. animation must be set
        // and frameIndex must be a valid index.
        FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
        for (int i = 0; i < frame.drawObjects.Count; i++)
        {
            DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];
            if (drawFront)
            {
                GraphicManagerFront.instance.Draw(position, tintColor, draw);
            }
            else
            {
                GraphicManagerBack.instance.Draw(position, tintColor, draw);
            }
        }
    }

    public void DrawR(Vector2 position, Color tintColor, int depth, bool drawFront)
    {
        FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
        for (int i = 0; i < frame.drawObjects.Count; i++)
        {
            DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];
            if (drawFront)
            {
                // Same ordering offset as the untinted depth overload, so tinted and untinted
                // drawing layer the objects in the same way.
                float d = depth + i / 1000f;
                GraphicManagerFront.instance.Draw(position, tintColor, draw, d);
            }
            else
            {
                float d = depth + i / 1000f;
                GraphicManagerBack.instance.Draw(position, tintColor, draw, d);
            }
        }
    }

    //드로우
    public void Draw() 
    {   
        this.Draw(Vector2.zero);
    }
    public void Draw(int depth) //!명시한 깊이
    {
        this.Draw(Vector2.zero, (float)depth);
    }

    public void Draw(Vector2 position) //위치 callback을 하거나, 객체좌표를 넘김
    {
        this.Draw(position, Vector2.one);
    }
    public void Draw(Vector2 position, float depth) //위치,깊이,돌리기
    {
        this.Draw(position, Vector2.one, depth);
    }

    /// <summary>
    /// Only draw objects flagged dummy produce output here, by handing themselves to their child
    /// animation for drawing. Non-dummy objects are drawn through DrawR.
    /// </summary>
    public void Draw(Vector2 position, Vector2 viewScale)
    {
        if (!ReferenceEquals(animation, null))
        {
            if (animation.interpolateFrames.Count > 0)
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
                for (int i = 0; i < frame.drawObjects.Count; i++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];

                    //!더미라면 더미 애니메이션
                    if (draw.dummy)
                    {
                        // The draw object is passed along so the child can use its placement. The
                        // depth argument of the wider overloads is not forwarded to the child.
                        draw.dummyAnimation.Draw(position, viewScale, draw);
                    }
                    else
                    {
                    }
                }
            }
        }
    }

    //!<여기부터>
    public void Draw(Vector2 position, Vector2 viewScale, float depth)
    {
        if (!ReferenceEquals(animation, null))
        {
            if (animation.interpolateFrames.Count > 0)
            {
                FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
                for (int i = 0; i < frame.drawObjects.Count; i++)
                {
                    DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];

                    //!더미라면 더미 애니메이션
                    if (draw.dummy)
                    {
                        draw.dummyAnimation.Draw(position, viewScale, draw);
                    }
                    else
                    {
                        float d = depth + i / 1000f;
                    }
                }
            }
        }
    }


    //!이하 몬스터 투명도용
    //!투명도에 따른 출력(적 객체등. 투명도 각각 처리요함으로)
    public void Draw(Vector2 position, Color tintColor)
    {
        // Same precondition as the tinted DrawR: animation must be set and frameIndex must be in
        // range.
        FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
        for (int i = 0; i < frame.drawObjects.Count; i++)
        {
            DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];

            //!더미라면 더미 애니메이션
            if (draw.dummy)
            {
                draw.dummyAnimation.Draw(position, tintColor, draw);
            }
            else
            {
            }
        }
    }

    public void Draw(Vector2 position, Color tintColor, int depth)
    {
        FrameEX frame = (FrameEX)animation.interpolateFrames[frameIndex];
        for (int i = 0; i < frame.drawObjects.Count; i++)
        {
            DrawObjectEX draw = (DrawObjectEX)frame.drawObjects[i];

            //!더미라면 더미 애니메이션
            if (draw.dummy)
            {
                draw.dummyAnimation.Draw(position, tintColor, draw);
            }
            else
            {
                float d = depth + i / 1000f;
            }
        }
    }


    /// <summary>
    /// Empties only the expanded list. keyFrames is kept, so MakeAnimationData can rebuild from it.
    /// </summary>
    void ClearAnimationData()
    {
        if (ReferenceEquals(animation, null)) return;
        animation.interpolateFrames.Clear();
    }

    /// <summary>
    /// Builds interpolateFrames once per AnimationEX. It returns early if the list is already
    /// filled, for example by another player sharing the data, or if there are no key frames.
    /// </summary>
    void MakeAnimationData()
    {
        //하... 여기서부터 원본에 인터폴레이션 넣기...
        if (ReferenceEquals(animation, null))
        {
            return;
        }
        //! 키프레임이 들어있음
        if(0 < animation.interpolateFrames.Count)
        {
            return;
        }
        if(0 >= animation.keyFrames.Count)
        {
            return;
        }

        // Example with key frames of frameLength 4, 2 and 3. This yields 9 frames: 0 to 3 tween
        // key 0 toward key 1, 4 to 5 tween key 1 toward key 2, and 6 to 8 tween key 2 back toward
        // key 0.
        for (int i = 0; i != animation.keyFrames.Count; i++)
        {
            FrameEX source = (FrameEX)animation.keyFrames[i];

            //target
            int ti = i + 1;
            FrameEX target = null; //다음원본, 최종인 경우는 0이다.
            //!원본 최종 프레임은 다음 객체 정보로 인터폴레이션 필요
            if (ti < animation.keyFrames.Count)
            {
                target = (FrameEX)animation.keyFrames[ti];
            }
            else if(ti == animation.keyFrames.Count)
            {
                // The last key tweens toward the first, so a looping animation moves smoothly from
                // its end back to its start.
                target = (FrameEX)animation.keyFrames[0];
            }

            //이미지 처리
            //!null이 아님점검을 해도 넘어가지 않음ㅡduration이 -1인 객체를 그려버림
            if ( !(null == target) )
            {
                MakeAnimationFrame(source, target);
            }
            else //! 마지막 예외 처리.
            {
                MakeAnimationFrame(source);
            }
        }
    }

    void MakeAnimationFrame(FrameEX source)
    {
        // Appends the same FrameEX reference frameLength times, so every one of those indices
        // shares a single object with the key frame.
        for (int i = 0; i != source.frameLength; i++)
        {
            animation.interpolateFrames.Add(source); //! 반복문 불필요. 클래스 참조 처리
        }
    }

    void MakeAnimationFrame(FrameEX source, FrameEX target)
    {
        // One new frame per tick of the source key. A frameLength of 0 contributes no frames for
        // this key.
        List<FrameEX> interPolationFrames = new List<FrameEX>();

        for (int i = 0; i != source.frameLength; i++)
        {
            interPolationFrames.Add(new FrameEX());
        }

        //Draw
        for (int i = 0; i != source.drawObjects.Count; i++)
        {
            DrawObjectEX sDraw = (DrawObjectEX)source.drawObjects[i];
            DrawObjectEX tDraw = null; //타겟이 못 찾으면 원본과 동일한 값 보간
            bool bFind = false;
            if (sDraw.interpolation)
            {
                for (int k = 0; k != target.drawObjects.Count; k++)
                {
                    tDraw = (DrawObjectEX)target.drawObjects[k];
                    // A draw object is paired only when both its originalSpriteID and its
                    // connectID match, and the first such target object is used. Objects with
                    // interpolation off are never paired.
                    if ((sDraw.originalSpriteID == tDraw.originalSpriteID) && (sDraw.connectID == tDraw.connectID))
                    {
                        bFind = true;
                        break;
                    }
                }
                
            }

            if (bFind && !ReferenceEquals(null, tDraw))
            {
                //!인터폴레이션 체크
                for (int j = 0; j != source.frameLength; j++)
                {
                    // The rate runs from 0 up to (n-1)/n and never reaches 1. For frameLength 4 it
                    // takes the values 0, 0.25, 0.5 and 0.75. The target pose itself first appears
                    // at rate 0 of the next key.
                    float rateTime = 1f * j / (float)source.frameLength;
                    interPolationFrames[j].drawObjects.Add(sDraw.CreateDrawObject(tDraw, rateTime));
                }
            }
            else
            {
                //!모든 프레임 원본 넣기
                for (int j = 0; j != source.frameLength; j++)
                {
                    // Unpaired objects are shared by reference across these frames and with the
                    // key frame, so a change to one of them shows in all of them.
                    interPolationFrames[j].drawObjects.Add(sDraw);
                }
            }

            if (sDraw.dummy && !ReferenceEquals(sDraw.dummyAnimation, null)) //불필요하게 애니메이션을 클래스 설정 책임을 제공하지 않아야 결합 완화...
            {
                // Child animations get their own expanded list here, before ChildProcess starts
                // playing them.
                sDraw.dummyAnimation.MakeAnimationData();
            }
        }

        //Source attack collisions
        int connectIndex = 0;
        for (int i = 0; i != source.attackCollisions.Count; i++)
        {
            CollisionRectangleEX sCollision = (CollisionRectangleEX)source.attackCollisions[i];
            CollisionRectangleEX tCollision = null;
            bool bFind = false;
            // Collisions are paired by position in the target's list, not by ID. A connectIndex of
            // -1 means the same index as the source, otherwise the stored index is used. An index
            // beyond the target's count falls back to copies.
            if (sCollision.isInterpolation != 0)//!1이면 처리하라는 의미(엄밀히 30)
            {
                //connectID로 찾기
                if (sCollision.connectIndex == -1)
                {
                    connectIndex = i;
                }
                else
                {
                    connectIndex = sCollision.connectIndex;
                }

                //위치기반 찾기
                if (connectIndex < target.attackCollisions.Count) //크기가 계속 달라지면 버그의 원인...
                {
                    tCollision = (CollisionRectangleEX)target.attackCollisions[connectIndex];
                    bFind = true;
                }
            }

            if (bFind && !ReferenceEquals(null, tCollision))
            {
                //!인터폴레이션 체크
                for (int j = 0; j != source.frameLength; j++)
                {
                    float rateTime = 1f * j / (float)source.frameLength;            
                    interPolationFrames[j].attackCollisions.Add(sCollision.CreateInterpolation(tCollision, rateTime));
                }
            }
            else
            {
                //!모든 프레임 원본 넣기
                for (int j = 0; j != source.frameLength; j++)
                {
                    // Unlike unpaired draw objects, each frame receives its own Clone, so
                    // collision rectangles are never shared between frames.
                    interPolationFrames[j].attackCollisions.Add(sCollision.Clone());
                }
            }
        }

        //Source Damage collisions
        for (int i = 0; i != source.damageCollisions.Count; i++)
        {
            CollisionRectangleEX sCollision = (CollisionRectangleEX)source.damageCollisions[i];
            CollisionRectangleEX tCollision = null;
            bool bFind = false;
            // Uses the same index rules as the attack collisions. connectIndex is reassigned
            // before use, so its value left over from the attack loop has no effect.
            if (sCollision.isInterpolation != 0)//!1이면 처리하라는 의미(엄밀히 30)
            {
                //connectID로 찾기
                if (sCollision.connectIndex == -1)
                {
                    connectIndex = i;
                }
                else
                {
                    connectIndex = sCollision.connectIndex;
                }

                //위치기반 찾기
                if (connectIndex < target.damageCollisions.Count) //크기가 계속 달라지면 버그의 원인...
                {
                    tCollision = (CollisionRectangleEX)target.damageCollisions[connectIndex];
                    bFind = true;
                }
            }

            if (bFind && !ReferenceEquals(null, tCollision))
            {
                //!인터폴레이션 체크
                for (int j = 0; j != source.frameLength; j++)
                {
                    float rateTime = 1f * j / (float)source.frameLength;
                    interPolationFrames[j].damageCollisions.Add(sCollision.CreateInterpolation(tCollision, rateTime));
                }
            }
            else
            {
                //!모든 프레임 원본 넣기
                for (int j = 0; j != source.frameLength; j++)
                {
                    interPolationFrames[j].damageCollisions.Add(sCollision.Clone());
                }
            }
        }

        //Source flags
        for (int i = 0; i != source.flags.Count; i++)
        {
            FlagPointEX sFlag = (FlagPointEX)source.flags[i];
            FlagPointEX tFlag = null;
            // Flags with interpolation on are paired by flagID and either tweened or cloned into
            // every frame of the key.
            if (sFlag.interpolation != 0)//!1이면 처리하라는 의미(엄밀히 30)
            {
                //connectID가 없네... 무조건 0으로 연결

                //위치기반 찾기
                bool bFind = false;
                for (int k = 0; k != target.flags.Count; k++)
                {
                    tFlag = (FlagPointEX)target.flags[k];
                    if (sFlag.flagID == tFlag.flagID)
                    {
                        bFind = true;
                        break;
                    }
                }

                if (bFind && !ReferenceEquals(null, tFlag))
                {


                    //!인터폴레이션 체크
                    for (int j = 0; j != source.frameLength; j++)
                    {
                        float rateTime = 1f * j / (float)source.frameLength;
                        interPolationFrames[j].flags.Add(sFlag.CreateInterpolation(tFlag, rateTime));
                    }
                }
                else
                {
                    //!모든 프레임 원본 넣기
                    for (int j = 0; j != source.frameLength; j++)
                    {
                        interPolationFrames[j].flags.Add(sFlag.Clone());
                    }
                }
            }
            else
            {
                // A flag with interpolation off is placed only on the key's first expanded frame,
                // so GetCurrentFlagPoints reports it on a single tick.
                interPolationFrames[0].flags.Add(sFlag.Clone());
            }
        }

        //프레임 완성
        foreach (FrameEX frame in interPolationFrames)
        {
            // Appended after any earlier keys' frames, which keeps the expanded list in key-frame
            // order.
            animation.interpolateFrames.Add(frame);
        }
    }

}
