/*
 * Shows one numbered comic slide with its caption over a background fill, fades it in and out,
 * then hides both and moves the training on.
 */
using UnityEngine;

public class ComixSlides : MonoBehaviour {
	public float delay = 0f;
	
	public static int slideNo = 0;
	
	public SpriteRenderer spr;
	public Sprite[] slides;
	public UILabel text;
	private float tm = 2f;

	private int currentSlideIndex;
	
	public static ComixSlides instance;
	
	
	public void showSlide(int pNr) {
		
		instance = this;
		
		tm = 10f;
		
		GUID.instance.BgFill.gameObject.SetActive(true);
		
		slideNo = pNr;
		// pNr counts from 1: slide 1 uses slides[0].
		spr.sprite = slides[pNr-1];
		text.text = Language.GetValue("photo_text" + pNr);
		this.gameObject.SetActive(true);
	}
	
	private void OnSlideFinish() { 
		this.gameObject.SetActive(false);
		GUID.instance.BgFill.gameObject.SetActive(false);
		Training.changeState(EnableAction.TO_SHOW_COMIX);
	}
	
	void Update() {

		tm -= Time.deltaTime*2;
		Color c = spr.material.color;
		
		// tm drops from 10 at double speed, so a slide lasts 5 seconds: alpha climbs while tm goes
		// from 10 to 9, holds at 1 until tm reaches 1, then fades; for example, tm 9.5 gives alpha
		// 0.5.
		c.a = tm > 9f ? 10f-tm : tm < 0f ? 0f : tm > 1f ? 1f : tm;
		
	    spr.material.color = c;
		
		if(tm <0f) {
			OnSlideFinish();
		}
	}
}
