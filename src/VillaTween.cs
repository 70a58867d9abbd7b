/*
 * Show/hide animation for villa windows. Show hides the background UI, turns on the window parts
 * and tweens them in from offsets. The first tween to finish snaps every part to its cached
 * position and sends OnShow once. Hide brings the background UI back, turns the parts off and
 * sends OnHide, which lets the window deactivate itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class VillaTween : ShowHideTweener
{
    public GameObject leftConerPart;
    public GameObject rightConerPart;
    public GameObject bottomPart;
    public bool blackBack;
    /// <summary>
    /// True while the show tweens run; it blocks a second Show and makes tweenComplete run only
    /// once.
    /// </summary>
    bool working = false;

    Vector3 rightConerPartStartPos;
    Vector3 leftConerPartStartPos;
    Vector3 bottomPartStartPos;
    /// <summary>
    /// Never filled here; Hide stops no tweens.
    /// </summary>
    List<Tweener> HideTweeners = new List<Tweener>();

    void SwitchWindowParts(bool enable)
    {
        leftConerPart.SetActive(enable);
        rightConerPart.SetActive(enable);
        if (bottomPart != null) bottomPart.SetActive(enable);
    }

    /// <summary>
    /// Turns the faced quest list, shop button, friends button and hidden-object UI on or off
    /// together.
    /// </summary>
    void SwitchBackElements(bool enable)
    {
        GUID.instance.facedQList.gameObject.SetActive(enable);
        GUID.instance.ShopButton.gameObject.SetActive(enable);
        GUID.instance.friendsButton.gameObject.SetActive(enable);
        if (enable) HiddenObjectProcessor.instance.Show();
        else HiddenObjectProcessor.instance.Hide();
    }

    public override void Show ()
    {
        if (!working) {
            working = true;
            SwitchBackElements(false);
            SwitchWindowParts(true);
            // Start positions are read before the tweens begin, because HOTween.From moves the
            // parts to their offsets.
            rightConerPartStartPos = rightConerPart.transform.localPosition;
            leftConerPartStartPos = leftConerPart.transform.localPosition;

            if (bottomPart != null)
            {
                bottomPartStartPos = bottomPart.transform.localPosition;
                // From tweens animate from the offset back to the current position, so the bottom
                // part rises 100 units into place.
                HOTween.From(bottomPart.transform, 0.4f, new TweenParms().Prop("localPosition", bottomPart.transform.localPosition + new Vector3(0, -100, 0)).Ease(EaseType.EaseOutBack).OnComplete(delegate()
                {
                    if (working)
                        tweenComplete();
                }));
            }
            // The left corner comes in from 300 units left and down, and the right corner from 300
            // right and down.
            HOTween.From(leftConerPart.transform, 0.4f, new TweenParms().Prop("localPosition", leftConerPart.transform.localPosition + new Vector3(-300, -300, 0)).Ease(EaseType.EaseOutBack).OnComplete(delegate()
            {
                if (working) tweenComplete();
            }));

            HOTween.From(rightConerPart.transform, 0.4f, new TweenParms().Prop("localPosition", rightConerPart.transform.localPosition + new Vector3(300, -300, 0)).Ease(EaseType.EaseOutBack).OnComplete(delegate()
            {
                if (working) tweenComplete();
            }));
            if (blackBack)
            {
                GUID.instance.BgFill.gameObject.SetActive(true);
                GUID.instance.blackScreen = true;
                GUID.instance.BgFill.color = Color.white;
            }
        }
    }

    /// <summary>
    /// The first completion clears working, so the other two callbacks skip, and OnShow is sent
    /// only once.
    /// </summary>
    void tweenComplete()
    {
        working = false;
        leftConerPart.transform.localPosition = leftConerPartStartPos;
        rightConerPart.transform.localPosition = rightConerPartStartPos;
        if (bottomPart != null)
            bottomPart.transform.localPosition = bottomPartStartPos;
        SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Hides only the parts; the background UI stays hidden and no OnHide is sent.
    /// </summary>
    public override void InstantHide()
    {
        SwitchWindowParts(false);
    }

    public override void Hide()
    {
        SwitchBackElements(true);
        SwitchWindowParts(false);
        // The window's OnHide receiver usually deactivates the GameObject, which is how a tweened
        // hide ends.
        SendMessage("OnHide", SendMessageOptions.DontRequireReceiver);
        if (blackBack)
        {
            GUID.instance.BgFill.gameObject.SetActive(false);
            GUID.instance.blackScreen = false;
            GUID.instance.BgFill.color = Color.white;
        }
    }

}
