/// <summary>
/// Per-factory index, level and star; getPropBuff reports whether the index appears in
/// UserDataMgr's list_propBuff_factoryIndex.
/// </summary>
public class FactoryData
{
    public int index {set; get; }

    public int level { set; get; }

    public int star { set; get; }

    public bool getPropBuff()
    {
        if (UserDataMgr.getInstance().list_propBuff_factoryIndex.Contains(index))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
