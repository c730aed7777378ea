/*
 * Builds and maintains the cosmetic shop's scroll panels and acts as a scene singleton. Start
 * fills each body part's panel from the database through AssignToScrollLayered and keeps the
 * created slots in per-part lists. When ConfirmPurchaseUI reports a purchase, DelaySpawn adds a
 * slot for the newly unlocked item a second later and remembers where it went so
 * JumpToTargetUnlocked can scroll there. RandomOutFit and NoOutFit equip entries from these slot
 * lists and database arrays, and SaveOutFitToCloud hands the result to GeneralGameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class CosmeticController : MonoBehaviour
{
	/// <summary>
	/// Each new instance destroys the previous one's GameObject in Awake and takes its place.
	/// </summary>
	public static CosmeticController instance;
	public GameObject generalGameControllerPrefab;
	
	[FoldoutGroup("Reference")]
	public CustomisationDataBase database;
	[FoldoutGroup("Reference")]
	public UI_CosmeticPanel assPanel, skinPanel, headPanel, hairPanel, armPanel, anklePanel, ShoulderLPanel, ShoulderRPanel, ThighLPanel, ThighRPanel;

	/// <summary>
	/// Set by DelaySpawn and null until a purchase has spawned a slot, so JumpToTargetUnlocked
	/// depends on that order.
	/// </summary>
	UI_CosmeticPanel JumpToPanel;
	int JumpToIndex;
	
	public CosmeticPart selectedBodyPart;
	public UnityEvent onConfirmPuchaseEvent;

	/// <summary>
	/// Per-part slot lists in panel order; index 0 is the locked buy slot when the part still has
	/// locked items, otherwise the first unlocked item.
	/// </summary>
	List<AccessorySlotUI> skinSlots = new List<AccessorySlotUI>(),
	hairSlots = new List<AccessorySlotUI>(),
	buttSlots = new List<AccessorySlotUI>(),
	wriastSlots = new List<AccessorySlotUI>(),
	ankleSlots = new List<AccessorySlotUI>(),
	leftShoulderSlots = new List<AccessorySlotUI>(),
	rightShoulderSlots = new List<AccessorySlotUI>(),
	leftThighSlots = new List<AccessorySlotUI>(),
	rightThighSlots = new List<AccessorySlotUI>();

	/// <summary>
	/// Percent chances read by RandomOutFit; a value of 30 passes for rolls 0 to 30, which is 31 of
	/// the 100 possible rolls.
	/// </summary>
	[Header("RandomOutFitSetting")]
	[Range(0,100)]
	public float buttChance;
    [Range(0, 100)]
    public float wristChance;
    [Range(0, 100)]
    public float ankleChance;
    [Range(0, 100)]
    public float shoulderChance;
    [Range(0, 100)]
    public float thighChance;

    private void Awake()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
		}
		instance = this;

		database.skinLists.ResetID();
		database.hairLists.ResetID();
		database.buttLists.ResetID();
		database.wraistLists.ResetID();
		database.ankleLists.ResetID();
		database.leftShoulderLists.ResetID();
		database.rightThighLists.ResetID();
		
		// Paired with the removal in OnDestroy so a destroyed instance stops receiving purchase
		// events.
		ConfirmPurchaseUI.OnSuccessPurchase += ConfirmPurchaseUI_OnSuccessPurchase;
	}
	void OnDestroy()
	{
		ConfirmPurchaseUI.OnSuccessPurchase -= ConfirmPurchaseUI_OnSuccessPurchase;
	}

	void ConfirmPurchaseUI_OnSuccessPurchase(ArrayBase itemBase, CosmeticPart bodyPart)
	{
		// Slots are only added for items that are now unlocked.
		if (!itemBase.locked)
		{
			StartCoroutine(DelaySpawn(itemBase, bodyPart));
		}
	}

	IEnumerator DelaySpawn(ArrayBase itemBase, CosmeticPart bodyPart)
	{
		// Waits one second before touching the panel.
		yield return new WaitForSeconds(1);

		// Defaults to skin; each check below overrides it, so a part with no branch falls back to
		// the skin panel.
		var scrollSnap = skinPanel;
		var arr = database.skinLists.list;
		var listSlots = skinSlots;

		if (bodyPart == CosmeticPart.Skin)
		{
			scrollSnap = skinPanel;
			arr = database.skinLists.list;
			listSlots = skinSlots;
		}

		if (bodyPart == CosmeticPart.Hair)
		{
			scrollSnap = hairPanel;
			arr = database.hairLists.list;
			listSlots = hairSlots;
		}

		if (bodyPart == CosmeticPart.Butt)
		{
			scrollSnap = assPanel;
			arr = database.buttLists.list;
			listSlots = buttSlots;
		}

		if (bodyPart == CosmeticPart.Wrist)
		{
			scrollSnap = armPanel;
			arr = database.wraistLists.list;
			listSlots = wriastSlots;
		}

		if (bodyPart == CosmeticPart.Ankle)
		{
			scrollSnap = anklePanel;
			arr = database.ankleLists.list;
			listSlots = ankleSlots;
		}

		if (bodyPart == CosmeticPart.LeftShoulder)
		{
			scrollSnap = ShoulderLPanel;
			arr = database.leftShoulderLists.list;
			listSlots = leftShoulderSlots;
		}

		if (bodyPart == CosmeticPart.RightShoulder)
		{
			scrollSnap = ShoulderRPanel;
			arr = database.rightShoulderLists.list;
			listSlots = rightShoulderSlots;
		}

		if (bodyPart == CosmeticPart.RightThigh)
		{
			scrollSnap = ThighRPanel;
			arr = database.rightThighLists.list;
			listSlots = rightThighSlots;
		}

		if (bodyPart == CosmeticPart.LeftThigh)
		{
			scrollSnap = ThighLPanel;
			arr = database.leftThighLists.list;
			listSlots = leftThighSlots;
		}

		var slotUI = Instantiate(scrollSnap.slotPrefab).GetComponent<AccessorySlotUI>();
		scrollSnap.AddChild(slotUI.gameObject, false);
		slotUI.SpawnItemUI(scrollSnap.itemPrefab);
		slotUI.AssignItemUILayered(arr, itemBase.id, bodyPart);
		slotUI.CheckLocked(itemBase.locked);
		slotUI.parentScroll = scrollSnap;
		// Recorded from the panel's button count after AddChild; JumpToTargetUnlocked scrolls to
		// it.
		slotUI.indexInScrollSnap = scrollSnap.bttn.Count;
		listSlots.Add(slotUI);
		scrollSnap.UpdateScroll();
		
		JumpToPanel = scrollSnap;
		JumpToIndex = slotUI.indexInScrollSnap;
	}

	public void JumpToTargetUnlocked()
	{
		JumpToPanel.JumpToButton(JumpToIndex);
	}

	void Start()
    {
		AssignToScrollLayered(database.skinLists.list, skinPanel, CosmeticPart.Skin, skinSlots);
		AssignToScrollLayered(database.hairLists.list, hairPanel, CosmeticPart.Hair, hairSlots);
		AssignToScrollLayered(database.buttLists.list, assPanel, CosmeticPart.Butt, buttSlots);
		AssignToScrollLayered(database.wraistLists.list, armPanel, CosmeticPart.Wrist, wriastSlots);
		AssignToScrollLayered(database.ankleLists.list, anklePanel, CosmeticPart.Ankle, ankleSlots);
		AssignToScrollLayered(database.leftShoulderLists.list, ShoulderLPanel, CosmeticPart.LeftShoulder, leftShoulderSlots);
		AssignToScrollLayered(database.rightShoulderLists.list, ShoulderRPanel, CosmeticPart.RightShoulder, rightShoulderSlots);
		AssignToScrollLayered(database.leftThighLists.list, ThighLPanel, CosmeticPart.LeftThigh, leftThighSlots);
		AssignToScrollLayered(database.rightThighLists.list, ThighRPanel, CosmeticPart.RightThigh, rightThighSlots);
	}

	void AssignToScrollLayered(AccesariesLayeredDB[] array, UI_CosmeticPanel scrollSnap, CosmeticPart part, List<AccessorySlotUI> listSlots)
	{
		AccessorySlotUI slotUI;
		// While some entries are still locked, a single buy slot comes first, built with index -1
		// and priced from the first array entry, and it gets no indexInScrollSnap.
		if (!database.isPartAllUnlocked(part))
		{
			slotUI = Instantiate(scrollSnap.slotPrefab).GetComponent<AccessorySlotUI>();
			scrollSnap.AddChild(slotUI.gameObject, false);
			slotUI.SpawnItemUI(scrollSnap.itemPrefab);

			slotUI.AssignItemUILayered(array, -1, part);
			slotUI.priceTxt.text = "<sprite=0> " + array[0].price.ToString();

			slotUI.lockedUI.SetActive(true);
			slotUI.CheckLocked(true);
			slotUI.parentScroll = scrollSnap;
			listSlots.Add(slotUI);
		}
		// Locked entries get no slot of their own; only the buy slot above stands for them.
		for (int i = 0; i < array.Length; i++)
		{
			if (!array[i].locked)
			{
				slotUI = Instantiate(scrollSnap.slotPrefab).GetComponent<AccessorySlotUI>();
				scrollSnap.AddChild(slotUI.gameObject, false);
				slotUI.SpawnItemUI(scrollSnap.itemPrefab);

				slotUI.AssignItemUILayered(array, i, part);
				slotUI.CheckLocked(array[i].locked);
				slotUI.parentScroll = scrollSnap;
				// Relies on AddChild having appended a button, so the count minus one is this
				// slot's position.
				slotUI.indexInScrollSnap = scrollSnap.bttn.Count-1;

				slotUI.lockedUI.SetActive(false);
				listSlots.Add(slotUI);
			}
		}

		// Refreshes the panel once, after all slots are added.
		scrollSnap.UpdateScroll();
	}

	public void RandomOutFit()
	{
		// Lower bound 1 skips slot 0, so with slots [buy, A, B] the pick is A or B; a list with
		// one slot or none equips nothing.
		int randnum = Random.Range(1, skinSlots.Count);
		if (randnum > 0 && skinSlots.Count > 1)
		{
			skinSlots[randnum].EquipThis();
		}

		 randnum = Random.Range(1, hairSlots.Count);
		if (randnum != -1 && hairSlots.Count > 1)
		{
			hairSlots[randnum].EquipThis();
		}

		// Butt, wrist, ankle and tattoo slots are each equipped only when their chance roll
		// passes; tattoos draw from the left shoulder and right thigh lists.
		if(Random.Range(0, 100) <= buttChance)
        {
			randnum = Random.Range(1, buttSlots.Count);
			if (randnum != -1 && buttSlots.Count > 1)
			{
				buttSlots[randnum].EquipThis();
			}
		}

		if (Random.Range(0, 100) <= wristChance)
		{
			randnum = Random.Range(1, wriastSlots.Count);
			if (randnum != -1 && wriastSlots.Count > 1)
			{
				wriastSlots[randnum].EquipThis();
			}
		}

		if (Random.Range(0, 100) <= ankleChance)
		{
			randnum = Random.Range(1, ankleSlots.Count);
			if (randnum != -1 && ankleSlots.Count > 1)
			{
				ankleSlots[randnum].EquipThis();
			}
		}

		if (Random.Range(0, 100) <= shoulderChance)
		{
			randnum = Random.Range(1, leftShoulderSlots.Count);
			if (randnum != -1 && leftShoulderSlots.Count > 1)
			{
				leftShoulderSlots[randnum].EquipThis();
			}
		}

		if (Random.Range(0, 100) <= thighChance)
		{
			randnum = Random.Range(1, rightThighSlots.Count);
			if (randnum != -1 && rightThighSlots.Count > 1)
			{
				rightThighSlots[randnum].EquipThis();
			}
		}
	}

	public void NoOutFit()
	{
		// Hair and skin return to entry 0 when the stored index is above 1 and inside the array.
		if (GeneralGameController.instance.cosmetics.HairStyle > 1 && GeneralGameController.instance.cosmetics.HairStyle < database.hairLists.list.Length )
		{
			database.hairLists.list[0].EquipThis();
		}
		if (GeneralGameController.instance.cosmetics.SkinColor > 1 && GeneralGameController.instance.cosmetics.SkinColor < database.skinLists.list.Length)
		{
			database.skinLists.list[0].EquipThis();
		}

		// For the other parts, EquipThis is called on the entry at the stored index when that
		// index is at least 1 and below the array length.
		if (GeneralGameController.instance.cosmetics.Butt > 0 && GeneralGameController.instance.cosmetics.Butt < database.buttLists.list.Length)
			database.buttLists.list[GeneralGameController.instance.cosmetics.Butt].EquipThis();

		if (GeneralGameController.instance.cosmetics.LeftWrist > 0 && GeneralGameController.instance.cosmetics.LeftWrist < database.wraistLists.list.Length)
			database.wraistLists.list[GeneralGameController.instance.cosmetics.LeftWrist].EquipThis();

		if (GeneralGameController.instance.cosmetics.LeftAnkle > 0 && GeneralGameController.instance.cosmetics.LeftAnkle < database.ankleLists.list.Length)
			database.ankleLists.list[GeneralGameController.instance.cosmetics.LeftAnkle].EquipThis();

		if (GeneralGameController.instance.cosmetics.LeftShoulder > 0 && GeneralGameController.instance.cosmetics.LeftShoulder < database.leftShoulderLists.list.Length)
			database.leftShoulderLists.list[GeneralGameController.instance.cosmetics.LeftShoulder].EquipThis();

		if (GeneralGameController.instance.cosmetics.RightThigh > 0 && GeneralGameController.instance.cosmetics.RightThigh < database.rightThighLists.list.Length)
			database.rightThighLists.list[GeneralGameController.instance.cosmetics.RightThigh].EquipThis();
	}

	public void SaveOutFitToCloud()
	{
		GeneralGameController.instance.SaveOutfit();
	}
}
