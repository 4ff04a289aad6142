/*
 * Drives the sell screen on top of the shared character select list. Up to six cards can be
 * picked, and used or locked cards are disabled, or every unpicked card when checkCap holds. The
 * confirm dialog shows the water and manure payout. Yes clones the sell effect and sends the sell
 * request; after a fade-out the header and list are refreshed before the effect plays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SellCardList : MonoBehaviour
{
    /// <summary>
    /// Most cards the panel accepts per sale.
    /// </summary>
    private readonly int CARD_SELL_MAX_VALUE = 6;

    CommonGUIController m_CommonRoot;
    CharaTopScreen m_CharaTopScreen;
    CommonConfirmDialog m_CommonDialog;
    HeaderUserStatusSetter m_Header;
    CommonSEPlayer m_SEPlayer;
    SellCardEffect m_SellEffectClone;
    SellCardEffect m_SellEffect;

    CommonCharaSelectScreen cardListScreen
    {
        get
        {
            return m_CommonRoot.charaSelectScreen;
        }
    }

    CardData[] sellCardList
    {
        get
        {
            return this.cardListScreen.togetherPanel.cardListArray;
        }
    }


    /// <summary>
    /// 起動.
    /// </summary>
    void Awake()
    {
        // All references are found by scene object name, so those objects must exist when Awake
        // runs.
        m_CommonRoot = GameObject.Find("Common").GetComponent<CommonGUIController>();
        m_CommonDialog = GameObject.Find("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();
        m_CharaTopScreen = GameObject.Find("CharaTopSD.psd").GetComponent<CharaTopScreen>();
        m_Header = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
        m_SellEffectClone = GameObject.Find("SellEffect").GetComponent<SellCardEffect>();
        m_SEPlayer = CommonSEPlayer.findComponent();
    }

    /// <summary>
    /// ウィンドウを表示する.
    /// </summary>
    public void show()
    {
        setUp();

        cardListScreen.preScreen = m_CharaTopScreen;
        cardListScreen.showScreen();
    }

    /// <summary>
    /// セットアップ.
    /// </summary>
    private void setUp()
    {
        // Registers showSellConfirm as the panel callback together with the six-card limit.
        cardListScreen.setupPanel(CARD_SELL_MAX_VALUE, showSellConfirm, true);
        cardListScreen.isMainList = false;
        cardListScreen.isCollectionList = false;
        // Passed as a delegate, so the list is rebuilt from the current selection on every call.
        cardListScreen.disableCardUidSetting = disableCardUid;
        cardListScreen.charaList.useDeselectButton = false;
        cardListScreen.footerMessageDefine = "MSG_FOOTER_CHARA_SELL_LIST";
    }

    /// <summary>
    /// Builds the uids to disable: with checkCap true, every owned card; otherwise only used or
    /// locked ones. Picked cards are then removed in both cases. E.g. owned A, B, C with A locked
    /// and B picked: checkCap true gives [A, C], otherwise [A].
    /// </summary>
    private List<string> disableCardUid()
    {
        List<string> disableCardUidsList = new List<string>();

        ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
        SelectTogetherPanel together = cardListScreen.togetherPanel;

        if (together.checkCap())
        {
            foreach (CardData card in serverData.userCardData.cardList)
            {
                disableCardUidsList.Add(card.uniqueId);
            }

            // 選んだカードは外す.
            for (int i = 0; i < together.cardListArray.Length; ++i)
            {
                if (together.cardListArray[i] == null)
                {
                    continue;
                }

                // List.Remove drops one occurrence; each uid was added once, so one call clears
                // it.
                disableCardUidsList.Remove(together.cardListArray[i].uniqueId);
            }

            return disableCardUidsList;
        }

        foreach (CardData card in serverData.userCardData.cardList)
        {
            if (card.isUsed)
            {
                // 使用しているカード.
                disableCardUidsList.Add(card.uniqueId);
            }
            else if (card.isLocked)
            {
                // 使用してないロックの掛かったカード.
                disableCardUidsList.Add(card.uniqueId);
            }
            else
            {
            }
        }

        // 選んだカードは外す.
        for (int i = 0; i < together.cardListArray.Length; ++i)
        {
            if (together.cardListArray[i] == null)
            {
                continue;
            }

            disableCardUidsList.Remove(together.cardListArray[i].uniqueId);
        }

        return disableCardUidsList;
    }

    private void showSellConfirm()
    {
        // Set replaces earlier handlers, so each dialog runs only one set of actions.
        EventDelegate.Set(m_CommonDialog.confirmDialog.buttonYes.onClick,
            delegate()
            {
                // createEffect must come before sell, because the request coroutine ends in
                // playEffect, which uses m_SellEffect.
                this.createEffect();
                this.sell();
                this.m_SEPlayer.playYes();
            }
        );

        EventDelegate.Set(m_CommonDialog.confirmDialog.buttonNo.onClick,
            delegate()
            {
                m_CommonDialog.confirmDialog.HideDialog();
                this.m_SEPlayer.playCancel();
            }
        );

        this.setSellConfirmText();

        m_CommonDialog.confirmDialog.ShowDialogYesNo();
    }

    private void setSellConfirmText()
    {
        string confirmText = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_CHARA_SELL_CONFIRM").message;

        // [%1] and [%2] in the defined message become the water and manure totals.
        confirmText = confirmText.Replace("[%1]", this.sellWater.ToString());
        confirmText = confirmText.Replace("[%2]", this.sellManure.ToString());

        m_CommonDialog.confirmDialog.Text = confirmText;
    }

    private void sell()
    {
        this.StartCoroutine(this.requestCardSell());
    }

    private IEnumerator requestCardSell()
    {
        m_CommonDialog.confirmDialog.HideDialog();

        // Read before the request while the panel still holds the picks; the fade callback clears
        // them later. Throws if no card is picked.
        int cardId = this.effectTarget;

        CardSellAPI.Request req = new CardSellAPI.Request();
        req.water = sellWater;
        req.manure = sellManure;

        List<string> idList = new List<string>();

        // Only filled slots become ids; empty ones are null.
        foreach (CardData card in cardListScreen.panelCard)
        {
            if (card == null)
            {
                continue;
            }

            idList.Add(card.uniqueId);
        }

        req.sell_card_ids = idList.ToArray();

        yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestCardSell(req, null));

        // When WebAPI sets pushDialogDispose, the coroutine stops and no effect plays.
        if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
        {
            yield break;
        }

        this.playEffect(cardId);
    }

    private void createEffect()
    {
        // Clone placed beside the template at zero offset and unit scale.
        var obj = Instantiate(this.m_SellEffectClone.gameObject) as GameObject;
        obj.transform.parent = this.m_SellEffectClone.transform.parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        m_SellEffect = obj.GetComponent<SellCardEffect>();
    }

    private void playEffect(int i_CardId)
    {
        // Starts the pose download now so it overlaps the fade-out; play waits for it.
        m_SellEffect.load(i_CardId);

        calvonor.SingletonMono<Fade>.instance.m_FadeSec = GlobalDefine.SCREEN_FADE_DURATION;
        // Depth 31 for the fade-out; SellCardEffect drops it back to 29 after its fade-in.
        calvonor.SingletonMono<Fade>.instance.depth = 31f;
        calvonor.SingletonMono<Fade>.instance.startFadeOut(
            Color.black,
            delegate()
            {
                // The refresh happens behind the black screen, then the effect plays.
                updateHeader();
                cardListScreen.togetherPanel.clearSetCardData();
                cardListScreen.charaList.setupList();
                m_SellEffect.play();
            }
        );


    }

    private void addMaterials()
    {
        Debug.LogWarning("TODO: remove or remake method");
    }

    private void updateHeader()
    {
        m_Header.updateManureAndWater();
    }

    private int sellWater
    {
        get
        {
            int sellWater = 0;

            for (int i = 0; i < sellCardList.Length; i++)
            {
                if (sellCardList[i] == null)
                {
                    continue;
                }

                int baseSellWater = sellCardList[i].param.sellWater;

                // Per card: base × (1 + lv × 0.1), truncated for each card. E.g. base 100 at lv 5
                // gives 150, and base 15 at lv 1 gives 16.5, which becomes 16.
                sellWater += (int)(baseSellWater * (1f + (sellCardList[i].lv * 0.1f)));
            }

            return sellWater;
        }
    }

    private int sellManure
    {
        get
        {
            int sellManure = 0;

            for (int i = 0; i < sellCardList.Length; i++)
            {
                if (sellCardList[i] == null)
                {
                    continue;
                }

                int baseSellManure = sellCardList[i].param.sellManure;

                // Same formula as sellWater, using the manure base.
                sellManure += (int)(baseSellManure * (1f + (sellCardList[i].lv * 0.1f)));
            }

            return sellManure;
        }
    }

    private int effectTarget
    {
        get
        {
            // Returns the cardId, not the uniqueId, of the first filled slot; an all-empty panel
            // throws UnityException.
            for (int i = 0; i < sellCardList.Length; i++)
            {
                if (sellCardList[i] == null)
                {
                    continue;
                }

                return sellCardList[i].cardId;
            }

            throw new UnityException("invalid cardId");
        }
    }
}
