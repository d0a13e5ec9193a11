/*
 * Shows a module's sell charm only while the current level sequence is a store and the module is
 * marked to be sold by the player. Visibility is refreshed when the level sequence changes, when
 * the module moves between racks, and when the module's ownership changes. The hooks are removed
 * on destroy.
 */
namespace Gameplay {

	public class ModuleUICharmSpecificityTradingSell : ModuleUICharmSpecificity {

		private ModuleTrading TradingConfig => Module.ModuleTrading;

		public override bool IsVisible() {
			return IsInStoreSequence && TradingConfig.IsToBeSoldByPlayer;
		}

		/// <summary>
		/// False when no valid sequence queue exists, so the charm stays hidden in that case.
		/// </summary>
		bool IsInStoreSequence => BasicManager<SequenceQueue>.IsInstanceValid &&
		                          BasicManager<SequenceQueue>.instance.CurrentLevelSequence is StoreSequence;


		public override void Start() {
			base.Start();
			BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
			Module.SocketPlacement.ChangedRack.AddListener( OnModuleRackChange );
			Module.ModuleTrading.ownershipChanged += Charm.RefreshVisibility;
		}

		private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence) {
			Charm.RefreshVisibility();
		}
		
		private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack) {
			Charm.RefreshVisibility();
		}

		public override void OnDestroy() {
			base.OnDestroy();
			if (BasicManager<SequenceQueue>.IsInstanceValid) {
				BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
			}
			if (Module) {
				Module.SocketPlacement.ChangedRack.RemoveListener( OnModuleRackChange );
				Module.ModuleTrading.ownershipChanged -= Charm.RefreshVisibility;
			}
		}
	}
}
