/*
 * Pops up a cash gain: it reads a SelfCashDisplayData from the request list and shows the current
 * amount and the gain with the ice or gold-ice sprite and colour. It then counts the amount up
 * over one second, removes its request and closes itself one second later.
 */
using UnityEngine;
using System.Collections;

public class SelfCashDisplay : SelfPopUp {
	
	public tk2dTextMesh cash;
	
	public tk2dTextMesh cashToAdd;
	
	public tk2dBaseSprite cashLogo;
	
	//iTween
	Hashtable hash;
	SelfCashDisplayData _data;
	public Color iceColor;
	public Color goldIceColor;
	
	protected override void PrepareParameter ()
	{
		base.PrepareParameter ();
		
		// Only the first queued request is read; an empty list throws.
		if(requests.Count > 0)
			_data = (SelfCashDisplayData) requests[0];
		else
			throw new UnityException("no hay nada en la lista de request");
		
		//labeles
		cash.text = _data.actualSoftCash.ToString();
		cashToAdd.text = "+" + _data.cashToAdd.ToString();
		
		if(_data.isSoftCash){
			cashLogo.SetSprite("smallIce");
			cash.color = iceColor;
			cashToAdd.color = iceColor;
		}else{
			cashLogo.SetSprite("GoldIceSmall");
			cash.color = goldIceColor;
			cashToAdd.color = goldIceColor;
		}
		
		cash.Commit();
		cashToAdd.Commit();
	}
	
	protected override void SelfPopUpReady ()
	{
		base.SelfPopUpReady ();
		
		AnimateCounting();
	}
	
	/// <summary>
	/// Anims the counting.
	/// </summary>
	private void AnimateCounting(){
		
		cashToAdd.animation.Play();
		
		hash = new Hashtable();
		// Counts from the current amount to current plus gain; OnUpdate truncates each value to an
		// int, e.g. 100 with a gain of 25 ticks up to 125.
		hash.Add("from", _data.actualSoftCash);
		hash.Add("to", _data.actualSoftCash + _data.cashToAdd);
		hash.Add("time", 1f);
		hash.Add("onupdate", "OnUpdate");
		hash.Add("oncomplete", "OnComplete");
		
		iTween.ValueTo(gameObject, hash);
	}
	
	/// <summary>
	/// Ons the update of the value.
	/// </summary>
	/// <param name='i'>
	/// I.
	/// </param>
	private void OnUpdate(float i){
		
		cash.text = ((int)i).ToString();
		
		cash.Commit();
	}
	
	/// <summary>
	/// Ons the anim complete.
	/// </summary>
	private void OnComplete(){
		
		// Removes the shown request so it is not read again.
		requests.Remove(_data);
		
		Invoke("Closing", 1f);
	}
	
	private void Closing(){
		
		CloseSelfPopUp();
	}
}
	
public class SelfCashDisplayData{
	
	public bool isSoftCash;
	
	public int actualSoftCash;
	
	public int cashToAdd;
}
