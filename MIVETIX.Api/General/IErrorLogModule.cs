/*
 * Declares one asynchronous call that submits an ErrorLog and returns a bool.
 */
using MIVETIX.DataModels.Read;
using System.Threading.Tasks;

namespace MIVETIX.Api.General
{
	public interface IErrorLogModule : IApiAgreement
	{
		Task<bool> LogError(ErrorLog log);
	}
}
