/*
 * Declares one asynchronous query returning grower field delivery assignments, selected only by
 * the given ApiRequestContext.
 */
using MIVETIX.DataModels.Read;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface IGrowerFieldAssignmentModule : IApiAgreement
	{
		Task<IEnumerable<GrowerFieldDeliveryAsignment>> GetGrowerFieldDeliveryAssignments(ApiRequestContext context);
	}
}
