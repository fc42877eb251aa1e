/// <summary>
/// 普通单例基类：首次访问 Instance 时创建。
/// </summary>
public class NormalSingleton<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on the first read through T's parameterless constructor. Later reads
                // return the same object.
                instance = new T();
            }
            return instance;
        }
    }
}
