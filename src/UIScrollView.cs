/*
 * Endless horizontal carousel of shop balls. Init instantiates one item per shop entry under
 * m_Content. Every frame, Update scales and fades each item by its distance from the view's center
 * and wraps items that leave one end round to the other, using the drag direction OnValueChanged
 * records; MoveAnimate slides the content by whole items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIScrollView : MonoBehaviour
{

    public Transform m_Content;
    public Vector2 m_ItemSize;

    public float m_MaxScale = 1;
    public float m_MinScale;

    public float m_MaxAlpha = 1;
    public float m_MinAlpha;
    private float m_Ratio;

    private Vector2 m_OldPos;
    private float m_Direction;
    private int m_Count;
    void Start()
    {
        // Scale drops from m_MaxScale at the center to m_MinScale at the view's half width: max 1,
        // min 0.5 and width 800 give 0.5/400 = 0.00125 per unit, so an item 200 from center gets
        // 0.75.
        m_Ratio = (m_MaxScale - m_MinScale) / (((RectTransform)transform).sizeDelta.x * 0.5f);
        Init();
    }

    void Init()
    {
        List<ShopConfigItemData> shopList = GameConfigData.Instance.ShopData.GetShopListData();
        for (int i = 0; i < shopList.Count; i++)
        {
            GameObject prefab = Resources.Load("UIBall/Ball" + i) as GameObject;
            prefab.name = shopList[i].Index.ToString();
            Instantiate(prefab, m_Content);
        }
        m_Count = shopList.Count;
    }

    void Update()
    {
        // Assumes the first m_Count children of m_Content are the items Init created.
        for (int i = 0; i < m_Count; i++)
        {
            Transform item = m_Content.GetChild(i);
            float scale = m_MaxScale - Mathf.Abs(transform.InverseTransformPoint(item.parent.TransformPoint(item.localPosition)).x) * m_Ratio;
            if (scale <= m_MinScale)
            {
                scale = m_MinScale;
            }
            item.localScale = new Vector3(scale, scale, scale);

            // Alpha uses the same falloff as scale, starting from m_MaxAlpha.
            float alpha = m_MaxAlpha - Mathf.Abs(transform.InverseTransformPoint(item.parent.TransformPoint(item.localPosition)).x) * m_Ratio;
            if (alpha <= m_MinAlpha)
            {
                alpha = m_MinAlpha;
            }
            item.GetComponent<CanvasGroup>().alpha = alpha;

            // This is the item's position in the view's frame. With 5 items 200 wide, moving right
            // wraps an item at 800 or more back by 1000, and moving left wraps one at -200 or less
            // forward by 1000.
            float y = item.localPosition.x + item.parent.transform.localPosition.x;
            if (m_Direction < 0)
            {
                if (y >= (m_Count - 1) * m_ItemSize.x)
                {
                    item.localPosition = new Vector3(item.localPosition.x - m_Count * m_ItemSize.x, item.localPosition.y, item.localPosition.z);
                }
            }
            else if (m_Direction > 0)
            {
                if (y <= -m_ItemSize.x)
                {
                    item.localPosition = new Vector3(item.localPosition.x + m_Count * m_ItemSize.x, item.localPosition.y, item.localPosition.z);
                }
            }
        }
    }

    public void OnValueChanged(Vector2 pos)
    {
        Vector3 curPos = m_Content.transform.localPosition;
        if (curPos.x < m_OldPos.x)
        {
            // Content moving left gives direction 1, which wraps items leaving the left edge;
            // equal positions give 0 and no wrapping.
            m_Direction = 1;
        }
        else if (curPos.x > m_OldPos.x)
        {
            m_Direction = -1;
        }
        else
        {
            m_Direction = 0;
        }
        m_OldPos = curPos;
    }

    public int GetCount()
    {
        return m_Count;
    }

    public void MoveAnimate(int direction)
    {
        // direction counts whole items: 1 shifts the content right by one item width over 1
        // second.
        float x = m_Content.localPosition.x + direction * m_ItemSize.x;
        m_Content.DOLocalMoveX(x, 1).SetEase(Ease.InOutBack);
    }
}
