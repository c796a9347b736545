/*
 * Finds the store's main, buy, restore and back buttons under StoreContainer at Start. Each
 * curtain-closed event is then forwarded to all four, in that order.
 */
using UnityEngine;

public class CurtainEventListener : MonoBehaviour 
{
	StoreBtnRestore BtnRestore;
	StoreBtnBuy 	BtnBuy;
	StoreBtn 	StoreBtn;
	StoreBtnBack BtnBack;
	
	public GameObject StoreContainer;
	
	public void Start () 
	{
		BtnRestore = StoreContainer.GetComponentInChildren<StoreBtnRestore>();
		BtnBuy = StoreContainer.GetComponentInChildren<StoreBtnBuy>();
		BtnBack = StoreContainer.GetComponentInChildren<StoreBtnBack>();
		StoreBtn = StoreContainer.GetComponentInChildren<StoreBtn>();
	}
	
	public void OnCurtainClosed ()
	{
		StoreBtn.OnCurtainClosed();
		BtnBuy.OnCurtainClosed();
		BtnRestore.OnCurtainClosed();
		BtnBack.OnCurtainClosed();
	}
}
