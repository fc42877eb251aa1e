/*
 * Builds a snapshot of one factory's derived stats from its config entry plus a level and star,
 * which are read from saved player data or passed in. The constructors set costs, egg,
 * chickenCount and speed before capacity, because getCapacity reads those fields. getNextLvData,
 * getNextStarData and getNextData build new snapshots one level or one star ahead, so callers can
 * compare current and next values. Per-second output is computed on demand from the same fields.
 */
using UnityEngine;

public class Data_factoryInfo {
    //配置数据
    public Data_factory data;
    
    public BigInt unlockCost;//解锁费用
    public BigInt lvupCost;//升级费用
    public BigInt egg;//单个产蛋
    public BigInt lvupRatio;//升级系数
    public BigInt capacity;//全部产蛋

    public int index;
    public int level;
    public int star;
    public int unlockLv;
    public int chickenCount;
    public int speed;//速度提升
    public string name;
    public string[] talk;
    public int animIndex;//动画类型索引
    public int skinIndex;//皮肤类型


    public Data_factoryInfo(int index) {
        this.index = index;
        data = ConfigDataMgr.getInstance().data_Factories[index];
        level = UserDataMgr.getInstance().playerData.factoryDatas[index].level;
        star = UserDataMgr.getInstance().playerData.factoryDatas[index].star;
        // Factory 0 unlocks at level 1; any other factory unlocks at five times its config index,
        // so config index 4 gives 20.
        unlockLv = index == 0 ? 1 : data.index * 5;
        unlockCost = data.getUnlockCost();

        lvupCost = getLvupCost();

        egg = getEgg();
        // One chicken per three levels, plus one: level 1 gives 2/3+1 = 1, level 2 gives 2, level
        // 5 gives 3, and level 0 gives none.
        chickenCount = level == 0 ? 0 : (level + 1) / (3) + 1;
        speed = 100 + level;
        name = data.name;
        talk = data.talk;
        animIndex = data.animIndex;
        skinIndex = data.skinIndex;
        lvupRatio = data.getLvupRatio();
        // Must stay after egg, chickenCount and speed are set, since getCapacity reads all three.
        capacity = getCapacity();
    }

    public Data_factoryInfo(int index, int level, int star) {
        this.index = index;
        data = ConfigDataMgr.getInstance().data_Factories[index];
        this.level = level;
        this.star = star;
        unlockLv = index == 0 ? 1 : data.index * 5;
        unlockCost = data.getUnlockCost();
        lvupCost = getLvupCost();
        egg = getEgg();
        chickenCount = level == 0 ? 0 : (level + 1) / (3) + 1;
        speed = 100 + level;
        name = data.name;
        talk = data.talk;
        animIndex = data.animIndex;
        skinIndex = data.skinIndex;
        lvupRatio = data.getLvupRatio();
        capacity = getCapacity();
    }

    /// <summary>
    /// 巢穴鸡蛋总量
    /// </summary>
    private BigInt getCapacity() {
        // Speed acts as a percentage, so at speed 100 this is a tenth of egg times chickenCount.
        return (egg * chickenCount) / 10 * speed / 100;
    }

    private float getTime() {
        // Seconds per production cycle: 10 at speed 100, and 8 at speed 125.
        return (10f * (100f / speed));
    }

    /// <summary>
    /// 每秒蛋量
    /// </summary>
    public BigInt getAllCapacity() {
        // The rate is truncated to an int percentage: speed 100 gives 1/10*100 = 10, and speed 125
        // gives 12.5, which truncates to 12. The result is egg times chickenCount times that value
        // over 100.
        BigInt capacity = egg * chickenCount * (int)((1f / getTime()) * 100f
            ) / 100;
        // A zero or negative result is replaced by a newly built zero BigInt.
        if (capacity <= 0) {
            capacity = new BigInt("0", true);
        }
        return capacity;
    }

    private BigInt getLvupCost() {
        // Base cost is level*3, scaled by the config ratio and by 2 to the power of star, so level
        // 0 costs nothing.
        return (data.getLvupRatio() * getNormalCost() * (int)Mathf.Pow(2f, star));
    }

    /// <summary>
    /// 获取当前升多少级所需蛋
    /// </summary>
    public BigInt getLvupCostByCount(int count) {
        int normalCost = 0;
        for (int i = 0; i < count; i++) {
            // Sums base costs for levels level through level+count-1: level 4 with count 3 gives
            // 12+15+18 = 45. A count of 0 or less gives zero.
            normalCost += (level+i) * 3;
        }

        return (data.getLvupRatio() * normalCost * (int)Mathf.Pow(2, star));
    }


    /// <summary>
    /// 单个feed量20s单位
    /// </summary>
    private BigInt getEgg() {
        // The config index is split in two: index/3 picks the unit passed to Number, and index%3
        // multiplies by 1, 10 or 100. Index 4 gives unit 1 and factor 10.
        int unit = data.index / 3;
        float buff = 1f;
        // Listed factories get a 1.3 multiplier; the whole product is truncated to int before
        // conversion.
        if (UserDataMgr.getInstance().list_propBuff_factoryIndex.Contains(index)) {
            buff = 1.3f;
        }
        return BigIntExpand.getBigInt(ExpandClass.getStrNumber(
            new Number((int)(getNormalEgg() * Mathf.Pow(10f, data.index % 3) * Mathf.Pow(2f, star)*buff), unit)
        ), true);

    }

    /// <summary>
    /// 普通升级花费蛋
    /// </summary>
    private int getNormalCost() {
        return level * 3;
    }

    /// <summary>
    /// 普通产蛋量
    /// </summary>
    private int getNormalEgg() {
        return 5 + level * 2;
    }

    /// <summary>
    /// 获取下个数值升级对象
    /// </summary>
    public Data_factoryInfo getNextLvData() {
        // Returns null once the level reaches FactoryMaxLevel.
        if (level < GlobalConst.FactoryMaxLevel) {
            return new Data_factoryInfo(index, level + 1, star);
        }
        return null;
    }

    /// <summary>
    /// 获取下个星级对象
    /// </summary>
    public Data_factoryInfo getNextStarData() {
        if (star < GlobalConst.FactoryMaxStar) {
            // A new star restarts the factory at level 1.
            return new Data_factoryInfo(index, 1, star + 1);
        }
        return null;
    }

    /// <summary>
    /// 获取下个数值升级对象
    /// </summary>
    public Data_factoryInfo getNextData() {
        // Level-ups come first. At max level it advances a star at level 1, and it returns null
        // when both level and star are at their maximum.
        if (level < GlobalConst.FactoryMaxLevel) {
            return new Data_factoryInfo(index, level + 1, star);
        }
        else if (star < GlobalConst.FactoryMaxStar) {
            return new Data_factoryInfo(index, 1, star+1);
        }
        return null;
    }
}
