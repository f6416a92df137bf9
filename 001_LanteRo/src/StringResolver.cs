namespace LanteRo
{
	/// <summary>
	/// The code's hidden strings stay hidden: each call hands back the text it is given.
	/// </summary>
	public static class StringResolver
	{
		public static string Decode(string text, int key)
		{
			return text;
		}

		public static string Resolve(string text, int key)
		{
			return Decode(text, key);
		}

		public static string GetString(string text, int key)
		{
			return Decode(text, key);
		}
	}
}
