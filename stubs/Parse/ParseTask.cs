// Stand-in for the System.Threading.Tasks.Task results the Parse SDK hands back. The in-process
// server answers at once, so these tasks are born finished and ContinueWith runs its action at once,
// on the caller's thread, which keeps runs in order. Only the members the callers use.
using System;

namespace Parse
{
	public class ParseTask
	{
		protected Exception m_Error;

		public bool IsCompleted { get { return true; } }
		public bool IsCanceled { get { return false; } }
		public bool IsFaulted { get { return m_Error != null; } }
		/// <summary>Null unless faulted; then its InnerExceptions hold the ParseException.</summary>
		public AggregateException Exception { get { return m_Error == null ? null : new AggregateException( m_Error ); } }

		public static ParseTask Done( Exception error = null )
		{
			ParseTask task = new ParseTask();
			task.m_Error = error;
			return task;
		}

		/// <summary>Runs ACTION now; the task returned is faulted when ACTION throws.</summary>
		public ParseTask ContinueWith( Action<ParseTask> action )
		{
			return Run( () => action( this ) );
		}

		protected static ParseTask Run( Action action )
		{
			try
			{
				action();
				return Done();
			}
			catch( Exception e )
			{
				return Done( e );
			}
		}
	}

	public class ParseTask<T> : ParseTask
	{
		T m_Result;

		/// <summary>Throws the AggregateException when the task is faulted, as Task.Result does.</summary>
		public T Result
		{
			get
			{
				if( IsFaulted )
				{
					throw Exception;
				}
				return m_Result;
			}
		}

		public static ParseTask<T> Done( T result, Exception error = null )
		{
			ParseTask<T> task = new ParseTask<T>();
			task.m_Result = result;
			task.m_Error = error;
			return task;
		}

		public ParseTask ContinueWith( Action<ParseTask<T>> action )
		{
			return Run( () => action( this ) );
		}
	}
}
