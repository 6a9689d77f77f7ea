/*
 * Fills one shop tile from a CashArticle and, when the buy button is pressed, passes the article
 * id to the callback given by the shop. The no-ads article uses the ad tile layout and hides the
 * whole tile once that purchase is owned; special articles show a discount badge.
 */
using UnityEngine;

public class ShopTile : ScreenBase {
	
	/// <summary>
	/// The sprite.
	/// </summary>
	public tk2dBaseSprite sprite;
	
	public tk2dTextMesh numQty;
	
	public tk2dTextMesh numCost;
	
	public GameObject discountObj;
	
	public tk2dTextMesh numDiscount;
	
	public GameObject normalTile;
	
	public GameObject adTile;
	
	private string articleId;
	
	public Button btnBuy;
	
	private System.Action<string> callback;
	
	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		
		RegisterButton(btnBuy, BuyItem);
	}
	
	public void FillTile(CashArticle article, System.Action<string> _call){
		
		callback = _call;
		
		Debug.Log(transform);
		
		if(article.Id == "desordenados.noads"){
			if(Gc.UserInfo.HasAdsPurchase)
				gameObject.SetActive(false);
		}
		
		numQty.text = "x" + article.Quantity;
		numQty.Commit();
		
		numCost.text = article.Price;
		numCost.Commit();
		
		sprite.SetSprite(article.LogoSpritename);
		
		normalTile.SetActive(article.Id != "desordenados.noads");
		adTile.SetActive(article.Id == "desordenados.noads");
		
		if(article.IsSpecial){
			
			discountObj.SetActive(true);
			numDiscount.text = article.Discount + "%";
			numDiscount.Commit();
		}
		
		articleId = article.Id;
	}
	
	private void BuyItem(){
		
		// callback is set only in FillTile, so a tile must be filled before its button is pressed.
		callback.Invoke(articleId);
	}
}
