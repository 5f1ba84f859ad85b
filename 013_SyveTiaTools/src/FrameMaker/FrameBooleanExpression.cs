/*
 * Decides whether content is shown by parsing a boolean expression over quoted condition names
 * once, at construction, and then evaluating it against each set of applied conditions. The
 * constructor passes the text to ExpressionParser, which scans characters into a token list framed
 * by START and END, nests parenthesised groups as child lists, and checks every adjacent pair of
 * tokens against an allowed-sequence table. IsShown turns the applied conditions into a lookup and
 * walks the tokens left to right, stopping early on AND or OR. A parse failure leaves the instance
 * invalid, and an invalid instance shows everything.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;
using System.Text;

namespace SyveTia.Tools.FrameMaker
{
	public class FrameBooleanExpression
	{
		static FrameBooleanExpression()
		{
			// The resource manager is bound to this class's assembly, which holds the "Strings"
			// resources.
			Assembly executingAssembly = typeof(FrameBooleanExpression).Assembly;
			smResourceManager = new ResourceManager("SyveTia.Tools.FrameMaker.Strings", executingAssembly);
		}
		
		/// <summary>
		/// Parse errors are not rethrown: the messages of the whole exception chain are logged as
		/// warnings and Valid stays false, so mTokens stays null and IsShown never evaluates it.
		/// </summary>
		public FrameBooleanExpression(string expression)
		{
			mExpression = expression;
			mValid = false;
			try
			{
				mTokens = ExpressionParser.Parse(expression);
				mValid = true;
			}
			catch(Exception ex)
			{
				Exception e = ex;
				while(e != null)
				{
					SyveTia.Common.Logging.Log.User.Warn(e.Message);
					e = e.InnerException;
				}
			}
		}
		
		public bool Valid
		{
			get { return mValid; }
		}
		
		/// <summary>
		/// Operators have no precedence and group to the right: each condition or group overwrites
		/// result, AND stops the walk when result is false and OR stops it when result is true. For
		/// "A" AND "B" OR "C" with only C applied, A makes result false and the AND stops there, so
		/// the answer is false.
		/// </summary>
		private static bool EvaluateExpression(List<Token> tokens, Dictionary<string, bool> appliedConditionsHash)
		{
			bool result = true;
			bool skipTokens = false;
			// Set by NOT and cleared by the next condition or group, so it negates only that
			// single operand.
			bool notOperator = false;
			foreach(Token token in tokens)
			{
				switch(token.Type)
				{
				case TokenType.START:
				case TokenType.END:
					break;
				case TokenType.Condition:
					if(notOperator)
					{
						result = !appliedConditionsHash.ContainsKey(token.Text);
					}
					else
					{
						result = appliedConditionsHash.ContainsKey(token.Text);
					}
					notOperator = false;
					break;
				case TokenType.Group:
					if(notOperator == true)
					{
						result = ! EvaluateExpression(token.ChildTokens, appliedConditionsHash);
					}
					else
					{
						result = EvaluateExpression(token.ChildTokens, appliedConditionsHash);
					}
					notOperator = false;
					break;
				case TokenType.AND:
					if(result == false)
					{
						skipTokens = true;
					}
					break;
				case TokenType.OR:
					if(result == true)
					{
						skipTokens = true;
					}
					else
					{
						// Reset only so the result carries no meaning until the next operand
						// overwrites it; the table guarantees an operand follows OR.
						result = true;
					}
					break;
				case TokenType.NOT:
					notOperator = true;
					break;
				}
				if(skipTokens == true)
				{
					break;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Returns true when no conditions are applied or the expression failed to parse. Any
		/// exception during evaluation is logged and yields false.
		/// </summary>
		public bool IsShown(String[] appliedConditions)
		{
			bool result = true;
			if(appliedConditions.Length > 0 && mValid == true)
			{
				Dictionary<string, bool> appliedConditionsHash = new Dictionary<string, bool>();
				foreach(string condition in appliedConditions)
				{
					// Only key presence is tested, so duplicate conditions collapse into one
					// entry.
					appliedConditionsHash[condition] = true;
				}
				
				try
				{
					result = EvaluateExpression(mTokens, appliedConditionsHash);
				}
				catch(Exception ex)
				{
					Exception e = ex;
					while(e != null)
					{
						SyveTia.Common.Logging.Log.User.Warn(e.Message);
						e = e.InnerException;
					}
					result = false;
				}
			}
			return result;
		}
		
		private class InvalidBooleanExpressionException : Exception
		{
			public InvalidBooleanExpressionException()
				: base(smResourceManager.GetString("FrameInvalidBooleanExpression"))
			{
			}
		}
		
		/// <summary>
		/// Recursive-descent scanner: Transition dispatches on the current character and each
		/// handler returns the index just past what it consumed.
		/// </summary>
		private class ExpressionParser
		{
			/// <summary>
			/// Shared by ConditionName and DoOperatorParse across all calls; each use clears it
			/// first.
			/// </summary>
			private static StringBuilder smBuffer = null;
			/// <summary>
			/// Maps each token type to the types allowed to follow it. END has no entry, and START
			/// does not allow END, so an empty expression or empty parentheses fail validation.
			/// </summary>
			private static Dictionary<TokenType, Dictionary<TokenType, bool>> smAllowedTokenSequences = 
				new Dictionary<TokenType, Dictionary<TokenType, bool>>()
				{
					{TokenType.START,
						new Dictionary<TokenType, bool>()
							{
								{TokenType.Condition, true},
								{TokenType.Group, true},
								{TokenType.NOT, true}
							}
					},
					{TokenType.Condition,
						new Dictionary<TokenType, bool>()
							{
								{TokenType.AND, true},
								{TokenType.OR, true},
								{TokenType.END, true}
							}
					},
					{TokenType.Group,
						new Dictionary<TokenType, bool>()
							{
								{TokenType.AND, true},
								{TokenType.OR, true},
								{TokenType.END, true}
							}
					},
					{TokenType.AND,
						new Dictionary<TokenType, bool>()
							{
								{TokenType.Condition, true},
								{TokenType.Group, true},
								{TokenType.NOT, true}
							}
					},
					{TokenType.OR,
						new Dictionary<TokenType, bool>()
							{
								{TokenType.Condition, true},
								{TokenType.Group, true},
								{TokenType.NOT, true}
							}
					},
					{TokenType.NOT,
						new Dictionary<TokenType, bool>()
							{
								{TokenType.Condition, true},
								{TokenType.Group, true}
							}
					}
				};
			
			private static StringBuilder GetBuffer()
			{
				if(smBuffer == null)
				{
					smBuffer = new StringBuilder();
				}
				return smBuffer;
			}
			
			/// <summary>
			/// Reads from just after the opening quote up to the closing quote. The name is taken
			/// verbatim, so spaces and operator words inside quotes stay part of it. Without a
			/// closing quote the indexer runs past the end and throws.
			/// </summary>
			private static int ConditionName(string expression, int index, List<Token> tokens)
			{
				int thisIndex = index + 1;
				StringBuilder buffer = GetBuffer();
				buffer.Length = 0;
				char c = expression[thisIndex];
				while(c != '"')
				{
					buffer.Append(c);
					thisIndex++;
					c = expression[thisIndex];
				}
				
				tokens.Add(new Token(buffer.ToString(), TokenType.Condition));
				thisIndex++;
				return thisIndex;
			}
			
			private static int AndOperator(string expression, int index, string operatorAsString, List<Token> tokens)
			{
				int thisIndex = DoOperatorParse(expression, index, tokens, operatorAsString, TokenType.AND);
				return thisIndex;
			}
			
			private static int OrOperator(string expression, int index, string operatorAsString, List<Token> tokens)
			{
				int thisIndex = DoOperatorParse(expression, index, tokens, operatorAsString, TokenType.OR);
				return thisIndex;
			}
			
			private static int NotOperator(string expression, int index, string operatorAsString, List<Token> tokens)
			{
				int thisIndex = DoOperatorParse(expression, index, tokens, operatorAsString, TokenType.NOT);
				return thisIndex;
			}
			
			/// <summary>
			/// Matches the operator text case-sensitively, character by character; "And" reaches
			/// the 'A' branch, expects 'N' and throws.
			/// </summary>
			private static int DoOperatorParse(string expression, int index, List<Token> tokens, string operatorAsString, TokenType operatorType)
			{
				int thisIndex = index;
				StringBuilder buffer = GetBuffer();
				buffer.Length = 0;
				char c = expression[thisIndex];
				for(int i=0; i<operatorAsString.Length; i++)
				{
					char expected = operatorAsString[i];
					if(c == expected)
					{
						buffer.Append(c);
						thisIndex++;
						c = expression[thisIndex];
					}
					else
					{
						throw new InvalidBooleanExpressionException();
					}
				}
				
				tokens.Add(new Token(buffer.ToString(), operatorType));
				return thisIndex;
			}
			
			/// <summary>
			/// Adds the Group token to the caller's list first and fills its ChildTokens with
			/// START, the inner tokens and END. Nested '(' recurse here, so each level consumes its
			/// own ')'.
			/// </summary>
			private static int Group(string expression, int index, List<Token> tokens)
			{
				int thisIndex = index;
				Token token = new Token(string.Empty, TokenType.Group);
				tokens.Add(token);
				token.ChildTokens.Add(new Token("", TokenType.START));
				thisIndex = index + 1;
				bool inGroup;
				do
				{
					char current = expression[thisIndex];
					thisIndex = Transition(expression, thisIndex, token.ChildTokens);
					// current is the character read before the step, so the loop ends right after
					// the step that consumed ')', or at the end of the text when the group is
					// unclosed.
					inGroup = (thisIndex < expression.Length && current != ')');
				}
				while(inGroup);
				token.ChildTokens.Add(new Token("", TokenType.END));
				return thisIndex;
			}
			
			/// <summary>
			/// Only double quotes, the six operator spellings, parentheses and spaces are accepted;
			/// any other character throws.
			/// </summary>
			private static int Transition(string expression, int index, List<Token> tokens)
			{
				int nextCharacterIndex;
				char c = expression[index];
				switch(c)
				{
				case '"':
					nextCharacterIndex = ConditionName(expression, index, tokens);
					break;
				case 'A':
					nextCharacterIndex = AndOperator(expression, index, "AND", tokens);
					break;
				case 'a':
					nextCharacterIndex = AndOperator(expression, index, "and", tokens);
					break;
				case 'O':
					nextCharacterIndex = OrOperator(expression, index, "OR", tokens);
					break;
				case 'o':
					nextCharacterIndex = OrOperator(expression, index, "or", tokens);
					break;
				case 'N':
					nextCharacterIndex = NotOperator(expression, index, "NOT", tokens);
					break;
				case 'n':
					nextCharacterIndex = NotOperator(expression, index, "not", tokens);
					break;
				case '(':
					nextCharacterIndex = Group(expression, index, tokens);
					break;
				// A ')' reached at the top level is skipped without a token.
				case ')':
					nextCharacterIndex = index + 1;
					break;
				case ' ':
					nextCharacterIndex = index + 1;
					break;
				default:
					throw new InvalidBooleanExpressionException();
				}
				return nextCharacterIndex;
			}
			
			/// <summary>
			/// Pairwise check against smAllowedTokenSequences. For example, NOT NOT "x" fails
			/// because NOT may only be followed by a condition or a group, and "a" "b" fails
			/// because a condition may only be followed by AND, OR or END.
			/// </summary>
			private static bool ValidateTokens(List<Token> tokens, bool recurseOnGroups)
			{
				if(tokens.Count == 0) // Sanity check
				{
					return false;
				}
				bool valid = true;
				Token previousToken = null;
				foreach(Token token in tokens)
				{
					if(previousToken != null)
					{
						if(! smAllowedTokenSequences.ContainsKey(previousToken.Type))
						{
							valid = false;
							break;
						}
						Dictionary<TokenType, bool> allowedTokenSequences = smAllowedTokenSequences[previousToken.Type];
						if(! allowedTokenSequences.ContainsKey(token.Type))
						{
							valid = false;
							break;
						}
						
						if(recurseOnGroups && token.Type == TokenType.Group)
						{
							valid = ValidateTokens(token.ChildTokens, recurseOnGroups);
							if(valid == false)
							{
								break;
							}
						}
					}
					previousToken = token;
				}
				return valid;
			}
			
			/// <summary>
			/// Throws InvalidBooleanExpressionException on a bad character, operator or sequence;
			/// unterminated quotes surface as an index exception instead.
			/// </summary>
			public static List<Token> Parse(string expression)
			{
				List<Token> tokens = new List<Token>();
				tokens.Add(new Token("", TokenType.START));
				int currentIndex = 0;
				while(currentIndex < expression.Length)
				{
					currentIndex = Transition(expression, currentIndex, tokens);
				}
				tokens.Add(new Token("", TokenType.END));
				if(! ValidateTokens(tokens, true))
				{
					throw new InvalidBooleanExpressionException();
				}
				return tokens;
			}
			
		}
		
		/// <summary>
		/// Only Group tokens fill ChildTokens; every other type keeps the empty list created here.
		/// </summary>
		private class  Token
		{
			public Token(string text, TokenType tokenType)
			{
				mText = text;
				mType = tokenType;
				mChildTokens = new List<Token>();
			}
			
			public string Text
			{
				get { return mText; }
			}
			
			public TokenType Type
			{
				get { return mType; }
			}
			
			public List<Token> ChildTokens
			{
				get { return mChildTokens; }
			}
			
			private string mText;
			private TokenType mType;
			private List<Token> mChildTokens;
		}
		
		private enum TokenType
		{
			START,
			END,
			Condition,
			AND,
			NOT,
			OR,
			Group
		}
		
		static private ResourceManager smResourceManager;
		
		private string mExpression;
		private bool mValid;
		private List<Token> mTokens;
	}
}
