/*
 * Purchasable power-up built from an id, keys, a price, a discount and a quantity; its IsVideo
 * stays false.
 */
using UnityEngine;

public class PowerUp : Article {

	public PowerUp(string id, string key, double cost, int discount, int qty, string title)
	{
		_id = id;
		_descriptionKey = key;
		_price = (float) cost;
		_discount = discount;
		_qty = qty;
		_titleKey = title;
	}

}
