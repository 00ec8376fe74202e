/*
 * Forwards the recent activity request: only the context is sent to PerformRequest under
 * "Huller/RecentActivity/GetRecentActivity", and the reply is typed as a list of RecentActivity.
 */
namespace GarsaLix.Implementations
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using MIVETIX.Api;
    using MIVETIX.Api.Huller;
    using MIVETIX.DataModels.Read;
    using static ApiProvider;
    /// <summary>
    /// Hidden from editor listings only; the attribute changes nothing at runtime.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IRecentActivityModule_impl : BaseApiModule, MIVETIX.Api.Huller.IRecentActivityModule, IApiAgreement
    {
        ///<summary>
        ///GetRecentActivity
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        public Task<IEnumerable<RecentActivity>> GetRecentActivity (ApiRequestContext context) {
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
                return PerformRequest<IEnumerable<RecentActivity>>("Huller/RecentActivity/GetRecentActivity", allParameters) ;
        }
    }
}
