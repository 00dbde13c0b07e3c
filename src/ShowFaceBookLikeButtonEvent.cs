/*
 * Payload-free event that FaceBookLike listens for to show its button.
 */
using UnityEngine;
using PelviRio;

public class ShowFaceBookLikeButtonEvent : CitrusGameEvent {
		
}
