/*
 * Tooltip behavior for a jack, placed according to the socket that holds the jack's module. The
 * position is set at start and again each time the module changes socket.
 */
using System.Reflection;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityUtils;

public class TooltipSpecificityJack : TooltipSpecificity
{
	public Vector3 positionRegular;
	public Vector3 positionAlternative;
	public LayoutGroup layoutGroupTop;
	public LayoutGroup layoutGroupMiddle;
	public LayoutGroup layoutGroupBottom;

	public Jack Jack => RepresentedObject as Jack;
	public Module Module => Jack.Module;



	public override bool OnAlternativePosition()
	{
		// Uses the alternative position only when the module sits in a socket whose physical
		// representation asks for it. With no socket, the regular position is used.
		return Module.SocketPlacement.Socket && Module.SocketPlacement.Socket.PhysicalRepresentation().demandsAlternativeTooltipPosition;
	}



	public override void Start()
	{
		base.Start();
		Module.SocketPlacement.ChangedSocket += OnModuleSocketChange;

		RefreshPosition();
	}

	public override bool IgnoreTimer()
	{
		// The timer is skipped whenever any valid tutorial manager exists, or when the module does
		// not belong to the player.
		return base.IgnoreTimer() ||
			BasicManager<TutorialManager>.IsInstanceValid ||
			!Jack.Module.ModuleTrading.BelongsToPlayer;
	}

	private void OnModuleSocketChange(SocketModule formerSocket, SocketModule newSocket, bool playSoundAndAnimations)
	{
		RefreshPosition();
	}

	protected void RefreshPosition()
	{
		if ( OnAlternativePosition() )
		{
			transform.localPosition = positionAlternative;
		}
		else
		{
			transform.localPosition = positionRegular;
		}
	}

	
	public override void OnDestroy()
	{
		base.OnDestroy();
		if ( Module != null )
		{
			Module.SocketPlacement.ChangedSocket -= OnModuleSocketChange;
		}
	}
}
