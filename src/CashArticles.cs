/*
 * Wraps a caller-supplied map of cash articles keyed by id. Get and the purchase entry points
 * throw UnityException for an unknown id, and GetAll copies the values into a new list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CashArticles {

	public const string SMALL_ICE = "desordenados.small.ice";
	public const string MEDIUM_ICE = "desordenados.medium.ice";
	public const string LARGE_ICE = "desordenados.large.ice";

	public const string SMALL_GOLD = "desordenados.small.gold";
	public const string MEDIUM_GOLD= "desordenados.medium.gold";

	public const string NO_ADS = "desordenados.noads";

	private Dictionary<string, CashArticle> _articleProducts;

	public CashArticles (Dictionary<string, CashArticle> articles)  {	
	
		// The dictionary is kept by reference, so later changes by the caller show up in Get and
		// GetAll.
		_articleProducts = articles;

	}

	public CashArticle Get(string id){
		
		if(!_articleProducts.ContainsKey(id))
			throw new UnityException("Product with key ["+id+"] dont exist on map.");
		
		return _articleProducts[id];

	}

	public List<CashArticle> GetAll(){
	
		List<CashArticle> articles = new List<CashArticle>();

		// The list follows the dictionary's enumeration order, and changing the list leaves the
		// map untouched.
		foreach (KeyValuePair<string, CashArticle> pair in _articleProducts) {
			articles.Add(pair.Value);		
		}

		return articles;

	}

	public void WatchVideo(string id, System.Action callback){

		if(!_articleProducts.ContainsKey(id))
			throw new UnityException("Product with key ["+id+"] dont exist on map.");

		// Besides existing, the article must be flagged as a video, or this throws.
		if(!Get(id).IsVideo)
			throw new UnityException("Product with key ["+id+"] is not a video. Have to set in xml or is not the article?.");

	}

	public void BuyHardCash(string id, System.Action callback){

		if(!_articleProducts.ContainsKey(id))
			throw new UnityException("Product with key ["+id+"] dont exist on map.");
	
	}


}
