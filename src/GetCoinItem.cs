/*
 * Drives one entry of a get-coins list by showing its text, icon and button sprite, then running
 * its reward type's action on a click. Rate and install entries remove themselves from the
 * controller, save a preference and credit at once. Video entries credit only when the ads manager
 * calls back, and buy entries start a store purchase. Icons come from an assigned sprite or are
 * downloaded from imageURL and kept for later refreshes.
 */
using UnityEngine;
using System.Collections;

public class GetCoinItem : MonoBehaviour
{
	public GetCoinController getCoinController;

	public CurrencyManager.Currency currency;
	public int reward;
	public string name;
	[TextArea]
	public string description;

	public TMPro.TextMeshPro textName;
	public TMPro.TextMeshPro textDescription;
	public tk2dSprite buttonSpriteRenderer;
	
	public RewardType type;

	// for rate
	[HideInInspector]
	public Sprite icon;
	public SpriteRenderer imageRenderer;
	public string imageURL;
	
	// for install
	public string appURL;
	
	// for buy
	public Soomla.Store.PurchasableVirtualItem virtualItem;

	public Collider2D collider;
	public tk2dBaseSprite sprite;

	public enum RewardType {RATE, WATCH_VIDEO, INSTALL, BUY};

	public void RefreshItemInfo()
	{
		textName.text = name;
		textDescription.text = description;

		// With no icon assigned, a non-empty URL starts a download; with neither, the renderer
		// keeps its current sprite.
		if(imageRenderer != null)
		{
			if(icon == null && !string.IsNullOrEmpty(imageURL))
			{
				StartCoroutine(LoadIcon(imageURL));
			}else if(icon != null){
				SetSprite(icon);			
			}
		}

		// Only BUY entries get the buy button; the other three types share the watch button.
		switch(type)
		{
		case RewardType.RATE:
			if(buttonSpriteRenderer != null)
				buttonSpriteRenderer.SetSprite("button_watch");

			break;
		case RewardType.WATCH_VIDEO:
			if(buttonSpriteRenderer != null)
				buttonSpriteRenderer.SetSprite("button_watch");

			break;
		case RewardType.INSTALL:
			if(buttonSpriteRenderer != null)
				buttonSpriteRenderer.SetSprite("button_watch");
			
			break;
		case RewardType.BUY:
			if(buttonSpriteRenderer != null)
				buttonSpriteRenderer.SetSprite("button_buy");

			break;
		}
	}

	public void OnButtonClicked()
	{
		switch(type)
		{
		case RewardType.RATE:
			PromotionManager.Instance.Rate();
			getCoinController.RemoveItem(this);

			// save prefs
			Utilities.PlayerPrefs.SetBool("rated", true);

			GetReward();
			break;
		case RewardType.WATCH_VIDEO:
			// GetReward is passed as the callback, so the credit depends on the ads manager
			// invoking it.
			AdsManager.Instance.videoAdsManager.ShowVideoAd(GetReward);
			break;
		case RewardType.INSTALL:
			Application.OpenURL(appURL);
			getCoinController.RemoveItem(this);

			// save prefs
			PlayerPrefs.SetInt("Installed "+appURL, 1);
			
			GetReward();
			break;
		case RewardType.BUY:
			// The purchase starts with an empty payload, and this method credits nothing.
			virtualItem.Buy("");
			break;
		}
	}

	private void GetReward()
	{
		Game.currencyManager.Credit(currency, reward);
	}
	
	private IEnumerator LoadIcon(string URL)
	{
		// Only URLs whose last dot is four characters from the end are accepted, as in "icon.png";
		// any other URL is skipped with no request.
		if(URL.LastIndexOf('.') != URL.Length - 4)
		{
			yield break;
		}
		
		WWW www = new WWW(URL);
		yield return www;
		if (www.error == null)
		{
			// The 1x1 texture is only a starting point; LoadImage replaces its size and pixels
			// with the downloaded image.
			Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
			texture.LoadImage(www.bytes);
			
			icon = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			SetSprite(icon);
			www.Dispose();
		}
		else
		{
			Debug.Log(www.error);
			www.Dispose();
		}
	}

	public void SetEnable(bool enable)
	{
		if(collider != null)
			collider.enabled = enable;

		if(sprite != null)
		{
			Color color = sprite.color;
			// A disabled entry stays visible at half alpha, with its collider off.
			if(enable) color.a = 1f;
			else color.a = 0.5f;
			sprite.color = color;
		}
	}

	public void SetSprite(Sprite newSprite)
	{
		// Keeps the displayed size by dividing the old texture size times its scale by the new
		// texture size. For example, a 256 px texture at scale 0.5 shows 128, so a 64 px icon gets
		// a scale of 2.
		float originalWidth = imageRenderer.sprite.texture.width * imageRenderer.transform.localScale.x;
		float originalHeight = imageRenderer.sprite.texture.height * imageRenderer.transform.localScale.y;	

		float widthScale = originalWidth / newSprite.texture.width;
		float heightScale = originalHeight / newSprite.texture.height;
		
		imageRenderer.sprite = icon;
		imageRenderer.transform.localScale = new Vector3(widthScale, heightScale, 1);
	}
}
