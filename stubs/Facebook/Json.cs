// Stand-in for the Facebook SDK's Facebook.MiniJSON.Json: JSON text to and from plain objects
// (Dictionary<string,object>, List<object>, string, long, double, bool, null), on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>The value of JSON text, or null when the text is not JSON.</summary>
		public static object Deserialize( string json )
		{
			if( json == null )
			{
				return null;
			}
			try
			{
				using( JsonDocument doc = JsonDocument.Parse( json ) )
				{
					return ToObject( doc.RootElement );
				}
			}
			catch( JsonException )
			{
				return null;
			}
		}

		public static string Serialize( object obj )
		{
			using( MemoryStream stream = new MemoryStream() )
			{
				// Unlike MiniJSON, the default encoder of System.Text.Json also escapes
				// HTML-sensitive characters such as < > & and ', so the text differs, though it
				// reads back the same.
				using( Utf8JsonWriter writer = new Utf8JsonWriter( stream ) )
				{
					Write( writer, obj );
				}
				return Encoding.UTF8.GetString( stream.ToArray() );
			}
		}

		static object ToObject( JsonElement e )
		{
			switch( e.ValueKind )
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach( JsonProperty p in e.EnumerateObject() )
				{
					dict[p.Name] = ToObject( p.Value );
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach( JsonElement item in e.EnumerateArray() )
				{
					list.Add( ToObject( item ) );
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64( out l ) ? (object)l : e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		static void Write( Utf8JsonWriter w, object obj )
		{
			if( obj == null )
			{
				w.WriteNullValue();
			}
			else if( obj is string || obj is char || obj is Enum )
			{
				w.WriteStringValue( obj.ToString() );
			}
			else if( obj is bool )
			{
				w.WriteBooleanValue( (bool)obj );
			}
			else if( obj is IDictionary )
			{
				w.WriteStartObject();
				foreach( DictionaryEntry entry in (IDictionary)obj )
				{
					w.WritePropertyName( entry.Key.ToString() );
					Write( w, entry.Value );
				}
				w.WriteEndObject();
			}
			else if( obj is IEnumerable )
			{
				w.WriteStartArray();
				foreach( object item in (IEnumerable)obj )
				{
					Write( w, item );
				}
				w.WriteEndArray();
			}
			else if( obj is IConvertible && obj is not DateTime )
			{
				w.WriteRawValue( Convert.ToString( obj, CultureInfo.InvariantCulture ) );
			}
			else
			{
				w.WriteStringValue( obj.ToString() );
			}
		}
	}
}
