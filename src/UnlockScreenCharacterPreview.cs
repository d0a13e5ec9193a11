/*
 * CharacterPreview marked with sound and animator interfaces; it adds no members of its own.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UnlockScreenCharacterPreview : CharacterPreview, IHasFMODSound, IHasAnimator {}
