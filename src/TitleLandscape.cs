/*
 * Keeps a static handle to the landscape. StrikeClose plays a lightning sound and triggers the
 * animator's close state, then fires a camera impulse after impulseAfterSeconds.
 */
using System.Collections;
using UnityEngine;

public class TitleLandscape : Basic, IHasAnimator, IHasFMODSound
{
	public static TitleLandscape instance;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private FMODSoundConfig fmodSoundConfig;

	public float impulseAfterSeconds;

	public Cinemachine.CinemachineImpulseSource impulseSource;

	public Animator Animator => animator;

	public FMODSoundConfig SoundConfig => fmodSoundConfig;

	public override void Awake()
	{
		// The most recently awakened instance wins.
		instance = this;
	}

	public void ExchangeValuesWithAnimator()
	{
	}

	/// <summary>
	/// A coroutine, so it must be started with StartCoroutine for the delay to take effect.
	/// </summary>
	public IEnumerator StrikeClose()
	{
		SoundConfig.Play("lightning");
		Animator?.SetTrigger("close");
		yield return new WaitForSeconds(impulseAfterSeconds);
		impulseSource?.GenerateImpulse(1f);
	}
}
