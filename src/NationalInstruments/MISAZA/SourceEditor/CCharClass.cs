/*
 * Lazily builds one shared character class holding the ASCII letters A to Z and a to z, the dollar
 * sign and the underscore, exposed through a static property.
 */
using ActiproSoftware.Text.RegularExpressions;

namespace NationalInstruments.MISAZA.SourceEditor
{
	/// <summary>
	/// Defines character classes.
	/// </summary>
	public class CCharClass
	{
		#region CWordStartChars Property

		private static CharClass cWordStartCharClass;

		public static CharClass CWordStartChars
		{
			get
			{
				// The class is built on the first read and cached, so every later read returns the
				// same instance.
				if (cWordStartCharClass == null)
				{
					cWordStartCharClass = new CharClass();
					cWordStartCharClass.Add('A', 'Z');
					cWordStartCharClass.Add('a', 'z');
					cWordStartCharClass.Add('$');
					cWordStartCharClass.Add('_');
				}
				return cWordStartCharClass;
			}
		}

		#endregion
	}
}
