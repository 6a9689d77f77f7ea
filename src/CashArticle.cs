/*
 * Shop article that also carries a logo sprite name. The constructor maps key to the description
 * key and title to the title key, and narrows cost to float.
 */
using UnityEngine;

public class CashArticle : Article {
	
	private string _logoName;

	public CashArticle(string id, string key, double cost, bool isVideo, int discount, int qty, string title, int r, int g, int b, string logoName)
	{
		_id = id;
		_descriptionKey = key;
		_price = (float) cost;
		_isVideo = isVideo;
		_discount = discount;
		_qty = qty;
		_titleKey = title;
		_logoName = logoName;
	}

	public string LogoSpritename
	{
		get{ return _logoName; }
	}
	

}
