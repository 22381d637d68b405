using UnityEngine;

/// <summary>
/// An atlas with the sprites of sourceAtlas drawn another way (the setsubi silhouettes).
/// </summary>
public class ReskinnedAtlas : MonoBehaviour {
	public UIAtlas atlas;
	public UIAtlas sourceAtlas;
}
