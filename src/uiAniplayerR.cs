/*
 * Plays frame animations loaded from GraphicManagerFront or GraphicManagerBack, chosen by
 * drawFront, and draws them at the UI object's position. It holds two players, one for the BASIC
 * animation id and one for the EXECUTE id, both taken from aniPath. UIStateR calls InitAnimation
 * and Play to switch between them. Update picks the player for the current state, advances it one
 * or more steps according to the back manager's frame-skip state, and draws it at a position
 * converted from the Unity hierarchy into the manager's work area. In edit mode the component
 * registers itself with the manager and can draw a single preview frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAniplayerR : MonoBehaviour {

    public string aniPath = string.Empty;
    /// <summary>
    /// Animation ids inside aniPath for the BASIC and EXECUTE states. A value of 0 or less means
    /// that state has no animation.
    /// </summary>
    public int Basic = 0;
    public int Execute = 0;
    public bool Loop = true;

    private UISprite sprite;
    private UIStateR state;
    private AnimationPlayerEX aniBasic;
    private AnimationPlayerEX aniExecute;
    private int DelayCount;
    /// <summary>
    /// Selects which graphic manager supplies, positions and draws the animation.
    /// </summary>
    public bool drawFront;

    /// <summary>
    /// Tells UIStateR whether the given state can be shown. NONE is always viewable, while BASIC
    /// and EXECUTE need a positive id and a loaded player.
    /// </summary>
    public bool CheckView(UIStateR.STATE state)
    {
        bool result = false;
        switch (state)
        {
            case UIStateR.STATE.NONE:
                result = true;
                break;
            case UIStateR.STATE.BASIC:
                if (Basic > 0 && aniBasic != null) {
                    result = true;
                }
                break;
            case UIStateR.STATE.EXECUTE:
                if (Execute > 0 && aniExecute != null) {
                    result = true;
                }
                break;
        }

        return result;
        
    }

    /// <summary>
    /// Caches the sibling UISprite and UIStateR, then creates a player for each positive id when
    /// aniPath is non-empty. Both Start here and UIStateR.Start call it, and each call replaces the
    /// players with fresh ones.
    /// </summary>
    public void InitAnimation()
    { 
        sprite = gameObject.GetComponent<UISprite>();
        state = gameObject.GetComponent<UIStateR>();

        if (aniPath.Length > 0)
        {
            if (Basic > 0)
            {
                if (drawFront)
                {
                    aniBasic = new AnimationPlayerEX(GraphicManagerFront.instance.GetAnimation(aniPath, Basic),drawFront);
                }
                else
                {
                    aniBasic = new AnimationPlayerEX(GraphicManagerBack.instance.GetAnimation(aniPath, Basic),drawFront);
                }
            }

            if (Execute > 0)
            {
                if (drawFront)
                {
                    aniExecute = new AnimationPlayerEX(GraphicManagerFront.instance.GetAnimation(aniPath, Execute), drawFront);
                }
                else
                {
                    aniExecute = new AnimationPlayerEX(GraphicManagerBack.instance.GetAnimation(aniPath, Execute), drawFront);
                }
            }            
        }

    }

    void Start()
    {
        if (Application.isPlaying)
        {
            // Checked before InitAnimation. If UIStateR.Start has already initialised and started
            // a player, the new players created below would be idle, so playback is restarted with
            // Loop to keep it running.
            bool isplaying = IsPlaying();

            InitAnimation();
            DelayCount = 0;
            if (isplaying)
            {
                Play(Loop);
            }
        }
        else
        {
            InitAnimation();
            if (drawFront)
            {
                // Outside play mode it only registers with the selected manager; Update returns
                // early in edit mode.
                GraphicManagerFront.instance.AddUIAnimation(this);
            }
            else
            {
                GraphicManagerBack.instance.AddUIAnimation(this);
            }
            
            DelayCount = 0;
        }               
    }

    /// <summary>
    /// Draws one frame of the BASIC animation for preview. It creates the player if needed, plays
    /// without looping, advances a single step, draws at the current position, then stops.
    /// </summary>
    public void DrawBasicPreview()
    {
        

        if (aniBasic == null && Basic > 0)
        {
            if (drawFront)
            {
                aniBasic = new AnimationPlayerEX(GraphicManagerFront.instance.GetAnimation(aniPath, Basic));
            }
            else
            {
                aniBasic = new AnimationPlayerEX(GraphicManagerBack.instance.GetAnimation(aniPath, Basic));
            }
        }

        if (aniBasic != null)
        {
            Vector2 vGraphicsZeroPos = Vector2.zero;
            Vector2 vPos = Vector2.zero;

            if (transform.parent != null)
            {
                if (drawFront)
                {
                    // The parent's world-to-local matrix gives the graphic origin; with no parent
                    // the origin stays at zero.
                    vGraphicsZeroPos = GraphicManagerFront.instance.GetPosition(transform.parent.transform.worldToLocalMatrix);
                }
                else
                {
                    vGraphicsZeroPos = GraphicManagerBack.instance.GetPosition(transform.parent.transform.worldToLocalMatrix);
                }
            }

            if (drawFront)
            {
                // Converts to work-area coordinates: x becomes workWidth/2 - originX and y becomes
                // workHeight + originY. Example: width 1280, height 720 and origin (100, -50) give
                // (540, 670).
                vGraphicsZeroPos.x += GraphicManagerFront.instance.m_workWidth / 2;
                vGraphicsZeroPos.x = GraphicManagerFront.instance.m_workWidth - vGraphicsZeroPos.x;

                vGraphicsZeroPos.y = GraphicManagerFront.instance.m_workHeight + vGraphicsZeroPos.y;
            }
            else
            {
                vGraphicsZeroPos.x += GraphicManagerBack.instance.m_workWidth / 2;
                vGraphicsZeroPos.x = GraphicManagerBack.instance.m_workWidth - vGraphicsZeroPos.x;

                vGraphicsZeroPos.y = GraphicManagerBack.instance.m_workHeight + vGraphicsZeroPos.y;
            }

            vPos = transform.localPosition;
            vPos.x = vGraphicsZeroPos.x + vPos.x;
            // The local y is subtracted because the work area's y axis runs opposite to Unity's. A
            // local position of (20, 30) on the example origin yields (560, 640).
            vPos.y = vGraphicsZeroPos.y - vPos.y;

            aniBasic.Play(false);
            aniBasic.Process();
            aniBasic.DrawR(vPos, (float)sprite.depth,drawFront);
            aniBasic.Stop();
        }


    }

    void Update()
    {

        if (!Application.isPlaying) return;

        AnimationPlayerEX ani = null;
        // Only BASIC and EXECUTE with a loaded player and a positive id choose a player; NONE
        // leaves it null, so nothing is drawn.
        switch (state.mSTATE)
        {
            case UIStateR.STATE.BASIC:
                if (aniBasic != null && Basic > 0)
                {
                    ani = aniBasic;
                }
                break;
            case UIStateR.STATE.EXECUTE:
                if (aniExecute != null && Execute > 0)
                {
                    ani = aniExecute;
                }
                break;
        }

        Vector2 vGraphicsZeroPos = Vector2.zero;
        Vector2 vPos = Vector2.zero;

        if (transform.parent != null)
        {
            if (drawFront)
            {
                vGraphicsZeroPos = GraphicManagerFront.instance.GetPosition(transform.parent.transform.worldToLocalMatrix);
            }
            else {
                vGraphicsZeroPos = GraphicManagerBack.instance.GetPosition(transform.parent.transform.worldToLocalMatrix);
            }
        }

        if (drawFront)
        {
            vGraphicsZeroPos.x += GraphicManagerFront.instance.m_workWidth / 2;
            vGraphicsZeroPos.x = GraphicManagerFront.instance.m_workWidth - vGraphicsZeroPos.x;

            vGraphicsZeroPos.y = GraphicManagerFront.instance.m_workHeight + vGraphicsZeroPos.y;
        }
        else {
            vGraphicsZeroPos.x += GraphicManagerBack.instance.m_workWidth / 2;
            vGraphicsZeroPos.x = GraphicManagerBack.instance.m_workWidth - vGraphicsZeroPos.x;

            vGraphicsZeroPos.y = GraphicManagerBack.instance.m_workHeight + vGraphicsZeroPos.y;
        }
        
        vPos = transform.localPosition;
        vPos.x = vGraphicsZeroPos.x + vPos.x;
        vPos.y = vGraphicsZeroPos.y - vPos.y;

        // The frame-skip level is always read from the back manager, whichever layer this object
        // draws on.
        DataType.FRAMESKIP type = GraphicManagerBack.instance.m_lastState;

        if (ani != null)
        {
            int Count = 0;

            // Advances skip level + 1 steps per Update so the animation keeps pace when frames are
            // skipped. For example, SKIP_2 calls Process three times.
            switch (type)
            {                
                case DataType.FRAMESKIP.PLAY:
                    Count = 1;
                    break;
                case DataType.FRAMESKIP.SKIP_1:
                    Count = 2;
                    break;
                case DataType.FRAMESKIP.SKIP_2:
                    Count = 3;
                    break;
                case DataType.FRAMESKIP.SKIP_3:
                    Count = 4;
                    break;
                case DataType.FRAMESKIP.SKIP_4:
                    Count = 5;
                    break;
                case DataType.FRAMESKIP.SKIP_5:
                    Count = 6;
                    break;
            }

            for (int i = 0; i < Count; i++)              
            {
                ani.Process();
            }

            ani.DrawR(vPos, (float)sprite.depth, drawFront);
        }

        
    }


    /// <summary>
    /// Reports whether the current state's player has wrapped to its first frame. It returns false
    /// in NONE or when no player exists; UIStateR uses this to end an EXECUTE run.
    /// </summary>
    public bool IsRepeatStart()
    {
        bool isRepeatStart = false;
        switch (state.mSTATE)
        {
            case UIStateR.STATE.BASIC:
                if (aniBasic != null)
                {
                    isRepeatStart = aniBasic.IsRepeatStart();
                }
                break;
            case UIStateR.STATE.EXECUTE:
                if (aniExecute != null && Execute > 0)
                {
                    isRepeatStart = aniExecute.IsRepeatStart();
                }
                break;
        }
        return isRepeatStart;
    }


    /// <summary>
    /// Returns -1 when there is no UIStateR, and 0 in NONE or when the state's player is missing.
    /// </summary>
    public int GetCurrentFrame()
    {
        int currentframe = 0;
        if (state == null) return -1;

        switch (state.mSTATE)
        {
            case UIStateR.STATE.BASIC:
                if (aniBasic != null)
                {
                    currentframe = aniBasic.frameIndex;
                }
                break;
            case UIStateR.STATE.EXECUTE:
                if (aniExecute != null && Execute > 0)
                {
                    currentframe = aniExecute.frameIndex;
                }
                break;
        }
        return currentframe;
    }


    /// <summary>
    /// False without a UIStateR or player. InitAnimation must have run for the state to be known.
    /// </summary>
    public bool IsPlaying()
    {
        if (state == null)
        {
            return false;
        }
        bool isplaying = false;
        switch (state.mSTATE)
        {
            case UIStateR.STATE.BASIC:
                if (aniBasic != null)
                {
                    isplaying = aniBasic.IsPlaying();
                }
                break;
            case UIStateR.STATE.EXECUTE:
                if (aniExecute != null && Execute > 0)
                {
                    isplaying = aniExecute.IsPlaying();
                }
                break;
        }
        return isplaying;
    }

    /// <summary>
    /// Stops both players regardless of the current state.
    /// </summary>
    public void Stop()
    {
        if (aniBasic != null)
        {
            aniBasic.Stop();
        }

        if (aniExecute != null)
        {
            aniExecute.Stop();
        }
    }
    /// <summary>
    /// Starts the player for the current state. EXECUTE goes through PlayEX with the given loop
    /// flag, and nothing happens in NONE or without a UIStateR.
    /// </summary>
    public void Play(bool loop)
    {
        if (state == null) return;
        DelayCount = 0;
        switch (state.mSTATE)
        {
            case UIStateR.STATE.BASIC:
                if (aniBasic != null && Basic > 0)
                {
                    aniBasic.Play(Loop);
                }
                break;
            case UIStateR.STATE.EXECUTE:
                if (aniExecute != null && Execute > 0)
                {
                    aniExecute.PlayEX(loop);
                }
                break;
        }
    }
}
