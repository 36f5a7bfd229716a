// Stand-in for the parts of Xamarin.Essentials that hand a job to another app of the phone (mail,
// dialer, SMS, share sheet, app settings). Here each request is handed to the
// host: it is recorded in PhoneRequests and raised as PhoneRequests.Requested, for the Phone to
// print; without a listener it is written to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class PhoneRequests
    {
        static readonly List<PhoneRequest> requests = new List<PhoneRequest>();

        public static event EventHandler<PhoneRequest> Requested;

        /// <summary>Every request handed over so far, oldest first.</summary>
        public static IReadOnlyList<PhoneRequest> All
        {
            get { lock (requests) return requests.ToList(); }
        }

        internal static Task Hand(string kind, string text)
        {
            var request = new PhoneRequest(kind, text);
            lock (requests)
                requests.Add(request);
            var handler = Requested;
            if (handler != null)
                handler(null, request);
            else
                Console.WriteLine(request);
            return Task.CompletedTask;
        }
    }

    public class PhoneRequest : EventArgs
    {
        public PhoneRequest(string kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        /// <summary>What the app asked for: email, call, sms, share or settings.</summary>
        public string Kind { get; }

        public string Text { get; }

        public override string ToString() => $"[{Kind}] {Text}";
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message) =>
            PhoneRequests.Hand("email", $"to: {string.Join(", ", message?.To ?? new List<string>())}");
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => PhoneRequests.Hand("call", number);
    }

    public static class Sms
    {
        public static Task ComposeAsync(SmsMessage message) =>
            PhoneRequests.Hand("sms", $"to: {string.Join(", ", message?.Recipients ?? new List<string>())}; body: {message?.Body}");
    }

    public class SmsMessage
    {
        public SmsMessage(string body, string recipient)
        {
            Body = body;
            if (!string.IsNullOrWhiteSpace(recipient))
                Recipients.Add(recipient);
        }

        public string Body { get; set; }

        public List<string> Recipients { get; set; } = new List<string>();
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request) =>
            PhoneRequests.Hand("share", $"title: {request.Title}; text: {request.Text}");
    }

    public class ShareTextRequest
    {
        public ShareTextRequest(string text, string title)
        {
            Text = text;
            Title = title;
        }

        public string Title { get; set; }

        public string Text { get; set; }
    }
}
