/*
 * Runs a three-reel slot machine window. StartSpin asks CasinoGameLogic to take a spin, and Update
 * then scrolls each real and fake reel pair every frame, starting reels two and three after a
 * staggered delay. When the third reel finishes its passes, StopSpin resets the state, refreshes
 * the free-spin status and calls CheckWin, which reads each symbol line and lights the winning and
 * losing lines and the last-win cells. The static _casinoState blocks StartSpin until StopSpin or
 * OnHide sets it back to READY. Showing the window through visible disables Control, and hiding it
 * re-enables Control.
 */
using UnityEngine;

public class CasinoWindow : MonoBehaviour
{
	/// <summary>
	/// Resting y of a real reel; StopAllTweens and each finished pass return the real reel here.
	/// </summary>
	private const float START_POINT = 383.1875f;
    /// <summary>
    /// A reel at or below this y counts as off-screen and is moved back up to UP_POINT.
    /// </summary>
    private const float ZERO_POINT = -361.309f;
    /// <summary>
    /// Parking y above view, used for the fake reel at rest and for a real reel that has scrolled
    /// off.
    /// </summary>
    private const float UP_POINT = 1127.684f;
    /// <summary>
    /// Passes per reel; Update ends the spin once the third reel's counter reaches this.
    /// </summary>
    private const int SPIN_COUNT = 3;

    public CasinoSpinButton spinButton;

    public UILabel playTableBtn;
    public UILabel lastWin;
    public UILabel windowName;
    public UILabel windowText;

    public CasinoStuff[] line_1;
    public CasinoStuff[] line_2;
    public CasinoStuff[] line_3;
    
    public CasinoStuff lastWinStuff_1;
    public CasinoStuff lastWinStuff_2;
    public CasinoStuff lastWinStuff_3;

    public float spinAnimationLength;
    public CasinoLampsController lamps;

    public GameObject motivationContainer;
    public GameObject lastWinContainer;
    public GameObject dropContainer;
	
    public CasinoSlotController slot_1;
    public CasinoSlotController slot_1_fake;
    public CasinoSlotController slot_2;
    public CasinoSlotController slot_2_fake;
    public CasinoSlotController slot_3;
    public CasinoSlotController slot_3_fake;

    /// <summary>
    /// Added to the real reel once per frame and not scaled by frame time, so scroll speed follows
    /// the frame rate.
    /// </summary>
    private Vector3 SPIN_SPEED = new Vector3(0f, -1500f, 0f);
    /// <summary>
    /// Reel 2 starts 0.3 s after the spin begins and reel 3 starts at 0.6 s.
    /// </summary>
    private float _swichDelay = 0.3f;


    public static CasinoWindow instance;
    /// <summary>
    /// Static, so the spin state is shared through the class rather than held per window.
    /// </summary>
    private static CASINO_STATE _casinoState;
    private float _animationStartTime;
    private float _lastSwichDelay;
    private bool isFreeSpin = false;
    /// <summary>
    /// Pass counters for each reel, cleared on spin start, on stop and on hide.
    /// </summary>
    private int _currentSpinCount_1 = 0;
    private int _currentSpinCount_2 = 0;
    private int _currentSpinCount_3 = 0;
    
    private UITweener[] _dropTweens;

    public AudioClip buttonSound;
    public AudioClip winSound;
    public AudioClip looseSound;

	public void Awake()
	{
        // The drop tweens are collected once here; ShowDrop restarts them on each paid spin.
        _dropTweens = dropContainer.GetComponentsInChildren<UITweener>();
        DisableDropTweens();

        instance = this;
        _casinoState = CASINO_STATE.READY;
	}

    private void ShowDrop()
    {
        dropContainer.SetActive(true);
        foreach(UITweener t in _dropTweens)
        {
            t.Reset();
            t.Play(true);
        }
    }
    
    private void DisableDropTweens()
    {
        foreach(UITweener t in _dropTweens)
        {
            // The container is only deactivated inside the loop, so with no child tweens it keeps
            // its current active state.
            dropContainer.SetActive(false);
            t.enabled = false;
        }
    }
    #region TWEENS
    /// <summary>
    /// Starts or stops the highlight tween on every symbol in the line.
    /// </summary>
    public void SelectWiningLine(CasinoStuff[] line, bool enable)
    {
        for(int i = 0; i < line.Length; i++)
        {
            if(enable)
            {
                line[i].StartTween();
            }
            else
            {
                line[i].StopTween();
            }
        }
    }

    /// <summary>
    /// Same as SelectWiningLine but plays the losing tween; disabling still uses StopTween, so
    /// either method can clear a line.
    /// </summary>
    public void SelectLooseLine(CasinoStuff[] line, bool enable)
    {
        for(int i = 0; i < line.Length; i++)
        {
            if(enable)
            {
                line[i].StartLooseTween();
            }
            else
            {
                line[i].StopTween();
            }
        }
    }

    /// <summary>
    /// Stops the tweens on all three lines and puts each real reel at START_POINT and its fake
    /// partner at UP_POINT, the layout a new pass starts from.
    /// </summary>
    private void StopAllTweens()
    {
        SelectWiningLine(line_1, false);
        SelectWiningLine(line_2, false);
        SelectWiningLine(line_3, false);

        slot_1.SetPositionY(START_POINT);
        slot_1_fake.SetPositionY(UP_POINT);

        slot_2.SetPositionY(START_POINT);
        slot_2_fake.SetPositionY(UP_POINT);

        slot_3.SetPositionY(START_POINT);
        slot_3_fake.SetPositionY(UP_POINT);
    }
    #endregion

    public void StartSpin()
    {
        // A press during a spin is ignored.
        if(_casinoState != CASINO_STATE.READY)
        {
            return;
        }

        // The lamps change and the tweens stop before MakeSpin is checked, so this also happens
        // when MakeSpin refuses the spin and the state stays READY.
        lamps.AnimationType = CasinoLampsController.FlickeringType.HALF_NORMAL;
        StopAllTweens();

        _currentSpinCount_1 = 0;
        _currentSpinCount_2 = 0;
        _currentSpinCount_3 = 0;

        if (CasinoGameLogic.MakeSpin(isFreeSpin))
        {
            // The attached audio source plays during the spin; StopSpin and OnHide stop it.
            if (SoundControl.instance.enableSounds) audio.Play();

            SoundControl.instance.PlaySound(buttonSound);
            _casinoState = CASINO_STATE.SPIN;
            // This is the reference time for the reel 2 and reel 3 delays in Update.
            _animationStartTime = Time.time;

            // The drop animation plays only on paid spins.
            if(!isFreeSpin)
            {
                ShowDrop();
            }
        }
    }
    #region ANIMATION
    private void SpinAnimationSimple()
    {	
        UpdateLine(line_1);
        UpdateLine(line_2);
        UpdateLine(line_3);
    }

    /// <summary>
    /// Column i gets a symbol from GetRandomStuff(i + 1), so the argument runs from 1 to the line
    /// length.
    /// </summary>
    private void UpdateLine(CasinoStuff[] line)
    {
        for(int i = 0; i < line.Length; i++)
        {
            line[i].StuffType = CasinoStuff.GetRandomStuff(i + 1);
        }
    }

    private void ClearLastwinStuff()
    {
        lastWinStuff_1.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
        lastWinStuff_2.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
        lastWinStuff_3.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
    }

    /// <summary>
    /// Refreshes the fake reels, then gives every line the same symbol in each column, drawn with
    /// GetRandomStuff(1) and copied from line_1 into line_2 and line_3.
    /// </summary>
    private void FillLinesOnStart()
    {
        slot_1_fake.UpdateSlot();
        slot_2_fake.UpdateSlot();
        slot_3_fake.UpdateSlot();

        for(int i = 0; i < line_1.Length; i++)
        {
            line_1[i].StuffType = CasinoStuff.GetRandomStuff(1);
            line_2[i].StuffType = line_1[i].StuffType;
            line_3[i].StuffType = line_1[i].StuffType;
        }
    }
    #endregion

	private void CheckWin()
	{	
		CasinoStuff.STUFF_TYPE line1_prize = CasinoGameLogic.CheckStuffLine(line_1);
		CasinoStuff.STUFF_TYPE line2_prize = CasinoGameLogic.CheckStuffLine(line_2);
		CasinoStuff.STUFF_TYPE line3_prize = CasinoGameLogic.CheckStuffLine(line_3);
		ShowLastWin(line1_prize, line2_prize, line3_prize);
	}

    private void ShowLastWin(CasinoStuff.STUFF_TYPE prize_1, CasinoStuff.STUFF_TYPE prize_2, CasinoStuff.STUFF_TYPE prize_3)
    {
        CasinoStuff.STUFF_TYPE[] l_prizes = {prize_1, prize_2, prize_3};
        int _linewinCount = 0;

        motivationContainer.SetActive(false);

        for(int i = 0; i < l_prizes.Length; i++)
        {
            if(l_prizes[i] != CasinoStuff.STUFF_TYPE.NOTHING)
            {
                switch(_linewinCount)
                {
                    case 0:
                        lastWinStuff_1.StuffType = l_prizes[i];
                        break;
                    case 1:
                        lastWinStuff_2.StuffType = l_prizes[i];
                        break;
                    case 2:
                        lastWinStuff_3.StuffType = l_prizes[i];
                        break;
                }

                switch(i)
                {
                    case 0:
                        SelectWiningLine(line_1, true);
                        break;
                    case 1:
                        SelectWiningLine(line_2, true);
                        break;
                    case 2:
                        SelectWiningLine(line_3, true);
                        break; 
                }
                _linewinCount++;
            }
            else if(prize_1 != CasinoStuff.STUFF_TYPE.NOTHING || prize_2 != CasinoStuff.STUFF_TYPE.NOTHING || prize_3 != CasinoStuff.STUFF_TYPE.NOTHING)
            {
                switch(i)
                {
                    case 0:
                        SelectLooseLine(line_1, true);
                        break;
                    case 1:
                        SelectLooseLine(line_2, true);
                        break;
                    case 2:
                        SelectLooseLine(line_3, true);
                        break; 
                }
            }
        }

        // On a full loss the first cell shows COIN_0 and looseCount grows. SpinAnimationRotatation
        // forces a win once looseCount reaches 6 outside the first game.
        if(_linewinCount == 0)
        {
            lastWinStuff_1.StuffType = CasinoStuff.STUFF_TYPE.COIN_0;
            lastWinStuff_2.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
            lastWinStuff_3.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;

            lastWinStuff_1.StartTween();
            CasinoGameLogic.looseCount++;
            SoundControl.instance.PlaySound(looseSound);
            return;
        }
        CasinoGameLogic.looseCount = 0;

        //fill empty cell
        for(int i = _linewinCount; i < l_prizes.Length; i++)
        {
            switch(i)
            {
                case 1:
                    lastWinStuff_2.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
                    break;
                case 2:
                    lastWinStuff_3.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
                    break; 
            }
        }

        WinTween();
    }

    /// <summary>
    /// Plays the win sound, pulses all three last-win cells and switches the lamps to fast flicker.
    /// </summary>
    private void WinTween()
    {
        SoundControl.instance.PlaySound(winSound);
        lastWinStuff_2.StartTween();
        lastWinStuff_1.StartTween();
        lastWinStuff_3.StartTween();
        lamps.AnimationType = CasinoLampsController.FlickeringType.FULL_FAST;
    }

    private void UpdateCost(bool isFreeSpin)
    {
        spinButton.IsFreeButton = isFreeSpin;
    }

    /// <summary>
    /// Showing disables Control, activates the window, runs Prepare and plays the show tween.
    /// Hiding plays the hide tween if there is one; without a tweener it calls OnHide directly.
    /// </summary>
    public bool visible
    {
        get { return gameObject.activeSelf; }
        set
        {
            ShowHideTweener tweener = GetComponent<ShowHideTweener>();
            if (value)
            {
                Control.Disable();
                gameObject.SetActive(true);
                Prepare();

                if (tweener)
                    tweener.Show();
            }
            else
            {
                if (tweener)
                    tweener.Hide();
                else
                {
                   OnHide();
                }
            }
        }
    }

    /// <summary>
    /// Clears the last-win cells, reads the free-game flag into isFreeSpin and the spin button, and
    /// loads the localized texts.
    /// </summary>
    private void Prepare()
    {
        ClearLastwinStuff();
        isFreeSpin = EntityCasino.IsFreeGame;
        UpdateCost(isFreeSpin);

        playTableBtn.text = Language.GetValue("PLAY_TABLE", string.Empty, string.Empty);
        lastWin.text = Language.GetValue("LAST_WIN", string.Empty, string.Empty);
        windowName.text = Language.GetValue("CASINO_NAME", string.Empty, string.Empty);
        windowText.text = Language.GetValue("CASINO_TEXT", string.Empty, string.Empty);

        motivationContainer.SetActive(true);
        motivationContainer.GetComponent<UILabel>().text = Language.GetValue("CASINO_MOTIVATION", string.Empty, string.Empty);
    }

    private void OnShow()
    {
        lamps.AnimationType = CasinoLampsController.FlickeringType.HALF_NORMAL;
    }

    /// <summary>
    /// Resets the machine even if it is mid-spin, marks the first game as over once any spin was
    /// made this session, parks the reels, deactivates the window and gives input back to Control.
    /// </summary>
    private void OnHide()
    {
        audio.Stop();
        if (CasinoGameLogic.SpinsInSession > 0)
            EntityCasino.IsFirstGame = false;
        _casinoState = CASINO_STATE.READY;
        _currentSpinCount_1 = 0;
        _currentSpinCount_2 = 0;
        _currentSpinCount_3 = 0;

        StopAllTweens();

        lamps.AnimationType = CasinoLampsController.FlickeringType.NONE;
        
        gameObject.SetActive(false);
        Control.Enable();
    }

    void Start()
    {
        FillLinesOnStart();
    }

    #region ROTATION
    /// <summary>
    /// Stops the sound and returns to READY. A free spin is used up here, and the first game ends
    /// after more than 6 spins in the session. IsFreeGame is then read again so the button shows
    /// whether a free spin remains, and the win check runs last.
    /// </summary>
    private void StopSpin()
    {
        audio.Stop();
        _casinoState = CASINO_STATE.READY;
        _currentSpinCount_1 = 0;
        _currentSpinCount_2 = 0;
        _currentSpinCount_3 = 0;

        if(isFreeSpin)
        {
            EntityCasino.IsFreeGame = false;
        }

        if (CasinoGameLogic.SpinsInSession > 6)
            EntityCasino.IsFirstGame = false;

        isFreeSpin = EntityCasino.IsFreeGame;
        UpdateCost(isFreeSpin);
        CheckWin();
    }

    /// <summary>
    /// Does nothing once currentSpinCount reaches SPIN_COUNT, so reels 1 and 2 stop on their own
    /// while reel 3 is still running. The real and fake reels stay 744.49646 apart, and the fake
    /// reel keeps whichever side of the real reel it is on.
    /// </summary>
    private void SpinAnimationRotatation(CasinoSlotController slotReal, CasinoSlotController slotFake, ref int currentSpinCount, bool forceLoose)
    {
        if(currentSpinCount < SPIN_COUNT)
        {
            slotReal.AddToPosition(SPIN_SPEED);

            //add some difference between slot_real y position and slot_fake y position
            if(slotFake.GetPositionY() > slotReal.GetPositionY())
            {
                slotFake.SetPositionY(slotReal.GetPositionY() + 744.49646f); 
            }
            else
            {
                slotFake.SetPositionY(slotReal.GetPositionY() - 744.49646f);
            }

            //when slot_real is outside of camera zone - up his position and reset his stuff
            if(slotReal.GetPositionY() <= ZERO_POINT)
            {
                slotReal.UpdateSlot();
                slotReal.SetPositionY(UP_POINT);
                if (EntityCasino.IsFirstGame)
                {
                    if (CasinoGameLogic.SpinsInSession <= 2)
                    {
                        slotReal.SetSlotWin(CasinoGameLogic.GetRandomLineIndex());
                    }
                    else if (CasinoGameLogic.SpinsInSession <= 4 && forceLoose)
                    {
                        slotReal.SetSlotLoose(slot_1.elements);
                    }
                }
                else if (CasinoGameLogic.looseCount >= 6)
                {
                    slotReal.SetSlotWin(CasinoGameLogic.GetRandomLineIndex());
                }
            }
                
            //swich when outside of camera zone
            if(slotFake.GetPositionY() <= ZERO_POINT)
            {
				slotReal.SetPositionY(START_POINT);
				slotFake.SetPositionY(UP_POINT);
                slotFake.UpdateSlot();
                currentSpinCount++;
            }

        }
    }
    #endregion
    //simple processing spin
    void Update()
    {
        // The reel-3 counter ends the spin because reel 3 starts last. UpdateRandomLineIndex runs
        // before StopSpin and the win check.
        if(_casinoState == CASINO_STATE.SPIN)
        {
            if(_currentSpinCount_3 < SPIN_COUNT)
            {
                SpinAnimationRotatation(slot_1, slot_1_fake, ref _currentSpinCount_1, false);

                if(Time.time >= _animationStartTime + _swichDelay)
                {
                    SpinAnimationRotatation(slot_2, slot_2_fake, ref _currentSpinCount_2, true);
                }

                if(Time.time >= _animationStartTime + _swichDelay * 2f)
                {
                    SpinAnimationRotatation(slot_3, slot_3_fake, ref _currentSpinCount_3, false);
                }
            }
            else
            {
                CasinoGameLogic.UpdateRandomLineIndex();
                StopSpin();            
            }
        }
    }    
}

/// <summary>
/// Closes the casino through the static instance and hides the free-spin label unless a free game
/// remains.
/// </summary>
public class CloseCasinoWindow : MonoBehaviour 
{
    void OnClick()
    {
        CasinoWindow.instance.visible = false;

        if (!EntityCasino.IsFreeGame)
            EntityCasino.instance.freeSpinLabel.SetActive(false);
    }
}
