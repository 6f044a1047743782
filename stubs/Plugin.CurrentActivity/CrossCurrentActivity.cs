// Stand-in for Plugin.CurrentActivity: once Init is given the application, Activity is the activity on top.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    class CurrentActivityImplementation : ICurrentActivity
    {
        Application _application;

        public Activity Activity => _application?.TopActivity;
        public void Init(Application application) => _application = application;
    }
}
