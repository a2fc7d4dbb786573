using System.Collections.Generic;
using UnityEngine;

public class SaveData
{
    public int SelectBall = 1;
    /// <summary>The ball on trial for the next run only; -1 means none.</summary>
    public int TryBall = -1;
    public int Coins;
    public int Best;
    public bool Music = true;
    public Dictionary<int, int> TaskTimes = new Dictionary<int, int>();
    public List<int> BuyBalls = new List<int>();
}

/// <summary>
/// The player's save, kept as JSON in persistentDataPath. The task and ball calls change memory
/// only; callers call Save.
/// </summary>
public class GameSaveData
{
    private static GameSaveData m_Instance;

    private const string m_FileName = "SaveData.json";

    public SaveData SaveData;

    public static GameSaveData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameSaveData();
            }
            return m_Instance;
        }
    }

    private GameSaveData()
    {
        // A missing file, or one IOHelper can't read, gives the defaults.
        if (IOHelper.IsFileExists(GetPath() + m_FileName))
        {
            SaveData = IOHelper.ReadSaveData<SaveData>(GetPath() + m_FileName);
        }
        if (SaveData == null)
        {
            SaveData = new SaveData();
        }
    }

    private string GetPath()
    {
        return Application.persistentDataPath + "/";
    }

    public void Save()
    {
        IOHelper.CreateDirAndFile(GetPath(), m_FileName);
        IOHelper.WriteData(GetPath() + m_FileName, SaveData);
    }

    public void AddTaskDataWithID(int id, int times)
    {
        SetTaskDataWithID(id, GetTaskTimes(id) + times);
    }

    public void SetTaskDataWithID(int id, int times)
    {
        SaveData.TaskTimes[id] = times;
    }

    public int GetTaskTimes(int id)
    {
        int times;
        SaveData.TaskTimes.TryGetValue(id, out times);
        return times;
    }

    public bool GetBuyBall(int index)
    {
        return SaveData.BuyBalls.Contains(index);
    }

    public void SetBuyBall(int index)
    {
        if (!GetBuyBall(index))
        {
            SaveData.BuyBalls.Add(index);
        }
    }
}
