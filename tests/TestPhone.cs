using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Example;
using Platform;
using Rg.Plugins.Popup.Services;

// The platform stand-in and the app's statics are shared by the whole process: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class TestPhone
    {
        /// <summary>A phone with its own server, a settings file of its own and no popup left by an earlier test, on the start page.</summary>
        public static Phone Start()
        {
            Environment.SetEnvironmentVariable("DRATALIO_SETTINGS", Path.Combine(Path.GetTempPath(), "dratalio-test-" + Guid.NewGuid().ToString("N") + ".json"));
            PhonePlatform.Clear();
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(false);
            return Phone.Start();
        }

        /// <summary>Points the app's requests at its server, or at a closed port of this machine: the server can't be reached.</summary>
        public static void Reachable(Phone phone, bool reachable) =>
            HttpClient.DefaultProxy = new WebProxy(reachable ? phone.ServerUrl : "http://127.0.0.1:1");

        /// <summary>Runs the app's loop until the task of a direct call has its answer.</summary>
        public static T Run<T>(Task<T> task)
        {
            var clock = Stopwatch.StartNew();
            while (!task.IsCompleted && clock.ElapsedMilliseconds < 15000)
                PhonePlatform.RunUntilIdle();
            return task.GetAwaiter().GetResult();
        }
    }
}
