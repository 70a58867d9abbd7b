using UnityEngine;

/* Special button handler class*/

public class Specialbutton : MonoBehaviour 
{
    public UILabel textLabel;
    public UILabel timeLabel;
    public UISprite timeBack;
 
	public Specialbutton () { }
 
    // Press event for SpecialButton (marks the press as a GUI click)
    void OnPress(bool b)
    {
       // Set on both press and release, whatever b is, so the touch is never also handled by the
       // game field.
       Control.GUIClick = true;
    }

    // Clicking event for SpecialButton
    void OnClick()
    {
	    SpecialOffer.showOffer();
    }
}
