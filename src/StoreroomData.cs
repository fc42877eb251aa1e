/// <summary>
/// Storeroom level and its stock, held as a unit-scaled Number.
/// </summary>
public class StoreroomData
{
    public int level { set; get; }
    public Number stock { set; get; }
}
