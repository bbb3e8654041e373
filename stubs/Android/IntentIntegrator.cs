// Stand-in for the ZXing Android integration: asks the host for a scan and reads the scan's result.
using Android.App;
using Android.Content;

namespace ComGoogleZxingIntegrationAndroid
{
    public class IntentResult
    {
        public string Contents { get; set; }
    }

    public class IntentIntegrator
    {
        public const int REQUEST_CODE = 0x0000c0de;
        readonly Activity activity;

        public IntentIntegrator(Activity activity) { this.activity = activity; }

        public void InitiateScan() => activity.StartActivityForResult(new Intent("com.google.zxing.client.android.SCAN"), REQUEST_CODE);

        public static IntentResult ParseActivityResult(int requestCode, int resultCode, Intent intent) =>
            requestCode != REQUEST_CODE ? null
            : new IntentResult { Contents = resultCode == (int)Result.Ok ? intent.GetStringExtra("SCAN_RESULT") : null };
    }
}
