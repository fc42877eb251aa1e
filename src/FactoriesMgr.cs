/*
 * Holds each factory's level and star and the skin shown for each factory. Both lists are saved as
 * JSON strings under FACTORIES_DATA and FACTORIES_SKIN. Init must run first: it loads both lists
 * or creates maxFactoryCount zeroed entries. Level-up and star-up change the list, save it,
 * broadcast an event and credit daily tasks 2 and 11 through DailyMgr. A star-up also resets the
 * level and moves the skin index to the new star.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class FactoriesMgr : NormalSingleton<FactoriesMgr>
{
    /// <summary>
    /// 工厂数据
    /// </summary>
    public List<FactoryData> list_factoryDatas;

    /// <summary>
    /// 展示皮肤档次
    /// </summary>
    public List<int> list_skinIndex;

    /// <summary>
    /// Keyed by factory index: [0] is ads watched, [1] is the largest needCount passed in. It is
    /// not assigned here and must be set before onUnlockAdCountAdd runs.
    /// </summary>
    public Dictionary<int, int[]> WatchedAdCount
    {
        get;
        set;
    }

    public void Init()
    {
        GetFactoryDatas();
        GetSkinIndexList();
    }

    private void GetFactoryDatas()
    {
        list_factoryDatas = new List<FactoryData>();
        string str = DataMgr.Get<string>(DataKey.FACTORIES_DATA);
        // On first run there is no stored string, so default entries are built and saved
        // immediately. Later loads then take the deserialise branch.
        if (string.IsNullOrEmpty(str))
        {
            for (int i = 0; i < GlobalConst.maxFactoryCount; i++)
            {
                FactoryData data = new FactoryData();
                data.level = 0;
                data.index = i;
                data.star = 0;
                list_factoryDatas.Add(data);
            }
            SaveFactoryData();
        }
        else
        {
            list_factoryDatas = JsonConvert.DeserializeObject<List<FactoryData>>(str);
        }
    }

    public void onFactoryLvup(int index)
    {
        if(index== 0 && list_factoryDatas[index].level == 1 && list_factoryDatas[index].star == 0)
        {
            Debug.Log("第一次升级鸡场");
        }

        // Once a factory is at FactoryMaxLevel the call changes nothing, and no task progress is
        // credited.
        if (list_factoryDatas[index].level < GlobalConst.FactoryMaxLevel)
        {
            list_factoryDatas[index].level += 1;
            SaveFactoryData();
            EventCenter.Broadcast<int>(EventType.factoryLvChange, index);
            DailyMgr.Instance.ChangeTaskCount(2);
        }
    }
    public void onFactoryUpstar(int index)
    {
        if (index == 0 && list_factoryDatas[index].star <= 0)
        {
            Debug.Log("第一次升阶鸡场");
        }
        if (list_factoryDatas[index].star < GlobalConst.FactoryMaxStar)
        {
            // Task 11 is credited before the state change, and only when a star-up will actually
            // happen.
            DailyMgr.Instance.ChangeTaskCount(11);
            // A star-up restarts the factory at level 1, not 0.
            list_factoryDatas[index].level = 1;
            list_factoryDatas[index].star += 1;
            SaveFactoryData();
            EventCenter.Broadcast<int>(EventType.factoryStarChange, index);
            // The skin index is set to the new star value, so the displayed skin follows the star.
            FactoriesMgr.Instance.SetSkinIndex(index, list_factoryDatas[index].star);
        }
    }

    public int GetFactoryStarByIndex(int index)
    {
        return list_factoryDatas[index].star;
    }

    public void onUnlockAdCountAdd(int index,int needCount)
    {
        int[] array;
        // A missing entry starts at [0,0]. Slot 0 counts calls and slot 1 keeps the largest
        // needCount. For example, index 3 with needCount 5 gives [1,5], and a later call with 4
        // gives [2,5].
        if (!WatchedAdCount.TryGetValue(index, out array))
        {
            array = new int[2];   
        }
        array[0]++;
        array[1] = array[1]>needCount? array[1]: needCount;
        WatchedAdCount[index] = array;
    }

    private void SaveFactoryData()
    {
        DataMgr.Set<string>(DataKey.FACTORIES_DATA, JsonConvert.SerializeObject(list_factoryDatas));
    }

    private void GetSkinIndexList()
    {
        string str = DataMgr.Get<string>(DataKey.FACTORIES_SKIN);
        if (string.IsNullOrEmpty(str))
        {
            list_skinIndex = new List<int>();
            for (int i = 0; i < GlobalConst.maxFactoryCount; i++)
            {
                list_skinIndex.Add(0);
            }
            DataMgr.Set<string>(DataKey.FACTORIES_SKIN, JsonConvert.SerializeObject(list_skinIndex));
        }
        else
        {
            list_skinIndex = JsonConvert.DeserializeObject<List<int>>(str);
        }
    }

    public BigInt GetAllCapacity()
    {
        BigInt sumCapacity = new BigInt();
        for (int i = 0; i < list_factoryDatas.Count; i++)
        {
            // Each factory's capacity comes from a Data_factoryInfo built from its stored index,
            // and the results are summed.
            Data_factoryInfo data_Factory = new Data_factoryInfo(list_factoryDatas[i].index);
            sumCapacity += data_Factory.getAllCapacity();
        }
        return sumCapacity;
    }

    public void SetSkinIndex(int factoryIndex,int skinIndex)
    {
        // factoryIndex must be within the list built by GetSkinIndexList. Otherwise List throws
        // ArgumentOutOfRangeException.
        list_skinIndex[factoryIndex] = skinIndex;
        DataMgr.Set<string>(DataKey.FACTORIES_SKIN, JsonConvert.SerializeObject(list_skinIndex));
    }
    public int GetSkinByIndex(int index)
    {
        return list_skinIndex[index];
    }
}
