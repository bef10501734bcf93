/*
 * The account contract that commands and services resolve from the Locator: plain int balances for
 * reads, atoms for values that can be observed, and Add, Has and Activate methods for owned keys.
 * Account is the implementation registered under it.
 */
using Assets.game.model.levels;
using CodeStage.AntiCheat.ObscuredTypes;
using DraneTro.Async;

namespace Assets.game.logic.account {
	public interface IAccount {
		int gold { get; }
		int tickets { get; }
		int energy { get; }
		int rating { get; }
		IAtom<ObscuredInt> spinGoldFee { get; }
		IAtom<ObscuredInt> pvpLevelsStarted { get; }
		/// <summary>
		/// True when ads are turned off; EnableAds and DisableAds switch it.
		/// </summary>
		IAtom<ObscuredBool> adsDisabled { get; }
		IAtom<string> userName { get; }
		IAtom<string[]> knives { get; }
		IAtom<string[]> characters { get; }
		IAtom<string[]> boxes { get; }
		IAtom<string[]> levels { get; }
		IAtom<string[]> grabbedSets { get; }
		IAtom<string> activeKnife { get; }
		IAtom<string> activeCharacter { get; }
		IAtom<string> activeBox { get; }

		void AddGold(int amount);
		void AddTickets(int amount);
		void AddEnergy(int amount);
		void AddRating(int amount);
		void EnableAds();
		void DisableAds();
		/// <summary>
		/// Returns the filtered name without storing it; SetUserName applies it.
		/// </summary>
		string ValidateUserName(string name);
		void SetUserName(string name);
		bool HasKnife(string key);
		bool HasCharacter(string key);
		bool HasBox(string key);
		void AddKnife(string key);
		void AddCharacter(string key);
		void AddBox(string key);
		void ActivateKnife(string key);
		void ActivateCharacter(string key);
		void ActivateBox(string key);
		void AddLevel(string levelKey);
		void AddChapter(string chapterKey);
		void AddGrabbedSet(string setKey);
		LevelData GetDataForLevel(string levelKey);
		void SaveDataForLevel(string levelKey, LevelData data);
		void AddPvPVisit(int visits);
	}
}
