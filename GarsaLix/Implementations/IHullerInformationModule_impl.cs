/*
 * Forwards three huller information requests to PerformRequest, each under a
 * "Huller/HullerInformation/<method>" route. Every method packs its arguments, starting with the
 * request context, into a named parameter list and returns the typed result unchanged: a single
 * HullerInformation, a list of them filtered by grower, or a plain int.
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
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IHullerInformationModule_impl : BaseApiModule, MIVETIX.Api.Huller.IHullerInformationModule, IApiAgreement
    {
        ///<summary>
        ///GetHullerInformation
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        public Task<HullerInformation> GetHullerInformation (ApiRequestContext context) {
            // Only the context is sent, so which huller is described depends on what the context
            // carries.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
                return PerformRequest<HullerInformation>("Huller/HullerInformation/GetHullerInformation", allParameters) ;
        }

        ///<summary>
        ///GetHullersByGrower
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "filter">HullerInformationFilter</param> 
        /// <param name= "userID">int?</param> 
        public Task<IEnumerable<HullerInformation>> GetHullersByGrower (ApiRequestContext context, HullerInformationFilter filter, int? userID) {
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "filter", ParameterValue= filter});
            // userID is an int?, so a null value is placed in the list as is rather than left out.
            allParameters.Add(new ApiParameter{  ParameterName = "userID", ParameterValue= userID});
                return PerformRequest<IEnumerable<HullerInformation>>("Huller/HullerInformation/GetHullersByGrower", allParameters) ;
        }

        ///<summary>
        ///GetProductionCropYear
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        public Task<int> GetProductionCropYear (ApiRequestContext context) {
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
                // Unlike the other two methods, the reply here is a plain int rather than a
                // HullerInformation model.
                return PerformRequest<int>("Huller/HullerInformation/GetProductionCropYear", allParameters) ;
        }
    }
}
