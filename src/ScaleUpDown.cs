/*
 * Pulses the scale to (xScale, yScale) over delay seconds and back to one over another delay,
 * repeated loopCount times. Show restarts the sequence; Stop kills it and restores unit scale.
 */
using UnityEngine;

using Holoville.HOTween;

public class ScaleUpDown : MonoBehaviour
{
	[SerializeField]
	private float xScale = 1.1f;

	[SerializeField]
	private float yScale = 1.1f;

	[SerializeField]
	private float delay = 0.5f;

	[SerializeField]
	private int loopCount = 2;

	private Sequence seq;

	public void Show()
	{
		if (seq != null)
		{
			seq.Kill();
		}

		seq = new Sequence();

		var props1 = new TweenParms().Prop("localScale", new Vector3(xScale, yScale, 1f)).Id(gameObject.name).Ease(EaseType.EaseOutSine);
		var props2 = new TweenParms().Prop("localScale", Vector3.one).Id(gameObject.name).Ease(EaseType.EaseOutSine);

		seq.Insert(0, HOTween.To(transform, delay, props1));
		seq.Insert(delay, HOTween.To(transform, delay, props2));

		// With the defaults, two loops of 0.5 + 0.5 s last two seconds.
		seq.loops = loopCount;

		seq.Play();
	}

	public void Stop()
	{
		if (seq != null)
		{
			seq.Kill();
		}

		transform.localScale = Vector3.one;
	}
}
