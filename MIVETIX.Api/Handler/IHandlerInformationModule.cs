/*
 * Declares one asynchronous query returning HandlerInformation records, with the ApiRequestContext
 * as its only input.
 */
using MIVETIX.DataModels.Read.Handler;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Handler
{
	public interface IHandlerInformationModule : IApiAgreement
	{
		Task<IEnumerable<HandlerInformation>> GetHandlersByGrower(ApiRequestContext context);
	}
}
