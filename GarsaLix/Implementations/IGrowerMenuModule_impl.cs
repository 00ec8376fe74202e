/*
 * Forwards the grower menu request: context, growerID and isPriorYear are packed as named
 * parameters and passed to PerformRequest under "Huller/GrowerMenu/GetGrowerMenu", and the reply
 * is typed as GrowerMenu.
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
    public class IGrowerMenuModule_impl : BaseApiModule, MIVETIX.Api.Huller.IGrowerMenuModule, IApiAgreement
    {
        ///<summary>
        ///GetGrowerMenu
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        /// <param name= "isPriorYear">bool</param> 
        public Task<GrowerMenu> GetGrowerMenu (ApiRequestContext context, int growerID, bool isPriorYear) {
            // The list follows the method's own parameter order: context, then growerID, then
            // isPriorYear.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
            // isPriorYear is added as a plain bool, with no lookup of Globals.IsPriorYear here;
            // the caller decides the value.
            allParameters.Add(new ApiParameter{  ParameterName = "isPriorYear", ParameterValue= isPriorYear});
                return PerformRequest<GrowerMenu>("Huller/GrowerMenu/GetGrowerMenu", allParameters) ;
        }
    }
}
