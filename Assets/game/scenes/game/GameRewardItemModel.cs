/*
 * Backpack entry for a non-currency award, keyed by the award's key, showing an icon that the
 * caller loads.
 */
using Assets.game.model.shared.award;
using Assets.game.views.collection;
using DraneTro.Arch.View;
using UnityEngine;

namespace Assets.game.scenes.game
{
	internal class GameRewardItemModel : ViewModel, ICollectionBonusViewModel
	{
		public Sprite icon { get; private set; }

		public GameRewardItemModel(AwardDef award, Sprite icon) : base(award.awardKey)
		{
			this.icon = icon;
		}
	}
}
