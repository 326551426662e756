/*
 * A pressable frame for one cross-promotion slot. Pressing tweens the scale from onUpScale to
 * onDownScale, and releasing tweens it back. A release starts the manager's click coroutine only
 * if the pointer ray still hits this object. Every frame, Update reports the impression of CurCP
 * when CanImpress allows it. During a press, Update cancels the press while the manager reports
 * scrolling, and otherwise shrinks or restores the frame as the pointer leaves or re-enters.
 * onUpScale, onDownScale and cam are not assigned in this class, and cam must be set before
 * CheckMouseOver runs.
 */
using UnityEngine;

using PriveLio.Diagnostics;
using Holoville.HOTween;
using Core = Holoville.HOTween.Core;

public class CrossPromotionFrame : MonoBehaviour
{
    CrossPromotion _curCP;
    public CrossPromotion CurCP
    {
        get { return _curCP; }            
        set { _curCP = value; }            
    }

    BoxCollider _boxCollider;
    public BoxCollider boxCollider
    {
        // Looks up the BoxCollider on first access and caches it for later calls.
        get {
            if( _boxCollider == null )
                _boxCollider = GetComponent<BoxCollider>();
            return _boxCollider;
        }
    }
    
    protected Vector3 onUpScale;
    protected Vector3 onDownScale;
    protected Vector3 tweenTargetScale = Vector3.one;
    public float tweenDuration = 1f;
    protected bool internalTweenInProgress;
    protected bool isPress;
    protected bool isMouseover;
    protected Camera cam;
    protected RectTransform rect;

    void Awake()
    {
        boxCollider.center = new Vector3( 0f, 0f, -2f );
    }

    /// <summary>
    /// The base version only asserts, so a subclass that can receive this call has to override it.
    /// </summary>
    public virtual void SetLocalScale( Vector3 scale )
    {
        Debugger.Assert( false, "CrossPromotionFrame.SetLocalScale(). You have to override this method" );
    }

    protected void OnEnable()
    {
        Debug.Log( "OnEnable CrossPromotionFrame" );

        // Clears the press and tween flags, so a frame enabled again starts with no press pending.
        internalTweenInProgress = false;
        isPress = false;
        isMouseover = false;
    }

    void OnMouseDown()
    {
        isPress = true;
        isMouseover = true;
        ButtonDown();

        // A new press stops any click coroutine that is still running.
        if( CrossPromotionManager.Instance.isCoOnClickRunning )
            CrossPromotionManager.Instance.StopOnClickCo();
    }

    void OnMouseUp()
    {
        // Ignores a release after RevokeClick cleared the press, so a drag that turned into a
        // scroll never counts as a click.
        if( !isPress )
            return;

        ButtonUp();

        if (CheckMouseOver())
        {
            CrossPromotionManager.Instance.StartOnClickCo( CurCP );
        }

        isPress = false;
        isMouseover = false;
    }

    void ButtonDown()
    {
        if (tweenDuration <= 0f)
        {
            transform.localScale = onDownScale;
            return;
        }

        // Starts from onUpScale every time, so each press shrinks from full size even if a release
        // tween was halfway done.
        transform.localScale = onUpScale;
        tweenTargetScale = onDownScale;
        if (internalTweenInProgress == false)
        {
            TweenButton();
            internalTweenInProgress = true;
        }
        else
        {
            // Completing the running tween calls OnCompleteTween, which clears the flag; the next
            // two lines start a new tween and set the flag again.
            HOTween.Complete(gameObject.name);
            TweenButton();
            internalTweenInProgress = true;
        }
    }

    void ButtonUp()
    {
        if (tweenDuration <= 0f)
        {
            transform.localScale = onUpScale;
            return;
        }

        // Unlike ButtonDown, this tweens from the current scale with no reset, so a release
        // mid-shrink grows back from where it is.
        tweenTargetScale = onUpScale;
        if (internalTweenInProgress == false)
        {
            TweenButton();
            internalTweenInProgress = true;
        }
        else
        {
            HOTween.Complete(gameObject.name);
            TweenButton();
            internalTweenInProgress = true;
        }
    }

    private void TweenButton()
    {
        // The Id lets HOTween.Complete(gameObject.name) find this tween, and OnComplete clears
        // internalTweenInProgress when it ends.
        TweenParms parms = new TweenParms().
            Prop("localScale", tweenTargetScale).
            Id(gameObject.name).
            Ease(EaseType.EaseOutElastic, 1.2f, 0.15f).
            OnComplete(new Core.TweenDelegate.TweenCallback(OnCompleteTween));
        HOTween.To(transform, tweenDuration, parms);
    }

    void OnCompleteTween()
    {
        internalTweenInProgress = false;
    }

    bool CheckMouseOver()
    {
        // Physics.Raycast reports the nearest hit, so this is true only when no other collider
        // sits in front of this frame under the pointer.
        Ray ray = cam.ScreenPointToRay( Input.mousePosition );

        RaycastHit hit;
        if( Physics.Raycast( ray, out hit ) && hit.transform == transform )
            return true;

        return false;
    }

    void RevokeClick()
    {
        // The flags are cleared before ButtonUp, so the later OnMouseUp returns early and no click
        // starts.
        isPress = false;
        isMouseover = false;
        ButtonUp();
    }

    /// <summary>
    /// Impressions are allowed by default; a subclass can override this to hold them back.
    /// </summary>
    protected virtual bool CanImpress()
    {
        return true;
    }

    void Update()
    {
        // Check Impression of current game object
        if( CurCP != null && CurCP.IsImpressed == false && CanImpress() )
        {
            CurCP.Impress();
        }

        if( isPress == false )
            return;

        // Scrolling cancels the press and restores the scale.
        if( CrossPromotionManager.Instance.scrollMoving )
        {
            RevokeClick();
            return;
        }

        bool isMouseoverNow = CheckMouseOver();

        // OnMouseDown sets isMouseover to true; dragging off calls ButtonUp and dragging back
        // calls ButtonDown, so the scale follows the pointer until release.
        if( isMouseover == true && isMouseoverNow == false )
            ButtonUp();
        else if( isMouseover == false && isMouseoverNow == true )
            ButtonDown();

        isMouseover = isMouseoverNow;
    }
}
