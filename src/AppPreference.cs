using Android.Content;

namespace evtezo.android
{
    public class AppPreference
    {
        public AppPreference(Context context)
        {
        }
    }
}
