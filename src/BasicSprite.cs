/*
 * Extends BasicVisual's Show and Hide by also toggling the SpriteRenderer's enabled flag, skipping
 * this when no renderer is assigned.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class BasicSprite : BasicVisual
{
	[FormerlySerializedAs("spriteRenderer")]
	[SerializeField] protected SpriteRenderer _spriteRenderer;

	public override void Show()
	{
		base.Show();
		if (_spriteRenderer != null)
		{
			_spriteRenderer.enabled = true;
		}
	}

	public override void Hide()
	{
		base.Hide();
		if (_spriteRenderer != null)
		{
			_spriteRenderer.enabled = false;
		}
	}
}
