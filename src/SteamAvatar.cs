using UnityEngine;
using UnityEngine.UI;
using Facepunch.Steamworks;

/// <summary>
/// Shows a Steam user's avatar on the entry's RawImage.
/// </summary>
public class SteamAvatar : MonoBehaviour
{
	public ulong SteamId;

	public void Fetch()
	{
		Client.Instance.Friends.GetAvatar(Friends.AvatarSize.Medium, SteamId, OnImage);
	}

	void OnImage(Facepunch.Steamworks.Image image)
	{
		Texture2D texture = new Texture2D(image.Width, image.Height);
		texture.LoadRawTextureData(image.Data);
		GetComponent<RawImage>().texture = texture;
	}
}
