/*
 * Declares one asynchronous query returning RecentActivity records for the given
 * ApiRequestContext.
 */
using MIVETIX.DataModels.Read;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface IRecentActivityModule : IApiAgreement
	{
		Task<IEnumerable<RecentActivity>> GetRecentActivity(ApiRequestContext context);
	}
}
