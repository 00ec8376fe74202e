/*
 * Wraps the Huller report endpoints. Each method puts its arguments into an ordered list of named
 * ApiParameter entries and forwards it to PerformRequest with a route of the form
 * "Huller/Report/<method name>". GetReports is the only one returning a typed list. Every other
 * method takes a growerID besides the context and returns the result as a byte array, and
 * RunReport also takes a runID. No method changes its inputs or the reply, so errors and empty
 * results are whatever PerformRequest produces.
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
    /// EditorBrowsable Never affects only editor listings, not compilation or behaviour.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IReportModule_impl : BaseApiModule, MIVETIX.Api.Huller.IReportModule, IApiAgreement
    {
        ///<summary>
        ///GetReports
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        public Task<IEnumerable<Report>> GetReports (ApiRequestContext context) {
            // Only the context is sent, and the reply is typed IEnumerable<Report>, so each item's
            // shape comes from the Report model.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
                return PerformRequest<IEnumerable<Report>>("Huller/Report/GetReports", allParameters) ;
        }

        ///<summary>
        ///FieldTicketDeliveries
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> FieldTicketDeliveries (ApiRequestContext context, int growerID) {
            // The route is a string literal, so renaming this method would leave the endpoint
            // "Huller/Report/FieldTicketDeliveries" unchanged; the two must be kept in step by
            // hand.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                // The byte array is returned exactly as PerformRequest yields it, with no length
                // or content check here.
                return PerformRequest<byte[]>("Huller/Report/FieldTicketDeliveries", allParameters) ;
        }

        ///<summary>
        ///GetDeliveryCommitmentSummary
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetDeliveryCommitmentSummary (ApiRequestContext context, int growerID) {
            // Same two arguments as FieldTicketDeliveries; the two differ only in route.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetDeliveryCommitmentSummary", allParameters) ;
        }

        ///<summary>
        ///GetManifests
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetManifests (ApiRequestContext context, int growerID) {
            // growerID is boxed into ParameterValue as an int and stored under the name
            // "growerID", the same key every grower-scoped report here uses.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetManifests", allParameters) ;
        }

        ///<summary>
        ///GetUncommittedProduct
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetUncommittedProduct (ApiRequestContext context, int growerID) {
            // No prior-year flag is sent by any report method, unlike the load and media calls, so
            // the year scope is not chosen here.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetUncommittedProduct", allParameters) ;
        }

        ///<summary>
        ///GetTurnoutByRun
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetTurnoutByRun (ApiRequestContext context, int growerID) {
            // One of three by-run turnout variants, alongside GetTHCTurnoutByRun and
            // AdjTurnoutByRun. All three send context and growerID and differ only in route.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetTurnoutByRun", allParameters) ;
        }

        ///<summary>
        ///GetTurnoutByGrowerFieldVariety
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetTurnoutByGrowerFieldVariety (ApiRequestContext context, int growerID) {
            // One of three grower-field-variety turnout variants, alongside the THC and Adj
            // versions below, with identical parameters and different routes.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetTurnoutByGrowerFieldVariety", allParameters) ;
        }

        ///<summary>
        ///GetCurrentStockpile
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetCurrentStockpile (ApiRequestContext context, int growerID) {
            // Differs from StockpileHistory only in its route; both send context and growerID and
            // return bytes.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetCurrentStockpile", allParameters) ;
        }

        ///<summary>
        ///GetTHCTurnoutByRun
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetTHCTurnoutByRun (ApiRequestContext context, int growerID) {
            // THC counterpart of GetTurnoutByRun; the list is built the same way and only the
            // route string changes.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetTHCTurnoutByRun", allParameters) ;
        }

        ///<summary>
        ///GetTHCTurnoutByGrowerFieldVariety
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> GetTHCTurnoutByGrowerFieldVariety (ApiRequestContext context, int growerID) {
            // THC counterpart of GetTurnoutByGrowerFieldVariety, with the same two parameters in
            // the same order.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/GetTHCTurnoutByGrowerFieldVariety", allParameters) ;
        }

        ///<summary>
        ///CommitmentByHandler
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> CommitmentByHandler (ApiRequestContext context, int growerID) {
            // No handler ID is passed as a separate parameter; only context and growerID are sent.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/CommitmentByHandler", allParameters) ;
        }

        ///<summary>
        ///RunSummary
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> RunSummary (ApiRequestContext context, int growerID) {
            // Pairs with AdjRunSummary: same arguments, different route.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/RunSummary", allParameters) ;
        }

        ///<summary>
        ///StockpileHistory
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> StockpileHistory (ApiRequestContext context, int growerID) {
            // Sends the same context and growerID pair as GetCurrentStockpile to its own route.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/StockpileHistory", allParameters) ;
        }

        ///<summary>
        ///AdjTurnoutByRun
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> AdjTurnoutByRun (ApiRequestContext context, int growerID) {
            // Adj counterpart of GetTurnoutByRun and GetTHCTurnoutByRun, sharing their
            // two-parameter list.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/AdjTurnoutByRun", allParameters) ;
        }

        ///<summary>
        ///AdjTurnoutByGrowerFieldVariety
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> AdjTurnoutByGrowerFieldVariety (ApiRequestContext context, int growerID) {
            // Adj counterpart of the grower-field-variety turnout reports; the route string is the
            // only difference.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/AdjTurnoutByGrowerFieldVariety", allParameters) ;
        }

        ///<summary>
        ///AdjRunSummary
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        public Task<byte[]> AdjRunSummary (ApiRequestContext context, int growerID) {
            // Route "Huller/Report/AdjRunSummary" mirrors RunSummary, with identical parameters.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
                return PerformRequest<byte[]>("Huller/Report/AdjRunSummary", allParameters) ;
        }

        ///<summary>
        ///RunReport
        ///</summary>
        /// <param name= "context">ApiRequestContext</param> 
        /// <param name= "growerID">int</param> 
        /// <param name= "runID">int</param> 
        public Task<byte[]> RunReport (ApiRequestContext context, int growerID, int runID) {
            // This is the only report method with a third parameter: runID is appended after
            // growerID, making the list context, growerID, runID.
            List<ApiParameter> allParameters = new List<ApiParameter>();
            allParameters.Add(new ApiParameter{  ParameterName = "context", ParameterValue= context});
            allParameters.Add(new ApiParameter{  ParameterName = "growerID", ParameterValue= growerID});
            allParameters.Add(new ApiParameter{  ParameterName = "runID", ParameterValue= runID});
                return PerformRequest<byte[]>("Huller/Report/RunReport", allParameters) ;
        }
    }
}
