/*
 * Holds named integer getters and named lists of ad-gating actions built from AdsItemDef data, and
 * answers whether every action of a key passes. "compare" actions read the getters back through
 * GetVariable, so variables must be registered before the first check, though not before
 * RegisterActions. UseActions and ViewActions pass use and view events to every action of a key so
 * each can update its own state. Unknown keys or variable names throw ArgumentOutOfRangeException.
 * Registering a key or variable that already exists throws from Dictionary.Add.
 */
using System;
using System.Collections.Generic;
using DraneTro.Async;
using DraneTro.Unity;
using Assets.game.logic.ads.actions;
using Assets.game.model.ads;
using Assets.game.logic.analytics;

namespace Assets.game.logic.ads {
	class AdsEngine {
		private Dictionary<string, IAction[]> m_actions = new Dictionary<string, IAction[]>();
		private Dictionary<string, Func<int>> m_numberVariables = new Dictionary<string, Func<int>>();

		public void RegisterVariable(string name, Func<int> getter) {
			m_numberVariables.Add(name, getter);
		}

		/// <summary>
		/// Calls CheckActions for the key first through Timer.Run and then again every
		/// intervalSeconds until it passes. The callback then runs once and polling stops. An
		/// unregistered key throws inside the timer callback.
		/// </summary>
		public void OnActionsChecked(string key, float intervalSeconds, Action callback) {
			Action tryNext = null;
			tryNext = () => {
				if (CheckActions(key)) {
					callback();
				}
				else {
					Timer.Delayed(intervalSeconds, tryNext);
				}
			};
			Timer.Run(tryNext);
		}

		public void RegisterActions(string key, AdsItemDef def) {
			var actions = new IAction[def.actions.Length];
			for(int i = 0; i < actions.Length; i++) {
				actions[i] = CreateAction(def.actions[i]);
			}
			m_actions.Add(key, actions);
		}

		public int GetVariable(string name) {
			if(!m_numberVariables.TryGetValue(name, out var getter)) throw new ArgumentOutOfRangeException(nameof(name), $"Variable name {name} not registered");
			return getter();
		}

		public bool CheckActions(string name) {
			if(!m_actions.TryGetValue(name, out var actions)) throw new ArgumentOutOfRangeException(nameof(name), name);
			// Stops at the first failing action, so later actions are neither evaluated nor
			// logged. A key with no actions passes.
			foreach(var action in actions) {
				if(!action.IsTrue(name)) return false;
			}
			return true;
		}

		public void UseActions(string name) {
			if(!m_actions.TryGetValue(name, out var actions)) throw new ArgumentOutOfRangeException(nameof(name), name);
			foreach(var action in actions) action.OnUse();
		}

		public void ViewActions(string name) {
			if(!m_actions.TryGetValue(name, out var actions)) throw new ArgumentOutOfRangeException(nameof(name), name);
			foreach(var action in actions) action.OnView();
		}

		/// <summary>
		/// An unrecognised type string throws, so one bad action definition fails the whole
		/// RegisterActions call before the key is added.
		/// </summary>
		IAction CreateAction(AdsActionDef def) {
			switch(def.type) {
				case "compare": return new CompareNumberAction(def, this);
				case "interval_minutes": return new IntervalMinutesAction(def);
				case "roulette_gold_fee_percent": return new RouletteGoldFeePercentAction(def);
				default: throw new ArgumentOutOfRangeException(nameof(def.type), def.type);
			}
		}
	}
}
