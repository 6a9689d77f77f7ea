/*
 * Holds a caller-supplied map of power-ups keyed by id. Get throws UnityException for an unknown
 * id, and GetAll returns the values in a new list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpArticles {

	public const string FREEZE = "FreezeTime";
	public const string RESTART = "RestartGame";

	private Dictionary<string, PowerUp> _articlePowerUps;

	public PowerUpArticles (Dictionary<string, PowerUp> powerUps)  {	

		_articlePowerUps = powerUps;

	}

	public PowerUp Get(string id){

		if(!_articlePowerUps.ContainsKey(id))
			throw new UnityException("Product with key ["+id+"] dont exist on map.");

		return _articlePowerUps[id];

	}

	public List<PowerUp> GetAll(){

		// Returning a copy lets callers change the list without touching the map.
		List<PowerUp> articles = new List<PowerUp>();
		
		foreach (KeyValuePair<string, PowerUp> pair in _articlePowerUps) {
			articles.Add(pair.Value);		
		}
		
		return articles;

	}

}
