/*
 * Gathers each direct child of this object as a Button, adding one where it is missing, and keeps
 * them in a list. UpdateListItem renames every item to its list position and records a count. Init
 * runs from Start, so the children must exist by then.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TEST2 : MonoBehaviour {
    Transform m_cachedTransform;

    Vector4 m_posParam;
    int m_startIndex;
    int m_MaxCount;
    public Scrollbar m_scrollView;
    private List<Button> m_itemList = new List<Button>();
    private void Awake()
    {
        m_cachedTransform = transform;
    }
    private void Start()
    {
        Init();
    }

    private void Update()
    {
        
    }

    public void Init()
    {
        m_itemList.Clear();
        // The list follows sibling order, so list index i matches child i.
        for (int i = 0; i < m_cachedTransform.childCount; ++i)
        {
            Transform trans = m_cachedTransform.GetChild(i);

            Button bItem = trans.GetComponent<Button>();
            if (bItem == null)
            {
                bItem = trans.gameObject.AddComponent<Button>();
            }
            m_itemList.Add(bItem);
        }
    }
    /// <summary>
    /// 刷新所有ITEM
    /// </summary>
    public void UpdateListItem(int _count)
    {
        m_startIndex = 0;
        m_MaxCount = _count;
        // Every item gets a name no matter what _count is: three children are named "0", "1" and
        // "2".
        for (int i = 0; i < m_itemList.Count; ++i)
        {
            Button bItem = m_itemList[i];
            bItem.name = i.ToString();//name这个属性取固定值，修改他可以更方便处理每一个item
        }
    }
}
