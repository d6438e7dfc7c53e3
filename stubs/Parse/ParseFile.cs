// Stand-in for the Parse SDK's ParseFile: a stored file, reached by its Url.
using System;

namespace Parse
{
	public class ParseFile
	{
		public ParseFile( string name, Uri url )
		{
			Name = name;
			Url = url;
		}

		public string Name { get; private set; }
		public Uri Url { get; private set; }
	}
}
