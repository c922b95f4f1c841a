/*
 * Extension that splits camel-case text into words, turning HTTPServerError into HTTP Server
 * Error.
 */
using System.Text.RegularExpressions;

namespace StringExtensions
{
	public static class StringExtensions
	{
		public static string SplitCamelCase(this string str)
		{
			return Regex.Replace(Regex.Replace(str, @"(\P{Ll})(\P{Ll}\p{Ll})", "$1 $2"), @"(\p{Ll})(\P{Ll})", "$1 $2");
		}
	}
}
