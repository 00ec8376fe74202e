using System;

namespace MIVETIX.Api
{
	/// <summary>
	/// Context for API requests
	/// </summary>
	public class ApiRequestContext
	{
		/// <summary>
		/// Null leaves the handler or huller unset in the context; each is a nullable int rather
		/// than zero.
		/// </summary>
		public int? HandlerID { get; set; }
		public int? HullerID { get; set; }

		/// <summary>
		/// Crop Year of context
		/// </summary>
		public int? CropYear { get; set; }
	}

	/// <summary>
	/// Describes the caller of a request; the caller fields hold the call site's file, member and
	/// line.
	/// </summary>
	public class RequestInfo
	{
		/// <summary>
		/// Calling module
		/// </summary>
		public string Module { get; set; }

		/// <summary>
		/// Version of calling module
		/// </summary>
		public Version ModuleVersion { get; set; }

		/// <summary>
		/// Machine name of calling device
		/// </summary>
		public string MachineName { get; set; }

		/// <summary>
		/// File path from where the request was called
		/// </summary>
		public string CallerFilePath { get; set; }

		/// <summary>
		/// Method name from where the request was called
		/// </summary>
		public string CallerMemberName { get; set; }

		/// <summary>
		/// Line number from where the request was called
		/// </summary>
		public int CallerLineNumber { get; set; }
	}
}
