/*
 * Forwards two media requests to PerformRequest under "Huller/Media/<method>" routes. GetMedias
 * sends the context, the prior-year flag and a grower ID and expects a list of OtherMedia, while
 * GetImage identifies one item by a Guid and expects its content as a byte array.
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
    public class IMediaModule_impl : BaseApiModule, MIVETIX.Api.Huller.IMediaModule, IApiAgreement
    {
        ///<summary>
        ///GetMedias
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "isPriorYear">bool</param> 
        /// <param name= "growerID">int</param> 
        public Task<IEnumerable<OtherMedia>> GetMedias (ApiRequestContext context, bool isPriorYear, int growerID) {
            // Parameters are added in the order context, isPriorYear, growerID, the same order
            // ILoadModule_impl.GetLoads uses.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "isPriorYear", ParameterValue= isPriorYear});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<IEnumerable<OtherMedia>>("Huller/Media/GetMedias", allParameters) ;
        }

        ///<summary>
        ///GetImage
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "isPriorYear">bool</param> 
        /// <param name= "mediaID">Guid</param> 
        public Task<byte[]> GetImage (ApiRequestContext context, bool isPriorYear, System.Guid mediaID) {
            // There is no grower ID here; the item is chosen by mediaID together with isPriorYear.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "isPriorYear", ParameterValue= isPriorYear});
            // mediaID is a System.Guid, unlike the int IDs used elsewhere, and is stored in the
            // list unchanged.
            allParameters.Add(new ApiParameter{  ParameterName = "mediaID", ParameterValue= mediaID});
                return PerformRequest<byte[]>("Huller/Media/GetImage", allParameters) ;
        }
    }
}
