/*
 * Empty event type; raising it alone signals a pack sale update.
 */
using UnityEngine;
using PelviRio;
using SimpleJSON;

public class UpdatePackSaleEvent : CitrusGameEvent {

}
