/*
 * Shows the permit tracking page for one control number and one user in a WebView that fills the
 * activity.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Webkit;

namespace evtezo.android
{
    [Activity(Label = "Tracking Info")]
    public class TrackingWebViewActivity : AppCompatActivity
    {
        public string tracking_url = "https://api.permits.example/Tracking/";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var webView = new WebView(this);
            SetContentView(webView);
            // Both extras are appended as given; a missing extra is null and concatenates as
            // nothing, so users_id 42 alone gives ?smf_control_no=&users_id=42.
            webView.LoadUrl(tracking_url + "?smf_control_no=" + this.Intent.GetStringExtra("smf_control_no") + "&users_id=" + this.Intent.GetStringExtra("users_id"));
        }
    }
}
