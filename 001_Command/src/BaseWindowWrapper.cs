/// <summary>
/// Gives each window type T a static accessor: instance fetches T's window from WindowManager by
/// type name, caches it and makes sure its prefab is loaded. Open and Close forward to DoOpen and
/// DoClose; everything returns early, or null, while WindowManager.Instance is null.
/// </summary>
public class BaseWindowWrapper<T> : BaseWindow     where T : BaseWindow
{

    private static T instance_;
    public static T instance 
    {
        get
        {
            if(null==WindowManager.Instance)
            {
                return null;
            }
            if (instance_ == null)
            {
                instance_ = WindowManager.Instance.GetWindow(typeof(T).Name) as T;
            }

            instance_.LoadResource();

            return instance_;
        }
    }

    public  static void Open()
    {
        if(null==WindowManager.Instance)
        {
            return;
        }

        mgDebug.Assert(instance != null);

        instance.DoOpen();
    }

    public static void Close()
    {
        if (null == WindowManager.Instance)
        {
            return;
        }

        mgDebug.Assert(instance != null);
        instance.DoClose();
    }    
}
