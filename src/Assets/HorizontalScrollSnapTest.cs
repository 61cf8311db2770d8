/*
 * Drives a vehicle-selection screen: a dragged strip of buttons that repositions itself so it
 * wraps endlessly and snaps to the button nearest a center marker, plus the lock, purchase, ad and
 * exit dialogs around it. The index minbuttonNum is the shared state. Update sets it from
 * distances while dragging, and the arrow buttons step it. BusStatus, setCarTexts and the play and
 * buy handlers read it, adding 1 to form the "Bus{n}Status" PlayerPrefs key, where 1 means owned.
 * Coins live in "UserCash", and Soomla store events can mark every vehicle owned at once when the
 * lifetime item is held.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class HorizontalScrollSnapTest : MonoBehaviour {

	/// <summary>
	/// Content rect moved by LerptoButton; its anchored x is driven toward the negative of the
	/// selected button's anchored x so that button ends up at the center.
	/// </summary>
	public RectTransform panel;
	/// <summary>
	/// Start measures spacing from the first two entries, so at least two buttons are needed; their
	/// count also sizes the distance arrays.
	/// </summary>
	public Image[] btn;
	/// <summary>
	/// Reference point; each frame every button's world x is measured against it.
	/// </summary>
	public RectTransform center;
	/// <summary>
	/// Indexed like btn; after hideallBuses only the selected vehicle is enabled again.
	/// </summary>
	public GameObject[] Buses;
	private int btnLength;

	/// <summary>
	/// Together with distPosition, holds per-button absolute and signed offsets from center,
	/// refilled every frame in Update after Start sizes them.
	/// </summary>
	public float[] distance;
	public float[] distPosition;
	/// <summary>
	/// Set by startDrag and cleared by endDrag; while true the nearest button becomes selected,
	/// while false the panel snaps to the selection.
	/// </summary>
	public bool dragging = false;
	/// <summary>
	/// Horizontal spacing between adjacent buttons in anchored units, truncated to int.
	/// </summary>
	int buttondistance;
	/// <summary>
	/// Zero-based index of the selected vehicle; the vehicle number used in keys is this plus 1.
	/// </summary>
	public int minbuttonNum;
	public GameObject watchVideoButton;
	public GameObject watchVideoButtonMain;

	/// <summary>
	/// When true it blocks nearest-button selection during a drag; the handlers here only ever set
	/// it to false.
	/// </summary>
	bool isButtonClicked = false;
	public GameObject Locked;
	public GameObject lockedimage;
	/// <summary>
	/// Prices start at vehicle 2: busPrices[0] is vehicle 2's price, because vehicle 1 is always
	/// owned.
	/// </summary>
	public int[] busPrices;
	public Text BusPriceText;
	public GameObject selectButton;
	public Text carsName;
	public GameObject ownedImage;
	public GameObject demoCoin;
	public Text LevelCompletedText;
	public GameObject BuyDialog,NotEnoughCashDialog;
	public GameObject ExitDialogue;
	public Text usercash;
	public Animator anim;
    public GameObject exitDialog;
    public GameObject unlockAll;

    void Awake()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
          // Seeds the coin balance at 0 on first run.
          if (!PlayerPrefs.HasKey("UserCash")) PlayerPrefs.SetInt("UserCash", 0);
        // Subscribed here and removed in OnDestroy, so store events do not reach this component
        // after it is destroyed.
        Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        Soomla.Store.StoreEvents.OnItemPurchased += onItemPurchased;
    }
    void OnDestroy()
    {
        Soomla.Store.StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;
        Soomla.Store.StoreEvents.OnItemPurchased -= onItemPurchased;
    }
    /// <summary>
    /// Called by the store after any purchase; only the lifetime item unlocks everything, and the
    /// coin balance is just logged.
    /// </summary>
    public void onItemPurchased(Soomla.Store.PurchasableVirtualItem pvi, string payload)
    {
        if (pvi.ItemId.Equals(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID))
        {
            UnlockAllEverything();
        }
        Debug.Log(Soomla.Store.StoreInventory.GetItemBalance(SoomlaIAPScript.COINS_ID));
    }

    /// <summary>
    /// Handles the case where the store finishes initializing after Start has run and the lifetime
    /// item is already held.
    /// </summary>
    public void onSoomlaStoreInitialized()
    {
        if (Soomla.Store.StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID)> 0)
        {
            UnlockAllEverything();
        }
    }
    /// <summary>
    /// Only starts the store purchase; the unlock happens later in onItemPurchased.
    /// </summary>
    public void unlockAllButtonClicked()
    {
        Soomla.Store.StoreInventory.BuyItem(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
    }
    /// <summary>
    /// Marks the current vehicle owned and, through Cheat, vehicles 1 to 8. It shows the owned
    /// state and hides the unlock-all offer, then refreshes the panel through BusStatus when the
    /// store reports the item held.
    /// </summary>
    public void  UnlockAllEverything()
    {
        PlayerPrefs.SetInt("Bus" + (minbuttonNum + 1) + "Status", 1);

        BusPriceText.text = string.Empty;

        demoCoin.SetActive(false);
        selectButton.SetActive(true);
        ownedImage.SetActive(true);
        Cheat();
        unlockAll.SetActive(false);
        if (Soomla.Store.StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0)
        {
            BusStatus(minbuttonNum+1);
        }
    }
    void Cheat()
    {
        // Writes keys Bus1Status through Bus8Status, matching the eight names in setCarTexts.
        for(int i = 1; i <= 8; i++)
        {
            PlayerPrefs.SetInt("Bus" + i + "Status", 1);
        }
    }
    void Start()
    {
        // The distance arrays are created here, so Update depends on Start having run first.
        minbuttonNum = 0;
        btnLength = btn.Length;
        distance = new float[btnLength];
        distPosition = new float[btnLength];
        anim.SetTrigger("ZoomIn");
        Debug.LogWarning("Zoommmmm");
        usercash.text = " " + PlayerPrefs.GetInt("UserCash", 0);

        int bus1 = PlayerPrefs.GetInt("Bus1Status", 1);
        int bus2 = PlayerPrefs.GetInt("Bus2Status", 0);
        int bus3 = PlayerPrefs.GetInt("Bus3Status", 0);
        int bus4 = PlayerPrefs.GetInt("Bus4Status", 0);
        int bus5 = PlayerPrefs.GetInt("Bus5Status", 0);
        int bus6 = PlayerPrefs.GetInt("Bus6Status", 0);
        int bus7 = PlayerPrefs.GetInt("Bus7Status", 0);
        int bus8 = PlayerPrefs.GetInt("Bus8Status", 0);

        // The GameConstants flag is set before Initialize, so a later Start in a reloaded scene
        // skips initialization.
        if (!GameConstants.soomlaInit)
        {
            GameConstants.soomlaInit = true;
            Soomla.Store.SoomlaStore.Initialize(new SoomlaIAPScript());
        }
            
        // Covers a store that is already initialized, such as on returning to this scene;
        // otherwise onSoomlaStoreInitialized performs the unlock.
        if (Soomla.Store.StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0 && Soomla.Store.SoomlaStore.Initialized)
        {
            UnlockAllEverything();
        }
        
        
            // Default panel state for vehicle 1, which is always owned.
            selectButton.SetActive(true);
            Locked.SetActive(false);
            isButtonClicked = false;
            ownedImage.SetActive(true);
            demoCoin.SetActive(false);

            carsName.text = "4x4 jeep";

            // Shows completed levels as CurrentLevel minus 1; with no saved value it reads 1 and
            // shows 0.
            LevelCompletedText.text = string.Empty + (PlayerPrefs.GetInt("CurrentLevel", 1) - 1);

            // Example: buttons at anchored x 0 and 300 give a spacing of 300.
            buttondistance = (int)Mathf.Abs(btn[1].GetComponent<RectTransform>().anchoredPosition.x - btn[0].GetComponent<RectTransform>().anchoredPosition.x);

            // The video buttons reflect ad readiness only at Start and are not checked again here.
            if (Advertisement.IsReady())
            {
                watchVideoButton.SetActive(true);
                watchVideoButtonMain.SetActive(true);
            }
            else
            {
                watchVideoButton.SetActive(false);
                watchVideoButtonMain.SetActive(false);
            }

        }

	void Update() {
        // GetKey is true on every frame Escape is held, so this block runs on each of those
        // frames; when no Unity ad is ready it uses the interstitial script instead.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
            }
            ExitDialogue.SetActive(true);
        }
		// Recycles buttons for endless scrolling: a button more than 1200 world units left of
		// center jumps right by the full strip length, and one more than 1200 right jumps left.
		// Example: 8 buttons spaced 300 move by 2400 anchored units.
		for (int i = 0; i < btn.Length; i++) {

			distPosition[i] = center.GetComponent<RectTransform> ().position.x - btn [i].GetComponent<RectTransform> ().position.x;
			distance [i] = Mathf.Abs (distPosition [i]);

			if (distPosition [i] > 1200f) {
				float curX = btn [i].GetComponent<RectTransform> ().anchoredPosition.x;
				float curY = btn [i].GetComponent<RectTransform> ().anchoredPosition.y;

				Vector2 newAnchoredPos = new Vector2 (curX + (btnLength * buttondistance), curY);
				btn [i].GetComponent<RectTransform> ().anchoredPosition = newAnchoredPos;
			}

			if (distPosition [i] < -1200f) {
				float curX = btn [i].GetComponent<RectTransform> ().anchoredPosition.x;
				float curY = btn [i].GetComponent<RectTransform> ().anchoredPosition.y;

				Vector2 newAnchoredPos = new Vector2 (curX - (btnLength * buttondistance), curY);

				btn [i].GetComponent<RectTransform> ().anchoredPosition = newAnchoredPos;
			}
		}
	
		// The smallest distance wins; on an exact tie the later index wins, because the loop keeps
		// overwriting on each match.
		float minDistance = Mathf.Min (distance);

		for (int a = 0; a < btn.Length; a++) {
			if (minDistance == distance[a] && !isButtonClicked && dragging ) {

				minbuttonNum = a;
			}
		}

		// After release, the panel eases toward the selected button on each frame, and that
		// vehicle is enabled.
		if (!dragging) {
			LerptoButton (-btn [minbuttonNum].GetComponent<RectTransform> ().anchoredPosition.x);
			Buses [minbuttonNum].SetActive (true);

		} 
		// Refreshes the name text on every frame from minbuttonNum.
		setCarTexts ();
	}

	/// <summary>
	/// Moves the panel by deltaTime*5 of the remaining gap each frame, so it approaches without
	/// overshoot while that fraction stays below 1. At 60 fps about 8% of the gap closes per frame.
	/// </summary>
	private void LerptoButton(float position) {
		float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime * 5f);
		Vector2 newPosition = new Vector2 (newX, panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;
	}
	public void startDrag () {
		dragging = true;

	}

	/// <summary>
	/// Order matters: vehicles are hidden and the panel refreshed for the index chosen during the
	/// drag, then dragging is cleared so Update snaps to that vehicle and enables it.
	/// </summary>
	public void endDrag() {
		hideallBuses ();
		BusStatus (minbuttonNum + 1);
		anim.SetTrigger ("ZoomIn");
		dragging = false;
	}

	void hideallBuses()
	{
		foreach(GameObject go in Buses)
		{
			go.SetActive (false);


		}
	}


	/// <summary>
	/// Steps back one vehicle, wrapping from 0 to 4, so the arrows cycle only indexes 0 to 4.
	/// </summary>
	public void LeftButtonDown () {
		minbuttonNum--;
		anim.SetTrigger ("ZoomIn");
		isButtonClicked = false;
		if (minbuttonNum < 0) {
			minbuttonNum = 4;
		}
		hideallBuses ();
		Buses [minbuttonNum].SetActive (true);
		BusStatus (minbuttonNum + 1);
	}
	public void LeftButtonUp () {
	}
	/// <summary>
	/// Steps forward, wrapping from 4 back to 0.
	/// </summary>
	public void RightButtonDown () {
		anim.SetTrigger ("ZoomIn");
		minbuttonNum++;
		if (minbuttonNum > 4) {
			minbuttonNum = 0;
		}
		hideallBuses ();
		Buses [minbuttonNum].SetActive (true);
		isButtonClicked = false;
		BusStatus (minbuttonNum + 1);
	}
	public void RightButtonUp () {
	}

	/// <summary>
	/// Takes a 1-based vehicle number, and vehicle 1 always shows as owned. For other vehicles a
	/// missing key reads 0, meaning locked with the price from busPrices[n-2], and 1 means owned.
	/// Any other stored value leaves the panel unchanged. Example: vehicle 3 with status 0 shows
	/// busPrices[1].
	/// </summary>
	void BusStatus(int busNumber)
	{
		if (busNumber != 1) {
			int busStatus = PlayerPrefs.GetInt ("Bus" + busNumber + "Status");

			if (busStatus == 0) {
				print (PlayerPrefs.GetInt ("Bus" + busNumber + "Status"));
				Locked.SetActive (true);
				lockedimage.SetActive (true);
				selectButton.SetActive (false);
				ownedImage.SetActive (false);
				demoCoin.SetActive (true);
				BusPriceText.text = string.Empty + busPrices [busNumber - 2];

			} else if (busStatus == 1) {
				print (PlayerPrefs.GetInt ("Bus" + busNumber + "Status"));
				Locked.SetActive (false);
				lockedimage.SetActive (false);
				selectButton.SetActive (true);
				ownedImage.SetActive (true);
				BusPriceText.text = string.Empty;
				demoCoin.SetActive (false);
				selectButton.SetActive (true);
			}


		} else if(busNumber==1){//jeep

			Locked.SetActive (false);
			lockedimage.SetActive (false);
			selectButton.SetActive (true);
			ownedImage.SetActive (true);
			BusPriceText.text = string.Empty;
			demoCoin.SetActive (false);
		}
	}

	/// <summary>
	/// Maps indexes 0 to 7 to display names; any other index keeps the current text.
	/// </summary>
	public void setCarTexts()
	{
		if(minbuttonNum==0){
			carsName.text = "4X4 Jeep";
		}
		if(minbuttonNum==1)
		{
			carsName.text = "Cargo Truck";
		}
		if(minbuttonNum==2)
		{
			carsName.text="Six Wheeler";
		}
		if(minbuttonNum==3){
			carsName.text = "Raid Truck";
		}
		
		if(minbuttonNum==4)
		{
			carsName.text = "4x4 S.U.V";
		}

		if(minbuttonNum==5){
			carsName.text = "Army Truck";
		}
		if(minbuttonNum==6)
		{
			carsName.text="Army 6x6";
		}

		if(minbuttonNum==7)
		{
			carsName.text = "Offroad Jeep";
		}
		
		
	}
	/// <summary>
	/// Vehicle 1 is playable without a saved status. The choice is stored 1-based as SelectedBus,
	/// and a GameObject named Loading must exist in the scene.
	/// </summary>
	public void playButtonClicked()
	{
		

		int busStatus = PlayerPrefs.GetInt ("Bus" + (minbuttonNum + 1) + "Status");
		if (busStatus == 1 || minbuttonNum == 0) {
			print ("playButtonClicked and bus " + minbuttonNum);
			PlayerPrefs.SetInt ("SelectedBus", (minbuttonNum + 1));
			GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
			Application.LoadLevel ("LevelSelection");
		}
		
	}

	/// <summary>
	/// The price index is minbuttonNum minus 1; for example, index 2 (vehicle 3) compares cash with
	/// busPrices[1]. Either dialog hides the lock overlay until it is closed.
	/// </summary>
	public void UnlockedButtonClicked () {
		print ("unlocked Clicked" + busPrices[(minbuttonNum+1)-2]);
		int userCash = PlayerPrefs.GetInt ("UserCash", 0);
		if (userCash >= busPrices [(minbuttonNum + 1) - 2]) {
			BuyDialog.SetActive (true);
			HideLockedButtons ();
		} else {
			NotEnoughCashDialog.SetActive (true);
			HideLockedButtons ();
		}
	}

	void HideLockedButtons () {
		Locked.SetActive (false);
	}

	public void OkButtonNotEnoughCash () {
		NotEnoughCashDialog.SetActive (false);
		ShowLockedButtons ();
	}
	public void NoButtonClickedBuyDialog () {
		BuyDialog.SetActive (false);
		ShowLockedButtons ();
	}
	/// <summary>
	/// Relies on UnlockedButtonClicked having opened this dialog only when cash covered the price.
	/// It marks the vehicle owned, deducts the price and saves at once.
	/// </summary>
	public void YesButtonClickedBuyDialog ()
	{
		BuyDialog.SetActive (false);
		
		PlayerPrefs.SetInt ("Bus" + (minbuttonNum + 1) + "Status", 1);
		int userCash = PlayerPrefs.GetInt ("UserCash");
		
		userCash -= busPrices[(minbuttonNum+1)-2];
		
		PlayerPrefs.SetInt ("UserCash", userCash);
		PlayerPrefs.Save ();
		usercash.text = userCash + string.Empty;
		BusPriceText.text = string.Empty;
		demoCoin.SetActive (false);
		selectButton.SetActive (true);
		ownedImage.SetActive (true);

		lockedimage.SetActive (false);


		
	}
	void ShowLockedButtons () {
		Locked.SetActive (true);
	}

	public void QuitConfirm()
	{

		Application.Quit ();

	}
	public void CloseQuit()
	{

		ExitDialogue.SetActive (false);
	}
	public void QuitButtonClicked()
	{
		ExitDialogue.SetActive (true);
	}
	public void LikeButtonClicked()
	{
		Application.OpenURL ("market://details?id=com.examplestudio.offroad.jeep.extreme.stunts");
	}
	public void MoreAppsButtonClicked()
	{
		Application.OpenURL (
			"market://search?q=pub:Example Studio");

	}

	/// <summary>
	/// Credits 500 coins before the ad is shown, not on completion; nothing happens when no ad is
	/// ready.
	/// </summary>
	public void VideoButtonClicked()
	{
		if (Advertisement.IsReady ()) {
			int userCash = PlayerPrefs.GetInt ("UserCash");

			userCash += 500;

			PlayerPrefs.SetInt ("UserCash", userCash);


			usercash.text = userCash + string.Empty;


			Advertisement.Show ();
		}
		
	}

    public void OnYesButton()
    {
        Application.Quit();
        exitDialog.SetActive(false);
    }

    public void OnNOButton()
    {
        exitDialog.SetActive(false);
    }

	/// <summary>
	/// Numbers 1 to 4 open specific store pages; any other value opens a store search.
	/// </summary>
	public void GamePromotion(int num)
	{
		switch (num) {
		case 1:
			Application.OpenURL ("market://details?id=com.demostudio.schoolbus.driver.duty.sim");
			break;
		case 2:
			Application.OpenURL ("market://details?id=com.demostudio.sanandreas.stadium.car.stunts");
			break;
		case 3:
			Application.OpenURL ("market://details?id=com.demostudio.offroad.stunt.car.drive");
			break;
		case 4:
			Application.OpenURL ("market://details?id=com.demostudio.modern.police.crime.city.duty");
			break;
		default:
			Application.OpenURL ("market://search?q=Demo Studio");
			break;
		}
	}
}
