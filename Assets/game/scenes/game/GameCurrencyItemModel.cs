/*
 * Backpack entry for a gold or ticket award, keyed by award type, showing the amount localized
 * through AWARD_AMOUNT.
 */
using Assets.game.model.shared.award;
using Assets.game.views.collection;
using DraneTro.Arch.View;
using static DraneTro.Localization.StaticImport;

namespace Assets.game.scenes.game
{
	internal class GameCurrencyItemModel : ViewModel, ICollectionCurrencyViewModel
	{
		public string amount { get; private set; }

		public GameCurrencyItemModel(AwardDef award) : base(award.type.GetAwardTypeKey())
		{
			amount = L("AWARD_AMOUNT", "num", award.amount);
		}
	}
}
