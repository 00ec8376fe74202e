namespace MIVETIX.Api
{
	/// <summary>
	/// Marker for the API's module interfaces: every module interface extends it, and
	/// ApiProvider.Get hands out only such modules.
	/// </summary>
	public interface IApiAgreement
	{
	}
}
