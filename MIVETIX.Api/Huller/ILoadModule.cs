/*
 * Declares asynchronous calls to list a grower's loads, for the current or prior year, and to
 * insert a media request for one field ticket.
 */
using MIVETIX.DataModels.Read;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface ILoadModule : IApiAgreement
	{
		Task<IEnumerable<Load>> GetLoads(ApiRequestContext context, bool isPriorYear, int growerID);
		Task<bool> InsertFieldTicketMediaRequest(ApiRequestContext context, int fieldTicketID);


	}
}
