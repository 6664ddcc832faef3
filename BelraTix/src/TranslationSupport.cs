using System;
using System.Collections;

namespace BelraTix
{
	/// <summary>
	/// TranslationSupport contains static methods and properties
	/// allowing other components to easily localize themselves by
	/// accessing translated text.
	/// </summary>
	/// <remarks>
	/// Other components access the translated strings by calling
	/// the static getText method and passing it the English text
	/// it wishes to translate.
	/// </remarks>
		public class TranslationSupport
		{
		//
		// StringHash contains the data structure holding
		// the dynamically-replacable translated strings
		//
		static public Hashtable _stringHash = new Hashtable();

		/// <summary>
		/// Every member is static. An instance carries no state.
		/// </summary>
		public TranslationSupport()
		{
		}

		/// <summary>
		/// getText is a static member of the TranslationClass.  It can be accessed without
		/// instantiating the object (note that the access is via, e.g.,
		/// TranslationClass.getText(stringName).  The method 
		/// will return a string which is the translated version of the string
		/// passed in the expectation that it was English.  If the string
		/// is not found an empty string is returned.
		/// </summary>
		/// <param name="key">Key value of text to be translated</param>
		/// <returns>Translated text</returns>
		static public string getText(string key)
		{
			// A missing key returns an empty string, not the key itself, so untranslated text
			// shows as blank.
			string strRet = "";

			if( _stringHash.ContainsKey(key) )
			{
				strRet = (string) _stringHash[key];
			}

			return strRet;
		}

		/// <summary>
		/// Load and parse the data file with the replacement strings
		/// indexed by their English versions.
		/// </summary>
		/// <remarks>
		/// Format of the strings file is simply 
		/// EnglishKey=New Text
		/// </remarks>
		static public bool LoadStrings()
		{
			// fRet is true on success and false when the file cannot be read.
			bool fRet = true;
			System.IO.TextReader textRead = null;

			try
			{
				// The file name is the upper-case two-letter language code plus "DSMGUI.dat", for
				// example FRDSMGUI.dat for French. If that file does not exist, ENDSMGUI.dat is
				// used.
				string baseFileName = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToUpper();
				baseFileName += "DSMGUI.dat";
				baseFileName = System.IO.Path.Combine(DSMUtilities.Utilities.GetConfigDirectory(), baseFileName);

				if( !System.IO.File.Exists(baseFileName) )
				{
					baseFileName = "ENDSMGUI.dat";
					baseFileName = System.IO.Path.Combine(DSMUtilities.Utilities.GetConfigDirectory(), baseFileName);
				}

				// Encoding.Default is the system ANSI code page, so the data file must be saved in
				// that encoding.
				textRead =
					new System.IO.StreamReader(baseFileName, System.Text.Encoding.Default);

				string line;
				string []parsedLine;

				//
				// Read in the file line by line...
				//
				line = "";

				while( ( line = textRead.ReadLine()) != null)
				{
					//
					// and parse it using = as delimiter ...
					//
					parsedLine = line.Split('=');

					//
					// ... if something is found insert it into the
					// hashtable with the left being the key and the
					// right the new translation...
					// 
					if ( parsedLine.Length >=2 )
					{
						//
						// Allow for the possibility the text might contain
						// the '=' by reassembling the string if need be.
						//
						System.Text.StringBuilder formattedLine = new System.Text.StringBuilder();
						string delim = "";

						// Only the first '=' splits the key from the text. "A=b=c" maps key "A" to
						// "b=c".
						for ( int iLine = 1; iLine < parsedLine.Length; iLine++ )
						{
							formattedLine.Append(delim + parsedLine[iLine]);
							delim = "=";
						}
						// A repeated key takes the later text, so a duplicate line or a second
						// call to LoadStrings does not end loading.
						_stringHash[parsedLine[0].Trim()] = formattedLine.ToString().Trim();
					}
				}

				//
				// Be sure to close the file !
				//
				textRead.Close();

			}
			catch
			{
				fRet = false;
			}
			finally
			{
				// Closed also when reading fails part way.
				if (textRead != null)
					textRead.Close();
			}

			return fRet;
		}

	}

}
