/*
 * Makes the object hop: it rises by targetPos over upDur with ease-out, bounces back over downDur,
 * then snaps to its rest position 0.1 s later.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using UnityEngine;

public class Jump : MonoBehaviour
{
	[SerializeField]
	private float upDur = 0.2f;

	[SerializeField]
	private float downDur = 1f;

	[SerializeField]
	private Vector3 targetPos;

	public Action callback;

	private Sequence seq;

	private Vector3 prevPos;

	public void Do()
	{
		// The rest position is captured on the first call, so a restart mid-jump begins from rest;
		// an object resting at exactly zero is recaptured each time.
		if (prevPos == Vector3.zero)
		{
			prevPos = transform.localPosition;
		}

		if (seq != null)
		{
			seq.Kill();
		}

		transform.localPosition = prevPos;

		Vector3 _targetPos = prevPos + targetPos;

		seq = new Sequence();

		var props1 = new TweenParms().Prop("localPosition", _targetPos).Id(gameObject.name).Ease(EaseType.EaseOutQuad);
		var props2 = new TweenParms().Prop("localPosition", prevPos).Id(gameObject.name).Ease(EaseType.EaseOutBounce);

		seq.Insert(0, HOTween.To(transform, upDur, props1));
		seq.Insert(upDur, HOTween.To(transform, downDur, props2));

		seq.InsertCallback(upDur + downDur + 0.1f, () =>
		{
			transform.localPosition = prevPos;
		});

		seq.Play();
	}
}
