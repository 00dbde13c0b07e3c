/*
 * Gives this object a private material whose texture is decoded from raw image bytes, then assigns
 * it to any MeshRenderer and Image present. Awake clones the empty material, loads the texture
 * into it, and assigns it. OnDestroy destroys the clone and releases the texture. Textures live in
 * a static cache with a usage count, so loaders with the same byte assets share one Texture2D, and
 * the last release destroys it. When an alpha file is given, its red channel becomes the alpha of
 * the RGB image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PelviRio;

public class TextureLoader : MonoBehaviour
{
	public TextAsset		m_RGBBytesFile;
	public TextAsset		m_AlphaBytesFile;
	public TextureFormat	m_TexFormat = TextureFormat.RGB24;
	public Material			m_EmptyMaterial;
	
	private Texture2D		m_LoadedTexture = null;
	private Material		m_Material = null;
	
	private void			Awake()
	{
		CreateAndReplaceMaterial();
	}
	
	private void			CreateAndReplaceMaterial()
	{
		GameDebug.Warning(m_EmptyMaterial != null, "No empty material set!");
		if (m_EmptyMaterial != null && m_Material == null)
		{
			// The clone keeps mainTexture changes off the shared asset. The m_Material null check
			// prevents a second clone.
			m_Material = Object.Instantiate(m_EmptyMaterial) as Material;
			GameDebug.Assert(m_Material != null, "Failed to create an instance of the empty material!");
		}
		GameDebug.Warning(m_Material != null, "No material created!");
		
		// LoadTexture needs m_Material and writes its mainTexture before ReplaceEmptyMaterial
		// assigns it, so this order matters.
		LoadTexture();
		ReplaceEmptyMaterial();
	}
	
	private void			OnDestroy()
	{
		if (m_Material != null)
		{
			Object.Destroy(m_Material);
			m_Material = null;
		}
		
		FreeTexture();
	}
	
	public void				ReplaceEmptyMaterial()
	{
		GameDebug.Assert(m_Material != null, "No material created for ZTextureLoader.");
		
		MeshRenderer oMesh     = GetComponent<MeshRenderer>();
		Image oImageRenderer   = GetComponent<Image>();
		if (oMesh != null)
		{
			oMesh.sharedMaterial = m_Material;
		}
		if(oImageRenderer != null)
		{
			oImageRenderer.material = m_Material;
		}
		GameDebug.Assert(oMesh != null || oImageRenderer != null, "Failed to find a MeshRenderer or Image component.");
	}
	
	private void			LoadTexture()
	{
		if (m_Material != null && m_RGBBytesFile != null)
		{
			m_LoadedTexture = LoadTexture(m_RGBBytesFile, m_AlphaBytesFile);
			m_LoadedTexture.wrapMode = TextureWrapMode.Clamp;
			m_Material.mainTexture = m_LoadedTexture;
		}
	}
	
	/// <summary>
	/// Shared by all loaders; it maps a name key to a CManagedTexture.
	/// </summary>
	private static Hashtable ms_oTextureCache = new Hashtable();
	
	private class CManagedTexture
	{
		public Texture2D	Texture		{ get; set; }
		public int			UsageCount	{ get; set; }
	}
	
	private Texture2D		LoadTexture(TextAsset oRGBBytes, TextAsset oAlphaBytes)
	{
		string oName;
		if (oAlphaBytes == null)
		{
			oName = oRGBBytes.name;
		}
		else
		{
			// An RGB asset "Rock" with alpha "RockA" gives the key "Rock/RockA", a separate entry
			// from "Rock" used alone.
			oName = oRGBBytes.name + "/" + oAlphaBytes.name;
		}
		
		if (ms_oTextureCache.ContainsKey(oName))
		{
			// texture was previously loaded so use cached version
			CManagedTexture oManTex = (CManagedTexture)ms_oTextureCache[oName];
			oManTex.UsageCount += 1;
			return oManTex.Texture;
		}
		
		Texture2D oTex = new Texture2D(1, 1, m_TexFormat, false);
		if (oAlphaBytes == null)
		{
			oTex.LoadImage(oRGBBytes.bytes);
			// Resize without a mip chain leaves the pixels undefined, so they are read first and
			// written back afterwards.
			Color32[] aRGB = oTex.GetPixels32();
			oTex.Resize(oTex.width, oTex.height, oTex.format, false);
			oTex.SetPixels32(aRGB);
			oTex.Apply(false, false);
		}
		else
		{
			oTex.LoadImage(oAlphaBytes.bytes);
			
			Texture2D oTex2 = new Texture2D(1, 1, m_TexFormat, false);
			oTex2.LoadImage(oRGBBytes.bytes);
			
			GameDebug.Assert(oTex.width == oTex2.width && oTex.height == oTex2.height, "Alpha and RGB sizes do not match!");
			
			Color32[] aAlpha = oTex.GetPixels32();
			Color32[] aRGB = oTex2.GetPixels32();
			for (int i = 0; i < aAlpha.Length; i++)
			{
				Color32 oRGB   = aRGB[i];
				// Only the red channel of the alpha image is used.
				byte    a  = aAlpha[i].r;
				oRGB.a = a;
				aAlpha[i] = oRGB;
			}
			
			oTex.Resize(oTex.width, oTex.height, oTex.format, false);
			oTex.SetPixels32(aAlpha);
			Object.Destroy(oTex2);
			// The second argument makes the texture non-readable, which frees its CPU copy. The
			// RGB-only branch stays readable.
			oTex.Apply(false, true);
		}
		
		CManagedTexture	oNewTex = new CManagedTexture();
		oNewTex.Texture = oTex;
		oNewTex.UsageCount = 1;
		// The key stored as the name is how FreeTexture finds the cache entry.
		oTex.name = oName;
		ms_oTextureCache.Add(oName, oNewTex);
		
		return oTex;
	}
	
	private void			FreeTexture(Texture2D oTex)
	{
		if (oTex != null)
		{
			string	oName = oTex.name;
			CManagedTexture oManTex = (CManagedTexture)ms_oTextureCache[oName];
			if (oManTex != null)
			{
				oManTex.UsageCount -= 1;
				// The last user removes the entry and destroys the texture. The next load then
				// decodes it again.
				if (oManTex.UsageCount == 0)
				{
					ms_oTextureCache.Remove(oName);
					Object.Destroy(oTex);
				}
			}
		}
	}
	
	private void			FreeTexture()
	{
		if (m_LoadedTexture != null)
		{
			FreeTexture(m_LoadedTexture);
			m_LoadedTexture = null;
		}
	}
}
