/*
 * Runs the upgrade screen: it reads progress from the SaveController, shows the chosen character,
 * upgrade slots and skins, and routes every UI click through PerformClickActions by button name.
 * Purchases compare money with a price table, deduct it, raise a level or mark a skin owned,
 * refresh the text and slots, then call SaveData. Skins are numbered from 1, and skinOwned holds 0
 * for an owned skin and nonzero for a locked one. Start has to run first, because it fetches the
 * saveController that every other method reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UpgradeController : GenericInterfaceController
{
	SaveController saveController;
	/// <summary>
	/// Zero-based index into players; Start converts the saved one-based value, and the armor
	/// arrows change it without writing it back to saveController.
	/// </summary>
	int currentPlayer;
	int currentPrimaryWeapon;
	int currentSecondaryWeapon;

	public GameObject[] weaponObjects;
	public GameObject[] armorObjects;
	public GameObject[] players;
	public GameObject[] primaryWeapon;
	public GameObject[] secondaryWeapon;
	public GameObject leftArrowArmor;
	public GameObject rightArrowArmor;
	public GameObject leftArrowPrimaryWeapon;
	public GameObject rightArrowPrimaryWeapon;
	public GameObject leftArrowSecondaryWeapon;
	public GameObject rightArrowSecondaryWeapon;

	public Text totalXP;

	public Transform jumpPowerPanel;
	public Transform doubleJumpPowerPanel;
	public Transform specialPowerPanel;

	public Sprite fullSlotImage;
	public Sprite emptySlotImage;

	/// <summary>
	/// One-based number of the last skin picked; its row is skinsHolder child selectedSkin - 1 and
	/// its material is playerSkins[selectedSkin - 1].
	/// </summary>
	int selectedSkin = 1;
	public Transform skinsHolder;
	public GameObject buySkinButton;
	public GameObject likeButton;
	public GameObject CharLock;
	/// <summary>
	/// Set by ModifyBuySkinButton: true makes BuySkin charge skinPrice, false makes it only equip
	/// the skin.
	/// </summary>
	bool buySkin;

	public Material[] playerSkins;
	public Renderer playerMaterial;
	public override void Start ()
	{
		base.Start ();

		saveController = GameController.current.GetSaveController ();

		ActivateDeactivateWeaponObjects (false);
		ActivateDeactivateArmorObjects (true);

		// Saved values are one-based, so subtracting 1 maps player 1 to players[0] and a primary
		// weapon value of 1 to primaryWeapon[0].
		currentPlayer = saveController.currentPlayer - 1;
		currentPrimaryWeapon = saveController.primaryWeaponUpgrades [currentPlayer] - 1;
		currentSecondaryWeapon = saveController.secondaryWeaponUpgrades [currentPlayer] - 1;

		for (int i = 0; i < players.Length; i++) {
			if (currentPlayer != i)
				players [i].SetActive (false);
			else
				players [i].SetActive (true);
		}

		UpdateTotalXP ();
		UpdateUpgradePanels ();
		// The screen opens on the equipped skin, so UpdateSkins keeps it equipped.
		selectedSkin = saveController.currentSkin;
		UpdateSkins ();
		// The buy button stays hidden until a skin button press lets ModifyBuySkinButton decide
		// what it offers.
		buySkinButton.SetActive (false);
		playerMaterial.material = playerSkins [saveController.currentSkin - 1];
	}

	void UpdateTotalXP ()
	{
		totalXP.text = saveController.money.ToString ();
	}

	/// <summary>
	/// Child i of skinsHolder stands for skin i + 1 and has Equipped, Lock and Selected children.
	/// The branches are tested in order, so the equipped skin takes precedence over every other
	/// state.
	/// </summary>
	void UpdateSkins ()
	{
		for (int i = 0; i < skinsHolder.childCount; i++) {
			GameObject equippedText = skinsHolder.GetChild (i).Find ("Equipped").gameObject;
			GameObject lockedText = skinsHolder.GetChild (i).Find ("Lock").gameObject;
			GameObject selectedText = skinsHolder.GetChild (i).Find ("Selected").gameObject;
			if (i == saveController.currentSkin - 1) {
				equippedText.SetActive (true);
				selectedText.SetActive (false);
				lockedText.SetActive (false);
			} else if (saveController.skinOwned [i + 1] != 0 && i == selectedSkin - 1) {
				lockedText.SetActive (true);
				selectedText.SetActive (true);
				equippedText.SetActive (false);
			} else if (saveController.skinOwned [i + 1] != 0) {
				lockedText.SetActive (true);
				selectedText.SetActive (false);
				equippedText.SetActive (false);
			} else if (i == selectedSkin - 1) {
				// Picking an owned skin equips it at once. currentSkin changes, and the nested
				// call redraws the whole list, which clears any Equipped mark set earlier in this
				// pass. The choice is then saved. In the nested pass this child matches
				// currentSkin and takes the first branch, so the recursion goes only one level
				// deep.
				saveController.currentSkin = selectedSkin;
				UpdateSkins ();
				saveController.SaveData ();
				lockedText.SetActive (false);
				equippedText.SetActive (true);
				selectedText.SetActive (false);
			} else {
				lockedText.SetActive (false);
				equippedText.SetActive (false);
				selectedText.SetActive (false);
			}

		}

		// CharLock is hidden only when the selected skin ended up equipped, so a locked selection
		// keeps it shown.
		if (skinsHolder.GetChild (selectedSkin - 1).Find ("Equipped").gameObject.activeSelf) {
			CharLock.SetActive (false);
		} else {
			CharLock.SetActive (true);
		}
	}

	void UpdateUpgradePanels ()
	{
		// All three panels are handled alike. The number of slot children is the maximum level,
		// the price shown is for the next level, filled slots count the levels owned, and the buy
		// button hides at the maximum. Example: with 10 slots and jumpPowerUpgrade 3 it shows
		// jumpUpgradePrice[4], fills slots 0 to 2 and empties slots 3 to 9.
		Transform slotsHolder = jumpPowerPanel.Find ("SlotsHolder");
		GameObject buyButton = jumpPowerPanel.Find ("BuyJumpUpgradeButton").gameObject;
		Text priceText = buyButton.transform.Find ("PriceText").GetComponent<Text> ();
		// Price tables are indexed by the level being bought. At the maximum there is no next
		// level, so the price text is left as it was.
		if (slotsHolder.childCount > saveController.jumpPowerUpgrade) {
			priceText.text = saveController.jumpUpgradePrice [saveController.jumpPowerUpgrade + 1].ToString ();
		}
		for (int i = 0; i < slotsHolder.childCount; i++) {
			if (i < saveController.jumpPowerUpgrade) {
				slotsHolder.GetChild (i).GetComponent<Image> ().sprite = fullSlotImage;
			} else {
				slotsHolder.GetChild (i).GetComponent<Image> ().sprite = emptySlotImage;
			}
		}

		// Only an exact match hides the button, and this method never sets it active again.
		if (slotsHolder.childCount == saveController.jumpPowerUpgrade) {
			buyButton.SetActive (false);
		}


		slotsHolder = doubleJumpPowerPanel.Find ("SlotsHolder");
		buyButton = doubleJumpPowerPanel.Find ("BuyDoubleJumpUpgradeButton").gameObject;
		priceText = buyButton.transform.Find ("PriceText").GetComponent<Text> ();

		if (slotsHolder.childCount > saveController.doubleJumpPowerUpgrade) {
			priceText.text = saveController.doubleJumpUpgradePrice [saveController.doubleJumpPowerUpgrade + 1].ToString ();
		}

		for (int i = 0; i < slotsHolder.childCount; i++) {
			if (i < saveController.doubleJumpPowerUpgrade) {
				slotsHolder.GetChild (i).GetComponent<Image> ().sprite = fullSlotImage;
			} else {
				slotsHolder.GetChild (i).GetComponent<Image> ().sprite = emptySlotImage;
			}
		}

		if (slotsHolder.childCount == saveController.doubleJumpPowerUpgrade) {
			buyButton.SetActive (false);
		}

		slotsHolder = specialPowerPanel.Find ("SlotsHolder");
		buyButton = specialPowerPanel.Find ("BuySpecialUpgradeButton").gameObject;
		priceText = buyButton.transform.Find ("PriceText").GetComponent<Text> ();

		if (slotsHolder.childCount > saveController.specialPowerUpgrade) {
			priceText.text = saveController.specialPowerUpgradePrice [saveController.specialPowerUpgrade + 1].ToString ();
		}

		for (int i = 0; i < slotsHolder.childCount; i++) {
			if (i < saveController.specialPowerUpgrade) {
				slotsHolder.GetChild (i).GetComponent<Image> ().sprite = fullSlotImage;
			} else {
				slotsHolder.GetChild (i).GetComponent<Image> ().sprite = emptySlotImage;
			}
		}

		if (slotsHolder.childCount == saveController.specialPowerUpgrade) {
			buyButton.SetActive (false);
		}
	}

	void BuyJumpUpgrades ()
	{
		// Reading price[level + 1] before the increment gives the cost of the level being bought.
		// With level 2, money 500 and a price of 300, money becomes 200 and the level becomes 3.
		// The refresh runs after the increment, so the panel shows the new level and the next
		// price.
		if (saveController.jumpUpgradePrice [saveController.jumpPowerUpgrade + 1] <= saveController.money) {
			saveController.money -= saveController.jumpUpgradePrice [saveController.jumpPowerUpgrade + 1];
			saveController.jumpPowerUpgrade++;
			UpdateTotalXP ();
			UpdateUpgradePanels ();
			saveController.SaveData ();

		}

	}

	void BuyDoubleJumpUpgrades ()
	{
		if (saveController.doubleJumpUpgradePrice [saveController.doubleJumpPowerUpgrade + 1] <= saveController.money) {
			saveController.money -= saveController.doubleJumpUpgradePrice [saveController.doubleJumpPowerUpgrade + 1];
			saveController.doubleJumpPowerUpgrade++;
			UpdateTotalXP ();
			UpdateUpgradePanels ();
			saveController.SaveData ();

		}
	}

	void BuySpecialUpgrades ()
	{
		if (saveController.specialPowerUpgradePrice [saveController.specialPowerUpgrade + 1] <= saveController.money) {
			saveController.money -= saveController.specialPowerUpgradePrice [saveController.specialPowerUpgrade + 1];
			saveController.specialPowerUpgrade++;
			UpdateTotalXP ();
			UpdateUpgradePanels ();
			saveController.SaveData ();
		}

	}

	/// <summary>
	/// Decides what the skin button row offers for selectedSkin. It also previews that skin by
	/// swapping the material, even when the skin is locked.
	/// </summary>
	private void ModifyBuySkinButton ()
	{
		//Locked skin
		if (saveController.skinOwned [selectedSkin] != 0) {
			// Skin 2 has no price button; the like button takes its place.
			if (selectedSkin == 2) {
				// The like button unlocks this skin for free, so BuySkin only equips it.
				buySkin = false;
				likeButton.SetActive (true);
				buySkinButton.SetActive (false);
			} else {
				buySkinButton.SetActive (true);
				buySkinButton.transform.Find ("Buy").gameObject.SetActive (true);
				buySkinButton.transform.Find ("Buy").Find ("PriceText").GetComponent<Text> ().text = saveController.skinPrice [selectedSkin].ToString ();
				likeButton.SetActive (false);
				buySkin = true;
			}
		}
		//unlocked skin
		else if (saveController.currentSkin != selectedSkin) {
			buySkin = false;
			buySkinButton.SetActive (true);
			buySkinButton.transform.Find ("Buy").gameObject.SetActive (false);
		} else {
			buySkinButton.SetActive (false);
		}

		playerMaterial.material = playerSkins [selectedSkin - 1];
	}

	/// <summary>
	/// Charges for a locked skin only when buySkin is set and money covers skinPrice; when buySkin
	/// is false it just equips selectedSkin. A set buySkin with too little money changes no save
	/// data, but the button is still hidden and the equipped skin's material is restored.
	/// </summary>
	public void BuySkin ()
	{	
		if (buySkin && saveController.skinPrice [selectedSkin] <= saveController.money) {
			// The achievement is reported before the money is taken, on every paid purchase.
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("beautifull");
			saveController.money -= saveController.skinPrice [selectedSkin];
			saveController.currentSkin = selectedSkin;
			// Writing 0 marks the skin owned, which UpdateSkins reads as unlocked.
			saveController.skinOwned [selectedSkin] = 0;
			UpdateTotalXP ();
			UpdateSkins ();
			Analytics.CustomEvent ("skin " + selectedSkin.ToString ());
			saveController.SaveData ();
		} else if (!buySkin) {
			saveController.currentSkin = selectedSkin;
			UpdateSkins ();
			saveController.SaveData ();
		}

		buySkinButton.SetActive (false);
		playerMaterial.material = playerSkins [saveController.currentSkin - 1];

		// Skins 1 to 6 are checked after every call, so this achievement is reported once all six
		// are owned.
		if (saveController.skinOwned [1] == 0 && saveController.skinOwned [2] == 0 && saveController.skinOwned [3] == 0 && saveController.skinOwned [4] == 0 && saveController.skinOwned [5] == 0 && saveController.skinOwned [6] == 0) {
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("soFab");
		}
	}

	/// <summary>
	/// Every frame it checks whether all six skins are owned and all three upgrades are at 10, and
	/// reports the final achievement if so. It then turns the scene object named Platforma and
	/// players[0] about the vertical axis by the first touch's horizontal delta, one degree per
	/// pixel.
	/// </summary>
	void Update(){
		if (saveController.skinOwned [1] == 0 && saveController.skinOwned [2] == 0 && saveController.skinOwned [3] == 0 && saveController.skinOwned [4] == 0 && saveController.skinOwned [5] == 0 && saveController.skinOwned [6] == 0 && saveController.jumpPowerUpgrade == 10 && saveController.doubleJumpPowerUpgrade == 10 && saveController.specialPowerUpgrade == 10) {
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("gameOver");
		}
		if (Input.touchCount > 0) {
			GameObject.Find ("Platforma").transform.Rotate (0.0f, Input.GetTouch (0).deltaPosition.x, 0.0f);
			players [0].transform.Rotate (0.0f, Input.GetTouch (0).deltaPosition.x, 0.0f);
		}
	}

	/// <summary>
	/// The weapon and armor objects form two tabs of one screen, and the tab buttons call these two
	/// methods with opposite flags.
	/// </summary>
	void ActivateDeactivateWeaponObjects (bool show)
	{
		for (int i = 0; i < weaponObjects.Length; i++) {
			weaponObjects [i].SetActive (show);
		}
	}

	void ActivateDeactivateArmorObjects (bool show)
	{
		for (int i = 0; i < armorObjects.Length; i++) {
			armorObjects [i].SetActive (show);
		}
	}

	/// <summary>
	/// Each test is a separate if, so a name that matches several tests runs every matching branch
	/// in order. Names are compared exactly, except for skin buttons.
	/// </summary>
	public override void PerformClickActions (GameObject button)
	{

		base.PerformClickActions (button);	

		if (button.name == "PlayButton_Upgrade") {

			LoadNewScene (SceneNames.LevelSelect, true);

		}

		if (button.name == "BuyJumpUpgradeButton") {
			BuyJumpUpgrades ();
		}

		if (button.name == "BuyDoubleJumpUpgradeButton") {
			BuyDoubleJumpUpgrades ();
		}

		if (button.name == "BuySpecialUpgradeButton") {
			BuySpecialUpgrades ();
		}

		if (button.name == "BuyMaterialButton") {
			BuySkin ();
		}
			
		// Any name containing Skin is read as a skin button whose last character is the skin
		// number, e.g. Skin4 selects 4. Only one digit is read, and a last character that is not a
		// digit makes int.Parse throw.
		if (button.name.Contains ("Skin")) {
			selectedSkin = int.Parse (button.name.Substring (button.name.Length - 1));
			UpdateSkins ();
			// UpdateSkins runs first, so an owned skin is already equipped when
			// ModifyBuySkinButton sets up the button.
			ModifyBuySkinButton ();
		}

		if (button.name == "BackButton_Upgrade") {

			LoadNewScene (SceneNames.TitleScreen, true);
				
		}

		if (button.name == "WeaponButton_Upgrade") {

			// Arrows and the visible weapons are refreshed from the current indexes before the
			// weapon tab appears.
			UpdateWeapons ();
			ActivateDeactivateWeaponObjects (true);	
			ActivateDeactivateArmorObjects (false);
				
		}

		if (button.name == "ArmorsButton_Upgrade") {

			ActivateDeactivateWeaponObjects (false);	
			ActivateDeactivateArmorObjects (true);
				
		}

		if (button.name == "ArrowLeft_Armor") {

			MoveLeftArmor ();
				
		}

		if (button.name == "ArrowRight_Armor") {
				
			MoveRightArmor ();

		}

		if (button.name == "LeftArrow_PrimaryWeapon") {

			MoveLeftPrimaryWeapon ();
		}

		if (button.name == "RightArrow_PrimaryWeapon") {
				
			MoveRightPrimaryWeapon ();
				
		}

		if (button.name == "LeftArrow_SecondaryWeapon") {
				
			MoveLeftSecondaryWeapon ();
				
		}

		if (button.name == "RightArrow_SecondaryWeapon") {
				
			MoveRightSecondaryWeapon ();
				
		}

		if (button.name == "likeButton") {
			// The link opens first, and nothing here waits for or checks what happens on the page
			// before the unlock.
			Application.OpenURL ("https://www.facebook.com/examplegamepage");
			// Liking the page unlocks skin 2, which BuySkin then equips.
			saveController.skinOwned [2] = 0;
			BuySkin ();
			likeButton.SetActive (false);
		}
	}

	/// <summary>
	/// Sets the arrows from the indexes alone: at the last weapon only the right arrow is hidden,
	/// at index 0 only the left arrow is hidden, and in between both are shown. An arrow that is
	/// not touched keeps its previous state. Then only the weapon at each current index is shown.
	/// </summary>
	void UpdateWeapons ()
	{
		
		if (currentPrimaryWeapon == primaryWeapon.Length - 1) {
			rightArrowPrimaryWeapon.SetActive (false);
		} else if (currentPrimaryWeapon == 0) {
			leftArrowPrimaryWeapon.SetActive (false);
		} else {
			rightArrowPrimaryWeapon.SetActive (true);
			leftArrowPrimaryWeapon.SetActive (true);
		}

		if (currentSecondaryWeapon == secondaryWeapon.Length - 1) {
			rightArrowSecondaryWeapon.SetActive (false);
		} else if (currentSecondaryWeapon == 0) {
			leftArrowSecondaryWeapon.SetActive (false);
		} else {
			rightArrowSecondaryWeapon.SetActive (true);
			leftArrowSecondaryWeapon.SetActive (true);
		}

		for (int i = 0; i < primaryWeapon.Length; i++) {
			if (currentPrimaryWeapon != i)
				primaryWeapon [i].SetActive (false);
			else
				primaryWeapon [i].SetActive (true);
		}

		for (int i = 0; i < secondaryWeapon.Length; i++) {
			if (currentSecondaryWeapon != i)
				secondaryWeapon [i].SetActive (false);
			else
				secondaryWeapon [i].SetActive (true);
		}
	}

	/// <summary>
	/// Steps the shown character down one index and stops at 0 without wrapping.
	/// </summary>
	void MoveLeftArmor ()
	{
		if (currentPlayer - 1 >= 0) {
			currentPlayer--;
			for (int i = 0; i < players.Length; i++) {
				if (currentPlayer != i)
					players [i].SetActive (false);
				else
					players [i].SetActive (true);
			}
		}
	}

	/// <summary>
	/// Steps up one index and stops at players.Length - 1 without wrapping.
	/// </summary>
	void MoveRightArmor ()
	{
		if (currentPlayer + 1 < players.Length) {
			currentPlayer++;
			for (int i = 0; i < players.Length; i++) {
				if (currentPlayer != i)
					players [i].SetActive (false);
				else
					players [i].SetActive (true);
			}
		}
	}

	/// <summary>
	/// Weapon browsing stops at either end without wrapping. Every move re-shows the opposite
	/// arrow, and reaching an end also hides the arrow pointing past it.
	/// </summary>
	void MoveRightPrimaryWeapon ()
	{
		if (currentPrimaryWeapon + 1 < primaryWeapon.Length) {
			currentPrimaryWeapon++;

			// With 3 weapons, moving from 1 to 2 reaches Length - 1 and hides the right arrow;
			// moving from 0 to 1 only shows the left arrow again.
			if (currentPrimaryWeapon == primaryWeapon.Length - 1) {
				rightArrowPrimaryWeapon.SetActive (false);
				leftArrowPrimaryWeapon.SetActive (true);
			} else {
				leftArrowPrimaryWeapon.SetActive (true);

			}
			
			for (int i = 0; i < primaryWeapon.Length; i++) {
				if (currentPrimaryWeapon != i)
					primaryWeapon [i].SetActive (false);
				else
					primaryWeapon [i].SetActive (true);
			}
		}
		
	}

	/// <summary>
	/// Mirror of MoveRightPrimaryWeapon toward index 0: reaching 0 hides the left arrow, and every
	/// step shows the right arrow again.
	/// </summary>
	void MoveLeftPrimaryWeapon ()
	{
		
		if (currentPrimaryWeapon - 1 >= 0) {
			currentPrimaryWeapon--;
			
			if (currentPrimaryWeapon == 0) {
				leftArrowPrimaryWeapon.SetActive (false);
				rightArrowPrimaryWeapon.SetActive (true);
			} else {
				rightArrowPrimaryWeapon.SetActive (true);
				
			}
			
			for (int i = 0; i < primaryWeapon.Length; i++) {
				if (currentPrimaryWeapon != i)
					primaryWeapon [i].SetActive (false);
				else
					primaryWeapon [i].SetActive (true);
			}
		}
		
	}

	/// <summary>
	/// Same stepping as MoveRightPrimaryWeapon, applied to the secondary weapon array and its
	/// arrows.
	/// </summary>
	void MoveRightSecondaryWeapon ()
	{
		if (currentSecondaryWeapon + 1 < secondaryWeapon.Length) {
			currentSecondaryWeapon++;
			
			if (currentSecondaryWeapon == secondaryWeapon.Length - 1) {
				rightArrowSecondaryWeapon.SetActive (false);
				leftArrowSecondaryWeapon.SetActive (true);
			} else {
				leftArrowSecondaryWeapon.SetActive (true);
				
			}
			
			for (int i = 0; i < secondaryWeapon.Length; i++) {
				if (currentSecondaryWeapon != i)
					secondaryWeapon [i].SetActive (false);
				else
					secondaryWeapon [i].SetActive (true);
			}
		}
		
	}
	
	/// <summary>
	/// Same stepping as MoveLeftPrimaryWeapon, applied to the secondary weapon array and its
	/// arrows.
	/// </summary>
	void MoveLeftSecondaryWeapon ()
	{
		
		if (currentSecondaryWeapon - 1 >= 0) {
			currentSecondaryWeapon--;
			
			if (currentSecondaryWeapon == 0) {
				leftArrowSecondaryWeapon.SetActive (false);
				rightArrowSecondaryWeapon.SetActive (true);
			} else {
				rightArrowSecondaryWeapon.SetActive (true);
				
			}
			
			for (int i = 0; i < secondaryWeapon.Length; i++) {
				if (currentSecondaryWeapon != i)
					secondaryWeapon [i].SetActive (false);
				else
					secondaryWeapon [i].SetActive (true);
			}
		}
		
	}
}
