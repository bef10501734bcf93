using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DraneTro.Async;
using DraneTro.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class WebTests : TestBase {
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
    }
}
