/*
 * Holds the ticket store items and starter packs, and names the kind of product a key belongs to.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.game.logic.itemRepo;
using Assets.game.logic.levelsRepo;
using Assets.game.model.store;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.logic.storeRepo {
	public class StoreRepo : ScriptableObject {
		[SerializeField] StoreItemDef[] m_items;
		[SerializeField] StarterpackItemDef[] m_starterpacks;

		public IEnumerable<StoreItemDef> items => m_items;
		public StarterpackItemDef[] starterpacks => m_starterpacks;

		/// <summary>
		/// Checks run in a fixed order, so a key found in several catalogues takes the earliest
		/// kind, ticket before starterpack before item kinds before level; an unknown key gives
		/// null.
		/// </summary>
		public string GetProductType(string key) {
			var itemRepo = Locator.Resolve<ItemRepo>();
			if(m_items.Any(o => o.key == key)) return "ticket";
			if(m_starterpacks.Any(o => o.key == key)) return "starterpack";
			if(itemRepo.GetKnife(key) != null) return "knife";
			if(itemRepo.GetCharacter(key) != null) return "character";
			if(itemRepo.GetBox(key) != null) return "box";
			if(Locator.Resolve<LevelsRepo>().GetLevel(key) != null) return "level";
			return null;
		}
	}
}
