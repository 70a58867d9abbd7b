/*
 * Wharf ship window showing the ship name, a countdown, a progress bar, tourist tasks and a boost
 * button. Prepare sets the labels for either the task phase or the arrival wait, and FixedUpdate
 * refreshes the time, progress and boost price from EntityWharf each step. The visible property
 * runs Prepare before activation and hands showing and hiding to a ShowHideTweener when one is
 * present.
 */
using UnityEngine;

public class WharfWindow : MonoBehaviour
{
    public UISprite Fill;
    public float FillMaxWitdh;
    public float FillMinWidth;
    public UILabel nameLabel;
    public UILabel timeLabel;
    public UILabel timeLabelName;
    public UILabel costLabel;
    public UILabel taskLabel;
    public UISprite rubyIcon;
    public GameObject boostButton;

    public WharfTaskItem[] taskIcons;

    private Transform mFillTrans;
    private float mProgress;
    private float FillWidth;

    public static WharfWindow instance;
    void Awake()
    {
        mFillTrans = Fill.transform;
        // Variable part of the bar's width, added on top of the minimum width.
        FillWidth = FillMaxWitdh - FillMinWidth;
        progress = 0f;
        instance = this;
    }

    /// <summary>
    /// Progress is a percent from 0 to 100; at 0 or below the fill is hidden.
    /// </summary>
    public float progress
    {
        get
        {
            return mProgress;
        }

        set
        {
            mProgress = value;

            if (mProgress <= 0)
            {
                mFillTrans.gameObject.SetActive(false);
            }
            else
            {
                mFillTrans.gameObject.SetActive(true);
            }

            // Width maps percent onto the range, e.g. min 20, max 220 and 50% give 50×0.01×200+20
            // = 120.
            mFillTrans.localScale = new Vector3((mProgress) * 0.01f * FillWidth + FillMinWidth, 64.0f, 1.0f);
        }
    }

    public void Prepare()
    {
        nameLabel.text = Language.GetValue("SHIP_NAME");
        taskLabel.text = Language.GetValue("WHARF_TASK");
        // During a task the label counts down to departure and boosting is off; otherwise it
        // counts to arrival and boosting is offered.
        if(EntityWharf.instance.isTask)
        {
            timeLabelName.text = Language.GetValue("TIME_TO_ESCAPE");
            boostButton.SetActive(false);
        } else
        {
            timeLabelName.text = Language.GetValue("TIME_TO_ARRIVE");
            boostButton.SetActive(true);
        }

        // One task icon per tourist, so taskIcons must have at least as many entries as
        // myTourists.
        for (int i = 0; i < EntityWharf.instance.myTourists.Length; i++)
        {
            taskIcons[i].SetItem(EntityWharf.instance.touristsTaskDone[i], EntityWharf.instance.myTourists[i]);
        }
    }

    public void close()
    {
        visible = false;
    }

    void FixedUpdate()
    {
        timeLabel.text = EntityWharf.instance.timeToReady();

        if (EntityWharf.instance != null)
        {
            progress = EntityWharf.instance.percent;

            if (boostButton.activeSelf)
            {
                costLabel.text = EntityWharf.instance.boostPrice().ToString();
                // A price of 0 shows the localized FREE text and hides the ruby icon; any other
                // price shows it again.
                if (costLabel.text == "0")
                {
                    costLabel.text = Language.GetValue("FREE");
                    if (rubyIcon.gameObject.activeSelf == true)
                    {
                        rubyIcon.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (rubyIcon.gameObject.activeSelf == false)
                    {
                        rubyIcon.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    private void OnShow()
    {
    }

    private void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
    }

    public bool visible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            ShowHideTweener tweener = GetComponent<ShowHideTweener>();

            if (value)
            {
                Control.Disable();
                // Labels are filled before activation, so the first visible frame is already
                // correct.
                Prepare();
                gameObject.SetActive(true);

                if (tweener)
                    tweener.Show();
                else OnShow();
            }
            else
            {
                if (tweener)
                    tweener.Hide();
                else OnHide();
            }
        }
    }

    public void doBoost()
    {
        EntityWharf.instance.boost();
        // The window closes right after the boost.
        close();
    }
}
