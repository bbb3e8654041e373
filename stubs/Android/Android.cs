// Stand-in for the Android host: only what src/ calls, printing what the screen shows, with the host's side public.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class ActivityAttribute : Attribute { public string Label { get; set; } public bool NoHistory { get; set; } }
    public enum Result { Canceled = 0, Ok = -1 }
    public static class Application { public static Context Context { get; } = new Context(); }

    public class Activity : Context
    {
        public static List<Intent> Started = new List<Intent>();
        static int busy;
        // Counts the UI thread's awaiting handlers; their rest runs on the pool.
        class Ui : SynchronizationContext { public override void OperationStarted() => Interlocked.Increment(ref busy); public override void OperationCompleted() => Interlocked.Decrement(ref busy); }
        public static bool Idle() => SpinWait.SpinUntil(() => busy == 0, -1);
        public Intent Intent { get; set; }
        public View ContentView { get; private set; }
        public int? Request { get; private set; }
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public void SetContentView(View view) => ContentView = view;

        public void Start(Intent intent)
        {
            Started.Add(Intent = intent);
            Console.WriteLine("Started " + (intent.Class?.Name ?? intent.Action));
            OnCreate(null);
        }

        /// <summary>
        /// This stub builds the activity and runs its OnCreate before StartActivity returns, unlike
        /// Android, which starts the new activity later and on its own.
        /// </summary>
        public void StartActivity(Intent intent) => (intent.Class == null ? new Activity() : (Activity)Activator.CreateInstance(intent.Class)).Start(intent);

        public void StartActivityForResult(Intent intent, int requestCode) { Request = requestCode; StartActivity(intent); }

        public void Deliver(Result resultCode, Intent data)
        {
            int requestCode = Request.Value;
            Request = null;
            SynchronizationContext.SetSynchronizationContext(new Ui());
            OnActivityResult(requestCode, resultCode, data);
        }
    }

    public class AlertDialog
    {
        public static AlertDialog Showing;
        string title, message;
        readonly string[] labels = new string[2];
        readonly EventHandler<DialogClickEventArgs>[] clicks = new EventHandler<DialogClickEventArgs>[2];

        public class Builder { public Builder(Context context) { } public AlertDialog Create() => new AlertDialog(); }

        public void SetTitle(string title) => this.title = title;
        public void SetMessage(string message) => this.message = message;
        /// <summary>
        /// Icon and cancelable flag are ignored in this stub, while Android applies them to the
        /// dialog.
        /// </summary>
        public void SetIcon(int resId) { }
        public void SetCancelable(bool cancelable) { }
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => (labels[0], clicks[0]) = (text, handler);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => (labels[1], clicks[1]) = (text, handler);
        public void Show() => Console.WriteLine(Showing = this);
        public override string ToString() => $"Dialog {title}: {message}" + string.Concat(Array.ConvertAll(labels, l => l == null ? "" : $" [{l}]"));

        public void Press(string label)
        {
            int i = Array.IndexOf(labels, label);
            if (i < 0) return;
            Showing = null;
            clicks[i](this, new DialogClickEventArgs());
        }
    }
}

namespace Android.Content
{
    public class Context { }
    public class DialogClickEventArgs : EventArgs { }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        public Type Class { get; }
        public string Action { get; }
        public Intent(Context context, Type type) { Class = type; }
        public Intent(string action) { Action = action; }
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name);
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
    }
}

namespace Android.OS { public class Bundle { } }
namespace Android.Runtime { public class GeneratedEnumAttribute : Attribute { } }

namespace Android.Views
{
    public class View { }
    public class ViewGroup : View { }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) { } }
    public enum ToastLength { Short, Long }

    public class Toast
    {
        public static List<string> Shown = new List<string>();
        string text;
        /// <summary>
        /// Context and duration are ignored in this stub; the text is only recorded and printed.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() { Shown.Add(text); Console.WriteLine("Toast: " + text); }
    }
}

namespace Android.Webkit
{
    public class WebView : View
    {
        public string Url { get; private set; }
        public WebView(Context context) { }
        /// <summary>
        /// This stub only records and prints the URL; nothing is fetched or rendered, unlike
        /// Android's WebView.
        /// </summary>
        public void LoadUrl(string url) => Console.WriteLine("WebView: " + (Url = url));
    }
}

namespace Android.Support.V7.App { public class AppCompatActivity : Android.App.Activity { } }
