/*
 * Loads definition assets and constructs services, adds each to the Locator and queues its
 * removal; Unregister replays that queue and clears it. Order matters because constructors resolve
 * what came before them; Account, for example, needs ItemRepo and LevelsRepo.
 */
using System;
using System.Collections.Generic;
using Assets.game.logic.account;
using Assets.game.logic.adsStore;
using Assets.game.logic.adsTimeBonus;
using Assets.game.logic.analytics;
using Assets.game.logic.dropSystem;
using Assets.game.logic.energy;
using Assets.game.logic.itemRepo;
using Assets.game.logic.levelsRepo;
using Assets.game.logic.quests;
using Assets.game.logic.sets;
using Assets.game.logic.starterpack;
using Assets.game.logic.stats;
using Assets.game.logic.storeRepo;
using Assets.game.logic.tutorial;
using Assets.game.logic.tutorialChapter;
using Assets.game.logic.weekBonus;
using Assets.game.model.facebookPromo;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game
{
	/// <summary>
	/// Registers the game's definitions from Resources/data and its logic services, each after
	/// what it resolves; IStorage must be registered before.
	/// </summary>
	static class LogicServices
	{
		/// <summary>
		/// One removal action per Add, in the order of the Add calls.
		/// </summary>
		private static readonly List<Action> m_unregister = new List<Action>();

		public static void Register()
		{
			Add(Resources.Load<AppSettings>("data/settings"));
			Add(Resources.Load<ItemRepo>("data/items"));
			Add(Resources.Load<LevelsRepo>("data/levels"));
			Add(Resources.Load<StoreRepo>("data/store"));
			Add(Resources.Load<FacebookPromoDef>("data/facebookPromo"));
			// Registered as the IAwardBuilder interface, so it is resolved and removed under that
			// type.
			Add<IAwardBuilder>(Resources.Load<AwardBuilder>("data/drops"));
			// Comes after the item and level repos, because its constructor reads the first
			// entries of both.
			Add<IAccount>(new Account());
			Add<IAnalytics>(new Analytics());
			Add(Resources.Load<Quests>("data/quests"));
			Add(Resources.Load<Sets>("data/sets"));
			Add(new Stats());
			Add(new TutorialChapterLogic());
			Add(new Tutorial());
			Add(new EnergyLogic());
			Add(new WeekBonus());
			Add(new Starterpack());
			Add(new AdsStore());
			// AdsTimeBonus resolves AppSettings, which is registered first in this method.
			Add(new AdsTimeBonus());
		}

		public static void Unregister()
		{
			// Runs the removals in the order they were added, then clears the list so a later
			// Register starts a new one.
			m_unregister.ForEach(o => o());
			m_unregister.Clear();
		}

		private static void Add<T>(T service)
		{
			Locator.Register(service);
			m_unregister.Add(Locator.Unregister<T>);
		}
	}
}
