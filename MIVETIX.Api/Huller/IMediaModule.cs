/*
 * Declares asynchronous media reads: a grower's OtherMedia list and a single image's bytes looked
 * up by Guid, each for the current or prior year.
 */
using MIVETIX.DataModels.Read;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIVETIX.Api.Huller
{
	public interface IMediaModule : IApiAgreement
	{
		Task<IEnumerable<OtherMedia>> GetMedias(ApiRequestContext context, bool isPriorYear, int growerID);
		Task<byte[]> GetImage(ApiRequestContext context, bool isPriorYear, Guid mediaID);
	}
}
