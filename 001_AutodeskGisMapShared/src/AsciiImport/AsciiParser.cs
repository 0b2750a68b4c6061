using System;
using System.Collections;
using System.Reflection;
using System.IO;

namespace Autodesk.Gis.Map.Shared.AsciiImport
{
	/// <summary>
	/// Reads a delimited file line by line and converts each field to the configured type, using
	/// TryParse, then a string constructor, then plain assignment for strings.
	/// </summary>
	public class AsciiParser
	{
		private char[] mDelimiters;
		private Type[] mTypes;

		//Exceptions
		private bool mAccumulateExceptions;
		private ArrayList mExceptions;
		
		//Comment char
		private char mCommentChar;

		//ASCII File
		private string mFileName;
		private StreamReader mReader;
		private int mLine;

		//Type specific settings, for speed reasons
		MethodInfo[] mFieldParsers;
		ConstructorInfo[] mFieldConstructors;
		bool[] mFieldAssign;
		
		//Current set of row objects
		private object[] mObjects;

		public AsciiParser(char delimiter, Type[] types)
		{
			// The comment character defaults to '#'.
			Init(delimiter, '#', types);
		}

		public AsciiParser(char delimiter, char commentChar, Type[] types)
		{
			Init(delimiter, commentChar, types);
		}

		public string FileName
		{
			set
			{
				mFileName = value;
				// Setting the file name reopens the file and restarts line counting.
				Reset();
			}

			get
			{
				return mFileName;
			}
		}

		public Exception[] Exceptions
		{
			get { return (Exception[])mExceptions.ToArray(typeof(Exception)); }
		}

		public bool AccumulateExceptions
		{
			get { return mAccumulateExceptions; }
			set { mAccumulateExceptions = value; }
		}

		public char CommentChar
		{
			set { mCommentChar = value; }
			get { return mCommentChar; }
		}

		/// <summary>
		/// Skips lines that yield no row, such as blank, comment-only and rejected lines, and
		/// returns false at end of file.
		/// </summary>
		public bool ReadNext()
		{
			if (mReader == null)
			{
				return false;
			}

			string line;
			do
			{
				line = mReader.ReadLine();
				mLine++;
				if (line == null)
				{
					mReader = null;
					mObjects = null;
					return false;
				}
			} while (!Parse(line));

			return true;
		}

		public object[] GetRow()
		{
			return mObjects;
		}

		/// <summary>
		/// Returns false when the line gives no complete row; the previous row in mObjects is then
		/// left unchanged.
		/// </summary>
		public bool Parse(string coordLine)
		{
			char[] commentchars = {mCommentChar};
			string[] tokens = null;
			AsciiTokenizer tok = new AsciiTokenizer(coordLine);
			tok.CommentChars = commentchars;

			try
			{
				tokens = tok.Tokenize(mDelimiters);
			}
			catch (AsciiParseException e)
			{
				// With accumulation on, tokens stay null here and the line is skipped.
				HandleError(e.Field, e.Description);
			}

			//If no tokens, just skip the line
			if (tokens == null || tokens.GetLength(0) == 0)
			{
				return false;
			}

			//Convert tokens to the correct type
			int tokenIdx = 0;
			ArrayList retArr = new ArrayList();
			for (int objIdx = 0; objIdx < mTypes.GetLength(0); objIdx++)
			{
				object fieldObj = null;
				// Fields missing at the end of the line are handled like empty ones.
				string token = (tokenIdx < tokens.GetLength(0)) ? tokens[tokenIdx] : null;

				//Handle the missing token
				if (token == null || token.Length == 0)
				{
					// Only double (0) and string ("") have defaults; any other type with an empty
					// field makes the line fail.
					fieldObj = GetDefaultObject(mTypes[objIdx]);
					if (fieldObj != null)
					{
						retArr.Add(fieldObj);
						tokenIdx++;
					}
					else
					{
						string msg = String.Format(LocalizedStrings.GetString("TypeNoDefault"), mTypes[objIdx].Name);
						HandleError(objIdx+1, msg);
					}
				}
				else
				{
					bool parsed = false;

					//Use the class's Parse method
					if (mFieldParsers[objIdx] != null)
					{
						object[] parseArgv = new object[] {token, null};

						// The second element receives the out value of TryParse.
						parsed = (bool)mFieldParsers[objIdx].Invoke(null, parseArgv);
						if (parsed)
						{
							fieldObj = parseArgv[1];
						}
					}
					//Use the type's constructor to get the data
					else if (mFieldConstructors[objIdx] != null)
					{
						object[] argv = {token};
						try
						{
							fieldObj = mFieldConstructors[objIdx].Invoke(argv);
							parsed = true;
						}
						catch (Exception)
						{
						}
					}
					//Assignment
					else if (mFieldAssign[objIdx])
					{
						fieldObj = token;
						parsed = true;
					}

					//Add the field type if parsed - otherwise,
					//send error
					if (parsed)
					{
						retArr.Add(fieldObj);
						tokenIdx++;
					}
					else
					{
						string msg = String.Format(LocalizedStrings.GetString("TokenWrongType"), token, mTypes[objIdx].Name);
						HandleError(objIdx+1, msg);
						return false;
					}
				}
			}

			//If we end up here, the parser didn't have
			//enough of the types confirmed
			if (retArr.Count < mTypes.GetLength(0)) {
				return false;
			}

			mObjects = retArr.ToArray();

			return true;
		}


		protected void Init(char delimiter, char commentChar, Type[] types)
		{
			mCommentChar = commentChar;
			mAccumulateExceptions = false;
			mDelimiters = new char[1];
			mDelimiters[0] = delimiter;

			//Make a copy of the types
			mTypes = types;

			//Initialize field methods and constructors
			mFieldParsers = new MethodInfo[mTypes.GetLength(0)];
			mFieldConstructors = new ConstructorInfo[mTypes.GetLength(0)];
			mFieldAssign = new bool[mTypes.GetLength(0)];

			for (int typeIdx = 0; typeIdx < mTypes.GetLength(0); typeIdx++)
			{
				//Set to do nothing - until we find something the type is invalid when we parse it
				mFieldAssign[typeIdx] = false;

				//Look for a TryParse
				MethodInfo[] methods = mTypes[typeIdx].GetMethods();
				MethodInfo parse = null;
				for (int methIdx = 0; methIdx < methods.GetLength(0); methIdx++)
				{
					MethodInfo method = methods[methIdx];
					string name = method.Name;
					// Takes the two-parameter TryParse whose first parameter is a string, the
					// (string, out T) form.
					if (name == "TryParse")
					{
						ParameterInfo[] argv = method.GetParameters();
						//Should be a method name TryParse with two arguments
						if (argv.GetLength(0) == 2 && argv[0].ParameterType == typeof(string))
						{
							parse = method;
						}
					}
				}
				if (parse != null)
				{
					mFieldParsers[typeIdx] = parse;
					continue;
				}

				//Look for a string constructor
				Type[] argTypes = new Type[1];
				argTypes[0] = System.Type.GetType("System.String");
				ConstructorInfo conInfo = mTypes[typeIdx].GetConstructor(argTypes);
				if (conInfo != null)
				{
					mFieldConstructors[typeIdx] = conInfo;
				}
				//Special case for strings
				else if (mTypes[typeIdx].FullName == "System.String")
				{
					mFieldAssign[typeIdx] = true;
				}
			}

			// Opens the file if a name is already set; the FileName setter also calls Reset.
			Reset();
		}

		protected void Reset()
		{
			if (mFileName != null)
			{
				mReader = new StreamReader(mFileName);
			}
			mLine = 0;
			mObjects = null;
			mExceptions = new ArrayList();
		}

		private object GetDefaultObject(Type objType)
		{
			object retObj = null;

			if (objType.FullName == "System.Double")
			{
				double newDouble = 0;
				retObj = newDouble;
			}
			else if (objType.FullName == "System.String")
			{
				string newString = "";
				retObj = newString;
			}

			return retObj;
		}


		//Exception handling
		private void HandleError(int field, string msg)
		{
			// Line is 1-based because ReadNext increments it before parsing.
			AsciiParseException e = new AsciiParseException(mFileName, mLine, field, msg);
			if (mAccumulateExceptions) 
			{
				mExceptions.Add(e);
			}
			else 
			{
				throw e;
			}
		}
	}
}
