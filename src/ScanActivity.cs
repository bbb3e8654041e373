/*
 * Runs a scan loop for tracking codes. The activity starts the ZXing scanner as soon as it is
 * created, and each result returns through OnActivityResult. There the contents are decrypted and
 * split on '|', and the second field is checked by GetValidation on a worker thread. An "OK" reply
 * offers to open TrackingWebViewActivity with that value and users_id. Any other reply, a
 * non-tracking code or an exception shows a toast and rescans.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using ComGoogleZxingIntegrationAndroid;
using IO = System.IO;
using SQLite;
using evtezo.android.Model;
using System.Net.Http;

namespace evtezo.android
{
    [Activity(Label = "Scan Tracking Code", NoHistory = false)]
    public class ScanActivity : AppCompatActivity
    {

        public LinearLayout ll;
        public string DecryptVal = "";
        public string webapi_url = "https://api.permits.example/api/values/";
        public string databasePath = IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "vmis.db");

        public string users_id;
        protected  override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // users_id is read once here and passed on to the web view activity; it is null if the
            // caller put no such extra.
            users_id = this.Intent.GetStringExtra("users_id");

            ll = new LinearLayout(this);
            SetContentView(ll);

            // The scan result arrives later in OnActivityResult.
            IntentIntegrator scanIntegrator = new IntentIntegrator(this);
            scanIntegrator.InitiateScan();

        }

        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // This is null for results the scanner did not produce, which go to the base
                // handler instead.
                var scanResult = IntentIntegrator.ParseActivityResult(requestCode, (int)resultCode, data);
                if (scanResult != null)
                {

                    // Null contents means the user left the scanner without reading a code.
                    if (scanResult.Contents == null)
                    {
                        Toast.MakeText(this, "Cancelled", ToastLength.Long).Show();
                    }
                    else
                    {

                        DecryptVal = Rijndael.Decrypt(scanResult.Contents);

                        // For example, decrypted "T|ABC" gives "T" and "ABC". A value with no '|'
                        // has no second field, so SplitVal[1] throws and the catch block handles
                        // it.
                        var SplitVal = DecryptVal.Split('|');

                        if (SplitVal[0].ToUpper().StartsWith("T"))
                        {

                            // The blocking HTTP call runs off the UI thread, and the await resumes
                            // on the activity's context for the dialog.
                            string Check = await System.Threading.Tasks.Task.Run(() => GetValidation(SplitVal[1]));
                            // Only the exact text OK counts as valid; an empty reply or exception
                            // text goes to the toast.
                            if (Check == "OK")
                            {
                                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                                Android.App.AlertDialog alert = builder.Create();
                                alert.SetTitle("Information");
                                alert.SetMessage(SplitVal[1]);
                                alert.SetIcon(Resource.Mipmap.ic_launcher_round);
                                // The dialog cannot be cancelled, so one of its two buttons always
                                // decides the next step.
                                alert.SetCancelable(false);
                                alert.SetButton("DISPLAY INFO", new EventHandler<DialogClickEventArgs>(
                                    delegate (object c, DialogClickEventArgs ev)
                                    {

                                        var Intent = new Intent(Android.App.Application.Context, typeof(TrackingWebViewActivity));
                                        Intent.PutExtra("smf_control_no", SplitVal[1]);
                                        Intent.PutExtra("users_id", users_id);
                                        // Scanning is not restarted on this path.
                                        StartActivity(Intent);



                                    }));

                                alert.SetButton2("NO", new EventHandler<DialogClickEventArgs>(delegate (object c, DialogClickEventArgs ev)
                                {
                                    IntentIntegrator scanIntegrator = new IntentIntegrator(this);
                                    scanIntegrator.InitiateScan();
                                }));

                                alert.Show();
                            }
                            else
                            {
                                // Check holds the server reply or the exception text from
                                // GetValidation.
                                Toast.MakeText(this, Check, ToastLength.Short).Show();


                                IntentIntegrator scanIntegrator = new IntentIntegrator(this);
                                scanIntegrator.InitiateScan();

                            }
                        }
                        else
                        {

                            Toast.MakeText(this, "Not a Tracking Code!", ToastLength.Short).Show();


                            IntentIntegrator scanIntegrator = new IntentIntegrator(this);
                            scanIntegrator.InitiateScan();
                        }

                    }
                }
                else
                {
                    base.OnActivityResult(requestCode, resultCode, data);
                }
            }
            catch
            {
                // Any failure in decrypting, splitting or showing the UI lands here and restarts
                // scanning.
                Toast.MakeText(this, "Not a valid voter!", ToastLength.Short).Show();
                IntentIntegrator scanIntegrator = new IntentIntegrator(this);
                scanIntegrator.InitiateScan();
            }
        }



        /// <summary>
        /// Sends a GET to webapi_url plus GetPermitValidation/?smf_control_no=&lt;value&gt; and
        /// returns the body with all double quotes removed, so a JSON string "OK" becomes OK. A
        /// non-success status gives "", and any exception gives its ToString text, so this method
        /// never throws to callers.
        /// </summary>
        public string GetValidation(string smf_control_no)
        {
            try
            {

                string results = "";

                string url = webapi_url + "GetPermitValidation/?smf_control_no=" + smf_control_no;
                using var client = new HttpClient();
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                using HttpResponseMessage response = client.GetAsync(url).Result;
                if (response.IsSuccessStatusCode)
                {
                    results = response.Content.ReadAsStringAsync().Result;

                }


                return results.Replace("\"", "");
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }
    }
}
