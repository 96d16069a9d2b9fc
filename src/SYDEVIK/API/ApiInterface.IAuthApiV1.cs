/*
 * Authorisation client whose two calls post a model synchronously to
 * "<url>/api/v1.0/AuthApi/<method>/" and parse the reply.
 */
using SYDEVIK.API.ApiGenerator.Client;

namespace SYDEVIK.API
{
    public interface IAuthApiV1ApiClient
    {
        //Authorize
        LicenceKey Authorize(AuthorizeModel datamodel);
        bool SetProperty(SetPropertyModel model);
    }
    public class AuthApiV1ApiClient : WebApiClient, IAuthApiV1ApiClient
    {
        /// <summary>
        /// The fixed path segment is added here, so callers pass only the server root.
        /// </summary>
        public AuthApiV1ApiClient(string url, string api) : base(url + @"/api/v1.0" + "/AuthApi", api)
        {
        }

        public LicenceKey Authorize(AuthorizeModel datamodel)
        {
            // nameof passes the endpoint name explicitly instead of relying on CallerMemberName.
            return ExecuteMethod<LicenceKey>(datamodel, nameof(Authorize));
        }

        public bool SetProperty(SetPropertyModel model)
        {
            return ExecuteMethod<bool>(model, nameof(SetProperty));
        }
    }
}
