// Stands in for Plugin.CurrentActivity: the activity on top, followed from Init(Application) on, or as set.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation : ICurrentActivity
    {
        bool _following;

        public Activity Activity { get; set; }

        public void Init(Application application)
        {
            if (_following) return;
            _following = true;
            AndroidHost.TopActivityChanged += top => Activity = top;
        }
    }
}
