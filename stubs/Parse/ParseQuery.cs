// Stand-in for the Parse SDK's ParseQuery<T>: looks objects up in the in-process store.
namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string m_ClassName;

		public ParseQuery( string className )
		{
			m_ClassName = className;
		}

		/// <summary>The object of this class with OBJECTID; faulted with ObjectNotFound when there is none.</summary>
		public ParseTask<T> GetAsync( string objectId )
		{
			T found = ParseObject.Find( m_ClassName, objectId ) as T;
			if( found == null )
			{
				return ParseTask<T>.Done( null, new ParseException( ParseException.ErrorCode.ObjectNotFound, "no " + m_ClassName + " object " + objectId ) );
			}
			return ParseTask<T>.Done( found );
		}
	}
}
