/*
 * Serialized asset pairing product aliases with store ids by array position, so both arrays must
 * stay the same length and in the same order. Each lookup searches one array linearly and returns
 * the entry at the same index in the other, throwing ArgumentException when the key is absent;
 * duplicate keys resolve to the first match.
 */
using System;
using UnityEngine;

namespace DraneTro.Purchasing.Unity
{
	[CreateAssetMenu(menuName = "DraneTro/Purchasing/Unity/Products Settings",
		fileName = "UnityStoreProducts")]
	public class UnityStoreProductsSettings : ScriptableObject
	{
		public string[] productAliases
		{
			get { return m_productAliases; }
		}

		public string[] productIds
		{
			get { return m_productIds; }
		}

		public string GetIdByAlias(string alias)
		{
			// With aliases [a, b] and ids [x, y], looking up "b" finds index 1 and returns "y"; an
			// ids array shorter than the aliases array throws IndexOutOfRangeException here.
			int index = Array.IndexOf(m_productAliases, alias);
			if (index == -1)
				throw new ArgumentException("Alias " + alias + " not found.");
			return m_productIds[index];
		}

		public string GetAliasById(string id)
		{
			int index = Array.IndexOf(m_productIds, id);
			if (index == -1)
				throw new ArgumentException("Id " + id + " not found.");
			return m_productAliases[index];
		}

		[SerializeField]
		private string[] m_productAliases = new string[0];

		[SerializeField]
		private string[] m_productIds = new string[0];
	}
}
