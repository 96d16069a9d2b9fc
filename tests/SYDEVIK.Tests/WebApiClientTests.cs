/*
 * Checks that one WebApiClient subclass can make the same call twice. A local handler answers
 * every request with 200 and the body "true", and each call must read that body as true.
 */
using System.Net;
using SYDEVIK.API.ApiGenerator.Client;
using Xunit;

namespace SYDEVIK.Tests
{
    public class WebApiClientTests
    {
        class OkHandler : HttpMessageHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("true") });
            }
        }

        class Client : WebApiClient
        {
            /// <summary>
            /// The handler replaces the network, so the base address is never contacted.
            /// </summary>
            public Client() : base("http://localhost/api", new OkHandler())
            {
            }

            public Task<bool> SetProperty() => ExecuteMethodAsync<bool>();
        }

        [Fact]
        public async Task OneClientPostsMoreThanOnce()
        {
            using var client = new Client();
            Assert.True(await client.SetProperty());
            // The repeat call is the point: a single client instance must serve more than one
            // request.
            Assert.True(await client.SetProperty());
        }
    }
}
