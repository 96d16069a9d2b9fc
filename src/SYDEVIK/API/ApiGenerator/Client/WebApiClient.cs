/*
 * Base HTTP client that sends JSON to endpoints built from RestUrl plus a method name, which
 * defaults to the calling member's name through CallerMemberName. The asynchronous calls go
 * through HttpClient, then the inner PostAsync or GetAsync, then Validate, which maps status codes
 * to body text or to a ConnectionException. The synchronous ExecuteMethod uses HttpWebRequest
 * instead and skips Validate. GET calls turn the public properties of a parameter object into a
 * query string. The key given to the first constructor is sent as an "sid" header: through the
 * HttpClient defaults, and added again on each HttpWebRequest.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace SYDEVIK.API.ApiGenerator.Client;

/// <summary>
/// Wraps transport and HTTP status failures. The WebException overload supplies a generic
/// connection message.
/// </summary>
[System.Serializable]
public class ConnectionException : System.Exception
{
    public ConnectionException(Exception ex, string message) : base(message, ex)
    {
    }
    public ConnectionException(WebException ex) : base("There is a problem with the connection", ex)
    {
    }

    public ConnectionException(string message) : base(message)
    {
    }
}

public abstract class WebApiClient : IDisposable
{

    /// <summary>
    /// Reads the body before checking the status, so the text is available both on success and for
    /// the BadRequest error payload. 200 and 204 return the body. 400 expects JSON with an Errors
    /// array and shows only its first entry. 500 and any other code become a ConnectionException;
    /// for other codes the message includes the status name, e.g. "Communication Error Occured
    /// NotFound".
    /// </summary>
    async Task<string> Validate(HttpResponseMessage response)
    {
        var content = await response.Content.ReadAsStringAsync();
        switch (response.StatusCode)
        {
            case System.Net.HttpStatusCode.OK:
            case System.Net.HttpStatusCode.NoContent:
                {
                    return content;
                }
            case System.Net.HttpStatusCode.BadRequest:
                {
                    var msg = Deserialize<ValidationErrors>(content);
                    throw new ConnectionException(msg.Errors[0]);
                }
            case System.Net.HttpStatusCode.InternalServerError:
                {
                    throw new ConnectionException("Server error occured");
                }
            default:
                {
                    throw new ConnectionException("Communication Error Occured " + response.StatusCode);
                }
        }
    }

    #region Properties

    /// <summary>
    /// Base address that endpoint paths are appended to. GET adds "/method?query" and POST adds
    /// "/method/".
    /// </summary>
    public string RestUrl { get; set; }
    public HttpClient Client { get; protected set; }
    /// <summary>
    /// Kept apart from the default headers because ExecuteMethod builds HttpWebRequest objects,
    /// which do not share HttpClient's headers.
    /// </summary>
    string sid { get; set; }
    #endregion

    #region .ctor

    /// <summary>
    /// Builds its own handler so that certificate checking can be set. The callback accepts a
    /// server certificate only when the platform reports no SSL policy errors. The timeout is 30
    /// seconds, and the key becomes a default "sid" header.
    /// </summary>
    protected WebApiClient(string rootUrl, string sidkey)
    {

        HttpClientHandler httpClientHandler = new HttpClientHandler();
        httpClientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
        httpClientHandler.ServerCertificateCustomValidationCallback =
    (HttpRequestMessage httpRequestMessage, X509Certificate2 cert, X509Chain certChain, SslPolicyErrors policyErrors) =>
    {
        return policyErrors == SslPolicyErrors.None;
    };

        this.sid = sidkey;
        Client = new HttpClient(httpClientHandler);
        RestUrl = rootUrl;
        Client.Timeout = new TimeSpan(0, 0, 30);
        Client.DefaultRequestHeaders.Add("sid", sidkey);
    }

    /// <summary>
    /// Uses a handler supplied by the caller instead of the certificate-checking one. No sid header
    /// is added here.
    /// </summary>
    protected WebApiClient(string rootUrl, HttpMessageHandler handler)
    {
        Client = new HttpClient(handler);
        RestUrl = rootUrl;
        Client.Timeout = new TimeSpan(0, 0, 30);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The response body is still run through Validate, so error statuses throw, but a successful
    /// body is discarded.
    /// </summary>
    protected async Task ExecuteMethodAsync(object parameter = null, [CallerMemberName] string method = "")
    {
        try
        {
            await PostAsync(parameter, method);
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }

    /// <summary>
    /// An empty body, such as from a 204, yields default(T) instead of a JSON parse error. That is
    /// null for reference types and false for bool.
    /// </summary>
    protected async Task<T> ExecuteMethodAsync<T>(object parameter = null, [CallerMemberName] string method = "")
    {
        try
        {

            var result = await PostAsync(parameter, method);
            return string.IsNullOrEmpty(result) ? default : Deserialize<T>(result);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    /// <summary>
    /// Synchronous path used by the authorisation client. It posts the serialized parameter with a
    /// 15 second timeout (the HttpClient paths use 30) and parses the whole body as T. Validate is
    /// not called, so error statuses surface as a WebException from GetResponse rather than as a
    /// ConnectionException, and an empty body is not turned into default.
    /// </summary>
    protected T ExecuteMethod<T>(object parameter = null, [CallerMemberName] string method = "")
    {
        var web = WebRequest.CreateHttp(RestUrl + "/" + method + "/");
        web.Method = "POST";
        web.Timeout = 15000;
        web.ContentType = "application/json";
        web.Headers.Add("sid", this.sid);
        // A null parameter serializes to the JSON literal null.
        var data = JsonSerializer.Serialize(parameter);
        var byteData = System.Text.Encoding.UTF8.GetBytes(data);
        // The body is written to the request stream before GetResponse sends the request and reads
        // the reply.
        using var stream = web.GetRequestStream();
        stream.Write(byteData, 0, byteData.Length);
        using var result = web.GetResponse();
        using var responseStream = result.GetResponseStream();
        // Copies the whole response into memory so it can be decoded as UTF-8 in one step.
        var memoryStream = new MemoryStream();
        responseStream.CopyTo(memoryStream);
        byteData = memoryStream.ToArray();
        data = System.Text.Encoding.UTF8.GetString(byteData);
        return JsonSerializer.Deserialize<T>(data);
    }
    /// <summary>
    /// Each public property of the parameter becomes a query pair, formatted through string
    /// interpolation: a null value becomes empty and other values use ToString(). For new { id = 5,
    /// name = "a b" } the path is "/method?id=5&amp;name=a+b".
    /// </summary>
    protected async Task<T> ExecuteGETMethod<T>(object parameter = null, [CallerMemberName] string method = "")
    {
        string urlParams = "";

        // ParseQueryString on an empty string gives a collection whose ToString() writes
        // URL-encoded key=value pairs joined by "&".
        NameValueCollection query = HttpUtility.ParseQueryString(string.Empty);

        if (parameter != null)
        {
            Type type = parameter.GetType();
            System.Reflection.PropertyInfo[] properties = type.GetProperties();
            foreach (var item in properties)
            {
                var value = $"{item.GetValue(parameter)}";
                query[item.Name] = value;
            }
        }

        urlParams = query.ToString();
        // No "?" is added when there is no parameter or it has no properties.
        if (urlParams != "")
        {
            urlParams = "?" + urlParams;
        }

        // Unlike the POST path, no trailing slash is appended.
        var response = await GetAsync("/" + method + urlParams);
        var content = await Validate(response);
        return string.IsNullOrEmpty(content) ? default : Deserialize<T>(content);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Builds the POST URL with a trailing slash and a JSON body, then passes the response to
    /// Validate, so callers only ever receive the body text of a successful response.
    /// </summary>
    async Task<string> PostAsync(object parameter = null, string method = "")
    {
        try
        {
            var response = await PostAsync(RestUrl + "/" + method + "/",
                new StringContent(Serialize(parameter), Encoding.UTF8, "application/json"));
            return await Validate(response);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion
    #region Protected Methods
    /// <summary>
    /// Turns TimeoutException and WebException statuses into a ConnectionException with a readable
    /// message. Any other exception propagates unchanged.
    /// </summary>
    protected async Task<HttpResponseMessage> GetAsync(string urlParams = "")
    {
        try
        {
            return await Client.GetAsync(RestUrl + urlParams);
        }
        catch (System.TimeoutException tx)
        {
            throw new ConnectionException(tx, "Operation timedout");
        }
        catch (WebException ex)
        {
            switch (ex.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                    throw new ConnectionException(ex, "Connection problems, please verify your connection settings");
                case WebExceptionStatus.ConnectFailure:
                    throw new ConnectionException(ex, "Failed to make a connection to the server");
                default:
                    throw new ConnectionException(ex);
            }
        }
    }

    /// <summary>
    /// ServicePointManager settings are process-wide, so setting them here before every send
    /// affects other ServicePointManager-based requests in the process. Client.Timeout is set back
    /// to 30 seconds whenever it differs.
    /// </summary>
    async Task<HttpResponseMessage> PostAsync(string url, HttpContent content)
    {
        try
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                   | SecurityProtocolType.Tls11
                                                   | SecurityProtocolType.Tls12;
            if (Client.Timeout != new TimeSpan(0, 0, 30))
                Client.Timeout = new TimeSpan(0, 0, 30);
            return await Client.PostAsync(url, content);
        }
        catch (System.TimeoutException tx)
        {
            throw new ConnectionException(tx, "Operation timedout");
        }
        catch (WebException ex)
        {
            switch (ex.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                    throw new ConnectionException(ex, "Connection problems, please verify your connection settings");
                case WebExceptionStatus.ConnectFailure:
                    throw new ConnectionException(ex, "Failed to make a connection to the server");
                default:
                    throw new ConnectionException(ex);
            }
        }
    }

    /// <summary>
    /// Disposes the HttpClient. The instance cannot send requests afterwards.
    /// </summary>
    public void Dispose()
    {
        Client?.Dispose();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// JSON helpers that use the default System.Text.Json options, so property names are matched
    /// case-sensitively.
    /// </summary>
    protected T Deserialize<T>(string json)
    {
        return JsonSerializer.Deserialize<T>(json);
    }

    protected string Serialize<T>(T model)
    {
        return JsonSerializer.Serialize(model);
    }
    #endregion
}
/// <summary>
/// Shape of the BadRequest body that Validate reads.
/// </summary>
public class ValidationErrors
{
    public string[] Errors { get; set; }
}
