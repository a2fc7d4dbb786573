/*
 * Runs the ball shop. A 1-based index picks a shop entry, and UpdatePrice sets the price, buy,
 * try, select and selected widgets from that entry and the save data. Left and right step the
 * index with wraparound, move the scroll view the opposite way, and block touch for one second
 * before refreshing. Buying spends coins and saves, and selecting stores the index. Trying shows a
 * video or, in the editor, calls LocalVideoReward. Notification 2 reaches TryBall, which records
 * the trial ball and sends a tracking event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopScene : MonoBehaviour {

    public GameObject          m_NoTouch;

    public UIScrollView      m_UIscrollView;
    public GameObject         m_PriceUI;
    public Text                     m_Price;
    public Text                     m_Unlock;

    public Text                     m_Coins;

    public GameObject         m_BuyBtn;
    public GameObject        m_SelectBtn;
    public GameObject        m_TryBtn;

    public GameObject         m_Selected;
    public GameObject         m_Tips;

    /// <summary>
    /// Index into both the shop data and the scroll view items; starts at 1 and is kept within 1 to
    /// GetCount by SetSelectedIndex.
    /// </summary>
    int                             m_SelectedIndex = 1;

    void Start()
    {
        // OnDestroy removes this same id and handler pair, so the notification center keeps no
        // callback into a destroyed scene.
        NotificationCenter.GetInstance().AddEventListener(2u, TryBall);

        UpdatePrice();
        UpdateCoins();

        SetNotouch(false);

        m_Tips.SetActive(false);
    }
	
    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveEventListener(2u, TryBall);
    }

    public void UpdatePrice()
    {
        ShopConfigItemData shopData = GameConfigData.Instance.ShopData.GetDateWithIndex(m_SelectedIndex);

        // No entry for this index: the widgets keep their previous state.
        if (shopData == null)
        {
            return;
        }

        m_Unlock.text = shopData.Unlock;

        // Unowned ball: buy and try are shown first, then narrowed down by the price below.
        if (!GameSaveData.Instance.GetBuyBall(m_SelectedIndex))
        {
            m_PriceUI.SetActive(true);

            m_BuyBtn.SetActive(true);
            m_TryBtn.SetActive(true);
            m_SelectBtn.SetActive(false);

            m_Selected.SetActive(false);

            // Positive price is a normal coin purchase. Try stays hidden for the ball already on
            // trial, or when the video check does not report "true".
            if (shopData.Price > 0)
            {
                m_Price.text = shopData.Price.ToString();

                if(GameSaveData.Instance.SaveData.TryBall == m_SelectedIndex)
                {
                    m_TryBtn.SetActive(false);
                }
                else if (Platform.VideoAdIsReady().Contains("true")){
                    m_TryBtn.SetActive(true);
                }
                else{
                    m_TryBtn.SetActive(false);
                }
            }
            else
            {
                // A price of zero or below can't be bought with coins, so the price panel and buy
                // button are hidden.
                m_PriceUI.SetActive(false);
                m_BuyBtn.SetActive(false);
                // Negative price offers only a trial, never a purchase or selection.
                if (shopData.Price < 0)
                {
                    if (GameSaveData.Instance.SaveData.TryBall == m_SelectedIndex)
                    {
                        m_TryBtn.SetActive(false);
                    }
                    else if (Platform.VideoAdIsReady().Contains("true"))
                    {
                        m_TryBtn.SetActive(true);
                    }
                    else {
                        m_TryBtn.SetActive(false);
                    }
                }
                else
                {
                    // Zero price makes the ball free to select without buying; the Selected marker
                    // shows when it is the saved choice.
                    m_TryBtn.SetActive(false);

                    if (GameSaveData.Instance.SaveData.SelectBall == m_SelectedIndex)
                    {
                        m_Selected.SetActive(true);
                        m_SelectBtn.SetActive(false);
                    }
                    else
                    {
                        m_Selected.SetActive(false);
                        m_SelectBtn.SetActive(true);
                    }
                }
            }
        }
        else
        {
            // Owned ball: only the select button or the selected marker is shown, depending on the
            // saved choice.
            m_PriceUI.SetActive(false);

            m_BuyBtn.SetActive(false);
            m_TryBtn.SetActive(false);

            m_Selected.SetActive(false);

            if (GameSaveData.Instance.SaveData.SelectBall == m_SelectedIndex)
            {
                m_Selected.SetActive(true);
                m_SelectBtn.SetActive(false);
            }
            else
            {
                m_Selected.SetActive(false);
                m_SelectBtn.SetActive(true);
            }

        }
    }

    void UpdateCoins()
    {
        m_Coins.text = GameSaveData.Instance.SaveData.Coins.ToString();
    }

    public void ClickedLeftBtn()
    {
        AudioController.GetInstance().PlaySound("button");

        // WaitTime blocks touch for 1 s and then calls UpdatePrice, so the widgets refresh only
        // after that delay.
        StartCoroutine(WaitTime());

        SetSelectedIndex(-1);

        // The view moves opposite to the index step: left lowers the index and moves the view by
        // +1.
        m_UIscrollView.MoveAnimate(1);
    }

    public void ClickedRightBtn()
    {
        AudioController.GetInstance().PlaySound("button");

        StartCoroutine(WaitTime());

        SetSelectedIndex(1);

        m_UIscrollView.MoveAnimate(-1);
    }

    void SetNotouch(bool stutas)
    {
        m_NoTouch.SetActive(stutas);
    }

    IEnumerator WaitTime()
    {
        SetNotouch(true);

        yield return new WaitForSeconds(1.0f);

        SetNotouch(false);

        UpdatePrice();
    }

    void SetSelectedIndex(int step)
    {
        // Wraps at both ends: with 5 items, 1 - 1 = 0 becomes 5, and 5 + 1 = 6 becomes 1.
        m_SelectedIndex += step;

        if (m_SelectedIndex < 1)
        {
            m_SelectedIndex = m_UIscrollView.GetCount();
        }

        if (m_SelectedIndex > m_UIscrollView.GetCount())
        {
            m_SelectedIndex = 1;
        }
    }

    public void ClickedHomeBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        UILoading.GetInstance().InAnimate("HomeScene");
    }

    public void ClickedBuyBtn()
    {
        AudioController.GetInstance().PlaySound("button");

        ShopConfigItemData shopData = GameConfigData.Instance.ShopData.GetDateWithIndex(m_SelectedIndex);

        if (shopData == null)
        {
            return;
        }

        // Only an affordable purchase goes ahead; otherwise the click just plays the sound. With
        // 300 coins and a price of 200, 100 coins remain.
        if(shopData.Price <= GameSaveData.Instance.SaveData.Coins)
        {
            GameSaveData.Instance.SaveData.Coins = GameSaveData.Instance.SaveData.Coins - shopData.Price;
            
            // Ownership and the new coin total go into one Save call, which runs before the UI
            // refreshes.
            GameSaveData.Instance.SetBuyBall(m_SelectedIndex);
            GameSaveData.Instance.Save();

            UpdatePrice();
            UpdateCoins();
        }
    }

    public void ClickedSelectBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        GameSaveData.Instance.SaveData.SelectBall = m_SelectedIndex;
        GameSaveData.Instance.Save();

        UpdatePrice();
    }

    public void ClickedTryBtn()
    {
        // In the Windows editor, LocalVideoReward is called with "true" in place of showing a
        // video. On other platforms the video is shown only when the ready check contains "true".
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Platform.videoType = VideoType.VideoType_Try;
            Platform.LocalVideoReward("true");
        }
        else if (Platform.VideoAdIsReady().Contains("true"))
        {
            Platform.videoType = VideoType.VideoType_Try;
            Platform.ShowVideo();
        }
    }

    public void TryBall(Notification msg)
    {
        // Records the index selected when the notification arrives, not the one selected when the
        // try button was clicked.
        GameSaveData.Instance.SaveData.TryBall = m_SelectedIndex;
        GameSaveData.Instance.Save();

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // For index 3 the parameter value is "Ball_3".
        parameters.Add("BallTrial", "Ball_" + m_SelectedIndex.ToString());

        Platform.TrackEvent("TryVideo", parameters);

        UpdatePrice();

        m_Tips.SetActive(true);
        // Tips stay visible for 3 s. A second trial in that time starts another coroutine, and
        // whichever finishes first hides the tips.
        StartCoroutine(HideTips());
    }

    IEnumerator HideTips()
    {
        yield return new WaitForSeconds(3.0f);

        m_Tips.SetActive(false);
    }

    void Update()
    {
        // Escape behaves like the home button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickedHomeBtn();
        }
    }
}
