/*
 * Visual state of a gift box. RefreshUI resets it to closed, with the label preset to 2 during the
 * eve window and 3 otherwise. ShowAnimation activates the opened box, shadow and check but leaves
 * them fully transparent, then fires the Animator's "show" trigger at quarter speed. The private
 * methods in the animation region each change one element (fades, dust, sound, hint visibility),
 * and nothing in this class calls them itself. The two date properties compare local time against
 * fixed windows with exclusive ends.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class XmasGift : MonoBehaviour
{
	[SerializeField]
	private Animator giftAnim;
	[SerializeField]
	private GameObject check;
	[SerializeField]
	private GameObject x;
	[SerializeField]
	private GameObject numLabelGO;
	[SerializeField]
	private tk2dTextMesh numLabel;
	[SerializeField]
	private GameObject shadow;
	[SerializeField]
	private GameObject box_opened;
	[SerializeField]
	private GameObject box_closed;
	[SerializeField]
	private GameObject dust;
	[SerializeField]
	private tk2dSprite hintSprite;
	[SerializeField]
	private Effect effect;

	public void RefreshUI()
	{
		numLabel.text = (IsEve ? 2 : 3).ToString();
		shadow.SetActive(false);
		check.SetActive(false);
		x.SetActive(false);
		numLabelGO.SetActive(false);
		box_closed.SetActive(true);
		box_opened.SetActive(false);
		// Rebinds giftAnim, while ShowAnimation drives the Animator on this GameObject. These are
		// the same only if the field points at that component.
		giftAnim.Rebind();
	}

	public void ShowAnimation()
	{
		numLabelGO.SetActive(false);

		box_opened.SetActive(true);
		// Alpha 0 keeps the box invisible until a fade raises it; the shadow and check below are
		// prepared the same way.
		box_opened.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);

		shadow.SetActive(true);
		shadow.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);

		check.SetActive(true);
		check.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);

		// Speed 0.25 stretches the animation to four times its length; a 1-second clip takes 4
		// seconds.
		GetComponent<Animator>().speed = 0.25f;
		GetComponent<Animator>().SetTrigger("show");
	}

	private bool IsEve {
		get {
			// Uses strict comparisons, so the exact start and end instants fall outside the
			// window.
			return DateTime.Now > new DateTime(2018, 12, 24, 18, 0, 0)
				&& DateTime.Now < new DateTime(2018, 12, 25, 0, 0, 0);
		}
	}

	private bool IsXmas {
		get {
			return DateTime.Now > new DateTime(2018, 12, 25, 12, 0, 0)
				&& DateTime.Now < new DateTime(2018, 12, 26, 0, 0, 0);
		}
	}

	#region callback for animation
	private void FadeOutBox_closed()
	{
		effect.FadeOut(box_closed, 0.2f);
	}

	private void FadeInBox_opened()
	{
		effect.FadeIn(box_opened, 0.3f);
	}

	private void FadeOutBox_opened()
	{
		effect.FadeOut(box_opened, 0.3f);
	}

	private void FadeInNumLabel()
	{
		numLabelGO.SetActive(true);
	}

	private void FadeInShadow()
	{
		// Fades the shadow only to 30% black, while the check fades to full opacity over the same
		// 0.5 s.
		effect.ChangeColor(shadow, 0.5f, new Color(0, 0, 0, 0.3f));
		effect.FadeIn(check, 0.5f);
	}

	private void ActivateDust()
	{
		dust.SetActive(true);
	}

	private void DeactivateDust()
	{
		dust.SetActive(false);
	}

	private void PlayOpenSound()
	{
		BMSoundHelper.Play("giftbox_open");
	}

	private void HideHint()
	{
		hintSprite.color = new Color(1, 1, 1, 0);
	}

	private void ShowHint()
	{
		hintSprite.color = new Color(1, 1, 1, 1);
	}
	#endregion
}
