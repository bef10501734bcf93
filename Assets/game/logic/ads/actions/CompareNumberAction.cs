/*
 * Ad-gating action that compares a registered engine variable, minus a stored offset, with the
 * configured value. The comparison is one of three strategies chosen from def.comp. With afterUse
 * "restart", using or viewing the ad sets the offset to the variable's current value, so the
 * condition counts again from that point. The offset is held only in memory.
 */
using System;
using Assets.game.logic.account;
using Assets.game.logic.stats;
using Assets.game.model.ads;
using DraneTro.Logging;
using DraneTro.Unity;

namespace Assets.game.logic.ads.actions {
	class CompareNumberAction : IAction {
		private static readonly ILog m_log = LogManager.GetLogger("Ads");
		
		public string name => m_def.name;
		
		readonly AdsActionDef m_def;
		readonly AdsEngine m_ads;
		readonly IComp m_comp;

		int m_offset;
		int m_clampedValue;
		
		/// <summary>
		/// Stringify returns the relation that failed, for the lock log. For example, 3 and 5 under
		/// GreaterOrEqual give "3 &lt; 5".
		/// </summary>
		interface IComp {
			bool IsTrue(int a, int b);
			string Stringify(int a, int b);
		}

		class GreaterOrEqual : IComp {
			public bool IsTrue(int a, int b) => a >= b;
			public string Stringify(int a, int b) => a + " < " + b;
		}
		
		class Equal : IComp {
			public bool IsTrue(int a, int b) => a == b;
			public string Stringify(int a, int b) => a + " != " + b;
		}

		class LessOrEqual : IComp {
			public bool IsTrue(int a, int b) => a <= b;
			public string Stringify(int a, int b) => a + " > " + b;
		}

		public CompareNumberAction(AdsActionDef def, AdsEngine ads) {
			m_def = def;
			m_ads = ads;
			// Only the variable name's presence is checked here. An unregistered name surfaces
			// only at the first IsTrue, through GetVariable.
			if(def.variable == null) throw new ArgumentNullException(nameof(def.variable), "null at " + name);
			switch(def.comp) {
				case "greater_or_equal": m_comp = new GreaterOrEqual(); break;
				case "equal": m_comp = new Equal(); break;
				case "less_or_equal": m_comp = new LessOrEqual(); break;
				default: throw new ArgumentOutOfRangeException(nameof(def.comp), def.comp + " at " + name);
			}
		}

		public bool IsTrue(string caller) {
			// Example: variable 13, offset 10, greater_or_equal with value 5. The check is 3 >= 5,
			// which fails and logs "3 < 5".
			m_clampedValue = GetValue() - m_offset;
			if(m_comp.IsTrue(m_clampedValue, m_def.value)) return true;
			
			m_log.DebugFormat("{0} locked by {1}: {2}", caller, m_def.name, m_comp.Stringify(m_clampedValue, m_def.value));
			return false;
		}

		public void OnUse() {
			// afterUse is validated only here and in OnView, so an unsupported value throws at the
			// first use or view, not at construction.
			if(m_def.afterUse == "restart") {
				m_offset = GetValue();
			} else if(m_def.afterUse == null) {
				return;
			} else {
				throw new ArgumentOutOfRangeException(nameof(m_def.afterUse), m_def.afterUse + " at " + name);
			}
		}

		public void OnView() {
			if(m_def.afterUse == "restart") {
				m_offset = GetValue();
			} else if(m_def.afterUse == null) {
				return;
			} else {
				throw new ArgumentOutOfRangeException(nameof(m_def.afterUse), m_def.afterUse + " at " + name);
			}
		}

		int GetValue() {
			return m_ads.GetVariable(m_def.variable);
		}
	}
}
