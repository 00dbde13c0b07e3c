/*
 * Game event object carrying two flags; the image flag defaults to true when omitted.
 */
using UnityEngine;

public class BlockUserInput : PelviRio.CitrusGameEvent
{
	public bool bBlockInput;
	public bool bImage;
	public BlockUserInput(bool bBlock, bool bWithImage = true)
	{
		this.bBlockInput = bBlock;
		this.bImage = bWithImage;
	}
}
