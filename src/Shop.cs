using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Coin shop: one tile per cash article, placed in a grid from the ph anchor.
/// </summary>
public class Shop : ScreenBase {
	
	public Button btnClose;
	
	public Transform ph;
	
	public float xOffset = 1.45f;
	
	public float yOffset = 2.6f;
	
	public int collumnQty = 3;
	
	protected override void Opening ()
	{
		base.Opening ();
		
		List<CashArticle> articles = Gc.CashArticles.GetAll();
		float xp = 0f; //x position
		float yp = 0f; //y position
		Vector3 position = new Vector3();		
		int counter = 0;
		
		foreach(CashArticle item in articles){
			
			ShopTile tile = (ShopTile) Sc.CreateComponent(Sc.SHOP_TILE, ph);
			
			tile.FillTile(item, BuyArticle);
			
			//position calc

			position.x = ph.position.x + xp;
			position.y = ph.position.y + yp;
			position.z = ph.position.z;
			
			//counts the number of tiles
			counter++;
			
			//move y down once a row is full
			if(counter % collumnQty == 0)
				yp -= yOffset;
			
			//move x back to the first column at the end of each row
			if(counter % collumnQty == 0)
				xp = 0f;
			else
				xp += xOffset;
			
			tile.transform.position = position;
		}
	}
	
	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		
		RegisterButton(btnClose, CloseShop);
	}
	
	private void BuyArticle(string articleId){
		
		Sc.OpenLoader();
		
		Gc.BillingPlugin.InitPurchase(articleId, PurchaseCallback);
	}
	
	private void PurchaseCallback(bool result){
		
		Sc.CloseLoader();
		
		if(result)
			OpenPopUp(Sc.P_PURCHASE_SUCCESS);
		else
			OpenPopUp(Sc.P_ERROR);
	}
	
	protected override void OnBack ()
	{
		base.OnBack ();
		
		ClosePopUp();
	}
	
	private void CloseShop(){
		
		ClosePopUp();
	}
	
}
