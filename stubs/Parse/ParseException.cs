// Stand-in for the Parse SDK's ParseException: the error of a failed Parse task.
using System;

namespace Parse
{
	public class ParseException : Exception
	{
		/// <summary>The Parse error codes this stand-in gives.</summary>
		public enum ErrorCode
		{
			OtherCause = -1,
			ObjectNotFound = 101,
			UsernameMissing = 200,
			PasswordMissing = 201,
			UsernameTaken = 202,
		}

		public ParseException( ErrorCode code, string message ) : base( message )
		{
			Code = code;
		}

		public ErrorCode Code { get; private set; }
	}
}
