/*
 * Declares asynchronous report calls: GetReports lists Report records for the context, and every
 * other member returns one report's content as a byte array. Each byte-array call takes the
 * context and a grower ID, so the same grower can be passed to any of them interchangeably.
 */
using MIVETIX.DataModels.Read;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface IReportModule : IApiAgreement
	{
		/// <summary>
		/// The only member that returns records instead of raw bytes, and the only one without a
		/// grower ID.
		/// </summary>
		Task<IEnumerable<Report>> GetReports(ApiRequestContext context);
		Task<byte[]> FieldTicketDeliveries(ApiRequestContext context, int growerID);
		Task<byte[]> GetDeliveryCommitmentSummary(ApiRequestContext context, int growerID);
		Task<byte[]> GetManifests(ApiRequestContext context, int growerID);
		Task<byte[]> GetUncommittedProduct(ApiRequestContext context, int growerID);
		Task<byte[]> GetTurnoutByRun(ApiRequestContext context, int growerID);
		Task<byte[]> GetTurnoutByGrowerFieldVariety(ApiRequestContext context, int growerID);
		Task<byte[]> GetCurrentStockpile(ApiRequestContext context, int growerID);
		/// <summary>
		/// The THC and Adj variants take exactly the same parameters as the plain turnout and run
		/// summary calls they parallel.
		/// </summary>
		Task<byte[]> GetTHCTurnoutByRun(ApiRequestContext context, int growerID);
		Task<byte[]> GetTHCTurnoutByGrowerFieldVariety(ApiRequestContext context, int growerID);
		Task<byte[]> CommitmentByHandler(ApiRequestContext context, int growerID);
		Task<byte[]> RunSummary(ApiRequestContext context, int growerID);
		Task<byte[]> StockpileHistory(ApiRequestContext context, int growerID);
		Task<byte[]> AdjTurnoutByRun(ApiRequestContext context, int growerID);
		Task<byte[]> AdjTurnoutByGrowerFieldVariety(ApiRequestContext context, int growerID);
		Task<byte[]> AdjRunSummary(ApiRequestContext context, int growerID);
		/// <summary>
		/// The only report call with a second key: the runID picks one run for the given grower.
		/// </summary>
		Task<byte[]> RunReport(ApiRequestContext context, int growerID, int runID);
	}
}
