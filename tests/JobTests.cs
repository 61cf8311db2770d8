// One test a job of the game, each driving the example's scenes through its commands.
// All in one class, so they run one at a time: the engine stand-in is static state.
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Captures everything the scripts and commands print, so each test can check for ads shown and
    /// links opened.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Registers the scenes once for the class; registering again would add each scene name twice.
    /// </summary>
    static JobTests() => Game.Register();

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Host.quit = false;
        GameConstants.soomlaInit = false;
        StoreEvents.OnSoomlaStoreInitialized = null;
        StoreEvents.OnItemPurchased = null;
        Console.SetOut(output);
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Game.Run(line);
    }

    /// <summary>
    /// True only for an object that is active along with all its parents.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void RatePromptOnEveryThirdOpeningUntilLiked()
    {
        // Loads 1 and 2 show no prompt and load 3 does. Loads 4 to 6 bring it back at load 6,
        // where Like is clicked. Loads 7 to 9 would reach the ninth, but the stored rating stops
        // it.
        Run("load MainMenu", "load MainMenu");
        Assert.False(Shown("RateUsDialog"));
        Run("load MainMenu");
        Assert.True(Shown("RateUsDialog"));
        Assert.False(Shown("MainMenuButtons"));
        Run("click LaterButtonClicked");
        Assert.False(Shown("RateUsDialog"));
        Assert.True(Shown("MainMenuButtons"));
        Run("load MainMenu", "load MainMenu", "load MainMenu", "click LikeButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
        Assert.Contains("open https://itunes.apple.com/", output.ToString());
        Run("load MainMenu", "load MainMenu", "load MainMenu");
        Assert.False(Shown("RateUsDialog"));
    }

    [Fact]
    public void PlayOpensLevelSelectionAndFreeModeTheEnvironments()
    {
        // The click asks for a load, which the frame after the click carries out.
        Run("load MainMenu", "click PlayButtonClicked");
        Assert.Equal("LevelSelection", Host.scene);
        Run("load MainMenu", "click FreeModeButtonClicked");
        Assert.Equal("Environment Selection", Host.scene);
        // The default of -1 makes the check prove that 0 was actually written.
        Assert.Equal(0, PlayerPrefs.GetInt("ModeSelection", -1));
    }

    [Fact]
    public void MainMenuExitDialog()
    {
        Run("load MainMenu", "key Escape");
        Assert.True(Shown("ExitDialog"));
        Assert.False(Shown("MainMenuButtons"));
        Run("click NoButtonClicked");
        Assert.False(Shown("ExitDialog"));
        Assert.True(Shown("MainMenuButtons"));
        // Quit reopens the exit dialog and Yes ends the application.
        Run("click QuitButtonClicked", "click YesButtonClicked");
        Assert.True(Host.quit);
    }

    [Fact]
    public void MoreAppsOpensTheDevelopersPage()
    {
        Run("load MainMenu", "click MoreAppsButtonClicked");
        Assert.Contains("open https://play.google.com/store/apps/developer", output.ToString());
    }

    [Fact]
    public void TitlePicturesTurnEverySixSeconds()
    {
        Run("load MainMenu");
        Assert.True(Shown("img1"));
        Assert.False(Shown("img2"));
        // 6 s is 192 frames and turns once to img2; 18 s more makes 24 s in all, four turns, back
        // to img1.
        Run("wait 6");
        Assert.False(Shown("img1"));
        Assert.True(Shown("img2"));
        Run("wait 18");
        Assert.True(Shown("img1"));
        Assert.False(Shown("img4"));
    }

    [Fact]
    public void BrowsingBringsABusToTheCentreWithItsMarks()
    {
        // From the first bus, Left lands on a locked bus priced 2000; Right brings back the first
        // bus, which is owned.
        Run("load BusSelection", "click LeftButtonDown");
        Assert.Equal("4x4 S.U.V", Text("carsName"));
        Assert.Equal("2000", Text("BusPriceText"));
        Assert.True(Shown("Locked"));
        Assert.False(Shown("ownedImage"));
        Run("click RightButtonDown");
        Assert.Equal("4X4 Jeep", Text("carsName"));
        Assert.True(Shown("ownedImage"));
        Assert.False(Shown("Locked"));
        // The panel is dragged 400 left, Button2's offset, and given 32 frames to settle. Bus2
        // replaces Bus1 and the panel ends within a unit of -400.
        Run("click startDrag", "move panel -400", "click endDrag", "wait 1");
        Assert.Equal("Cargo Truck", Text("carsName"));
        Assert.True(Shown("Bus2"));
        Assert.False(Shown("Bus1"));
        Assert.InRange(((RectTransform)GameObject.Find("panel").transform).anchoredPosition.x, -401, -399);
    }

    [Fact]
    public void BuyingNeedsTheCashAndYesPaysForTheBus()
    {
        // With no cash the buy shows NotEnoughCashDialog; the video's 500 then pays the 500 price,
        // leaving UserCash 0 after Yes.
        Run("load BusSelection", "click RightButtonDown", "click UnlockedButtonClicked");
        Assert.True(Shown("NotEnoughCashDialog"));
        Assert.False(Shown("BuyDialog"));
        Run("click OkButtonNotEnoughCash", "click VideoButtonClicked", "click UnlockedButtonClicked");
        Assert.True(Shown("BuyDialog"));
        Run("click NoButtonClickedBuyDialog");
        Assert.False(Shown("BuyDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bus2Status"));
        Run("click UnlockedButtonClicked", "click YesButtonClickedBuyDialog");
        Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserCash"));
        Assert.True(Shown("ownedImage"));
        Assert.False(Shown("lockedimage"));
    }

    [Fact]
    public void VideoAddsCash()
    {
        Run("load BusSelection");
        Assert.True(Shown("watchVideoButton"));
        Run("click VideoButtonClicked");
        Assert.Equal(500, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("500", Text("usercash"));
        Assert.Contains("video ad plays", output.ToString());
        Run("load BusSelection");
        Assert.Equal(500, PlayerPrefs.GetInt("UserCash"));
    }

    [Fact]
    public void UnlockAllOnlyOnACompletedPurchase()
    {
        // Without a completed purchase, BuyItem only prints, so no bus unlocks and unlockAll stays
        // shown.
        Run("load BusSelection", "click unlockAllButtonClicked");
        Assert.Equal(0, PlayerPrefs.GetInt("Bus3Status"));
        Assert.True(Shown("unlockAll"));
        StoreInventory.GiveItem(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID, 1);
        try
        {
            // Calls the handler the scene registered, as a finished purchase would; had none been
            // registered this throws and the test fails.
            StoreEvents.OnItemPurchased(new PurchasableVirtualItem { ItemId = SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID }, "");
            Assert.Equal(1, PlayerPrefs.GetInt("Bus3Status"));
            Assert.False(Shown("unlockAll"));
            PlayerPrefs.DeleteAll();
            GameConstants.soomlaInit = false;
            // With prefs wiped, the reload must leave one handler and restore the unlock from the
            // balance still held.
            Run("load BusSelection");
            Assert.Single(StoreEvents.OnItemPurchased.GetInvocationList());
            Assert.Equal(1, PlayerPrefs.GetInt("Bus5Status"));
            Assert.False(Shown("unlockAll"));
        }
        finally
        {
            // Returns the static balance to zero so later tests see no purchase.
            StoreInventory.GiveItem(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID, -1);
        }
    }

    [Fact]
    public void PlayRecordsAnOwnedBusOnly()
    {
        PlayerPrefs.SetInt("Bus2Status", 1);
        // Two Rights reach a bus not owned, so Play stays; Left returns to the owned Bus2, and
        // Play records it and moves on.
        Run("load BusSelection", "click RightButtonDown", "click RightButtonDown", "click playButtonClicked");
        Assert.Equal("BusSelection", Host.scene);
        Run("click LeftButtonDown", "click playButtonClicked");
        Assert.Equal("LevelSelection", Host.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBus"));
    }

    [Fact]
    public void LevelsCompletedShown()
    {
        PlayerPrefs.SetInt("CurrentLevel", 4);
        Run("load BusSelection");
        // The text shows one less than CurrentLevel: 4 gives "3".
        Assert.Equal("3", Text("LevelCompletedText"));
    }

    [Fact]
    public void BusSelectionExit()
    {
        Run("load BusSelection", "key Escape");
        Assert.Contains("video ad plays", output.ToString());
        Assert.True(Shown("ExitDialogue"));
        Assert.False(Host.quit);
        Run("click CloseQuit");
        Assert.False(Shown("ExitDialogue"));
        Run("click QuitButtonClicked");
        Assert.True(Shown("ExitDialogue"));
        Run("click QuitConfirm");
        Assert.True(Host.quit);
        // exitDialog starts hidden and no command opens it, so the test shows it directly.
        var exitDialog = UnityEngine.Object.FindObjectOfType<HorizontalScrollSnapTest>().exitDialog;
        exitDialog.SetActive(true);
        Run("click OnNOButton");
        Assert.False(exitDialog.activeSelf);
        Host.quit = false;
        Run("click OnYesButton");
        Assert.True(Host.quit);
    }

    [Fact]
    public void LinksOpenTheirStorePages()
    {
        Run("load BusSelection", "click LikeButtonClicked", "click MoreAppsButtonClicked");
        for (int game = 0; game <= 4; game++)
            Run("click GamePromotion " + game);
        // Like, MoreApps and five promotions make seven clicks; counting distinct market links
        // checks that each opened its own page.
        Assert.Equal(7, output.ToString().Split('\n').Where(line => line.StartsWith("open market://")).Distinct().Count());
    }

    [Fact]
    public void UnlockedLevelsLoseTheirLocks()
    {
        PlayerPrefs.SetInt("totalLevels", 3);
        Run("load LevelSelection");
        // totalLevels 3 clears the locks up to Lock3 while Lock4 stays.
        Assert.False(Shown("Lock3"));
        Assert.True(Shown("Lock4"));
    }

    [Fact]
    public void ChoosingALevelOpensItUnlessLocked()
    {
        PlayerPrefs.SetInt("totalLevels", 2);
        // The argument counts from 0 here: 2 picks a level beyond totalLevels 2, while 1 opens
        // Level1 and records CurrentLevel 2.
        Run("load LevelSelection", "click LevelButtonClicked 2");
        Assert.True(Shown("LevelLockedDialog"));
        Assert.Equal("LevelSelection", Host.scene);
        Run("click OnClickOkButton");
        Assert.False(Shown("LevelLockedDialog"));
        Run("click LevelButtonClicked 1");
        Assert.Equal("Level1", Host.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void LevelSelectionBackShowsAnInterstitial()
    {
        Run("load LevelSelection", "click BackButtonClicked");
        Assert.Contains("interstitial ad shows", output.ToString());
        Assert.Equal("BusSelection", Host.scene);
    }

    [Fact]
    public void ScrollLevelSelection()
    {
        // Argument 4 records CurrentLevel 5, and this selection leads to Environment Selection;
        // its Back goes to MainMenu rather than BusSelection.
        Run("load LevelSelectionScroll", "click LevelButtonClicked 4");
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("Environment Selection", Host.scene);
        Run("load LevelSelectionScroll", "click BackButtonClicked");
        Assert.Equal("MainMenu", Host.scene);
    }

    [Fact]
    public void ObjectiveDialogStartsTheGame()
    {
        // Set first so the check after loading proves the load reset it.
        GameplayScript.isGameStarted = true;
        Run("load Level1");
        Assert.False(GameplayScript.isGameStarted);
        Assert.True(Shown("ObjectiveDialog"));
        Assert.False(Shown("ControlsButtons"));
        Run("click OkButtonClicked");
        Assert.False(Shown("ObjectiveDialog"));
        Assert.True(Shown("ControlsButtons"));
        Assert.True(GameplayScript.isGameStarted);
    }

    [Fact]
    public void PauseMenu()
    {
        // Pause stops time (timeScale 0), so frames add nothing to the clock until Resume restores
        // 1.
        Run("load Level1", "click OkButtonClicked", "click PauseButtonClicked");
        Assert.True(Shown("PauseDialog"));
        Assert.False(Shown("ControlsButtons"));
        Assert.Equal(0, Time.timeScale);
        Run("click ResumeButtonClicked");
        Assert.False(Shown("PauseDialog"));
        Assert.True(Shown("ControlsButtons"));
        Assert.Equal(1, Time.timeScale);
        // Restart reloads Level1 with time running and the objective shown again.
        Run("click PauseButtonClicked", "click RestartButtonClicked");
        Assert.Equal("Level1", Host.scene);
        Assert.True(Shown("ObjectiveDialog"));
        Assert.Equal(1, Time.timeScale);
        Run("click HomeButtonClicked");
        Assert.Contains("interstitial ad shows", output.ToString());
        Assert.Equal("BusSelection", Host.scene);
        Run("load Level1", "click MissionButtonClicked");
        Assert.Equal("LevelSelection", Host.scene);
        Run("load Level1", "click PauseButtonClicked", "click corssButtonClicked");
        Assert.False(Shown("PauseDialog"));
    }

    [Fact]
    public void ParkingHoldsTheBusUntilThreePassengersBoard()
    {
        // Entering for 16 frames starts the parking bar; leaving hides it and empties it to 0.
        Run("load Level1", "enter ParkingPosition BusFront", "wait 0.5");
        var image = UnityEngine.Object.FindObjectOfType<ParkingPositionScript>().parkingImage;
        Assert.True(image.gameObject.activeSelf);
        Run("leave ParkingPosition BusFront", "wait 1");
        Assert.False(image.gameObject.activeSelf);
        Assert.Equal(0, image.fillAmount);
        var bus = GameObject.Find("Bus");
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        // Staying 35 frames parks the bus: kinematic, moved to the stop's x of 40, and the marker
        // hidden.
        Run("enter ParkingPosition BusFront", "wait 1.1");
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(40, bus.transform.position.x);
        Assert.False(Shown("ParkingMarker"));
        // Two boarded passengers still hold the bus; the third frees it and hides the stop.
        Run("enter PassengerEndPosition Passenger1", "enter PassengerEndPosition Passenger2");
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Run("enter PassengerEndPosition Passenger3");
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Shown("ParkingPosition"));
    }

    [Fact]
    public void FinalStopCompletesTheLevelOnce()
    {
        PlayerPrefs.SetInt("CurrentLevel", 2);
        PlayerPrefs.SetInt("totalLevels", 2);
        // CurrentLevel 2 and totalLevels 2 should both become 3 once the third final passenger
        // enters.
        Run("load Level1", "click OkButtonClicked", "enter PassengerEndPositionFinalPosition FinalPassenger1",
            "enter PassengerEndPositionFinalPosition FinalPassenger2");
        Assert.False(Shown("LevelCompleteDialog"));
        // The extra frames let Update see the third passenger and complete the level.
        Run("enter PassengerEndPositionFinalPosition FinalPassenger3", "wait 1");
        Assert.True(Shown("LevelCompleteDialog"));
        Assert.False(Shown("ControlsButtons"));
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("totalLevels"));
        // Restart reloads the scene, and Start zeroes the count and clears the flag. The level can
        // then complete again, taking CurrentLevel from 1 to 2, while totalLevels stays 3 because
        // it is not below 2.
        PlayerPrefs.SetInt("CurrentLevel", 1);
        Run("click RestartButtonClicked");
        for (int passenger = 1; passenger <= 3; passenger++)
            Run("enter PassengerEndPositionFinalPosition FinalPassenger" + passenger);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("totalLevels"));
    }
}
