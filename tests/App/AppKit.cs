using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Edge.Services;
using LaserTag.Actor;
using LaserTag.Actor.UI.Menu;
using LaserTag.Actor.UI.Menu.Panels;
using LaserTag.Edge.Domain;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace Tests.App
{
    // Starts the app as the player does (the Menu through UIManager) on the shipped data folder, with the saved model in a
    // folder of its own, and pumps the loop.
    public static class AppKit
    {
        public const string Key = "ABCD1234-EFGH-5678-IJKL-9012MNOP3456";

        public static string NewModelFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "lasertag-app-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static void Boot(string modelFolder, [CallerFilePath] string source = "")
        {
            PlayerLoop.Reset();
            // Singletons asked for by others' OnDestroy during the reset outlive it: the next start makes its own.
            foreach (var type in typeof(AppModel).Assembly.GetTypes().Concat(typeof(UIManager).Assembly.GetTypes()))
                for (var t = type; t != null; t = t.BaseType)
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MonoSingleton<>) && !type.IsAbstract)
                        t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Debug.WriteToConsole = false;
            Application.Configure(Path.Combine(Path.GetDirectoryName(source), "../../003_LaserTag/Assets"), modelFolder);
        }

        public static MenuSceneController StartMenu(string modelFolder)
        {
            Boot(modelFolder);
            UIManager.Load(typeof(MenuSceneController));
            PlayerLoop.Tick(0.02f);
            var menu = (MenuSceneController) UIManager.CurrentSceneController;
            Pump(() => menu.StateMachine.State != null);
            // A touch comes frames after the screen shows: what the start made meanwhile has started too.
            for (var i = 0; i < 3; i++) PlayerLoop.Tick(0.02f);
            return menu;
        }

        public static void Pump(Func<bool> until, float seconds = 10)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!until())
            {
                if (DateTime.Now > end) throw new TimeoutException("The app did not get there.");
                PlayerLoop.Tick(0.02f);
                Thread.Sleep(5);
            }
        }

        public static PanelActivateLicense Panel(MenuSceneController menu)
        {
            return menu.View.TabNavigator.GetView<PanelActivateLicense>();
        }

        // As an earlier activation would have stored it: through the app's own model and licence service.
        public static void StoreLicense(DateTime expireAt, string macAddress = null)
        {
            var license = new LicenseInfo { IssuedTo = "Tester", Key = Key, HostCount = 1, ExpireAt = expireAt, Type = LicenseType.EnemyApp };
            AppModel.Instance.LicenseData.Use(license, macAddress ?? LicenseService.GetMacAddress());
            AppModel.Instance.Save();
        }

        public static string ModelFile(string modelFolder)
        {
            return Path.Combine(modelFolder, "model.json");
        }
    }

    // A licence server that refuses, on the endpoint of the shipped global-server-config: GET answers 501, every POST a
    // FAIL message. Records each POST's parameters in order.
    public sealed class RefusingLicenseServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _fail;
        public readonly List<string[]> Posts = new List<string[]>();

        public RefusingLicenseServer(string fail = "Access denied.")
        {
            _fail = fail;
            _listener.Prefixes.Add("http://127.0.0.1:27080/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var context = _listener.GetContext();
                    if (context.Request.HttpMethod == "POST")
                    {
                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        lock (Posts) Posts.Add(body.Split('&').Select(p => WebUtility.UrlDecode(p.Split('=')[0]) + "=" + WebUtility.UrlDecode(p.Split('=')[1])).ToArray());
                        var bytes = Encoding.Unicode.GetBytes("{\"FAIL\":\"" + _fail + "\"}");
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 501;
                    }
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
