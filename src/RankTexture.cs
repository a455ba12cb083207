/*
 * Holds a rank number together with a texture for that rank.
 */
using UnityEngine;


public class RankTexture
{
	public int Rank;
	
	public Texture2D Texture;
}
