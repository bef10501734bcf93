using System.Linq;
using Assets.game.commands;
using Assets.game.logic.account;
using Assets.game.model.sets;
using Assets.game.model.shared.award;
using DraneTro.Async;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.logic.sets {
	/// <summary>
	/// Groups of knives, characters and boxes; a set whose items are all owned is grabbed once
	/// for its award and then kept in the account's grabbed sets.
	/// </summary>
	public class Sets : ScriptableObject {
		[SerializeField] SetDef[] m_sets;

		readonly IAccount m_account = Locator.Resolve<IAccount>();

		public SetDef[] sets => m_sets;
		public int readyCount => m_sets.Count(CanGrab);

		public int OwnedCount(SetDef set) => set.items.Count(Owns);
		public bool IsGrabbed(SetDef set) => m_account.grabbedSets.value.Contains(set.key);
		public bool CanGrab(SetDef set) => !IsGrabbed(set) && OwnedCount(set) == set.items.Length;

		public Future Grab(SetDef set) => new GrantAwardCommand(set.award).Execute().Then(() => m_account.AddGrabbedSet(set.key));

		bool Owns(AwardDef item) {
			switch(item.type) {
				case AwardType.Knife: return m_account.HasKnife(item.awardKey);
				case AwardType.Character: return m_account.HasCharacter(item.awardKey);
				default: return m_account.HasBox(item.awardKey);
			}
		}
	}
}
