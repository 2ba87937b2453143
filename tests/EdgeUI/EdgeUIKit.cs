/*
 * Helpers for the Edge UI tests. They point the Edge config's client port at the loopback server,
 * find named children, and open the Edge pop-up from a scene's toggle. They also type an address
 * and press Connect, let the loopback Edge accept and answer, read the toggle's state text, and
 * count the handlers on the Wi-Fi adapter's NotificationReceived.
 */
using System.Linq;
using System.Reflection;
using LaserTag.Actor;
using LaserTag.Actor.Edge.WiFi;
using LaserTag.Actor.UI.Components;
using LaserTag.Actor.UI.PopUps.ConnectToEdge;
using SyroLio.Core;
using SyroLio.UI;
using Tests.EdgeClient;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.EdgeUI
{
    // The Edge pop-up and the Edge config's port pointed at a loopback Edge, as the Edge config file would set it.
    static class EdgeUIKit
    {
        public static void PointEdgeAt(int port)
        {
            // Sets the field on the AppConfig.Edge instance by reflection, so later connections
            // use this port until it is set back.
            typeof(LaserTag.Actor.Configs.EdgeConfig).GetField("ClientConnectionPort").SetValue(AppConfig.Edge, port);
        }

        public static T Child<T>(Component root, string name) where T : Component
        {
            // Includes inactive children. When several share the name, the last one in
            // GetComponentsInChildren order is taken, and none found throws.
            return root.GetComponentsInChildren<T>(true).Last(c => c.name == name);
        }

        public static ConnectToEdgePopUpController OpenPopUp(EdgeConnectionToogleButton toggle)
        {
            toggle.Button.Press();
            // One frame lets the pop-up open; the most recently opened pop-up of that type is
            // returned.
            PlayerLoop.Tick(0.02f);
            return UIManager.PopUps.OfType<ConnectToEdgePopUpController>().Last();
        }

        // Types the address and presses Connect.
        public static void Connect(ConnectToEdgePopUpController popUp, string address)
        {
            // EndEdit commits the address as if the user had finished typing.
            Child<InputField>(popUp, "InptIp").EndEdit(address);
            Child<Button>(popUp, "BtnConnect").Press();
            PlayerLoop.Tick(0.02f);
        }

        // The loopback Edge takes the connection and ends the handshake.
        public static void Accept(LoopbackEdge edge, string answer = "{\"Type\":\"CONNECTED\",\"Id\":\"1\"}")
        {
            // Send writes through the accepted socket, so it waits for the connection first.
            edge.Until(() => edge.Connected, "the connection");
            // By default the answer is a CONNECTED message, which ends the handshake.
            edge.Send(answer);
        }

        public static string Toggle(EdgeConnectionToogleButton toggle)
        {
            return Child<Text>(toggle, "_txtState").text;
        }

        public static int AdapterListeners()
        {
            var field = typeof(WiFiClientAdapter).GetField("NotificationReceived", BindingFlags.NonPublic | BindingFlags.Instance);
            var handlers = (System.Delegate)field.GetValue(MonoSingleton<WiFiClientAdapter>.Instance);
            // The event's backing field is null when nothing is subscribed, which counts as zero
            // listeners.
            return null == handlers ? 0 : handlers.GetInvocationList().Length;
        }
    }
}
