/*
 * Runs a confirmation popup for buying a random locked cosmetic. When AccessorySlotUI raises
 * OnReadyPurchase, the handler picks one locked entry from the given list, records it with its
 * body part, list and preview prefab in thisItem, shows the matching header and price, and
 * activates the popup. PurchaseThis then checks and spends the price through the bank, unlocks the
 * item, notifies achievements and analytics, and raises OnSuccessPurchase, which
 * CosmeticController uses to add a slot for the new item. The handler must run before
 * PurchaseThis, since thisItem is filled in there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class ConfirmPurchaseUI : MonoBehaviour
{
	/// <summary>
	/// Raised after a paid unlock, carrying the unlocked item and its body part.
	/// </summary>
	public delegate void SuccessPurchase(ArrayBase itemBase, CosmeticPart bodyPart);
	public static event SuccessPurchase OnSuccessPurchase;

	public CustomisationDataBase DB;
	public EndUIAccesory accesorySlot;
	public TextMeshProUGUI priceTxt;
	public UnityEvent EnoughCoins, NotEnoughCoins, FinishPurchaseEvent, CancelPurchaseEvent;

	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject skinPrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject hairStylePrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject headPrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject buttPrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject wraistsPrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject anklePrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject leftShoulderPrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject rightShoulderPrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject leftThighPrefabUI;
	[Sirenix.OdinInspector.FoldoutGroup("Prefab References")]
	public GameObject rightThighPrefabUI;


	/// <summary>
	/// Reused for every purchase; each OnReadyPurchase overwrites its fields.
	/// </summary>
	ItemWithPart thisItem = new ItemWithPart();
	AccessoryUI[] accUI;
	
	int price;

	/// <summary>
	/// Subscribing in Awake and unsubscribing in OnDestroy keeps the handler registered while the
	/// popup is inactive, so the event can open it.
	/// </summary>
	void Awake()
	{
		AccessorySlotUI.OnReadyPurchase += AccessorySlotUI_OnReadyPurchase;
	}
	void OnDestroy()
	{
		AccessorySlotUI.OnReadyPurchase -= AccessorySlotUI_OnReadyPurchase;
	}

	public void AccessorySlotUI_OnReadyPurchase(AccesariesLayeredDB[] thisItemList, CosmeticPart bodyPart)
	{
		List<AccesariesLayeredDB> lockedItems = new List<AccesariesLayeredDB>();
		for(int i = 0; i < thisItemList.Length; i++)
		{
			if (thisItemList[i].locked)
			{
				lockedItems.Add(thisItemList[i]);
			}
		}

		// Needs at least one locked entry: with int arguments Random.Range excludes the upper
		// bound, so three locked items give index 0, 1 or 2, and an empty list makes the indexer
		// throw.
		var item = lockedItems[Random.Range(0, lockedItems.Count)];

		thisItem.part = bodyPart;
		thisItem.id = item.id;
		thisItem.item = item;
		// All headers are hidden first so only the one chosen below stays visible; shoulders and
		// thighs share TattooHeader.
		accesorySlot.BodyHeader.SetActive(false);
		accesorySlot.HeadHeader.SetActive(false);
		accesorySlot.SkinHeader.SetActive(false);
		accesorySlot.AnkleHeader.SetActive(false);
		accesorySlot.TattooHeader.SetActive(false);
		accesorySlot.WristHeader.SetActive(false);
		// A part that matches no branch keeps the list and prefab left from the previous purchase.
		if (bodyPart == CosmeticPart.Hair)
		{
			thisItem.arrayLayered = DB.hairLists.list;
			thisItem.prefab = hairStylePrefabUI;
			accesorySlot.HeadHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.Skin)
		{
			thisItem.arrayLayered = DB.skinLists.list;
			thisItem.prefab = skinPrefabUI;
			accesorySlot.SkinHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.Butt)
		{
			thisItem.arrayLayered = DB.buttLists.list;
			thisItem.prefab = buttPrefabUI;
			accesorySlot.BodyHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.Wrist)
		{
			thisItem.arrayLayered = DB.wraistLists.list;
			thisItem.prefab = wraistsPrefabUI;
			accesorySlot.WristHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.Ankle)
		{
			thisItem.arrayLayered = DB.ankleLists.list;
			thisItem.prefab = anklePrefabUI;
			accesorySlot.AnkleHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.LeftShoulder)
		{
			thisItem.arrayLayered = DB.leftShoulderLists.list;
			thisItem.prefab = leftShoulderPrefabUI;
			accesorySlot.TattooHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.RightShoulder)
		{
			thisItem.arrayLayered = DB.rightShoulderLists.list;
			thisItem.prefab = rightShoulderPrefabUI;
			accesorySlot.TattooHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.LeftThigh)
		{
			thisItem.arrayLayered = DB.leftThighLists.list;
			thisItem.prefab = leftThighPrefabUI;
			accesorySlot.TattooHeader.SetActive(true);
		}
		else if (bodyPart == CosmeticPart.RightThigh)
		{
			thisItem.arrayLayered = DB.rightThighLists.list;
			thisItem.prefab = rightThighPrefabUI;
			accesorySlot.TattooHeader.SetActive(true);
		}

		// The price is read before the popup is shown so the text matches the chosen item.
		UpdateUI();
		gameObject.SetActive(true);
	}

	public void UpdateUI()
	{
		price = thisItem.item.price;
		// The sprite tag draws the first sprite of the TextMeshPro sprite asset next to the
		// number.
		priceTxt.text = price.ToString() + " <sprite=0>";
	}

	public void PurchaseThis()
	{
		// CheckEnough compares against the bank's cached balance while Spend reloads it; if Spend
		// still returns false, no event fires at all.
		if (GeneralGameController.instance.bank.CheckEnough(price))
		{
			if (GeneralGameController.instance.bank.Spend(price))
			{
				Debug.Log("Unlocked item " + thisItem.item.name + "  Part : " + thisItem.part.ToString() + "  ID = " + thisItem.item.id.ToString());
				thisItem.item.Unlock();

				// Achievement components are found by scene search, and each is skipped when
				// absent.
				CosmeticAchievements cosAch = FindObjectOfType<CosmeticAchievements>();
				MiscAchievements miscAch = FindObjectOfType<MiscAchievements>();
				if (miscAch != null)
					miscAch.BuyADiscountedCosmetic();
				
				if (cosAch != null)
				{
					if (thisItem.part == CosmeticPart.Ankle)
						cosAch.CheckAnkleCosmetics();

					if (thisItem.part == CosmeticPart.Butt)
						cosAch.CheckBodyCosmetics();

					if (thisItem.part == CosmeticPart.Hair)
						cosAch.CheckHeadCosmetics();

					// All four tattoo locations report to the same tattoo check.
					if (thisItem.part == CosmeticPart.LeftShoulder
						|| thisItem.part == CosmeticPart.LeftThigh
						|| thisItem.part == CosmeticPart.RightShoulder
						|| thisItem.part == CosmeticPart.RightThigh)
						cosAch.CheckTattooCosmetics();

					if (thisItem.part == CosmeticPart.Skin)
						cosAch.CheckSkinCosmetics();

					if (thisItem.part == CosmeticPart.Wrist)
						cosAch.CheckWristsCosmetics();
				}
				if (AnalyticsTrigger.instance != null)
					AnalyticsTrigger.instance.CosmeticsPurchased(thisItem.part.ToString());

				// Fired after the item's Unlock call, so handlers such as CosmeticController run
				// with the item already unlocked.
				if (OnSuccessPurchase != null)
				{
					OnSuccessPurchase.Invoke(thisItem.item, thisItem.part);
				}

				FinishPurchaseEvent.Invoke();
			}
		}
		else
		{
			// Only a failed balance check reaches this branch.
			NotEnoughCoins.Invoke();
		}
	}

	public void CancelPurchase()
	{
		Debug.Log("Purchase cancelled");
		CancelPurchaseEvent.Invoke();
	}
}
