/*
 * Switches a shop list row between its normal look, a dimmed overlay and a SELECT button label,
 * finding each widget by child name.
 */
using UnityEngine;

public class ShopListItem : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void ShowSelect()
	{
		// Relabels the row's button as SELECT in white.
		SwitchSelect();
	}
	
	void SwitchSelect()
	{
		transform.FindChild("ButtonLabel").GetComponent<UILabel>().text = "SELECT";
		transform.FindChild("ButtonLabel").GetComponent<UILabel>().color = Color.white;
	}
	
	public void ShowOverlay()
	{
		// The overlay leaves only DimmedText showing, disables the buy button's message so taps
		// send nothing, and paints the background opaque black. HideOverlay restores the same
		// children, so a child added to one method must be added to the other.
		transform.FindChild("DimmedText").GetComponent<UILabel>().enabled = true;
		transform.FindChild("ItemSpriteYellowBackground").GetComponent<UISlicedSprite>().enabled = false;
		transform.FindChild("ButtonLabel").GetComponent<UILabel>().enabled = false;
		transform.FindChild("PriceLabel").GetComponent<UILabel>().enabled = false;
		transform.FindChild("DescriptionLabel").GetComponent<UILabel>().enabled = false;
		transform.FindChild("NameLabel").GetComponent<UILabel>().enabled = false;
		transform.FindChild("MoneySprite").GetComponent<UISprite>().enabled = false;
		transform.FindChild("Thumbnail").GetComponent<UITexture>().enabled = false;
		transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().enabled = false;
		transform.FindChild("ItemBackground").GetComponent<UISlicedSprite>().color = new Color(0,0,0,1);
	}
	
	public void HideOverlay()
	{
		transform.FindChild("DimmedText").GetComponent<UILabel>().enabled = false;
		transform.FindChild("ItemSpriteYellowBackground").GetComponent<UISlicedSprite>().enabled = true;
		transform.FindChild("ButtonLabel").GetComponent<UILabel>().enabled = true;
		transform.FindChild("PriceLabel").GetComponent<UILabel>().enabled = true;
		transform.FindChild("DescriptionLabel").GetComponent<UILabel>().enabled = true;
		transform.FindChild("NameLabel").GetComponent<UILabel>().enabled = true;
		transform.FindChild("MoneySprite").GetComponent<UISprite>().enabled = true;
		transform.FindChild("Thumbnail").GetComponent<UITexture>().enabled = true;
		transform.FindChild("ItemBuyButton").GetComponent<UIButtonMessage>().enabled = true;
		// The background returns to white, the colour that the overlay replaced.
		transform.FindChild("ItemBackground").GetComponent<UISlicedSprite>().color = Color.white;
	}
}
