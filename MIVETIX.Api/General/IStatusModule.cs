/*
 * Declares three asynchronous Boolean status checks: portal-wide, per huller ID and per handler
 * ID.
 */
using MIVETIX.DataModels.Read;
using System;
using System.Threading.Tasks;

namespace MIVETIX.Api.General
{
	public interface IStatusModule : IApiAgreement
	{
		Task<Boolean> GetPortalStatus();
		Task<Boolean> GetHullerMaintenanceStatus(int hullerID);
		Task<Boolean> GetHandlerMaintenanceStatus(int handlerID);
	}
}
