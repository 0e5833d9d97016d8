/*
 * Small state machine for a UI object, with the states NONE, BASIC and EXECUTE, that drives a
 * sibling UIAniplayerR. BASIC loops the idle animation and EXECUTE plays a one-shot animation.
 * Once that animation wraps or can no longer be shown, Update falls back to BASIC and raises
 * isExecuteEnded for AnimationMaker.CheckAnimation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIStateR : MonoBehaviour {

    public enum STATE
    {
        NONE,
        BASIC,
        EXECUTE,
    }
    public STATE mSTATE;

    private UIAniplayerR aniplayer;

    public bool isExecuteEnded = false;

    /// <summary>
    /// False whenever the object is inactive or has no player. Otherwise the player decides based
    /// on the current state.
    /// </summary>
    public bool CheckView() {

        bool aniplayerresult = false;

        if (aniplayer != null)
        {
            aniplayerresult = aniplayer.CheckView(this.mSTATE);
        }

        if (!transform.gameObject.active)
        {
            return false;
        }

        return aniplayerresult;
    }

    void Awake()
    {
        aniplayer = gameObject.GetComponent<UIAniplayerR>();        
    }

    void Start()
    {
        // Forced to NONE so that SetBasic's same-state guard passes and the looping BASIC
        // animation starts.
        mSTATE = STATE.NONE;
        if (aniplayer != null)
        {
            aniplayer.InitAnimation();
        }

        SetBasic();
    }

    void Update()
    {
        switch (this.mSTATE)
        {
            case STATE.BASIC:
                break;
            // Ends an EXECUTE run when it can't be shown or the player has wrapped back to its
            // start.
            case STATE.EXECUTE:
                if (CheckView())
                {
                    if (aniplayer == null)
                    {
                        isExecuteEnded = true;
                        SetBasicRv();
                    }
                    else
                    {
                        if (aniplayer.IsRepeatStart())
                        {
                            isExecuteEnded = true;
                            SetBasicRv();
                        }
                    }

                }
                else {
                    isExecuteEnded = true;
                    SetBasicRv();
                }
                break;
        }        
    }

    public void SetNone()
    {
        if (this.mSTATE == STATE.NONE) return;
        this.mSTATE = STATE.NONE;

        if (aniplayer != null)
        {
            aniplayer.Stop();
        }
    }

    public void SetBasic()
    {
        isExecuteEnded = false;
        if (this.mSTATE == STATE.BASIC) return;
        this.mSTATE = STATE.BASIC;
        if (aniplayer != null)
        {
            aniplayer.Play(true);
        }
    }

    /// <summary>
    /// Like SetBasic but leaves isExecuteEnded as set, so CheckAnimation can see that the EXECUTE
    /// run finished.
    /// </summary>
    public void SetBasicRv()
    {
        if (this.mSTATE == STATE.BASIC) return;
        this.mSTATE = STATE.BASIC;
        if (aniplayer != null)
        {
            aniplayer.Play(true);
        }
    }

    /// <summary>
    /// Ignored on an inactive object or when already executing; otherwise the EXECUTE animation
    /// plays once, without looping.
    /// </summary>
    public void SetExecute()
    {
        if (!transform.gameObject.active) return;
        if (this.mSTATE == STATE.EXECUTE) return;
        this.mSTATE = STATE.EXECUTE;

        if (aniplayer != null)
        {
            aniplayer.Play(false);
        }
    }
}
