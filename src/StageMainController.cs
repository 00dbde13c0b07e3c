/*
 * Holds event payloads. One requests a text input view, carrying a callback for the entered
 * string, a placeholder and a character limit. One requests a tips view with a message and a
 * callback. One carries a change to the popup layer count, and one signals a ticket update.
 */
using UnityEngine;
using PelviRio;
using DG.Tweening;

public class ShowInputViewEvent : CitrusGameEvent
{
    public Callback<string> callback;
    public ShowInputViewEvent(Callback<string> cb , string ph , int limit)
    {
        callback = cb;
        placeholder = ph;
        charLimit = limit;
    }
    public string placeholder = string.Empty;
    public int charLimit;
}

public class ShowTipsViewEvent : CitrusGameEvent
{
    public string message;
    public Callback callback;
    public ShowTipsViewEvent(Callback cb , string m)
    {
        callback = cb;
        message = m;
    }
}

public class UpdatePopupLayerCount : CitrusGameEvent
{
    public int changeValue;
    public UpdatePopupLayerCount(int value)
    {
        changeValue = value;
    }
    
}

public class UpdateTicketEvent : CitrusGameEvent
{

}
