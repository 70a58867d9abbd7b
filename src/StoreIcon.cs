/*
 * Plays a one-shot shrink animation on a single icon. DoTween shows the icon, cancels any running
 * tween, resets the scale and shrinks it to 0.01 over half a second, then hides it when the tween
 * completes. Awake must run first, since it sets the shared instance and starts the icon hidden.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Core.TweenDelegate;

public class StoreIcon : MonoBehaviour
{
    private static StoreIcon instance;
    private static Tweener tweener;
    private static TweenCallback du;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void DoTween() // hide and show item image
    {
        instance.gameObject.SetActive(true);

        if (tweener != null) HOTween.Kill(tweener);
        instance.transform.localScale = Vector3.one;

        tweener = HOTween.To(
            instance.transform, 0.5f, new TweenParms()
                .Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f))
                .Ease(EaseType.EaseInBack)
                // completion event handling
                .OnComplete(() =>
                {
                    instance.gameObject.SetActive(false);
                })
            );
    }
}
