/*
 * String constants grouped by what uses them: prefab paths, audio event names, drop ids, tutorial
 * steps and ad placements. A value can repeat across groups, so the group gives a string its
 * meaning.
 */
namespace Assets.game
{
	public static class Defines
	{
		/// <summary>
		/// Paths relative to a Resources folder, without extension; Bootstrap passes Preloader to
		/// UIViews.Resolve.
		/// </summary>
		public static class UI
		{
			public const string AlertBox = "prefabs/alertBox/AlertBox";
			public const string AlertBoxAds = "prefabs/alertBox/AlertBoxAds";
			public const string AlertInputBox = "prefabs/alertBox/AlertInputBox";
			public const string Authors = "prefabs/authors/Authors";
			public const string Collection = "prefabs/collection/Collection";
			public const string CollectionItem = "prefabs/collection/CollectionItem";
			public const string CollectionCurrency = "prefabs/collection/CollectionCurrency";
			public const string CollectionReward = "prefabs/collection/CollectionReward";
			public const string FacebookPromo = "prefabs/facebookPromo/FacebookPromo";
			public const string Game = "prefabs/game/Game";
			public const string GamePause = "prefabs/game/GamePause";
			public const string GameLose = "prefabs/game/GameLose";
			public const string GameDoor = "prefabs/game/GameDoor";
			public const string Chest = "prefabs/chest/Chest";
			public const string MainMenu = "prefabs/mainMenu/MainMenu";
			public const string MainScrollView = "prefabs/mainScrollView/MainScrollView";
			public const string PvpChooseMode = "prefabs/pvpChooseMode/PvpChooseMode";
			public const string PvpGame = "prefabs/pvpGame/PvpGame";
			public const string PvpSearchOpponent = "prefabs/pvpSearchOpponent/PvpSearchOpponent";
			public const string Store = "prefabs/store/Store";
			public const string Sets = "prefabs/collection/Sets";
			public const string Roulette = "prefabs/roulette/Roulette";
			public const string Header = "prefabs/ui/Header";
			public const string FooterPanel = "prefabs/ui/FooterPanel";
			public const string Preloader = "prefabs/ui/Preloader";
			public const string StoreGrab = "prefabs/storeGrab/StoreGrab";
			public const string StoreGrabEpic = "prefabs/storeGrab/StoreGrabEpic";
			public const string QuestGrab = "prefabs/storeGrab/QuestGrab";
		}

		public static class Audio
		{
			/// <summary>
			/// Bootstrap prefixes this with "audio/", so the event must load from
			/// Resources/audio/store_grab.
			/// </summary>
			public const string STORE_GRAB = "store_grab";
		}

		/// <summary>
		/// Drop ids as stored strings; renaming one breaks any data that still holds the old
		/// string.
		/// </summary>
		public static class Drops
		{
			public const string WoodenChest = "wooden_chest";
			public const string GoldenChest = "golden_chest";
			public const string Roulette = "roulette";
		}

		/// <summary>
		/// Tutorial step ids, compared as plain strings.
		/// </summary>
		public static class Tutorial
		{
			public const string ConnectFacebook = "connect_facebook";
		}

		/// <summary>
		/// Ad placement names. Roulette holds the same string as Drops.Roulette, so only the group
		/// tells the two apart.
		/// </summary>
		public static class AdPlacement
		{
			public const string GameDouble = "game_double";
			public const string GameRelive = "game_relive";
			public const string Roulette = "roulette";
			public const string Collection = "collection";
			public const string DailyBonus = "daily_bonus";
			public const string Interstitial = "interstitial";
			public const string Banner = "banner";
			public const string Chest = "chest";
		}
	}
}
