// Stands in for Unity's WWW, only its URL escaping: form-style, a space as '+', as Unity's EscapeURL does.
using System.Text;
using System.Web;

namespace UnityEngine
{
	public class WWW
	{
		public static string EscapeURL(string s)
		{
			return EscapeURL(s, Encoding.UTF8);
		}

		public static string EscapeURL(string s, Encoding e)
		{
			return HttpUtility.UrlEncode(s, e);
		}
	}
}
