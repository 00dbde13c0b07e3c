/*
 * Holds one chat feed entry: either a text message or a list of JSON life records. isChat tells
 * which constructor filled it, and the other payload stays unset or empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class ChatInfo {
	public string SenderId;
	public string SenderName;
	public string ChatText;
	public System.DateTime SendTime;
	public bool isChat;
	public List<JSONObject>Lifes =new List<JSONObject>();
	public ChatInfo(string sID, string sName, List<JSONObject> lifes, System.DateTime time){
		this.isChat = false;
		this.SenderId = sID;
		this.SenderName = sName;
		// Copies the items into this entry's own list, so later changes to the caller's list don't
		// show here.
		Lifes.AddRange(lifes);
		this.SendTime = time;
	}
	public ChatInfo(string sID, string sName, string sMsg, System.DateTime time){
		this.isChat = true;
		this.SenderId = sID;
		this.SenderName = sName;
		this.ChatText = sMsg;
		this.SendTime = time;
	}
}
