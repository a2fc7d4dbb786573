using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ball in the shop. Index starts at 1; Name is the prefab under Ball/ and UIBall/. Price above 0
/// is bought, below 0 unlocked by the task SaveId (Times counts) or tried, 0 is free.
/// </summary>
public class ShopConfigItemData
{
    public int Index;
    public string Name;
    public int Price;
    public string Unlock;
    public int SaveId;
    public int Times;
}

public class ShopConfigData
{
    public List<ShopConfigItemData> ShopList = new List<ShopConfigItemData>();

    public List<ShopConfigItemData> GetShopListData()
    {
        return ShopList;
    }

    public ShopConfigItemData GetDateWithIndex(int index)
    {
        return ShopList.Find(item => item.Index == index);
    }

    public ShopConfigItemData GetDateWithSaveId(int saveId)
    {
        return ShopList.Find(item => item.SaveId == saveId);
    }
}

public class HitObjectQueueDataItem
{
    public int XIndex;
    public int ZOffset;
}

/// <summary>
/// A spawn group: Length slots, an optional springboard at one of SpringBoardXPosition before it,
/// and the objects at an x of the type's list and a z offset within the group.
/// </summary>
public class HitObjectQueueItemData
{
    public int Length;
    public List<float> SpringBoardXPosition = new List<float>();
    public List<HitObjectQueueDataItem> Data = new List<HitObjectQueueDataItem>();
}

/// <summary>
/// A prefab type, the x positions it may stand at, and the groups it may spawn in.
/// </summary>
public class HitObjectTypeItemData
{
    public string Type;
    public List<float> XPosition = new List<float>();
    public List<HitObjectQueueItemData> Queue = new List<HitObjectQueueItemData>();
}

public class HitObjectData
{
    public List<HitObjectTypeItemData> Types = new List<HitObjectTypeItemData>();

    public HitObjectTypeItemData GetRandomData()
    {
        if (Types.Count == 0)
        {
            return null;
        }
        return Types[Random.Range(0, Types.Count)];
    }

    public HitObjectQueueItemData GetQueueData(HitObjectTypeItemData data)
    {
        if (data.Queue.Count == 0)
        {
            return null;
        }
        return data.Queue[Random.Range(0, data.Queue.Count)];
    }
}

public class HitObjectConfigData
{
    /// <summary>One entry a track: 0 the main track, 1 the key's bonus track.</summary>
    public List<HitObjectData> ObjectData = new List<HitObjectData>();
}

/// <summary>
/// The shop and track config from Resources/Config, and the session's death count.
/// </summary>
public class GameConfigData
{
    private static GameConfigData m_Instance;

    public ShopConfigData ShopData;
    public HitObjectConfigData ObjectData;

    /// <summary>Deaths in this session only; not saved.</summary>
    public int allDieTimes;

    public static GameConfigData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameConfigData();
            }
            return m_Instance;
        }
    }

    private GameConfigData()
    {
        ShopData = IOHelper.ReadConfigData<ShopConfigData>("Config/Shop");
        ObjectData = IOHelper.ReadConfigData<HitObjectConfigData>("Config/HitObject");
    }
}
