/*
 * Tracks finished tutorial steps, each kept as an integer flag in storage under "tutorial." plus
 * its key.
 */
using System.Collections.Generic;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.tutorial {
	public class Tutorial {
		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly Dictionary<string, Step> m_steps = new Dictionary<string, Step>();

		/// <summary>
		/// Steps are cached, so repeated calls with one key share the same Step.
		/// </summary>
		public Step Get(string key) {
			if(!m_steps.TryGetValue(key, out var step))
				m_steps[key] = step = new Step(AtomStorage.SafeIntValue(m_storage, "tutorial." + key));
			return step;
		}

		public class Step {
			readonly IMutableAtom<int> m_completed;

			public Step(IMutableAtom<int> completed) {
				m_completed = completed;
			}

			/// <summary>
			/// Any nonzero stored value counts as completed.
			/// </summary>
			public bool completed => m_completed.value != 0;

			public void Complete() => m_completed.value = 1;
		}
	}
}
