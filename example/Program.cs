// Does the Android host's part for ScanActivity: starts it, answers its scans and presses dialog buttons from standard input.
using System;
using Android.App;
using Android.Content;
using evtezo.android;

var scan = new ScanActivity { webapi_url = args[0] };
scan.Start(new Intent(Application.Context, typeof(ScanActivity)).PutExtra("users_id", args[1]));
string line;
while (Activity.Idle() && (scan.Request != null || AlertDialog.Showing != null) && (line = Console.ReadLine()) != null)
{
    if (AlertDialog.Showing != null)
        AlertDialog.Showing.Press(line);
    else if (line == "")
        scan.Deliver(Result.Canceled, null);
    else
        scan.Deliver(Result.Ok, new Intent("com.google.zxing.client.android.SCAN").PutExtra("SCAN_RESULT", line));
}
