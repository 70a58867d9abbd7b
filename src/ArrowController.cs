using UnityEngine;

public class ArrowController : MonoBehaviour {
	public GameObject arrow_up;//ссылка на GUI объект стрелки верхней
	public GameObject arrow_mid;//ссылка на GUI объект стрелки средней
	public GameObject arrow_bottom;//ссылка на GUI объект стрелки нижней
	
	public enum ArrowTemplate{
		ONE_ARR=0,
		TWO_ARR=1,
		THREE_ARR=2
	}
	
	/// <summary>
	/// ONE_ARR shows the middle arrow, TWO_ARR the top and bottom, any other value all three.
	/// </summary>
	public void SetTemplate(ArrowTemplate template){
		switch(template){
		case ArrowTemplate.ONE_ARR:
			arrow_up.SetActive(false);
			arrow_mid.SetActive(true);
			arrow_bottom.SetActive(false);
			break;
		case ArrowTemplate.TWO_ARR:
			arrow_up.SetActive(true);
			arrow_mid.SetActive(false);
			arrow_bottom.SetActive(true);
			break;
		default:
			arrow_up.SetActive(true);
			arrow_mid.SetActive(true);
			arrow_bottom.SetActive(true);
			break;
		}
	}
}
