using UnityEngine;

/// <summary>
/// One strip of a reel: its cells from the top line down, moved along y by CasinoWindow.
/// </summary>
public class CasinoSlotController : MonoBehaviour
{
	public CasinoStuff[] elements;

	public void AddToPosition(Vector3 pShift)
	{
		transform.localPosition += pShift;
	}

	public float GetPositionY()
	{
		return transform.localPosition.y;
	}

	public void SetPositionY(float pY)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, pY, pos.z);
	}

	public void UpdateSlot()
	{
		foreach (CasinoStuff stuff in elements)
		{
			stuff.StuffType = CasinoStuff.GetRandomStuff(1);
		}
	}

	/// <summary>
	/// Puts the prize of the steered spin on the given line.
	/// </summary>
	public void SetSlotWin(int pLineIndex)
	{
		elements[pLineIndex].StuffType = CasinoGameLogic.WinStuff;
	}

	/// <summary>
	/// Makes every cell differ from the cell on the same line of pOther, so no line can win.
	/// </summary>
	public void SetSlotLoose(CasinoStuff[] pOther)
	{
		for (int i = 0; i < elements.Length && i < pOther.Length; i++)
		{
			while (elements[i].StuffType == pOther[i].StuffType)
			{
				elements[i].StuffType = CasinoStuff.GetRandomStuff(1);
			}
		}
	}
}
