/*
 * Forwards two load requests to PerformRequest under "Huller/Load/<method>" routes. GetLoads sends
 * the context, the prior-year flag and a grower ID and expects a list of Load, while
 * InsertFieldTicketMediaRequest sends a field ticket ID and expects a bool reply.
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
    public class ILoadModule_impl : BaseApiModule, MIVETIX.Api.Huller.ILoadModule, IApiAgreement
    {
        ///<summary>
        ///GetLoads
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "isPriorYear">bool</param> 
        /// <param name= "growerID">int</param> 
        public Task<IEnumerable<Load>> GetLoads (ApiRequestContext context, bool isPriorYear, int growerID) {
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            // The order here is isPriorYear then growerID, the reverse of the order GetGrowerMenu
            // uses.
            allParameters.Add(new ApiParameter{  ParameterName = "isPriorYear", ParameterValue= isPriorYear});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<IEnumerable<Load>>("Huller/Load/GetLoads", allParameters) ;
        }

        ///<summary>
        ///InsertFieldTicketMediaRequest
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "fieldTicketID">int</param> 
        public Task<bool> InsertFieldTicketMediaRequest (ApiRequestContext context, int fieldTicketID) {
            // fieldTicketID is the only argument besides context. Nothing is checked locally, so a
            // zero or negative ID is sent as is.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "fieldTicketID", ParameterValue= fieldTicketID});
                // The bool is whatever PerformRequest decodes from the reply; this method adds no
                // meaning to it.
                return PerformRequest<bool>("Huller/Load/InsertFieldTicketMediaRequest", allParameters) ;
        }
    }
}
