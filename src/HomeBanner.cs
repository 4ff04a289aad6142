/*
 * Drives one home banner: its background texture, its click action and its press and drag
 * forwarding. Awake sets up a texture the size of the background sprite, drawn one depth above it.
 * The image comes from load, which downloads a URL with a timeout, or from setData, which also
 * stores the link URL. The button hands the stored URL to the action given in setButtonEvent.
 */
using System;
using System.Collections;
using UnityEngine;

public class HomeBanner : MonoBehaviour
{
	public Action<bool> onPress;

	public Action<Vector2> onDrag;

	private readonly float TIMEOUT_SECOND = 10f;

	private UISprite m_Sprite;

	private UITexture m_Texture;

	private UIButton m_Button;

	private string url;

	private void Awake()
	{
		this.m_Sprite = base.transform.FindChild("Background").GetComponent<UISprite>();
		this.m_Button = base.GetComponent<UIButton>();
		this.m_Texture = base.transform.FindChild("Background").gameObject.GetComponent<UITexture>();
		if (this.m_Texture == null)
		{
			// A new texture also gets a drag-through component so dragging the button still
			// scrolls the banner list; an existing texture is reused as it is.
			this.m_Texture = base.transform.FindChild("Background").gameObject.AddComponent<UITexture>();
			this.m_Button.gameObject.AddComponent<UIDragScrollView>();
		}
		this.m_Texture.width = this.m_Sprite.width;
		this.m_Texture.height = this.m_Sprite.height;
		this.m_Texture.depth = this.m_Sprite.depth + 1;
	}

	public IEnumerator load(string url)
	{
		float timer = 0f;
		WWW www = new WWW(url);
		// The wait ends on error, on completion or once more than ten seconds of frame time have
		// passed.
		while (!www.isDone)
		{
			if (www.error != null)
			{
				break;
			}
			if (timer > this.TIMEOUT_SECOND)
			{
				break;
			}
			timer += Time.deltaTime;
			yield return 0;
		}
		if (www.error != null)
		{
			Debug.LogError(url + " : " + www.error);
			// On failure the parent object is hidden, which removes this banner from view.
			base.transform.parent.gameObject.SetActive(false);
			yield break;
		}
		if (timer > this.TIMEOUT_SECOND)
		{
			timer = 0f;
			Debug.LogError(url + " : time out...");
			base.transform.parent.gameObject.SetActive(false);
			yield break;
		}
		this.m_Texture.mainTexture = www.texture;
		yield break;
	}

	public void setData(Texture2D tex, BannerData data)
	{
		this.m_Texture.mainTexture = tex;
		this.url = data.url;
	}

	public void setButtonEvent(Action<string> action)
	{
		EventDelegate.Set(this.m_Button.onClick, delegate
		{
			// this.url is read when the button is clicked, so a later setData changes the target
			// URL.
			action(this.url);
		});
	}

	public void show()
	{
		base.transform.parent.gameObject.SetActive(true);
		base.gameObject.SetActive(true);
	}

	public void hide()
	{
		base.transform.parent.gameObject.SetActive(false);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// NGUI event handlers forward to the optional callbacks and do nothing when none is set.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		if (this.onDrag == null)
		{
			return;
		}
		this.onDrag(delta);
	}

	private void OnPress(bool pressed)
	{
		if (this.onPress == null)
		{
			return;
		}
		this.onPress(pressed);
	}
}
