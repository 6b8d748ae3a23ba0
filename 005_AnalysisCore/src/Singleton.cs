/// <summary>
/// Creates one shared T on the first access to Instance and returns that same object afterwards.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T s_instance = default(T);

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = System.Activator.CreateInstance<T>();
            }
            return s_instance;
        }
    }
}
