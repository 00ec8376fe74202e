/*
 * Declares asynchronous lookups driven by an ApiRequestContext; the huller-link query also accepts
 * an optional user ID, null by default.
 */
using MIVETIX.DataModels.Read;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.General
{
	public interface IUserModule : IApiAgreement
	{
		Task<IEnumerable<UserGrowerWebLink>> GetUserAllHullerOnlineLinks(ApiRequestContext context, int? userID = null);
		Task<IEnumerable<HullerInformation>> GetAllHullers(ApiRequestContext context);
	}
}
