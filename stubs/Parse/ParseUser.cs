// Stand-in for the Parse SDK's ParseUser: accounts of the game's server, kept in memory for the run.
// Sign-up refuses a taken name; log-in checks the password.
using System.Collections.Generic;
using UnityEngine;

namespace Parse
{
	public class ParseUser : ParseObject
	{
		static Dictionary<string, ParseUser> s_Users = new Dictionary<string, ParseUser>();

		public ParseUser() : base( "_User" )
		{
		}

		public string Username { get; set; }
		public string Password { get; set; }
		public string Email { get; set; }

		public static ParseUser CurrentUser { get; private set; }

		/// <summary>Keeps the account and signs it in; faulted when the name or password is empty or the name is taken.</summary>
		public ParseTask SignUpAsync()
		{
			ParseException error = null;
			if( string.IsNullOrEmpty( Username ) )
			{
				error = new ParseException( ParseException.ErrorCode.UsernameMissing, "a username is needed" );
			}
			else if( string.IsNullOrEmpty( Password ) )
			{
				error = new ParseException( ParseException.ErrorCode.PasswordMissing, "a password is needed" );
			}
			else if( s_Users.ContainsKey( Username ) )
			{
				error = new ParseException( ParseException.ErrorCode.UsernameTaken, "username " + Username + " already taken" );
			}
			if( error != null )
			{
				Debug.Log( "Parse: sign-up refused: " + error.Message );
				return ParseTask.Done( error );
			}
			ObjectId = "u" + ( s_Users.Count + 1 );
			UpdatedAt = System.DateTime.UtcNow;
			s_Users[Username] = this;
			CurrentUser = this;
			Debug.Log( "Parse: signed up " + Username );
			return ParseTask.Done();
		}

		/// <summary>Signs in the account; faulted with ObjectNotFound for an unknown name or a wrong password.</summary>
		public static ParseTask<ParseUser> LogInAsync( string username, string password )
		{
			ParseUser user;
			if( username == null || !s_Users.TryGetValue( username, out user ) || user.Password != password )
			{
				Debug.Log( "Parse: log-in refused for " + username );
				return ParseTask<ParseUser>.Done( null, new ParseException( ParseException.ErrorCode.ObjectNotFound, "invalid login parameters" ) );
			}
			CurrentUser = user;
			Debug.Log( "Parse: logged in " + username );
			return ParseTask<ParseUser>.Done( user );
		}

		public static void LogOut()
		{
			CurrentUser = null;
		}
	}
}
