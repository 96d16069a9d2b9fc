/*
 * Concrete client that passes a server address and key straight to the authorisation client.
 */
using SYDEVIK.API.ApiGenerator.Client;

namespace SYDEVIK.API;

public class ApiClient : AuthApiV1ApiClient
{
    public ApiClient(string url, string key) : base(url, key)
    {
    }
}
