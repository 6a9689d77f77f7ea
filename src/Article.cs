/*
 * Base class for shop items. Subclasses fill the protected fields in their constructors, and the
 * properties read them back, resolving the title and description keys through GameCenter's
 * localization and building a price string.
 */
using UnityEngine;

public class Article {

	public const string ACTUAL_CURRENCY = "USD$ ";

	protected string _id;
	protected string _titleKey;
	protected string _descriptionKey;
	protected int _discount;
	protected float _price;
	protected int _qty;
	protected bool _isVideo;

	
	public string Id
	{
		get{ return _id; }
	}

	public string TitleKey
	{
		get{ return _titleKey; } 
	}

	public string DescriptionKey
	{
		get{ return _descriptionKey; }
	}

	public string Title
	{
		get{ 
			return GameCenter.i.Localization.GetText(TitleKey); 
		}
	}

	public string Description
	{
		get{ 
			return GameCenter.i.Localization.GetText(DescriptionKey);
		}
	}
	
	public int Quantity {
		get{ return _qty; }
	}
	
	public bool IsVideo {
		get{ return _isVideo; }
	}
	
	public bool IsSpecial {
		get{ return _discount > 0; }
	}
	
	public int Discount {
		get{ return _discount; }
	}
	
	public float PriceSoft {
		get{ return _price; }
	}

    public string Price
    {
        get
        {
            if (Discount > 0)
            {
                // A discount is a whole percentage: price 5 with discount 20 gives 5 - 1 = 4,
                // formatted as "4.00".
                string truncatedPrice = (_price - _price * Discount / 100f).ToString("0.00");
                return ACTUAL_CURRENCY + truncatedPrice;
            }

            // An undiscounted price uses default float formatting, so 5 becomes "USD$ 5" without
            // decimals.
            return ACTUAL_CURRENCY + _price;
        }
    }

}
