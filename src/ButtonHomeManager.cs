/*
 * Dispatches a single home-menu button press to the action chosen by the buttonType value each
 * button instance carries. Nearly every branch plays a menu sound through SoundManager and then
 * does one of four things: switches the visible home panel through UIHomeManager, forwards to a
 * screen-specific manager such as the shop, settings or selection roots, calls the native plugin
 * for store, sharing and game-service features, or loads the Loading scene to start play. Shared
 * state lives in VarsManager, whose flags for first run, route into level selection and
 * buy-versus-restore are written here before the panel switch or scene load.
 */
using UnityEngine;

public class ButtonHomeManager : MonoBehaviour
{
    /// <summary>
    /// Set per button in the Unity inspector, since it is a public serialized field; it alone
    /// decides which case OnClick runs, and a value with no case does nothing.
    /// </summary>
    public GlobalEnums.enumButtonHome buttonType;

    void Start()
    {
    }

    void OnClick()
    {
        switch (buttonType)
        {
            case GlobalEnums.enumButtonHome.Play:
                SoundManager.Instance.PlaySound("sfx_menu_start");
                // FIRSTTIME is a static flag that CloudManagerBBA clears after merging cloud data.
                // A player whose save was restored therefore skips this shortcut and goes to level
                // selection instead.
                if (VarsManager.FIRSTTIME == true)
                {
                    // A first run starts straight at pack 0, level 0 and skips level and character
                    // selection. The music stop and hidePub come before LoadLevel, the same
                    // sequence JumpPlay and ClickCharacterNext use.
                    VarsManager.Instance.CURRENT_PACK = 0;
                    VarsManager.Instance.CURRENT_LEVEL = 0;

                    SoundManager.Instance.PlaySound("sfx_menu_letsgo");
                    SoundManager.Instance.StopMusic("music_menu_loop_fadeout2");
                    VarsManager.Instance.hidePub();
                    Application.LoadLevel("Loading");
                }
                else
                {
                    // Returning players get the level-selection panel. playTween is called on the
                    // home root with false, fromCharacterSelection is set and fromHome cleared
                    // (the reverse of what the Shop case sets), and the default pub is set to 0
                    // before showPub.
                    VarsManager.Instance.fromCharacterSelection = true;
                    UIHomeManager.Instance.playTween(UIHomeManager.Instance.UIRootHome.gameObject, false);
                    VarsManager.Instance.fromHome = false;
                    UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.LevelSelection);
                    VarsManager.Instance.changeDefaultPub(0);
                    VarsManager.Instance.showPub();
                }
                break;
            case GlobalEnums.enumButtonHome.MoreGames:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                ELLEDEX.PluginScriptBase.Instance.showMoreGames();
                break;
            case GlobalEnums.enumButtonHome.News:
                ELLEDEX.PluginScriptBase.Instance.showNews();
                break;
            case GlobalEnums.enumButtonHome.QuitYes:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                // Application.Quit has no effect when running inside the Unity editor, so this
                // case only closes a built player.
                Application.Quit();
                break;
            case GlobalEnums.enumButtonHome.QuitNo:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                // Answering no to the quit prompt just switches back to the home panel; nothing
                // else is reset.
                UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.Home);
                break;
            case GlobalEnums.enumButtonHome.Share:
                // The share text is the Share entry with %1s replaced by the app_name text and %2s
                // by a fixed link. app_name also fills the next two arguments, and the last
                // argument is a second fixed link.
                ELLEDEX.PluginScriptBase.Instance.share(ELLEDEX.Managers.TextManager.GetText("Share").Replace("%1s", ELLEDEX.Managers.TextManager.GetText("app_name")).Replace("%2s", "http://short.example/app"), ELLEDEX.Managers.TextManager.GetText("app_name"), ELLEDEX.Managers.TextManager.GetText("app_name"), "http://m.studio.example/BBA/");
                break;

            case GlobalEnums.enumButtonHome.ClickLevel:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                break;
            case GlobalEnums.enumButtonHome.Back:
                UIHomeManager.Instance.back();
                break;
            case GlobalEnums.enumButtonHome.ClickShopNext:
                // Moves from the shop to character selection without playing a sound, unlike the
                // other navigation cases.
                UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.CharacterSelection);
                break;
            case GlobalEnums.enumButtonHome.ClickCharacterNext:
                // Leaves the menu for gameplay with the same sound, music stop, hidePub and
                // Loading-scene sequence as the first-run Play branch. Unlike that branch, it
                // keeps whatever CURRENT_PACK and CURRENT_LEVEL VarsManager already holds.
                SoundManager.Instance.PlaySound("sfx_menu_letsgo");
                SoundManager.Instance.StopMusic("music_menu_loop_fadeout2");
                Debug.Log("" + VarsManager.Instance.getSelectedSkin());
                VarsManager.Instance.hidePub();
                Application.LoadLevel("Loading");
                break;
            case GlobalEnums.enumButtonHome.ClickConsumablesNext:
                break;
            case GlobalEnums.enumButtonHome.Settings:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.Settings);
                break;
            case GlobalEnums.enumButtonHome.Shop:
                // Entering the shop from home sets fromHome and clears fromCharacterSelection, the
                // opposite pair from the returning-player Play branch. The two flags therefore
                // always differ according to the route taken.
                VarsManager.Instance.fromHome = true;
                VarsManager.Instance.fromCharacterSelection = false;
                SoundManager.Instance.PlaySound("sfx_menu_nextpage");
                UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.Shop);
                break;
            case GlobalEnums.enumButtonHome.Facebook:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                VarsManager.Track("menu/facebook");
                ELLEDEX.PluginScriptBase.Instance.showFacebook("YOUR_FACEBOOK_PAGE_ID");
                break;
            case GlobalEnums.enumButtonHome.LevelLeft:
                SoundManager.Instance.PlaySound("sfx_menu_nextpage");
                UIRootLevelSelectionManager.Instance.clickLeft();
                break;
            case GlobalEnums.enumButtonHome.LevelRight:
                SoundManager.Instance.PlaySound("sfx_menu_nextpage");
                UIRootLevelSelectionManager.Instance.clickRight();
                break;
            case GlobalEnums.enumButtonHome.JumpPlay:
                SoundManager.Instance.PlaySound("sfx_menu_letsgo");
                SoundManager.Instance.StopMusic("music_menu_loop_fadeout2");
                VarsManager.Instance.hidePub();
                Application.LoadLevel("Loading");
                break;
            case GlobalEnums.enumButtonHome.BuyMagma:
                // Spends in-game currency on the item the shop dialog currently shows, at the
                // dialog's priceMagma. The shop list is then refreshed so it reflects the
                // purchase; no sound is played here.
                ShopManager.Instance.buyMagma(UIRootDialogShopManager.Instance.currentItem, UIRootDialogShopManager.Instance.priceMagma);
			    // Refresh UI
			    UIRootShopManager.Instance.refresh();
                break;
            case GlobalEnums.enumButtonHome.BuyInApp:
                // RESTORINGPURCHASE is cleared before a store purchase starts and set by
                // SettingsRestorePurchase before a restore, so the static flag reflects whichever
                // flow was started last. The item id also ends the purchase label, e.g. item X
                // gives "Purchase - X".
                VarsManager.RESTORINGPURCHASE = false;
                ELLEDEX.PluginScriptBase.Instance.showBuyFeature(UIRootDialogShopManager.Instance.currentItem, ShopManager.Instance.getItemTitle(UIRootDialogShopManager.Instance.currentItem, true), ShopManager.Instance.getItemDescription(UIRootDialogShopManager.Instance.currentItem, true), "Purchase - " + UIRootDialogShopManager.Instance.currentItem);
                break;
            case GlobalEnums.enumButtonHome.ShopLeft:
                SoundManager.Instance.PlaySound("sfx_menu_nextpage");
                UIRootShopManager.Instance.clickLeft();
                break;
            case GlobalEnums.enumButtonHome.ShopRight:
                SoundManager.Instance.PlaySound("sfx_menu_nextpage");
                UIRootShopManager.Instance.clickRight();
                break;
            case GlobalEnums.enumButtonHome.CharacterRight:
                SoundManager.Instance.PlaySound("sfx_menu_nextpage");
                UIRootCharacterSelectionManager.Instance.clickRight();
                break;
            case GlobalEnums.enumButtonHome.CharacterLeft:
                SoundManager.Instance.PlaySound("sfx_menu_nextpage");
                UIRootCharacterSelectionManager.Instance.clickLeft();
                break;


            case GlobalEnums.enumButtonHome.SettingsChangelog:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIRootSettingsManager.Instance.showDialogChangelog(true);
                break;
            case GlobalEnums.enumButtonHome.SettingsCredits:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIRootSettingsManager.Instance.showDialogCredits(true);
                break;
            case GlobalEnums.enumButtonHome.SettingsPrivacyPolicy:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                Application.OpenURL("http://studio.example/privacypolicy/");
                break;
            case GlobalEnums.enumButtonHome.SettingsRestorePurchase:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                // The flag is set before the plugin is asked to restore. The popup below is shown
                // at once, not after any restore result.
                VarsManager.RESTORINGPURCHASE = true;
                ELLEDEX.PluginScriptBase.Instance.restorePurchases();
                FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("Restore_Purchase"));
                break;
            case GlobalEnums.enumButtonHome.SettingsAbout:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIRootSettingsManager.Instance.showDialogAbout(true);
                break;
            case GlobalEnums.enumButtonHome.SettingsMusic:
                UIRootSettingsManager.Instance.switchMusic();
                break;
            case GlobalEnums.enumButtonHome.SettingsSound:
                UIRootSettingsManager.Instance.switchSound();
                break;

            case GlobalEnums.enumButtonHome.CloseAbout:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIRootSettingsManager.Instance.showDialogAbout(false);
                break;
            case GlobalEnums.enumButtonHome.CloseCredits:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIRootSettingsManager.Instance.showDialogCredits(false);
                break;
            case GlobalEnums.enumButtonHome.CloseChangelog:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIRootSettingsManager.Instance.showDialogChangelog(false);
                break;

            case GlobalEnums.enumButtonHome.CloseDialogShop:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                UIRootDialogShopManager.Instance.close();
                break;
            case GlobalEnums.enumButtonHome.ShopCara:
                UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.DialogShop);
                // switchDisplay runs first, then the dialog is filled with the shop item looked up
                // by the skin name currently shown in character selection.
                UIRootDialogShopManager.Instance.set(ShopManager.Instance.getItemByName(UIRootCharacterSelectionManager.Instance.currentSkin));
                break;

            case GlobalEnums.enumButtonHome.OtherGames:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                ELLEDEX.PluginScriptBase.Instance.showOtherGames();
                break;
            case GlobalEnums.enumButtonHome.GameService:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                // The dialog opens in the state matching the sign-in status, read once at click
                // time.
                UIRootHomeManager.Instance.openDialog(AndroidPlugin.GameServices.isSignedIn());
                break;
		    case GlobalEnums.enumButtonHome.LoadDebugLevel:
			    // debugLevel is set on VarsManager before the scene load. This path skips the
			    // sound and music stop that the other load paths do.
			    VarsManager.Instance.debugLevel = true;
			    VarsManager.Instance.hidePub();
			    Application.LoadLevel("Loading");
			    break;
		    case GlobalEnums.enumButtonHome.CloseDialogGameService:
                SoundManager.Instance.PlaySound("sfx_menu_back");
                UIRootHomeManager.Instance.closeDialog();
                break;
            case GlobalEnums.enumButtonHome.ConnectGameService:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                // Acts as a toggle. Signing out updates the dialog and the home button at once,
                // while signing in only starts the request. MyEventHandler's sign-in callbacks
                // then refresh the dialog buttons and call switchGameServicesButton on success,
                // failure and cancel.
                if (AndroidPlugin.GameServices.isSignedIn())
                {
                    AndroidPlugin.GameServices.signOut();
                    UIRootHomeManager.Instance.openDialog(false);
                    UIRootHomeManager.Instance.switchGameServicesButton(false);
                }
                else
                {
                    AndroidPlugin.GameServices.signIn();
                }
                break;
            case GlobalEnums.enumButtonHome.ShowAchievements:
                AndroidPlugin.GameServices.Achievements.show();
                break;
            case GlobalEnums.enumButtonHome.ShowLeaderboards:
                AndroidPlugin.GameServices.Leaderboards.showAll();
                break;
            case GlobalEnums.enumButtonHome.ShowIOSAchLead:
                ELLEDEX.PluginScriptBase.Instance.showLeaderboardAchievements();
                break;
            case GlobalEnums.enumButtonHome.Rate:
                ELLEDEX.PluginScriptBase.Instance.rate();
                break;
            case GlobalEnums.enumButtonHome.newsLetter:
                VarsManager.Instance.newsLetter();
                break;
            case GlobalEnums.enumButtonHome.showQuests:
                AndroidPlugin.GameServices.Quests.show(AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);
                break;
            case GlobalEnums.enumButtonHome.showGifts:
                AndroidPlugin.GameServices.Requests.showInbox();
                break;
            case GlobalEnums.enumButtonHome.sendGifts:
			
                // When isPossibleToSendGest refuses, return leaves OnClick entirely and nothing is
                // sent. After a send, MyEventHandler.GameServices_onRequestSent records the time
                // through setLastRequesTime.
                if (!VarsManager.Instance.isPossibleToSendGest())
                    {
				        FishScroll.Popup("You can only send a gift per day !!");
				        return;
			    }
			    // The payload is the UTF-8 bytes of "money";
			    // MyEventHandler.GameServices_onRequestUpdated credits coins only when request
			    // data decodes to exactly that word, so the two strings must change together.
			    string msgSend = "money";
			    byte[] dataSend = CloudManagerBBA.StrToByteArray(msgSend);
			    // EncodeToPNG needs giftAndroidTexture to be a texture readable from script.
			    byte[] image = VarsManager.Instance.giftAndroidTexture.EncodeToPNG();
			    // The message promises 10 coins, which is the fixed amount the receiving handler
			    // adds; that amount is not carried in the payload.
			    AndroidPlugin.GameServices.Requests.showSend(AndroidPlugin.GameServices.Requests.Type.TYPE_GIFT ,dataSend, 10, image, "Hey ! Here are 10 coins for you, enjoy !");
                break;
              
        }
    }
}
