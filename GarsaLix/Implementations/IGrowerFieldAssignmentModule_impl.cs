/*
 * Forwards the grower field delivery assignment request: the context is wrapped as the only named
 * parameter and passed to PerformRequest under route
 * "Huller/GrowerFieldAssignment/GetGrowerFieldDeliveryAssignments", and its typed result is
 * returned as is.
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
    /// EditorBrowsable Never only hides the class from editor listings; it still compiles and runs
    /// normally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IGrowerFieldAssignmentModule_impl : BaseApiModule, MIVETIX.Api.Huller.IGrowerFieldAssignmentModule, IApiAgreement
    {
        ///<summary>
        ///GetGrowerFieldDeliveryAssignments
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        public Task<IEnumerable<GrowerFieldDeliveryAsignment>> GetGrowerFieldDeliveryAssignments (ApiRequestContext context) {
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
                return PerformRequest<IEnumerable<GrowerFieldDeliveryAsignment>>("Huller/GrowerFieldAssignment/GetGrowerFieldDeliveryAssignments", allParameters) ;
        }
    }
}
