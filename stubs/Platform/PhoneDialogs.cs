// Stand-in for the phone's platform: the native alert, action sheet and prompt dialogs, shown as text and answered by a policy.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform
{
    /// <summary>An alert the app showed (Page.DisplayAlert) and how it was answered.</summary>
    public sealed class PhoneAlert
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Accept { get; set; }
        public string Cancel { get; set; }
        /// <summary>True = accept pressed, false = cancel (the only button of a one-button alert).</summary>
        public bool Answer { get; set; }
        public override string ToString() => $"{Title} | {Message} | {(Accept == null ? Cancel : Accept + "/" + Cancel)}";
    }

    /// <summary>An action sheet or prompt the app showed and the answer given.</summary>
    public sealed class PhoneChoice
    {
        public string Kind { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public List<string> Buttons { get; set; } = new List<string>();
        public string Answer { get; set; }
    }

    /// <summary>Subscribes the platform side of Page.AlertSignalName, ActionSheetSignalName and PromptSignalName.</summary>
    static class PhoneDialogs
    {
        static readonly object Subscriber = new object();

        internal static void Attach()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, a) =>
            {
                // As on the phone, only the alerts of the pages on screen are shown; an alert of another page stays unanswered.
                if (!PhonePlatform.IsShown(page))
                    return;
                var alert = new PhoneAlert { Title = a.Title, Message = a.Message, Accept = a.Accept, Cancel = a.Cancel };
                // A one-button alert only has its cancel button; it does not use up a queued answer.
                alert.Answer = a.Accept != null && PhonePlatform.TakeAnswer();
                PhonePlatform.RecordAlert(alert);
                PhonePlatform.Context.Post(_ => a.SetResult(alert.Answer), null);
            });

            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, a) =>
            {
                var buttons = (a.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null).ToList();
                var choice = new PhoneChoice { Kind = "actionsheet", Title = a.Title };
                if (a.Destruction != null) choice.Buttons.Add(a.Destruction);
                choice.Buttons.AddRange(buttons);
                if (a.Cancel != null) choice.Buttons.Add(a.Cancel);
                // yes: the first offered button (destruction first, as the sheet lists it); no: cancel.
                var yes = PhonePlatform.TakeAnswer();
                choice.Answer = yes ? (a.Destruction ?? buttons.FirstOrDefault() ?? a.Cancel) : a.Cancel;
                PhonePlatform.RecordChoice(choice, $"actionsheet: {a.Title} | {string.Join("/", choice.Buttons)}");
                PhonePlatform.Context.Post(_ => a.SetResult(choice.Answer), null);
            });

            MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (page, a) =>
            {
                var choice = new PhoneChoice { Kind = "prompt", Title = a.Title, Message = a.Message };
                choice.Buttons.Add(a.Accept);
                choice.Buttons.Add(a.Cancel);
                // yes: the entry's text (PhonePlatform.PromptText if set, else the initial value); no: cancel (null).
                var yes = PhonePlatform.TakeAnswer();
                choice.Answer = yes ? (PhonePlatform.PromptText ?? a.InitialValue ?? string.Empty) : null;
                PhonePlatform.PromptText = null;
                PhonePlatform.RecordChoice(choice, $"prompt: {a.Title} | {a.Message} | {a.Accept}/{a.Cancel}");
                PhonePlatform.Context.Post(_ => a.SetResult(choice.Answer), null);
            });
        }
    }
}
