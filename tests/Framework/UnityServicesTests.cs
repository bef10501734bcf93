using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DraneTro.Async;
using DraneTro.Unity;
using DraneTro.Unity.Diagnostics;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class UnityServicesTests : TestBase {
        static Future<string> Wait(Future<string> future) {
            for(int i = 0; i < 500 && !future.isCompleted; i++) {
                Thread.Sleep(10);
                Host.Step();
            }
            return future;
        }

        [Fact]
        public void GetStringGivesTheBodyOrAnHttpOrNetworkFailure() {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var url = $"http://127.0.0.1:{port}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(async () => {
                for(int i = 0; i < 2; i++) {
                    var context = await listener.GetContextAsync();
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/ok" ? 200 : 404;
                    context.Response.OutputStream.Write(new byte[] { (byte)'h', (byte)'i' });
                    context.Response.Close();
                }
            });

            Assert.Equal("hi", Wait(WebApi.GetString(url + "ok")).value);
            Assert.Equal(404, Assert.IsType<HttpWebException>(Wait(WebApi.GetString(url + "missing")).error).ResponseCode);
            listener.Stop();
            var failed = Wait(WebApi.GetString(url + "ok"));
            Assert.Equal(url + "ok", Assert.IsType<NetworkWebException>(failed.error).Url);
        }

        [Fact]
        public void NativeDialogCompletesWithThePressedButton() {
            var answer = NativeAlertDialog.Show("Quit", "Sure?", "Yes", "No");
            Frames(1);
            AndroidJavaObject.PressDialogButton("Negative");
            Assert.Equal(NativeAlertDialogButton.Negative, answer.value);
        }

        [Fact]
        public void OverlaysShowTheTwentyNewestMessagesAndTheFrameRate() {
            Console.Show();
            FPSCounter.Show();
            try {
                for(int i = 0; i < 25; i++)
                    Debug.Log("m" + i);
                Frames(6);
                Assert.Equal(Enumerable.Range(5, 20).Reverse().Select(i => "m" + i).Append("10 FPS (100ms)"), GUI.drawn);
            } finally {
                Console.Hide();
                FPSCounter.Hide();
            }
        }
    }
}
