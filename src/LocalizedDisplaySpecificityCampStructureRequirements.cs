/*
 * Supplies the status text under a camp structure, which it finds through the superordinate
 * representation's represented object. GrabLocalizedString picks one localized message from the
 * structure's scope, unlock status, prerequisites and downpayment state. SpecificDynamicContent
 * adds the $REQUIREMENT$ list of unmet prerequisites that the requirement message uses. Start
 * hooks the text and visibility refreshes of _localizedDisplay to unlock, downpayment, camp,
 * plasma and level sequence events, and OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityCampStructureRequirements : LocalizedDisplaySpecificity, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField]
	private BasicVisual _superordinateRepresentation;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	public CampStructure CampStructure => RepresentedObject as CampStructure;

	public CampStructureUnlockController UnlockController => CampStructure.UnlockController;

	/// <summary>
	/// Hidden only when the structure is unlocked and has no Specificity.
	/// </summary>
	public override bool IsVisible()
	{
		if (CampStructure.UnlockController.UnlockStatus != UnlockStatus.unlocked)
		{
			return true;
		}
		return (bool)CampStructure.Specificity;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
		UnlockController.UnlockStatusChanged += _localizedDisplay.RefreshVisibility;
		UnlockController.UnlockStatusChanged += _localizedDisplay.RefreshDisplayText;
		UnlockController.DownpaymentStatusChanged += _localizedDisplay.RefreshDisplayText;
		CampStructure.Camp.StructureUnlocked.AddListener(_localizedDisplay.RefreshDisplayText);
		BasicManager<EconomyManager>.instance.PlasmaAmountChanged += _localizedDisplay.RefreshDisplayText;
	}

	public override Dictionary<string, string> SpecificDynamicContent
	{
		get
		{
			string str = "";
			IEnumerable<CampStructureConfiguration> enumerable = CampStructure.Configuration.UnfulfilledPrerequisites();
			// Builds a comma-separated list of localized names, each wrapped in bold markers and
			// magenta color tags. Two prerequisites A and B give A, B with one separator between
			// them, and no prerequisites give an empty string.
			for (int i = 0; i < enumerable.Count(); i++)
			{
				str = str + "$b$<color=#FF00FF>" + ("name-" + enumerable.ElementAt(i).name).Localize() + "</color>$/b$";
				if (i < enumerable.Count() - 1)
				{
					str += ", ";
				}
			}
			// ToDictionary throws on a duplicate key, so the base content must not already contain
			// $REQUIREMENT$.
			return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$REQUIREMENT$", str)).ToDictionary((KeyValuePair<string, string> pair) => pair.Key, (KeyValuePair<string, string> pair) => pair.Value);
		}
	}

	private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
	{
		_localizedDisplay.RefreshDisplayText();
	}

	/// <summary>
	/// Checks run in priority order and the first match wins: out of scope, unlocked, unlock
	/// illegal in run mode, unlocking, unmet prerequisites, then the camp visit cases of
	/// downpayment already placed, downpayment allowed, or not enough plasma. Outside a camp visit,
	/// an otherwise locked structure gets no text.
	/// </summary>
	public override string GrabLocalizedString()
	{
		if (!CampStructure.Configuration.IsLegalInScope)
		{
			// Any earliest legal scope below FullGame gets the demo message; otherwise the early
			// access message is used.
			if (CampStructure.Configuration.EarliestLegalScope < GameScope.FullGame)
			{
				return "scope-notpartofdemo".Localize();
			}
			return "scope-notpartofearlyaccess".Localize();
		}
		if (UnlockController.UnlockStatus == UnlockStatus.unlocked)
		{
			return $"<color=#80FFB2>{"ui-campstructure-clicktopen".Localize()}</color>";
		}
		if (CampStructure.UnlockController.UnlockIllegalInRunMode)
		{
			return "scope-notpartofdemo".Localize();
		}
		if (UnlockController.UnlockStatus == UnlockStatus.unlocking)
		{
			return $"<color=#67FF73>{"unlock-unlocking".Localize()}</color>";
		}
		if (CampStructure.Configuration.UnfulfilledPrerequisites().Count() > 0)
		{
			return "unlock-requirement".Localize(SpecificDynamicContent);
		}
		if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceCampVisit levelSequenceCampVisit)
		{
			if (levelSequenceCampVisit.DidAlreadyPutDownpayment(CampStructure.Configuration))
			{
				return $"<color=#67FF73>{"unlock-alreadydownpayment".Localize()}</color>";
			}
			if (UnlockController.AllowsDownpayment(levelSequenceCampVisit))
			{
				return "unlock-allowsdownpayment".Localize();
			}
			return "unlock-notenoughplasma".Localize();
		}
		return "";
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
		}
		// Unsubscribing from the structure's events is skipped when the structure or its unlock
		// controller is already gone.
		if (CampStructure != null && (bool)CampStructure.UnlockController)
		{
			CampStructure.UnlockController.UnlockStatusChanged -= _localizedDisplay.RefreshVisibility;
			CampStructure.UnlockController.UnlockStatusChanged -= _localizedDisplay.RefreshDisplayText;
			CampStructure.Camp?.StructureUnlocked.RemoveListener(_localizedDisplay.RefreshDisplayText);
			CampStructure.UnlockController.DownpaymentStatusChanged -= _localizedDisplay.RefreshDisplayText;
		}
		if (BasicManager<EconomyManager>.IsInstanceValid)
		{
			BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _localizedDisplay.RefreshDisplayText;
		}
	}
}
