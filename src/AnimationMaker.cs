/*
 * Drives entrance and exit animations for a UI subtree. It gathers the drawable descendants (those
 * with a UISprite, UILabel or UITexture) and any nested AnimationMaker, then sets up TweenAlpha
 * and TweenPosition on each so they fade and slide in or out, with a delay scaled by draw depth.
 * Start collects the hierarchy, builds the first entrance through MakeAnimation when AutoMaker is
 * set, and records colliders. SetAppear and SetDisappear flip the shared AppearState flag and
 * cascade to every nested maker. CheckAnimation polls the same lists, plus each object's UIStateR
 * and UIAniplayerR, to report whether anything is still moving.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationMaker : MonoBehaviour
{
    /// <summary>
    /// Slide direction for entrance and exit. NONE makes an object snap back to its recorded
    /// TweenPosition.original instead of moving.
    /// </summary>
    public AnimationFlow AppearFlowType = AnimationFlow.NONE;
    public AnimationFlow DisappearFlowType = AnimationFlow.NONE;
    /// <summary>
    /// When true, the appear, disappear and auto-make passes also drive a TweenAlpha, and
    /// CheckAnimation waits for it to finish.
    /// </summary>
    public bool AlphaFade = false;

    /// <summary>
    /// Only when true does MakeAnimation create and start tweens at Start or ReMakeAnimation;
    /// otherwise the entrance comes only from SetAppear.
    /// </summary>
    public bool AutoMaker;
    /// <summary>
    /// Every entrance tween waits depth * DelayScale + PreDelay seconds, so higher-depth widgets
    /// arrive later.
    /// </summary>
    public float PreDelay;
    public float DelayScale;
    /// <summary>
    /// Multiplies the fixed 1600 and 900 offsets from GetFlowVector; 0 makes the flow tweens stay
    /// in place.
    /// </summary>
    public float MovementScale;

    /// <summary>
    /// Guards SetAppear and SetDisappear so each only runs when the state actually changes. Start
    /// sets it to true, so the first SetAppear does nothing until SetDisappear has run.
    /// </summary>
    bool AppearState = false;

    /// <summary>
    /// False between ClearInfo and the end of collection. While it is false and listDrawObject is
    /// empty, CheckAnimation reports busy.
    /// </summary>
    bool CollectInfo = false;
    /// <summary>
    /// Drawable descendants owned by this maker. Subtrees under a nested AnimationMaker are not
    /// included here.
    /// </summary>
    public List<GameObject> listDrawObject = new List<GameObject>();
    /// <summary>
    /// Direct nested makers found while walking the hierarchy. Appear, disappear and animation
    /// checks are forwarded to them.
    /// </summary>
    public List<AnimationMaker> listsubMaker = new List<AnimationMaker>();

    /// <summary>
    /// Filled only once, from Start. ClearInfo does not empty it, so ReMakeAnimation keeps the
    /// original set.
    /// </summary>
    public List<Collider> listColliders = new List<Collider>();

    // Use this for initialization
    void Start()
    {
        // Order matters: clear the lists, assume the visible state, collect objects, configure
        // tweens, and only then mark the info as collected.
        ClearInfo();
        AppearState = true;

        GetUIStateInChilds(this.gameObject);
        MakeAnimation();

        CollectInfo = true;

        // Colliders are gathered after the animation setup and include those under nested makers,
        // because this walk does not stop at them.
        GetColliderInChilds(this.gameObject);
    }

    /// <summary>
    /// Depth-first walk over every descendant, adding each Collider it finds. It does not clear the
    /// list first, so a second call would add duplicates.
    /// </summary>
    void GetColliderInChilds(GameObject obj)
    {
        int cnt = obj.transform.GetChildCount();
        for (int i = 0; i < cnt; i++)
        {
            GameObject child = obj.transform.GetChild(i).gameObject;

            if (child.GetComponent<Collider>() != null)
            {
                listColliders.Add(child.GetComponent<Collider>());
            }

            int childcnt = child.transform.GetChildCount();
            if (childcnt > 0)
            {
                GetColliderInChilds(child);
            }
        }
    }
    
    /// <summary>
    /// Empties the drawable and sub-maker lists and marks the info as not collected. The collider
    /// list is left untouched.
    /// </summary>
    public void ClearInfo()
    {
        listDrawObject.Clear();
        listsubMaker.Clear();
        CollectInfo = false;
    }

    /// <summary>
    /// Same sequence as Start minus collider collection. Use it after children are added or removed
    /// so the lists match the hierarchy again.
    /// </summary>
    public void ReMakeAnimation()
    {
        ClearInfo();
        AppearState = true;

        GetUIStateInChilds(this.gameObject);
        MakeAnimation();

        CollectInfo = true;
    }

    /// <summary>
    /// Returns true while any active drawable still has a tween below factor 1, or an unfinished
    /// UIStateR whose player is mid-cycle, or any active nested maker reports true. Inactive
    /// objects are skipped entirely.
    /// </summary>
    public bool CheckAnimation()
    {
        bool result = false;

        int cnt = listDrawObject.Count;

        // Before collection has finished, an empty list is treated as still busy, so callers wait
        // until Start or ReMakeAnimation completes.
        if (cnt == 0 && CollectInfo == false)
        {
            result = true;
        }

        for (int i = 0; i < cnt; i++)
        {
            GameObject obj = listDrawObject[i];
            if (obj.gameObject.active)
            {

                if (AlphaFade)
                {
                    TweenAlpha tweenalpha = obj.GetComponent<TweenAlpha>();
                    if (tweenalpha != null)
                    {
                        if (tweenalpha.tweenFactor < 1)
                        {
                            result = true;
                        }
                    }
                }

                if (AppearFlowType != AnimationFlow.NONE)
                {
                    TweenPosition tweenposition = obj.GetComponent<TweenPosition>();

                    if (tweenposition != null)
                    {
                        if (tweenposition.tweenFactor < 1)
                        {
                            result = true;
                        }
                    }
                }

                // An object counts as busy only while its UIStateR has not ended an EXECUTE run
                // and its player is playing but has not wrapped back to its start. For example, a
                // looping BASIC animation counts until it reaches its repeat point.
                UIStateR state = obj.GetComponent<UIStateR>();
                if (state != null && state.isExecuteEnded == false)
                {
                    UIAniplayerR ani = obj.GetComponent<UIAniplayerR>();

                    if (ani != null)
                    {
                        if (ani.IsPlaying())
                        {
                            if (ani.IsRepeatStart() == false)
                            {
                                result = true;
                            }
                        }                        
                    }
                }
            }
        }

        // Recursion into nested makers; each of them applies the same rules to its own lists.
        int cntsub = listsubMaker.Count;
        for (int i = 0; i < cntsub; i++)
        {
            AnimationMaker obj = listsubMaker[i];

            if (obj.gameObject.active)
            {
                if (obj.CheckAnimation()) result = true;
            }
        }


        return result;
    }

    /// <summary>
    /// Returns the offset added to an object's rest position for a flow, scaled by MovementScale.
    /// For example, LEFT_RIGHT with MovementScale 0.5 gives (-800, 0, 0). NONE and any other value
    /// give zero.
    /// </summary>
    Vector3 GetFlowVector(AnimationFlow FlowType)
    {
        Vector3 vResult = Vector3.zero;

        switch (FlowType)
        {
            case AnimationFlow.LEFT_RIGHT:
                vResult.x = -1600;
                break;
            case AnimationFlow.RIGHT_LEFT:
                vResult.x = 1600;
                break;
            case AnimationFlow.TOP_BOTTOM:
                vResult.y = 900;
                break;
            case AnimationFlow.BOTTOM_TOP:
                vResult.y = -900;
                break;
            case AnimationFlow.NONE:

                break;
        }

        return (vResult*MovementScale);
    }

    /// <summary>
    /// Returns a unit vector of -1 on the flow's axis: x for the horizontal flows, y for the
    /// vertical ones, and zero otherwise.
    /// </summary>
    Vector3 GetScaleVector(AnimationFlow FlowType)
    {
        Vector3 vResult = Vector3.zero;

        switch (FlowType)
        {
            case AnimationFlow.LEFT_RIGHT:
                vResult.x = -1f;
                break;
            case AnimationFlow.RIGHT_LEFT:
                vResult.x = -1f;
                break;
            case AnimationFlow.TOP_BOTTOM:
                vResult.y = -1f;
                break;
            case AnimationFlow.BOTTOM_TOP:
                vResult.y = -1f;
                break;
        }

        return (vResult);
    }

    /// <summary>
    /// Enables or disables every collider recorded at Start, including those under nested makers.
    /// </summary>
    public void SetColliders(bool state) {
        for (int i = 0; i < listColliders.Count; i++)
        {
            listColliders[i].enabled = state;
        }
    }

    /// <summary>
    /// Restarts the entrance for every active drawable and then for each nested maker. It does
    /// nothing if AppearState is already true.
    /// </summary>
    public void SetAppear()
    {
        if (AppearState == false)
        {
            AppearState = true;

            int objcnt = listDrawObject.Count;
            for (int i = 0; i < objcnt; i++)
            {
                GameObject obj = listDrawObject[i];

                if (obj.gameObject.active == false) continue;

                UISprite sprite = obj.GetComponent<UISprite>();
                UILabel label = obj.GetComponent<UILabel>();
                UIAniplayerR ani = obj.GetComponent<UIAniplayerR>();
                if (ani != null)
                {
                    // Restarts the object's frame animation with its own Loop setting, so the
                    // sprite animation replays along with the entrance.
                    ani.Play(ani.Loop);
                }

                // The delay depth comes from the label if there is one, otherwise from the sprite.
                // A texture-only object uses depth 0 and starts after PreDelay alone.
                int depth = 0;

                if (sprite != null)
                {
                    depth = sprite.depth;
                }

                if (label != null)
                {
                    depth = label.depth;
                }


                if (AlphaFade == true)
                {
                    TweenAlpha tweenalpha = obj.GetComponent<TweenAlpha>();
                    if (tweenalpha != null)
                    {
                        tweenalpha.from = 0;
                        tweenalpha.to = 1;
                        // Example: depth 3, DelayScale 0.05 and PreDelay 0.2 give a 0.35 s delay
                        // before the 0.5 s fade.
                        tweenalpha.delay = ((float)depth) * DelayScale + PreDelay;
                        tweenalpha.duration = 0.5f;
                        tweenalpha.enabled = true;
                        tweenalpha.ResetToBeginning();
                        tweenalpha.Play();

                        // Applies the start alpha at once so the widget stays hidden during the
                        // delay instead of flashing at full opacity.
                        if (sprite != null)
                        {
                            sprite.alpha = tweenalpha.from;
                        }

                        if (label != null)
                        {
                            label.alpha = tweenalpha.from;
                        }
                    }
                }

                if (AppearFlowType != AnimationFlow.NONE)
                {
                    TweenPosition tweenposition = obj.GetComponent<TweenPosition>();

                    // Only objects that already carry a TweenPosition slide here. Unlike
                    // MakeAnimation, SetAppear does not add one.
                    if (tweenposition != null)
                    {
                        if (tweenposition != null)
                        {
                            // Resets to the rest position first, so a half-finished exit does not
                            // shift where the new tween starts.
                            obj.transform.localPosition = tweenposition.original;
                            Vector3 vfrom = tweenposition.original;
                            Vector3 vto = tweenposition.original;

                            vfrom += GetFlowVector(AppearFlowType);
                            vto = tweenposition.original;

                            tweenposition.from = vfrom;
                            tweenposition.to = vto;

                            tweenposition.delay = ((float)depth) * DelayScale + PreDelay; 
                            tweenposition.duration = 0.5f;

                            // BounceIn easing on entrance, whereas exits use Linear.
                            tweenposition.method = UITweener.Method.BounceIn;

                            tweenposition.enabled = true;
                            tweenposition.ResetToBeginning();
                            tweenposition.Play();

                            // Moves the object to its offset start at once, so it sits off-screen
                            // while the delay runs.
                            obj.transform.localPosition = tweenposition.from;
                        }
                    }
                }
                else
                {
                    // With no flow, an object ensures it has a TweenPosition that records its rest
                    // position, then disables it and snaps back to that position. This undoes any
                    // earlier exit slide.
                    TweenPosition tweenposition = obj.GetComponent<TweenPosition>();
                    if (tweenposition == null)
                    {
                        tweenposition = obj.AddComponent<TweenPosition>();
                        tweenposition.original = obj.transform.localPosition;
                    }

                    obj.transform.localPosition = tweenposition.original;
                    tweenposition.enabled = false;
                }
            }

            // Nested makers run their own entrance after this maker's objects have been
            // configured.
            int subcnt = listsubMaker.Count;
            for (int i = 0; i < subcnt; i++)
            {
                listsubMaker[i].SetAppear();
            }
        }
    }

    
    /// <summary>
    /// Mirror of SetAppear for the exit: fades out over 0.25 s and slides over 0.5 s, both with no
    /// delay. It does nothing if AppearState is already false.
    /// </summary>
    public void SetDisappear()
    {

        if (AppearState == true)
        {
            AppearState = false;

            int objcnt = listDrawObject.Count;
            for (int i = 0; i < objcnt; i++)
            {
                GameObject obj = listDrawObject[i];

                if (obj.gameObject.active == false) continue;

                UISprite sprite = obj.GetComponent<UISprite>();
                UILabel label = obj.GetComponent<UILabel>();

                int depth = 0;

                if (sprite != null)
                {
                    depth = sprite.depth;
                }

                if (label != null)
                {
                    depth = label.depth;
                }

                if (AlphaFade == true)
                {
                    TweenAlpha tweenalpha = obj.GetComponent<TweenAlpha>();
                    if (tweenalpha != null)
                    {
                        tweenalpha.from = 1;
                        tweenalpha.to = 0;
                        // Exits start immediately; depth staggering applies only to entrances.
                        tweenalpha.delay = 0;
                        tweenalpha.duration = 0.25f;

                        tweenalpha.ResetToBeginning();
                        tweenalpha.enabled = true;
                        tweenalpha.Play();

                        if (sprite != null)
                        {
                            sprite.alpha = tweenalpha.from;
                        }

                        if (label != null)
                        {
                            label.alpha = tweenalpha.from;
                        }
                    }
                }

                if (DisappearFlowType != AnimationFlow.NONE)
                {
                    TweenPosition tweenposition = obj.GetComponent<TweenPosition>();

                    if (tweenposition != null)
                    {
                        obj.transform.localPosition = tweenposition.original;

                        tweenposition.to = obj.transform.localPosition;
                        // The target is the rest position minus the flow vector, so the exit
                        // continues in the entrance direction. For example, LEFT_RIGHT at scale 1
                        // moves from x = 0 to x = 1600.
                        tweenposition.to -= GetFlowVector(DisappearFlowType);

                        tweenposition.from = obj.transform.localPosition;
                        tweenposition.delay = 0;
                        tweenposition.duration = 0.5f;

                        tweenposition.method = UITweener.Method.Linear;

                        tweenposition.ResetToBeginning();
                        tweenposition.enabled = true;
                        tweenposition.Play();
                    }
                    else {
                        tweenposition = obj.AddComponent<TweenPosition>();
                        if (tweenposition != null)
                        {
                            tweenposition.original = obj.transform.localPosition;

                            tweenposition.to = obj.transform.localPosition;
                            tweenposition.to -= GetFlowVector(DisappearFlowType);

                            tweenposition.from = obj.transform.localPosition;
                            tweenposition.delay = 0;
                            tweenposition.duration = 0.5f;

                            tweenposition.method = UITweener.Method.Linear;

                            tweenposition.ResetToBeginning();
                            tweenposition.enabled = true;
                            tweenposition.Play();
                        }
                    }
                }
                else
                {
                    TweenPosition tweenposition = obj.GetComponent<TweenPosition>();
                    if (tweenposition == null)
                    {
                        tweenposition = obj.AddComponent<TweenPosition>();
                        tweenposition.original = obj.transform.localPosition;
                    }

                    obj.transform.localPosition = tweenposition.original;
                    tweenposition.enabled = false;
                }

            }

            int subcnt = listsubMaker.Count;
            for (int i = 0; i < subcnt; i++)
            {
                listsubMaker[i].SetDisappear();
            }
        }
    }   

    /// <summary>
    /// Builds the first entrance when AutoMaker is set. It adds any missing TweenAlpha or
    /// TweenPosition, records rest positions, and starts depth-staggered fades and slides for every
    /// active drawable. Nested makers are not touched here; their own Start handles them.
    /// </summary>
    void MakeAnimation()
    {
        if (AutoMaker == true)
        {
            int objcnt = listDrawObject.Count;
            for (int i = 0; i < objcnt; i++)
            {
                GameObject obj = listDrawObject[i];

                if (obj.gameObject.active == false) continue;

                UISprite sprite = obj.GetComponent<UISprite>();
                UILabel label = obj.GetComponent<UILabel>();

                int depth = 0;

                if (sprite != null)
                {
                    depth = sprite.depth;
                }

                if (label != null)
                {
                    depth = label.depth;
                }

                if (AlphaFade == true)
                {
                    TweenAlpha tweenalpha = obj.GetComponent<TweenAlpha>();

                    // A newly added TweenAlpha is configured and started directly below, so it
                    // plays from this call onward.
                    if (tweenalpha == null)
                    {
                        tweenalpha = obj.AddComponent<TweenAlpha>();
                    }



                    tweenalpha.from = 0;
                    tweenalpha.to = 1;
                    tweenalpha.delay = ((float)depth) * DelayScale + PreDelay;
                    tweenalpha.duration = 0.5f;
                    tweenalpha.ResetToBeginning();
                    tweenalpha.Play();

                    if (sprite != null)
                    {
                        sprite.alpha = 0;
                    }

                    if (label != null)
                    {
                        label.alpha = 0;
                    }
                }

                if (AppearFlowType != AnimationFlow.NONE)
                {
                    TweenPosition tweenposition = obj.GetComponent<TweenPosition>();

                    if (tweenposition == null)
                    {
                        tweenposition = obj.AddComponent<TweenPosition>();
                    }

                    // An original of exactly Vector3.zero is treated as not recorded yet, and the
                    // current local position is captured. Otherwise the object is first put back
                    // at the stored rest position.
                    if (tweenposition.original == Vector3.zero)
                    {
                        tweenposition.original = obj.transform.localPosition;
                    }
                    else
                    {
                        obj.transform.localPosition = tweenposition.original;
                    }

                    Vector3 vfrom = tweenposition.original;
                    Vector3 vto = tweenposition.original;

                    vfrom += GetFlowVector(AppearFlowType);
                    vto = tweenposition.original;

                    tweenposition.from = vfrom;
                    tweenposition.to = vto;
                    // Custom curve that starts with a slope of 2 and flattens to 0 at the end, so
                    // the motion starts fast and eases into the rest position.
                    tweenposition.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 2, 2), new Keyframe(1f, 1f, 0, 0));

                    tweenposition.delay = ((float)depth) * DelayScale  + PreDelay;
                    tweenposition.duration = 0.5f;

                    tweenposition.method = UITweener.Method.BounceIn;
                    tweenposition.ResetToBeginning();
                    tweenposition.Play();
                    // Start the object at the offset position immediately, ahead of the tween's
                    // delay.
                    obj.transform.localPosition = tweenposition.from;
                    
                }
                else
                {
                    // With no entrance flow, each object still gets a disabled TweenPosition
                    // holding its rest position. SetDisappear and later appear calls can then
                    // return it there.
                    TweenPosition tweenposition = obj.GetComponent<TweenPosition>();
                    if (tweenposition == null)
                    {
                        tweenposition = obj.AddComponent<TweenPosition>();
                        tweenposition.original = obj.transform.localPosition;
                    }

                    tweenposition.enabled = false;
                    obj.transform.localPosition = tweenposition.original;
                }
            }
        }




    }

    /// <summary>
    /// Recursively collects drawables and nested makers. A child that has its own AnimationMaker is
    /// handed to that maker, and its subtree is not descended. The method appends without clearing,
    /// so callers run ClearInfo first to avoid duplicates.
    /// </summary>
    public void GetUIStateInChilds(GameObject obj)
    {
        int cnt = obj.transform.GetChildCount();
        for (int i = 0; i < cnt; i++)
        {
            GameObject child = obj.transform.GetChild(i).gameObject;

            AnimationMaker tempmaker = child.GetComponent<AnimationMaker>();

            if (tempmaker != null)
            {
                listsubMaker.Add(tempmaker);
            }
            else
            {
                UISprite sprite = child.GetComponent<UISprite>();
                UILabel label = child.GetComponent<UILabel>();
                UITexture texture = child.GetComponent<UITexture>();

                // A child is animated if it has any of the three widget types; children without
                // one are still descended.
                if (label != null || sprite != null || texture != null)
                {
                    listDrawObject.Add(child);
                }

                int childcnt = child.transform.GetChildCount();
                if (childcnt > 0)
                {
                    GetUIStateInChilds(child);
                }
            }
        }

    }
}
