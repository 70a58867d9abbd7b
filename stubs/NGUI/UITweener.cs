// Stand-in for UITweener (NGUI 2.x UI library): base of the component tweens; runs its factor from 0 to 1 (or back) over duration, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float factor;
	bool forward = true;

	protected abstract void Sample(float factor);

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor += forward ? step : -step;
		bool done = forward ? factor >= 1f - 1e-5f : factor <= 1e-5f;
		if (done) factor = forward ? 1f : 0f;
		Sample(factor);
		if (done) enabled = false;
	}

	public void Reset()
	{
		factor = forward ? 0f : 1f;
		Sample(factor);
	}

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}
}
