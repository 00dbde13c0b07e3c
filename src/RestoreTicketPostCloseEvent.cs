/*
 * Event with no data; both restore views raise it after closes that were not manual.
 */
using UnityEngine;
using PelviRio;

public class RestoreTicketPostCloseEvent : CitrusGameEvent
{
    public RestoreTicketPostCloseEvent() : base() { }
}
