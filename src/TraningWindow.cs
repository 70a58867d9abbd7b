/*
 * Tutorial window that shows a character face and text and switches its whole GameObject on and
 * off.
 */
using UnityEngine;

public class TraningWindow : MonoBehaviour
{
    public UILabel UItext;
	public UILabel UIbuttonText;
	public UISprite face;
    public GameObject Button;
	public GameObject CarBut;
	public GameObject SpeedBut;
	public GameObject ButBuild;
	public GameObject ButNotBuild;

    public bool visible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            if (value)
            {
                gameObject.SetActive(true);
            }
            else
            {
				// Hiding goes through OnHide, which only deactivates the object.
				OnHide();
            }
        }
    }
	
	public void faceInit(string charName)
	{
		face.spriteName=charName;
		face.MakePixelPerfect();
		// The face is enlarged after MakePixelPerfect, so a 40×40 sprite ends at 120×120.
		face.transform.localScale=new Vector3(face.transform.localScale.x*3.0f,face.transform.localScale.y*3.0f,1.0f);	
	}
   private void OnHide()
    {
        gameObject.SetActive(false);
    }
}
