/*
 * Holds an item ID string and a Texture, both set after construction.
 */
using UnityEngine;

public class InAppPurchaseItem
{
	public InAppPurchaseItem ()
	{
	}

	public string ItemID { get; set;}
	public Texture Texture { get; set;}
}
