/*
 * At startup, gives each listed background object a fixed draw order and hides the smoke object;
 * Awake stores the component in the static field before Start runs Sort.
 */
using UnityEngine;



/// <summary>
/// Для объектов с специальным порядком
/// </summary>
public class BGObjects : MonoBehaviour
{

    public GameObject[] GameObjects;

    public GameObject Smoke;
    public GameObject waves;
    

    public static BGObjects instance;										//Инстанс

    public BGObjects()
    {

    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Sort();
    }

    void Sort()
    {
        int _num = 0;
        
        foreach (GameObject _item in GameObjects)
        {
			// Every material of one item gets that item's index in GameObjects as its render
			// queue, so the first item gets 0, the second 1, and so on.
			foreach(Material _material in _item.renderer.materials)
				_material.renderQueue = _num;											//Устанавливаем приоритет в очереди отрисовки
            _num++;
        }

        if (Smoke && Smoke.activeSelf)
        {
            Smoke.SetActive(false);                                     //Скрываем дым
        }
    }

    public static void resetSmoke() {
    }
}
