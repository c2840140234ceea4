// Stand-in for the phone's platform: the native alert dialog, shown as text and answered by a policy.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform
{
    /// <summary>Subscribes the platform side of Page.AlertSignalName.</summary>
    static class PhoneDialogs
    {
        static readonly object Subscriber = new object();

        internal static void Attach()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, a) =>
            {
                // As on the phone, only the alerts of the pages on screen are shown; an alert of another page stays unanswered.
                // The async void method awaiting a yes/no question then waits for good: the loop stops waiting for it.
                if (!PhonePlatform.IsShown(page))
                {
                    if (a.Accept != null)
                        PhonePlatform.Context.OperationCompleted();
                    return;
                }
                // A one-button alert only has its cancel button; it does not use up a queued answer.
                var answer = a.Accept != null && PhonePlatform.TakeAnswer();
                PhonePlatform.Print($"alert: {a.Title} | {a.Message} | " + (a.Accept == null ? a.Cancel : a.Accept + "/" + a.Cancel + " -> " + (answer ? a.Accept : a.Cancel)));
                PhonePlatform.Context.Post(_ => a.SetResult(answer), null);
            });
        }
    }
}
