// Stand-in for the parts of Xamarin.Essentials that hand a job to another app of the phone (mail,
// dialer, SMS, share sheet, launcher, browser, app settings). Here each request is handed to the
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

        /// <summary>What the app asked for: email, call, sms, share, open or browser.</summary>
        public string Kind { get; }

        public string Text { get; }

        public override string ToString() => $"[{Kind}] {Text}";
    }

    public static class Email
    {
        public static Task ComposeAsync() => ComposeAsync(new EmailMessage());

        public static Task ComposeAsync(string subject, string body, params string[] to) => ComposeAsync(new EmailMessage(subject, body, to));

        public static Task ComposeAsync(EmailMessage message) =>
            PhoneRequests.Hand("email", $"to: {string.Join(", ", message?.To ?? new List<string>())}; subject: {message?.Subject}; body: {message?.Body}");
    }

    public class EmailMessage
    {
        public EmailMessage()
        {
        }

        public EmailMessage(string subject, string body, params string[] to)
        {
            Subject = subject;
            Body = body;
            To = to?.ToList() ?? new List<string>();
        }

        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => PhoneRequests.Hand("call", number);
    }

    public static class Sms
    {
        public static Task ComposeAsync() => ComposeAsync(new SmsMessage());

        public static Task ComposeAsync(SmsMessage message) =>
            PhoneRequests.Hand("sms", $"to: {string.Join(", ", message?.Recipients ?? new List<string>())}; body: {message?.Body}");
    }

    public class SmsMessage
    {
        public SmsMessage()
        {
        }

        public SmsMessage(string body, string recipient)
        {
            Body = body;
            if (!string.IsNullOrWhiteSpace(recipient))
                Recipients.Add(recipient);
        }

        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients.AddRange(recipients ?? Enumerable.Empty<string>());
        }

        public string Body { get; set; }

        public List<string> Recipients { get; set; } = new List<string>();
    }

    public static class Share
    {
        public static Task RequestAsync(string text) => RequestAsync(new ShareTextRequest(text));

        public static Task RequestAsync(string text, string title) => RequestAsync(new ShareTextRequest(text, title));

        public static Task RequestAsync(ShareTextRequest request) =>
            PhoneRequests.Hand("share", $"title: {request.Title}; subject: {request.Subject}; text: {request.Text}; uri: {request.Uri}");
    }

    public class ShareTextRequest
    {
        public ShareTextRequest()
        {
        }

        public ShareTextRequest(string text) => Text = text;

        public ShareTextRequest(string text, string title)
        {
            Text = text;
            Title = title;
        }

        public string Title { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => PhoneRequests.Hand("open", uri);

        public static Task OpenAsync(Uri uri) => OpenAsync(uri?.ToString());
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(Uri uri) => OpenAsync(uri?.ToString());

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) => OpenAsync(uri?.ToString(), launchMode);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => PhoneRequests.Hand("browser", $"{uri} ({launchMode})");
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }
}
