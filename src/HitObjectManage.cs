/*
 * Each frame it spawns one group of track objects from the config set m_HitObjectDataIndex, as
 * long as the next z slot lies within m_TopTrigger's z. Inactive instances of the same Type are
 * reused; a prefab whose name matches is instantiated only when none is idle. Slots are one unit
 * apart from m_StartPos, m_TotalIndex counts the slots used, and a group may begin with one spring
 * board at a random configured x.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class HitObjectManage : MonoBehaviour
{
    public Transform m_TopTrigger;


    public int m_HitObjectDataIndex;
    public List<GameObject> m_HitObjectPrefabs = new List<GameObject>();

    private List<GameObject> m_HitObject = new List<GameObject>();

    public float m_StartPos = 10;

    /// <summary>
    /// Starts at 1, so by default the first slot is at z 11.
    /// </summary>
    private int m_TotalIndex = 1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame

    void Update()
    {
        CreateObject();
    }

    private void CreateObject()
    {
        // Example: with start 10 and index 2 the slot is at z 12; nothing spawns while that lies
        // beyond the top trigger.
        float pos = m_StartPos + m_TotalIndex * 1;

        if (pos > m_TopTrigger.position.z)
        {
            return;
        }

        // A null from either lookup skips this frame without advancing, so spawning is tried again
        // next frame.
        HitObjectTypeItemData data = GameConfigData.Instance.ObjectData.ObjectData[m_HitObjectDataIndex].GetRandomData();
        if (data == null)
            return;

        HitObjectQueueItemData queueData = GameConfigData.Instance.ObjectData.ObjectData[m_HitObjectDataIndex].GetQueueData(data);
        if (queueData == null)
        {
            return;
        }

        // A spring board takes its own slot, and the group's items start one unit further on.
        if (queueData.SpringBoardXPosition.Count > 0)
        {
            string type = "SpringBoard";

            float xPos = queueData.SpringBoardXPosition[Random.Range(0, queueData.SpringBoardXPosition.Count)];

            GameObject currentObject = GetIdleObjectWithType(type);
            if (currentObject == null)
            {
                GameObject item = GetIdleObjectPrefabWithType(type);
                if (item != null)
                {
                    currentObject = Instantiate(item, transform);
                    m_HitObject.Add(currentObject);
                }
            }

            currentObject.transform.position = new Vector3(xPos, 0, pos);
            currentObject.GetComponent<HitObject>().Type = type;
            currentObject.GetComponent<HitObject>().Show();

            m_TotalIndex += 1;
            pos = m_StartPos + m_TotalIndex * 1;

        }





        for (int i = 0; i < queueData.Data.Count; ++i)
        {

            GameObject currentObject = GetIdleObjectWithType(data.Type);
            if (currentObject == null)
            {
                GameObject item = GetIdleObjectPrefabWithType(data.Type);
                if (item != null)
                {
                    currentObject = Instantiate(item, transform);
                    m_HitObject.Add(currentObject);
                }
            }

            // Every item in a group uses the type chosen by GetRandomData, the x for its XIndex,
            // and its ZOffset from the group's base slot.
            currentObject.transform.position = new Vector3(data.XPosition[queueData.Data[i].XIndex], 0, pos + queueData.Data[i].ZOffset * 1);
            currentObject.GetComponent<HitObject>().Type = data.Type;
            currentObject.GetComponent<HitObject>().Show();

        }

        // Advances by the group's configured Length; for example, Length 3 from slot 12 moves the
        // next slot to 15.
        m_TotalIndex += queueData.Length;

    }

    /// <summary>
    /// Returns the first prefab whose GameObject name equals the type, or null if none matches.
    /// </summary>
    GameObject GetIdleObjectPrefabWithType(string type)
    {
        foreach (GameObject item in m_HitObjectPrefabs)
        {
            if (item.name == type)
            {
                return item;
            }
        }
        return null;
    }


    /// <summary>
    /// Returns the first inactive instance of the type, so new instances are made only while every
    /// one of that type is active.
    /// </summary>
    GameObject GetIdleObjectWithType(string type)
    {
        foreach (GameObject item in m_HitObject)
        {
            if (!item.activeSelf && item.GetComponent<HitObject>().Type == type)
            {
                return item;
            }
        }
        return null;
    }






}
