/*
 * Two event payloads: one carries the pack sale to show, the other carries no data.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using UnityEngine.Purchasing;

public class ShowPackSaleEvent : CitrusGameEvent
{
	public GameDataPackSale currentSale;
	public ShowPackSaleEvent(GameDataPackSale sale){
		currentSale = sale;
	}
}

public class MapVideoEvent : CitrusGameEvent
{
    public MapVideoEvent()
    {
    }
}
