/*
 * Swaps sprites on up to three target images to match a button state. Each handler turns the state
 * into an index, and image i takes the entry at that index from its own swap list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PelviRio;

public class UIButtonImagesSwap : MonoBehaviourEx {

	public bool autoNormal = true;

	public List<UnityEngine.UI.Image> targetImages = new List<UnityEngine.UI.Image>();

	public List<Sprite> Image1SpriteSwap = new List<Sprite>();
	public List<Sprite> Image2SpriteSwap = new List<Sprite>();
	public List<Sprite> Image3SpriteSwap = new List<Sprite>();

	public void ShowNormalSprite()
	{
		SetTargetsSpriteByIndex((int)ButtonSpriteStat.normal);
	}

	public void OnNormalSprite()
	{
		// With autoNormal off, the normal-state callback leaves the sprites as they are;
		// ShowNormalSprite still forces them.
		if(autoNormal)
			ShowNormalSprite();
	}

	public void OnHighlightedSprite()
	{
		SetTargetsSpriteByIndex((int)ButtonSpriteStat.highlighted);
	}

	public void OnPressedSprite()
	{
		SetTargetsSpriteByIndex((int)ButtonSpriteStat.pressed);
	}

	public void OnDisabledSprite()
	{
		SetTargetsSpriteByIndex((int)ButtonSpriteStat.disabled);
	}

	void SetTargetsSpriteByIndex(int index)
	{
		for (int i = 0; i < targetImages.Count; i++)
		{
			List<Sprite> sprites = GetSprites(i);
			if (sprites != null)
			{
				// Images past the third, or lists too short for the index, stay unchanged.
				if(index < sprites.Count)
					targetImages[i].sprite = sprites[index];
			}
		}
	}

	List<Sprite> GetSprites(int imgIndex)
	{
		switch(imgIndex)
		{
		case 0:
			return Image1SpriteSwap;
		case 1:
			return Image2SpriteSwap;
		case 2:
			return Image3SpriteSwap;
		default: 
			break;
		}

		return null;
	}
}
