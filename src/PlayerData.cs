/*
 * Player save state, grouping the storeroom data, the factory list, per-key ad watch counts, and
 * the timer and shock values.
 */
using System.Collections.Generic;

public class PlayerData
{
    public StoreroomData storeroomData { set; get; }
    public List<FactoryData> factoryDatas { set; get; }
    public Dictionary<int,int[]> WatchedAdCount { set; get; }
    public int timer { set; get; }
    public int shock { set; get; }
}
