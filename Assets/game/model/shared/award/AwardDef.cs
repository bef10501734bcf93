/*
 * An award of a type, an amount and, for item and level awards, a key. The factories fix the
 * amount at 1 for keyed awards and leave the key null for gold and tickets. Equality compares all
 * three fields, so an award built in code matches an equal one from asset data.
 */
using System;

namespace Assets.game.model.shared.award
{
	[Serializable]
	public class AwardDef
	{
		public AwardType type;
		public int amount;
		public string awardKey;

		public static AwardDef NewGoldAward(int amount) => New(AwardType.Gold, amount, null);
		public static AwardDef NewTicketAward(int amount) => New(AwardType.Ticket, amount, null);
		public static AwardDef NewKnifeAward(string key) => New(AwardType.Knife, 1, key);
		public static AwardDef NewCharacterAward(string key) => New(AwardType.Character, 1, key);
		public static AwardDef NewBoxAward(string key) => New(AwardType.Box, 1, key);
		public static AwardDef NewLevelAward(string key) => New(AwardType.Level, 1, key);

		static AwardDef New(AwardType type, int amount, string key) => new AwardDef { type = type, amount = amount, awardKey = key };

		public override bool Equals(object obj) => obj is AwardDef o && o.type == type && o.amount == amount && o.awardKey == awardKey;

		/// <summary>
		/// Hashes the same three fields Equals compares, so equal awards hash alike.
		/// </summary>
		public override int GetHashCode() => HashCode.Combine(type, amount, awardKey);
	}
}
