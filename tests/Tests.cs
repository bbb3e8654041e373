/*
 * Checks the app code against the Android stubs: a permit_track row in SQLite, code decryption,
 * the tracking URL, and ScanActivity's scan handling against a PermitServer started for each test.
 * Parallel runs are off because the stubs keep shared static state such as Activity.Started,
 * Toast.Shown and AlertDialog.Showing. Scans arrive through Deliver, and Activity.Idle waits for
 * the stub's count of pending UI handlers to reach zero before results are checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Android.Webkit;
using Android.Widget;
using evtezo.android;
using evtezo.android.Model;
using Microsoft.AspNetCore.Builder;
using PermitApi;
using SQLite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
    [Fact]
    public void PermitTrackRowIsStoredAndReadBackByVotersId()
    {
        string path = Path.GetTempFileName();
        using (var db = new SQLiteConnection(path))
        {
            db.CreateTable<permit_track>();
            // Get looks up by primary key, so this passes only if the first constructor argument
            // is stored as the key.
            db.Insert(new permit_track(7, "2026-12-13 10:00"));
            Assert.Equal("2026-12-13 10:00", db.Get<permit_track>(7).datetime_voted_recored);
        }
        File.Delete(path);
    }

    [Fact]
    public void RijndaelDecryptsCodesAndThrowsOnOtherText()
    {
        Assert.Equal("T|SMF-0001", Rijndael.Decrypt("JYEfkTLd8aFnbEmCP5tznA=="));
        Assert.ThrowsAny<Exception>(() => Rijndael.Decrypt("not a code"));
    }

    [Fact]
    public void TrackingWebViewActivityLoadsUrlWithBothExtras()
    {
        var activity = new TrackingWebViewActivity();
        activity.Start(new Intent(Application.Context, typeof(TrackingWebViewActivity)).PutExtra("smf_control_no", "SMF-0001").PutExtra("users_id", "42"));
        Assert.Equal("https://api.permits.example/Tracking/?smf_control_no=SMF-0001&users_id=42", ((WebView)activity.ContentView).Url);
    }
}

public class ScanActivityTests : IDisposable
{
    readonly WebApplication server;
    readonly ScanActivity activity;

    public ScanActivityTests()
    {
        // Port 0 lets the system pick a free port, and Urls then gives the address used below; the
        // permits file path is relative to the working directory.
        server = PermitServer.Start("http://127.0.0.1:0", "../../../../stubs/PermitApi/permits.txt");
        activity = new ScanActivity { webapi_url = server.Urls.First() + "/api/values/" };
        Activity.Started.Clear();
        Toast.Shown.Clear();
        activity.Start(new Intent(Application.Context, typeof(ScanActivity)).PutExtra("users_id", "42"));
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own server and this stops
    /// it.
    /// </summary>
    public void Dispose() => server.StopAsync().Wait();

    void Scan(string code) => activity.Deliver(Result.Ok, new Intent("com.google.zxing.client.android.SCAN").PutExtra("SCAN_RESULT", code));
    /// <summary>
    /// Scan returns once Deliver does, while Read also waits for pending UI handlers to finish.
    /// </summary>
    void Read(string code) { Scan(code); Activity.Idle(); }

    [Fact]
    public void ValidCodeShowsDialogWhoseButtonsOpenDetailsOrScanAgain()
    {
        Read("JYEfkTLd8aFnbEmCP5tznA==");
        Assert.Equal("Dialog Information: SMF-0001 [DISPLAY INFO] [NO]", AlertDialog.Showing.ToString());
        AlertDialog.Showing.Press("NO");
        // Pressing NO is expected to ask for a new scan, leaving a request pending.
        Assert.NotNull(activity.Request);
        Read("JYEfkTLd8aFnbEmCP5tznA==");
        AlertDialog.Showing.Press("DISPLAY INFO");
        Intent details = Activity.Started[^1];
        Assert.Equal(typeof(TrackingWebViewActivity), details.Class);
        Assert.Equal("SMF-0001", details.GetStringExtra("smf_control_no"));
        Assert.Equal("42", details.GetStringExtra("users_id"));
        // DISPLAY INFO opens the details without asking for another scan.
        Assert.Null(activity.Request);
    }

    [Theory]
    [InlineData("5O/a/qyj+rsI6iaM6sNwCg==", "Permit SMF-9999 not found")]
    [InlineData("E4dJcP7hrtWSZiEQ8Jk6aw==", "Not a Tracking Code!")]
    [InlineData("73tGdPxdub4AT3j8YgbqTQ==", "Not a valid voter!")]
    public void RefusedCodeToastsAndScansAgain(string code, string toast)
    {
        Read(code);
        Assert.Equal(new[] { toast }, Toast.Shown);
        Assert.NotNull(activity.Request);
    }

    [Fact]
    public void SlowServiceLeavesScreenFreeUntilItFails()
    {
        var slow = new TcpListener(System.Net.IPAddress.Loopback, 0);
        slow.Start();
        activity.webapi_url = $"http://{slow.LocalEndpoint}/";
        // The listener accepts but never answers, so the request stays open; Scan does not wait,
        // and no toast may appear yet.
        Scan("JYEfkTLd8aFnbEmCP5tznA==");
        Assert.Empty(Toast.Shown);
        // Stopping the listener makes the open request fail; after Idle, exactly one toast is
        // expected.
        slow.Stop();
        Activity.Idle();
        Assert.Single(Toast.Shown);
    }

    [Fact]
    public void CancelledScanToastsAndEnds()
    {
        // With no Idle call, the cancel toast must already be shown when Deliver returns.
        activity.Deliver(Result.Canceled, null);
        Assert.Equal(new[] { "Cancelled" }, Toast.Shown);
        Assert.Null(activity.Request);
    }

    [Fact]
    public void GetValidationGivesEmptyOnFailureStatus()
    {
        activity.webapi_url = server.Urls.First() + "/wrong/";
        // The server has no route for this path and answers with a failure status, which
        // GetValidation is expected to turn into an empty string.
        Assert.Equal("", activity.GetValidation("SMF-0001"));
    }
}
