/*
 * Exception that pairs an error message with the HTTP status code of a failed API response.
 */
using System;
using System.Net;

namespace GarsaLix.ViewModels
{
    public class ApiResponseException : Exception
    {
        public HttpStatusCode StatusCode { get; }

        public ApiResponseException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }
    }
}
