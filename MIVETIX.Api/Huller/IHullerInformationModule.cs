/*
 * Declares asynchronous huller queries keyed by ApiRequestContext: single-huller information, a
 * grower's hullers narrowed by HullerInformationFilter and an optional user ID, and the production
 * crop year.
 */
using MIVETIX.DataModels.Read;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface IHullerInformationModule : IApiAgreement
	{
		Task<HullerInformation> GetHullerInformation(ApiRequestContext context);
		Task<IEnumerable<HullerInformation>> GetHullersByGrower(ApiRequestContext context, HullerInformationFilter filter, int? userID = null);
		Task<int> GetProductionCropYear(ApiRequestContext context);
	}
}
