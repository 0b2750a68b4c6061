using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
	/// <summary>
	/// Splits one line into fields with a table-driven state machine: each character is classed as
	/// a lexeme, and the current state's row picks the next state.
	/// </summary>
	public class AsciiTokenizer
	{
		/// <summary>
		/// Returned once the input is used up, so any embedded NUL also reads as end of line.
		/// </summary>
		private const char mEndChar = '\0';
		//Lexeme types
		private const int LEXEME_NORMAL = 0;
		private const int LEXEME_END = 1;
		private const int LEXEME_COMMENT = 2;
		private const int LEXEME_DELIM = 3;
		private const int LEXEME_SPACE = 4;
		private const int LEXEME_SPACEDELIM = 5;
		private const int LEXEME_QUOTE = 6;

		//States
		private const int STATE_START = 0;
		private const int STATE_END = 1;
		private const int STATE_TOKEN_START = 2;
		private const int STATE_TOKEN = 3;
		private const int STATE_TOKEN_END = 4;
		private const int STATE_TOKEN_DELIM_END = 5;
		private const int STATE_LAST_TOKEN_END = 6;
		private const int STATE_QUOTE = 7;
		private const int STATE_IN_QUOTE = 8;
		private const int STATE_END_QUOTE = 9;
		private const int STATE_MISSING_END_QUOTE = 10;
		private const int STATE_TOKEN_SPACE = 11;
		private const int STATE_TOKEN_SPACE_ACCEPT = 12;

		//Transition Tables for the states
		static private int[] TRANS_START = new int[] {
			STATE_TOKEN,				//LEXEME_NORMAL,
			STATE_END,					//LEXEME_END,
			STATE_END,					//LEXEME_COMMENT,
			STATE_TOKEN_DELIM_END,		//LEXEME_DELIM,
			STATE_START,				//LEXEME_SPACE
			STATE_START,				//LEXEME_SPACEDELIM
			STATE_QUOTE,				//LEXEME_QUOTE
		};
		static private int[] TRANS_END = new int[] {
			STATE_END,					//LEXEME_NORMAL,
			STATE_END,					//LEXEME_END,
			STATE_END,					//LEXEME_COMMENT,
			STATE_END,					//LEXEME_DELIM,
			STATE_END,					//LEXEME_SPACE
			STATE_END,					//LEXEME_SPACEDELIM
			STATE_END,					//LEXEME_QUOTE
		};
		static private int[] TRANS_TOKEN_START = new int[] {
			STATE_TOKEN,				//LEXEME_NORMAL,
			STATE_TOKEN_END,			//LEXEME_END,
			STATE_LAST_TOKEN_END,		//LEXEME_COMMENT,
			STATE_TOKEN_DELIM_END,		//LEXEME_DELIM,
			STATE_TOKEN_START,			//LEXEME_SPACE
			STATE_TOKEN_START,			//LEXEME_SPACEDELIM
			STATE_QUOTE,				//LEXEME_QUOTE
		};
		static private int[] TRANS_TOKEN = new int[] {
			STATE_TOKEN,				//LEXEME_NORMAL,
			STATE_TOKEN_END,			//LEXEME_END,
			STATE_LAST_TOKEN_END,		//LEXEME_COMMENT,
			STATE_TOKEN_DELIM_END,		//LEXEME_DELIM,
			STATE_TOKEN_SPACE,			//LEXEME_SPACE
			STATE_TOKEN_END,			//LEXEME_SPACEDELIM
			STATE_TOKEN,				//LEXEME_QUOTE
		};
		static private int[] TRANS_TOKEN_END = new int[] {
			STATE_TOKEN,				//LEXEME_NORMAL,
			STATE_END,					//LEXEME_END,
			STATE_END,					//LEXEME_COMMENT,
			STATE_TOKEN_START,			//LEXEME_DELIM,
			STATE_START,				//LEXEME_SPACE,
			STATE_START,				//LEXEME_SPACEDELIM,
			STATE_QUOTE,				//LEXEME_QUOTE
		};
		static private int[] TRANS_TOKEN_DELIM_END = new int[] {
			STATE_TOKEN,				//LEXEME_NORMAL,
			STATE_LAST_TOKEN_END,		//LEXEME_END,
			STATE_LAST_TOKEN_END,		//LEXEME_COMMENT,
			STATE_TOKEN_DELIM_END,		//LEXEME_DELIM,
			STATE_TOKEN_START,			//LEXEME_SPACE
			STATE_TOKEN_START,			//LEXEME_SPACEDELIM
			STATE_QUOTE,				//LEXEME_QUOTE
		};
		static private int[] TRANS_LAST_TOKEN_END = new int[] {
			STATE_END,					//LEXEME_NORMAL,
			STATE_END,					//LEXEME_END,
			STATE_END,					//LEXEME_COMMENT,
			STATE_END,					//LEXEME_DELIM,
			STATE_END,					//LEXEME_SPACE,
			STATE_END,					//LEXEME_SPACEDELIM,
			STATE_END,					//LEXEME_QUOTE
		};
		static private int[] TRANS_QUOTE = new int[] {
			STATE_IN_QUOTE,				//LEXEME_NORMAL,
			STATE_MISSING_END_QUOTE,	//LEXEME_END,
			STATE_IN_QUOTE,				//LEXEME_COMMENT,
			STATE_IN_QUOTE,				//LEXEME_DELIM,
			STATE_IN_QUOTE,				//LEXEME_SPACE
			STATE_IN_QUOTE,				//LEXEME_SPACEDELIM
			STATE_END_QUOTE,			//LEXEME_QUOTE
		};
		static private int[] TRANS_IN_QUOTE = new int[] {
			STATE_IN_QUOTE,				//LEXEME_NORMAL,
			STATE_MISSING_END_QUOTE,	//LEXEME_END,
			STATE_IN_QUOTE,				//LEXEME_COMMENT,
			STATE_IN_QUOTE,				//LEXEME_DELIM,
			STATE_IN_QUOTE,				//LEXEME_SPACE
			STATE_IN_QUOTE,				//LEXEME_SPACEDELIM
			STATE_END_QUOTE,			//LEXEME_QUOTE
		};
		static private int[] TRANS_END_QUOTE = new int[] {
			STATE_TOKEN,				//LEXEME_NORMAL,
			STATE_TOKEN_END,			//LEXEME_END,
			STATE_LAST_TOKEN_END,		//LEXEME_COMMENT,
			STATE_TOKEN_DELIM_END,		//LEXEME_DELIM,
			STATE_TOKEN_SPACE,			//LEXEME_SPACE,
			STATE_TOKEN_END,			//LEXEME_SPACEDELIM,
			STATE_QUOTE,				//LEXEME_QUOTE
		};
		static private int[] TRANS_MISSING_END_QUOTE = new int[] {
			STATE_END,					//LEXEME_NORMAL,
			STATE_END,					//LEXEME_END,
			STATE_END,					//LEXEME_COMMENT,
			STATE_END,					//LEXEME_DELIM,
			STATE_END,					//LEXEME_SPACE,
			STATE_END,					//LEXEME_SPACEDELIM,
			STATE_END,					//LEXEME_QUOTE
		};
		static private int[] TRANS_TOKEN_SPACE = new int[] {
			STATE_TOKEN_SPACE_ACCEPT,	//LEXEME_NORMAL,
			STATE_TOKEN_END,			//LEXEME_END,
			STATE_LAST_TOKEN_END,		//LEXEME_COMMENT,
			STATE_TOKEN_DELIM_END,		//LEXEME_DELIM,
			STATE_TOKEN_SPACE,			//LEXEME_SPACE,
			STATE_TOKEN_END,			//LEXEME_SPACEDELIM,
			STATE_QUOTE,				//LEXEME_QUOTE
		};
		static private int[] TRANS_TOKEN_SPACE_ACCEPT = new int[] {
			STATE_TOKEN,				//LEXEME_NORMAL,
			STATE_TOKEN_END,			//LEXEME_END,
			STATE_LAST_TOKEN_END,		//LEXEME_COMMENT,
			STATE_TOKEN_DELIM_END,		//LEXEME_DELIM,
			STATE_TOKEN_SPACE,			//LEXEME_SPACE,
			STATE_TOKEN_END,			//LEXEME_SPACEDELIM,
			STATE_QUOTE,				//LEXEME_QUOTE
		};
		/// <summary>
		/// Rows must stay in the same order as the STATE_ constants, and each row in LEXEME_ order,
		/// because NextState indexes this array by both.
		/// </summary>
		private int[][] mTransitions = new int[][] {
			TRANS_START,
			TRANS_END,
			TRANS_TOKEN_START,
			TRANS_TOKEN,
			TRANS_TOKEN_END,
			TRANS_TOKEN_DELIM_END,
			TRANS_LAST_TOKEN_END,
			TRANS_QUOTE,
			TRANS_IN_QUOTE,
			TRANS_END_QUOTE,
			TRANS_MISSING_END_QUOTE,
			TRANS_TOKEN_SPACE,
			TRANS_TOKEN_SPACE_ACCEPT
		};

		private string mCoordString;
		private int mPos;
		private char[] mDelimiters;
		private char[] mCommentChars = new char[] { '#' };
		private char[] mQuoteChars = new char[] { '"', '\'', '`' };
		private char mCloseQuote;


		public AsciiTokenizer(string coordString)
		{
			mCoordString = coordString;
		}

		public char[] CommentChars
		{
			get { return mCommentChars; }
			set { mCommentChars = value; }
		}


		/// <summary>
		/// Returns one entry per field, including empty fields between adjacent delimiters. Throws
		/// AsciiParseException when a quote is never closed.
		/// </summary>
		public string[] Tokenize(char[] delimiters)
		{
			mPos = 0;
			mDelimiters = delimiters;
			int state = STATE_START;
			ArrayList tokArr = new ArrayList();
			string token = "";
			// Holds whitespace seen after a token's text; it is kept only if more non-space text
			// follows in the same field, so trailing blanks are dropped.
			string spaceStr = null;

			//Tokenize the string
			while (state != STATE_END)
			{
				char ch = ReadNextChar();

				//Get the lexeme
				int lexeme = GetLexeme(ch);

				//Get the new state
				state = NextState(state, lexeme);

				//Now do any processing based on the string
				int procState = state;
				switch (procState)
				{
					//Copying a character to the current token
					case STATE_TOKEN:
						token = AppendToken(token, ch);
						break;

					//Finished token
					case STATE_TOKEN_END:
					case STATE_TOKEN_DELIM_END:
					case STATE_LAST_TOKEN_END:
						// An empty token is still added, so "a,,b" yields three fields with an
						// empty middle one.
						tokArr.Add(token);
						token = "";
						spaceStr = null;
						break;

					//Hit start of a quote
					case STATE_QUOTE:
						// Whitespace buffered before a quote belongs inside the token, so it is
						// flushed first.
						if (spaceStr != null)
						{
							token = AppendToken(token, spaceStr);
						}
						spaceStr = null;
						// Only this same character closes the quote, so 'it"s' stays one quoted
						// string.
						mCloseQuote = ch;
						break;

					//Copying a quoted string
					case STATE_IN_QUOTE:
						token = AppendToken(token, ch);
						break;

					//End of a quoted string
					case STATE_END_QUOTE:
						mCloseQuote = (char)0;
						break;

					//Error missing end quote
					case STATE_MISSING_END_QUOTE:
						// Field numbers are 1-based; the field being read is one past those
						// already collected.
						ErrorMissingQuote(tokArr.Count+1);
						// Unreachable in practice because ErrorMissingQuote always throws.
						tokArr = null;
						break;

					//Found white space
					case STATE_TOKEN_SPACE:
						spaceStr = AppendToken(spaceStr, ch);
						break;

					//Appending whitespace that we didn't want to keep 
					//when the token ended, but now that we see another only
					//non-whitespace token we'll keep the extra whitespace.
					case STATE_TOKEN_SPACE_ACCEPT:
						//first append the whitespace then the 
						//current character.
						token = AppendToken(token, spaceStr);
						token = AppendToken(token, ch);
						spaceStr = null;
						break;

					//Normal processing
					case STATE_START:
					case STATE_END:
					case STATE_TOKEN_START:
					default:
						break;
				}
			}

			//Convert ArrayList to string
			return (string[])tokArr.ToArray(System.Type.GetType("System.String"));
		}


		private char ReadNextChar()
		{
			if (mPos >= mCoordString.Length)
			{
				return mEndChar;
			}

			return mCoordString[mPos++];
		}

		private int GetLexeme(char ch)
		{
			if (ch == mEndChar)
			{
				return LEXEME_END;
			}

			// Checked before quotes, so a comment character outside quotes ends the line; inside a
			// quote the transition tables keep it as text.
			if (mCommentChars.Contains(ch))
			{
				return LEXEME_COMMENT;
			}

			// A whitespace delimiter such as tab ends the token instead of being buffered as an
			// inner space.
			if (mDelimiters.Contains(ch) && Char.IsWhiteSpace(ch))
			{
				return LEXEME_SPACEDELIM;
			}

			// When space is the delimiter, every whitespace character acts as a delimiter,
			// including tabs.
			if (mDelimiters.Contains(' ') && Char.IsWhiteSpace(ch))
			{
				return LEXEME_SPACEDELIM;
			}

			if (mDelimiters.Contains(ch))
			{
				return LEXEME_DELIM;
			}

			if (Char.IsWhiteSpace(ch))
			{
				return LEXEME_SPACE;
			}

			// While inside a quote only the opening character counts as a quote; other quote
			// characters are ordinary text.
			if (mCloseQuote != (char)0 && ch == mCloseQuote)
			{
				return LEXEME_QUOTE;
			}

			if (mCloseQuote == (char)0 && mQuoteChars.Contains(ch))
			{
				return LEXEME_QUOTE;
			}

			return LEXEME_NORMAL;
		}


		private int NextState(int state, int lexeme)
		{
			return mTransitions[state][lexeme];
		}

		/// <summary>
		/// A null token is treated as empty, which lets spaceStr start as null.
		/// </summary>
		private string AppendToken(string token, char ch)
		{
			if (token == null)
			{
				return ch.ToString();
			}
			return token.ToString() + ch.ToString();
		}

		private string AppendToken(string token, string str)
		{
			if (token == null)
			{
				return str;
			}
			return token.ToString() + str;
		}

		private void ErrorMissingQuote(int field)
		{
			string msg = String.Format(LocalizedStrings.GetString("MissingEndQuote"), mCloseQuote);
			throw new AsciiParseException(null, 0, field, msg);
		}
	}
}
