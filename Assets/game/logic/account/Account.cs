/*
 * Each field is a storage-backed atom created once in the constructor, so reads go through value
 * and writes persist under fixed keys. Item lists are arrays replaced whole on each addition,
 * which keeps them append-only and without repeats. Per-level records are opened on first use and
 * cached, and hold LevelData as JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.game.logic.itemRepo;
using Assets.game.logic.levelsRepo;
using Assets.game.model.levels;
using CodeStage.AntiCheat.ObscuredTypes;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.logic.account {
	/// <summary>
	/// Every value is an atom kept in storage under its own key. A new account owns the first
	/// knife, character and box of the repo, with them active, and holds the first level.
	/// </summary>
	public class Account : IAccount {
		/// <summary>
		/// Cap on kept characters, applied after filtering and before trimming.
		/// </summary>
		const int MaxUserNameLength = 16;

		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		/// <summary>
		/// Obscured counters; the int getters below read them through conversion to int.
		/// </summary>
		readonly IMutableAtom<ObscuredInt> m_gold, m_tickets, m_energy, m_rating, m_spinGoldFee, m_pvpLevelsStarted;
		readonly IMutableAtom<int> m_adsDisabled;
		readonly IMutableAtom<string> m_userName, m_activeKnife, m_activeCharacter, m_activeBox;
		readonly IMutableAtom<string[]> m_knives, m_characters, m_boxes, m_levels, m_chapters, m_grabbedSets;
		/// <summary>
		/// Per-level atoms keyed by level key, filled by LevelRecord.
		/// </summary>
		readonly Dictionary<string, IMutableAtom<string>> m_levelData = new Dictionary<string, IMutableAtom<string>>();

		public Account() {
			var items = Locator.Resolve<ItemRepo>();
			// First() throws on an empty sequence, so each repo needs an entry and the first
			// chapter needs at least one level for levels[0].
			var chapter = Locator.Resolve<LevelsRepo>().GetChapters().First();
			var knife = items.GetKnives().First().key;
			var character = items.GetCharacters().First().key;
			var box = items.GetBoxes().First().key;

			m_gold = AtomStorage.IntValue(m_storage, "acc.gold", 0);
			m_tickets = AtomStorage.IntValue(m_storage, "acc.tickets", 0);
			// A new account starts with 5 energy, and with a spin fee of 100 below.
			m_energy = AtomStorage.IntValue(m_storage, "acc.energy", 5);
			m_rating = AtomStorage.IntValue(m_storage, "acc.rating", 0);
			m_spinGoldFee = AtomStorage.IntValue(m_storage, "acc.spinfee", 100);
			m_pvpLevelsStarted = AtomStorage.IntValue(m_storage, "acc.pvp", 0);
			// Stored as an int where 0 means ads are on; the ObscuredBool view on the next line is
			// derived, not stored.
			m_adsDisabled = AtomStorage.SafeIntValue(m_storage, "acc.noads");
			// Computed from m_adsDisabled, so EnableAds and DisableAds change it too.
			adsDisabled = Atom.Func<ObscuredBool>(() => m_adsDisabled.value != 0);
			m_userName = AtomStorage.StringValue(m_storage, "acc.name", "Player");
			m_knives = AtomStorage.StringArrayValue(m_storage, "acc.knives", knife);
			m_characters = AtomStorage.StringArrayValue(m_storage, "acc.characters", character);
			m_boxes = AtomStorage.StringArrayValue(m_storage, "acc.boxes", box);
			m_activeKnife = AtomStorage.StringValue(m_storage, "acc.knife", knife);
			m_activeCharacter = AtomStorage.StringValue(m_storage, "acc.character", character);
			m_activeBox = AtomStorage.StringValue(m_storage, "acc.box", box);
			// By default only the first chapter and its first level are unlocked.
			m_levels = AtomStorage.StringArrayValue(m_storage, "acc.levels", chapter.levels[0].key);
			m_chapters = AtomStorage.StringArrayValue(m_storage, "acc.chapters", chapter.key);
			m_grabbedSets = AtomStorage.StringArrayValue(m_storage, "acc.sets");
		}

		public int gold => m_gold.value;
		public int tickets => m_tickets.value;
		public int energy => m_energy.value;
		public int rating => m_rating.value;
		public IAtom<ObscuredInt> spinGoldFee => m_spinGoldFee;
		public IAtom<ObscuredInt> pvpLevelsStarted => m_pvpLevelsStarted;
		public IAtom<ObscuredBool> adsDisabled { get; }
		public IAtom<string> userName => m_userName;
		public IAtom<string[]> knives => m_knives;
		public IAtom<string[]> characters => m_characters;
		public IAtom<string[]> boxes => m_boxes;
		public IAtom<string[]> levels => m_levels;
		public IAtom<string[]> grabbedSets => m_grabbedSets;
		public IAtom<string> activeKnife => m_activeKnife;
		public IAtom<string> activeCharacter => m_activeCharacter;
		public IAtom<string> activeBox => m_activeBox;

		/// <summary>
		/// No lower bound here; BuyItemCommand pays by adding minus the price after checking the
		/// balance.
		/// </summary>
		public void AddGold(int amount) => m_gold.value += amount;
		public void AddTickets(int amount) => m_tickets.value += amount;
		public void AddEnergy(int amount) => m_energy.value += amount;
		public void AddRating(int amount) => m_rating.value += amount;

		public void EnableAds() => m_adsDisabled.value = 0;
		public void DisableAds() => m_adsDisabled.value = 1;

		/// <summary>
		/// Keeps letters, digits and spaces, then cuts to 16 characters; "a-b_c 9!" becomes "abc
		/// 9".
		/// </summary>
		public string ValidateUserName(string name) =>
			new string(name.Where(c => char.IsLetterOrDigit(c) || c == ' ').Take(MaxUserNameLength).ToArray());

		public void SetUserName(string name) {
			// Trimming follows the cut, so the result can be under 16 characters; input made only
			// of spaces or symbols leaves the name unchanged.
			var valid = ValidateUserName(name).Trim();
			if(valid != "") m_userName.value = valid;
		}

		public bool HasKnife(string key) => m_knives.value.Contains(key);
		public bool HasCharacter(string key) => m_characters.value.Contains(key);
		public bool HasBox(string key) => m_boxes.value.Contains(key);

		public void AddKnife(string key) => Add(m_knives, key);
		public void AddCharacter(string key) => Add(m_characters, key);
		public void AddBox(string key) => Add(m_boxes, key);

		/// <summary>
		/// These set the active key without checking that it is owned.
		/// </summary>
		public void ActivateKnife(string key) => m_activeKnife.value = key;
		public void ActivateCharacter(string key) => m_activeCharacter.value = key;
		public void ActivateBox(string key) => m_activeBox.value = key;

		public void AddLevel(string levelKey) => Add(m_levels, levelKey);
		public void AddChapter(string chapterKey) => Add(m_chapters, chapterKey);
		public void AddGrabbedSet(string setKey) => Add(m_grabbedSets, setKey);

		/// <summary>
		/// Each call parses a new LevelData from the stored JSON, so changes to the returned object
		/// persist only through SaveDataForLevel.
		/// </summary>
		public LevelData GetDataForLevel(string levelKey) => JsonUtility.FromJson<LevelData>(LevelRecord(levelKey).value);

		public void SaveDataForLevel(string levelKey, LevelData data) => LevelRecord(levelKey).value = JsonUtility.ToJson(data);

		/// <summary>
		/// Replaces the stored count with the given value rather than adding to it.
		/// </summary>
		public void AddPvPVisit(int visits) => m_pvpLevelsStarted.value = visits;

		IMutableAtom<string> LevelRecord(string levelKey) {
			// Opens the storage atom at most once per key; later calls reuse the cached one.
			if(!m_levelData.TryGetValue(levelKey, out var record))
				m_levelData[levelKey] = record = AtomStorage.StringValue(m_storage, "acc.level." + levelKey);
			return record;
		}

		/// <summary>
		/// A key already held keeps its place, so the last entry stays the newest one added.
		/// </summary>
		static void Add(IMutableAtom<string[]> list, string key) {
			// Assigns a new array, so the atom gets a new value instead of an in-place change;
			// Contains makes a repeat a no-op.
			if(!list.value.Contains(key)) list.value = list.value.Append(key).ToArray();
		}
	}
}
