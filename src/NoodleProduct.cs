using System;
using UnityEngine;

/// <summary>
/// Serializable so that product entries can be edited in the inspector inside NoodleProductsData.
/// </summary>
[Serializable]
public class NoodleProduct
{
	// ======================================================================
	// Inner Types
	// ======================================================================
	public enum ProductType
	{
		Consumable,
		Nonconsumable,
		Subscription
	}

	// ======================================================================
	// Data Members
	// ======================================================================
	[Header("IDs")]
	public string			localIdentifier;							// Identifier used for when this product is being spawned in Game
	public string			appleIdentifier;							// Identifier used for when this product is being spawned on iOS
	/// <summary>
	/// Only the identifier for the current store is relevant. This class holds data and does no
	/// checks on it.
	/// </summary>
	public string			googleIdentifer;							// Identifier used for when this product is being spawned on PlayGames
	[Header("Product Details")]
	public ProductType		productType = ProductType.Consumable;	// productType of item (Nonconsumable items don't use the quantity).
	public int				productQuantity;                        // number of items this product gives the player				
}
