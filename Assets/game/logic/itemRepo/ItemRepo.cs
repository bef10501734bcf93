/*
 * Holds the knife, character and box definitions as asset data and looks them up by key, either
 * per kind or from an award's type.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.game.model.item;
using Assets.game.model.shared.award;
using UnityEngine;

namespace Assets.game.logic.itemRepo {
	public class ItemRepo : ScriptableObject {
		[SerializeField] ItemDef[] m_knives;
		[SerializeField] ItemDef[] m_characters;
		[SerializeField] ItemDef[] m_boxes;

		public IEnumerable<ItemDef> GetKnives() => m_knives;
		public IEnumerable<ItemDef> GetCharacters() => m_characters;
		public IEnumerable<ItemDef> GetBoxes() => m_boxes;

		public ItemDef GetKnife(string key) => Find(m_knives, key);
		public ItemDef GetCharacter(string key) => Find(m_characters, key);
		public ItemDef GetBox(string key) => Find(m_boxes, key);

		/// <summary>
		/// Other award types, such as gold, ticket, energy or level, give null.
		/// </summary>
		public ItemDef GetItem(AwardDef award) {
			switch(award.type) {
				case AwardType.Knife: return GetKnife(award.awardKey);
				case AwardType.Character: return GetCharacter(award.awardKey);
				case AwardType.Box: return GetBox(award.awardKey);
				default: return null;
			}
		}

		/// <summary>
		/// The first matching entry wins when keys repeat; a missing key gives null.
		/// </summary>
		static ItemDef Find(ItemDef[] items, string key) => items.FirstOrDefault(o => o.key == key);
	}
}
