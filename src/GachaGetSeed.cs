/*
 * Shows the cards drawn from a gacha as up to eleven icons, waits for a tap and then hands control
 * to the next scene. showScreen hides the shared header and footer and starts show. show loads
 * every card's icon bundle in parallel, shows the icons in order as each load finishes, then fades
 * in and arms a full-screen click catcher. A tap runs endScreen and then end, which fade out, tear
 * the screen down and call nextScene. Once every pending load has finished, end unloads the
 * bundles and fades back in. charaIdList, gachaType and nextScene must be set before showScreen
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaGetSeed : ScreenBase
{
	private List<int> m_CharaIdList;

	private int m_GachaType;

	/// <summary>
	/// One flag per drawn card, true while that card's icon bundle is downloading; show and end
	/// poll these before touching the matching icon.
	/// </summary>
	private bool[] m_IsLoading;

	private GachaEffectLoop m_EffectLoop;

	private List<CardImageLoader> m_IconImageList;

	private OutOfAreaCollider m_Collider;

	private GameObject m_Header;

	private GameObject m_Footer;

	private HarvestFooter m_HarvestFooter;

	private WordsWindow m_WordsWindow;

	private Action m_NextScene;

	public List<int> charaIdList
	{
		get
		{
			return this.m_CharaIdList;
		}
		set
		{
			this.m_CharaIdList = value;
		}
	}

	public int gachaType
	{
		set
		{
			this.m_GachaType = value;
		}
	}

	public Action nextScene
	{
		get
		{
			return this.m_NextScene;
		}
		set
		{
			this.m_NextScene = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Scene objects are found by name, so renaming them in the scene breaks this lookup.
		this.m_EffectLoop = GameObject.Find("EffectGachaPlay11_Loop").GetComponent<GachaEffectLoop>();
		this.m_Header = GameObject.Find("CommonHeaderMenuSD.psd");
		this.m_HarvestFooter = GameObject.Find("HarvestFooter").GetComponent<HarvestFooter>();
		Transform transform = GameObject.Find("CommonFooterMenuSD.psd").transform;
		this.m_Footer = transform.FindChild("FooterMenu").gameObject;
		this.m_WordsWindow = transform.FindChild("WordsWindow").GetComponent<WordsWindow>();
		this.m_IconImageList = new List<CardImageLoader>();
		// Builds the icon loaders for children Chara01 to Chara11 in that order, so list index 0
		// is Chara01.
		for (int i = 1; i < 12; i++)
		{
			this.m_IconImageList.Add(base.transform.FindChild("CharaIcon/Chara" + i.ToString("00") + "/CharaIcon").gameObject.AddComponent<CardImageLoader>());
		}
		// Full-screen child whose OnOutOfAreaCollider callback ends the screen; it stays inert
		// until show assigns onClick.
		GameObject outOfArea = new GameObject("OutOfArea");
		outOfArea.transform.parent = base.transform;
		outOfArea.transform.localScale = Vector3.one;
		outOfArea.layer = base.gameObject.layer;
		this.m_Collider = outOfArea.AddComponent<OutOfAreaCollider>();
	}

	private void Start()
	{
		this.m_HarvestFooter.setupEmpty();
	}

	private IEnumerator show()
	{
		// A fresh flag array is made on each show so its size matches the current charaIdList.
		this.m_IsLoading = new bool[this.m_CharaIdList.Count];
		int i = 0;
		while (i < this.m_CharaIdList.Count)
		{
			// StartCoroutine runs loadImageData up to its first yield, so each flag is already
			// true before the wait loop below reads it.
			base.StartCoroutine(this.loadImageData(i));
			i++;
		}
		int iconIndex = 0;

		while (iconIndex < this.m_IconImageList.Count)
		{
			if (iconIndex < this.m_CharaIdList.Count)
			{
				// Icons appear strictly in order: icon 2 waits for load 2 even if load 3 has
				// already finished.
				while (this.m_IsLoading[iconIndex])
				{
					yield return 0;
				}
				this.m_IconImageList[iconIndex].gameObject.SetActive(true);
				this.m_IconImageList[iconIndex].loadIconImage(this.m_CharaIdList[iconIndex]);
			}
			else
			{
				// Slots past the number of drawn cards are hidden, e.g. 1 card leaves icons 2 to
				// 11 off.
				this.m_IconImageList[iconIndex].gameObject.SetActive(false);
			}
			iconIndex++;
		}

		// MULTI draws use the chara message and every other type uses the seed message.
		if (this.m_GachaType == GlobalDefine.GachaPatternType.MULTI)
		{
			this.m_WordsWindow.setupTextFromDefine("MSG_GACHA_GET_CHARA");
		}
		else
		{
			this.m_WordsWindow.setupTextFromDefine("MSG_GACHA_GET_SEED");
		}
		this.m_WordsWindow.show(true);
		this.m_HarvestFooter.showEmpty();
		calvonor.SingletonMono<Fade>.instance.startFadeIn(Color.black, null);
		while (!calvonor.SingletonMono<Fade>.instance.isFadeEnd)
		{
			yield return 0;
		}
		// The tap handler is armed only after the fade-in ends, so a tap during the fade does
		// nothing.
		this.m_Collider.onClick = new Action(this.endScreen);
		yield break;
	}

	private IEnumerator loadImageData(int index)
	{
		this.m_IsLoading[index] = true;
		yield return base.StartCoroutine(calvonor.SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(this.m_CharaIdList[index], AssetBundleManager.ImageType.Icon, typeof(GameObject)));
		this.m_IsLoading[index] = false;
		yield break;
	}

	private void endScreen()
	{
		// Cleared first so a second tap cannot start end twice.
		this.m_Collider.onClick = null;
		CommonSEPlayer.findComponent().playYes();
		base.StartCoroutine(this.end());
	}

	private IEnumerator end()
	{
		calvonor.SingletonMono<Fade>.instance.startFadeOut(Color.black, Color.black, null, 0f);
		while (!calvonor.SingletonMono<Fade>.instance.isFadeEnd)
		{
			yield return 0;
		}
		this.m_EffectLoop.stop();
		this.m_WordsWindow.hide();
		this.m_HarvestFooter.endEmpty();
		this.m_HarvestFooter.hide();
		this.hideScreen();
		// nextScene is called without a null check, so it must be set before the user can tap.
		this.nextScene();
		// Loads can still be running here; each icon waits for its own load before its bundle is
		// unloaded.
		int i = 0;
		while (i < this.m_CharaIdList.Count)
		{
			while (this.m_IsLoading[i])
			{
				yield return 0;
			}
			this.m_IconImageList[i].unloadWithAssetBundle();
			i++;
		}
		// Fades back in after cleanup so the next scene becomes visible.
		calvonor.SingletonMono<Fade>.instance.startFadeIn(Color.black, null);
		yield break;
	}

	public override void showScreen()
	{
		base.showScreen();
		// The shared header and footer are hidden while this screen is up and restored in
		// hideScreen.
		this.m_Header.SetActive(false);
		this.m_Footer.SetActive(false);
		base.StartCoroutine(this.show());
	}

	public override void hideScreen()
	{
		this.m_Header.SetActive(true);
		this.m_Footer.SetActive(true);
		this.m_Collider.onClick = null;
		base.hideScreen();
	}
}
