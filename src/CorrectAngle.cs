using System;
using UnityEngine;

/// <summary>
/// Скрипт для корректировки наклона спрайтов
/// </summary>

public class CorrectAngle : MonoBehaviour
{
    public bool revert;							// true - if the image is flip

    private bool hideble;						// hide and show the current Object (local only)

    public CorrectAngle()
	{
	} 
	
	private void Start ()
    {
        EntityBase _base = transform.parent.gameObject.GetComponent<EntityBase>();

        if (_base != null)
            revert = _base.revert;

		// The camera rotation is copied once at Start, so later camera turns are not followed.
		transform.rotation = Camera.main.transform.rotation;										//Правильный угол обзора

        if (revert)
			transform.Rotate(new Vector3(0,180f,0), Space.Self);										//Отзеркаленный полигон

        // Only the entity's separate textured child may hide off-screen, and it starts inactive
        // until the profile has loaded.
        if (_base != null && gameObject != _base.gameObject && _base.texturedObject == gameObject)
        {
            hideble = true; // we can hide it in this case

            if (!Profile.loaded)
                gameObject.SetActive(false);
        }
            
    }

    void OnBecameInvisible()
    {
        if (hideble)
            gameObject.SetActive(false);
    }

}
