/*
 * Declares an asynchronous GrowerMenu lookup for one grower ID, current or prior year.
 */
using MIVETIX.DataModels.Read;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface IGrowerMenuModule : IApiAgreement
	{
		Task<GrowerMenu> GetGrowerMenu(ApiRequestContext context, int growerID, bool isPriorYear);
	}
}
