/*
 * Declares asynchronous run reads: a grower's runs, and the RunSetting, which needs only the
 * context.
 */
using MIVETIX.DataModels.Read;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface IRunModule : IApiAgreement
	{
		Task<IEnumerable<Run>> GetRuns(ApiRequestContext context, int growerID);
		Task<RunSetting> GetRunSetting(ApiRequestContext context);
	}
}
