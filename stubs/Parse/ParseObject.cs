// Stand-in for the Parse SDK's ParseObject: an object of the game's server, here an in-process store
// read from data/parse/objects.json ({"ClassName":[{"objectId","updatedAt",fields...}]}). A field
// {"__type":"File","name","url"} is a ParseFile whose url, when relative, is a file under data/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Parse
{
	public class ParseObject
	{
		static Dictionary<string, List<ParseObject>> s_Objects;
		static string s_LoadedFrom;

		readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();

		public ParseObject( string className )
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }
		public string ObjectId { get; set; }
		public DateTime? UpdatedAt { get; set; }

		public object this[string key]
		{
			get { return m_Fields[key]; }
			set { m_Fields[key] = value; }
		}

		/// <summary>The field KEY as T; throws KeyNotFoundException when it is not set.</summary>
		public T Get<T>( string key )
		{
			object value = m_Fields[key];
			if( value == null || value is T )
			{
				return (T)value;
			}
			return (T)Convert.ChangeType( value, typeof( T ), CultureInfo.InvariantCulture );
		}

		public static ParseQuery<ParseObject> GetQuery( string className )
		{
			return new ParseQuery<ParseObject>( className );
		}

		internal static ParseObject Find( string className, string objectId )
		{
			Load();
			List<ParseObject> list;
			if( s_Objects != null && s_Objects.TryGetValue( className, out list ) )
			{
				return list.Find( o => o.ObjectId == objectId );
			}
			return null;
		}

		static string DataFile
		{
			get
			{
				string data = Path.GetDirectoryName( Application.streamingAssetsPath.TrimEnd( '/', '\\' ) );
				return Path.Combine( data, "parse", "objects.json" );
			}
		}

		static void Load()
		{
			string file = DataFile;
			// Unlike the Parse SDK, which asks the server on each query, this stub reads the store
			// once for each data path. After a failed read the store stays empty and is not read
			// again, because s_LoadedFrom is already set.
			if( file == s_LoadedFrom )
			{
				return;
			}
			s_LoadedFrom = file;
			s_Objects = new Dictionary<string, List<ParseObject>>();
			try
			{
				// Relative file urls are taken from the data folder, the parent of parse/.
				string root = Path.GetDirectoryName( Path.GetDirectoryName( Path.GetFullPath( file ) ) );
				using( JsonDocument doc = JsonDocument.Parse( File.ReadAllText( file ) ) )
				{
					foreach( JsonProperty cls in doc.RootElement.EnumerateObject() )
					{
						List<ParseObject> list = new List<ParseObject>();
						foreach( JsonElement e in cls.Value.EnumerateArray() )
						{
							ParseObject obj = new ParseObject( cls.Name );
							foreach( JsonProperty p in e.EnumerateObject() )
							{
								if( p.Name == "objectId" )
								{
									obj.ObjectId = p.Value.GetString();
								}
								else if( p.Name == "updatedAt" )
								{
									obj.UpdatedAt = DateTime.Parse( p.Value.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal );
								}
								else
								{
									obj[p.Name] = Value( p.Value, root );
								}
							}
							list.Add( obj );
						}
						s_Objects[cls.Name] = list;
					}
				}
			}
			catch( Exception e )
			{
				Debug.LogError( "Parse: cannot read " + file + ": " + e.Message );
			}
		}

		static object Value( JsonElement e, string root )
		{
			switch( e.ValueKind )
			{
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64( out l ) ? (object)l : e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			case JsonValueKind.Object:
				JsonElement type;
				if( e.TryGetProperty( "__type", out type ) && type.GetString() == "File" )
				{
					string url = e.GetProperty( "url" ).GetString();
					Uri uri = new Uri( url, UriKind.RelativeOrAbsolute );
					if( !uri.IsAbsoluteUri )
					{
						uri = new Uri( Path.GetFullPath( Path.Combine( root, url ) ) );
					}
					return new ParseFile( e.GetProperty( "name" ).GetString(), uri );
				}
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach( JsonProperty p in e.EnumerateObject() )
				{
					dict[p.Name] = Value( p.Value, root );
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach( JsonElement item in e.EnumerateArray() )
				{
					list.Add( Value( item, root ) );
				}
				return list;
			default:
				return null;
			}
		}
	}
}
