using System.Linq;
using Assets.game.model.shared.award;
using UnityEngine;

namespace Assets.game.logic.dropSystem {
	/// <summary>
	/// Rolls one award of the named drop table, each entry equally likely; list an award twice to
	/// double its chance.
	/// </summary>
	public class AwardBuilder : ScriptableObject, IAwardBuilder {
		[SerializeField] DropDef[] m_drops;

		readonly System.Random m_random = new System.Random();

		public AwardDef BuildAward(string dropName) {
			var awards = m_drops.First(o => o.name == dropName).awards;
			return awards[m_random.Next(awards.Length)];
		}
	}
}
