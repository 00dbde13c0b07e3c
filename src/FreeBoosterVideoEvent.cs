/*
 * Empty CitrusGameEvent subclass; its type alone identifies the raised event.
 */
using UnityEngine;
using PelviRio;


public class FreeBoosterVideoEvent : CitrusGameEvent 
{


}
