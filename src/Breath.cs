/*
 * Plays a squash-and-stretch pulse: each loop scales the transform to (xScale, yScale) over delay
 * seconds, then back to one over another delay. Show restarts the sequence, and Stop kills it and
 * restores unit scale.
 */
using Holoville.HOTween;
using UnityEngine;

public class Breath : MonoBehaviour
{
	[SerializeField]
	private float xScale = 1.05f;

	[SerializeField]
	private float yScale = 0.95f;

	[SerializeField]
	private float delay = 1f;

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

		// Thirty loops of two delay-second halves; at the default delay of 1 this lasts about a
		// minute.
		seq.loops = 30;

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
