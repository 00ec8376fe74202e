/*
 * Holds the optional crop year filter passed to GetHullersByGrower.
 */
using System;

namespace MIVETIX.Api.Huller
{
	public class HullerInformationFilter
	{
		public Nullable<int> CropYear { get; set; }
	}
}
