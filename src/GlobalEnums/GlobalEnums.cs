/*
 * Enumerations naming the buttons and screen states of the in-game and home menus. Each starts
 * with None = 0, and its other members number upward implicitly in declaration order.
 */
namespace GlobalEnums
{
	// buttons located in the game menus (i.e pause, info, reset, ...)
	public enum enumButtonGame
	{
		/// <summary>
		/// None is 0, which is also the default value of an unassigned field of this type.
		/// </summary>
		None = 0,
		Resume,
		Home,
		Settings,
		RetryFromPause,
		Shop,
		NextLevel,
		Reset,
		Pause,
		backFromSettings,
		RetryFromGoodJob
	}
	
	// buttons located in the home menus (i.e play, level selection, ...)
	public enum enumButtonHome
	{
		None = 0,
		/// <summary>
		/// Later members get implicit values 1, 2, 3 and so on, so Play is 1 and MoreGames is 2;
		/// inserting a member shifts every value after it.
		/// </summary>
		Play,
		MoreGames,
		QuitYes,
		QuitNo,
		Back,
		News,
		ClickLevel,
		ClickShopNext,
		ClickCharacterNext,
		ClickConsumablesNext,
		Settings,
		Shop,
		Facebook,
		Share,
		GameService,
		LevelLeft,
		LevelRight,
		JumpPlay,
		ShopRight,
		ShopLeft,
		BuyMagma,
		BuyInApp,
		CharacterRight,
		CharacterLeft,
		SettingsChangelog,
		SettingsMusic,
		SettingsSound,
		SettingsCredits,
		SettingsPrivacyPolicy,
		SettingsRestorePurchase,
		SettingsAbout,
		CloseAbout,
		CloseCredits,
		CloseChangelog,
		CloseDialogShop,
		ShopCara,
		OtherGames,
		CloseDialogGameService,
		ConnectGameService,
		ShowAchievements,
		ShowLeaderboards,
		LoadDebugLevel,
		ShowIOSAchLead,
		Rate,
		newsLetter,
		showQuests,
		showGifts,
		sendGifts
	}
	
	// game states
	public enum enumGameRoot
	{
		None = 0,
		GoodJob,
		GameOver,
		Pause,
		Settings,
	}

	// home states
	public enum enumHomeRoot
	{
		None = 0,
		Home,
		Quit,
		LevelSelection,
		Shop,
		DialogShop,
		CharacterSelection,
		ConsumableSelection,
		Settings,
		ComingSoon,
		Bastard
	}
	
}
