/*
 * Encodes and checks a 28-character license key made of seven fields: a platform digit, a
 * three-digit license count, two two-digit IDs, two version letters, an MMDDYY date, four random
 * letters and an eight-letter check field. To generate a key, numeric members are turned into
 * fields A to F by the Construct methods, packed into 80 bits and mixed down to the 8 characters
 * of field G. To check a typed key, it is split into fields, the numbers are read back by the
 * Deconstruct methods, and Validate rebuilds field G from them and compares it with the typed one.
 * IsTemporary, IsSingleUser, IsEvaluationKey, IsExecAllowed and IsUnlimitedKey follow from fields
 * A and B whenever those are built or read. KeyValue prints the fields as seven hyphen-separated
 * groups of four.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;

namespace SyveTia.License
{
	internal sealed class SyveTiaLicense : ISyveTiaLicense
	{
		/// <summary>
		/// Counts 997, 998 and 999 are reserved in field B: 997 and 998 mark evaluation keys (997
		/// allows exec, 998 does not) and 999 marks an unlimited key; see ConstructFieldB.
		/// </summary>
		private static readonly int EVALUATION_EXEC_ENABLED_LICENSE_COUNT = 997;
		private static readonly int EVALUATION_LICENSE_COUNT = 998;
		private static readonly int UNLIMITED_LICENSE_COUNT = 999;

		private string	mKeyName	= null;
		/// <summary>
		/// Raw characters of the key as given; KeyValue falls back to them only when no field has
		/// been set, for example when parsing rejected the string.
		/// </summary>
		private char[]	mKeyValue	= null;
		/// <summary>
		/// Field buffers in key order, with lengths 1, 3, 4, 2, 6, 4 and 8; A to F carry data and G
		/// is computed from them.
		/// </summary>
		private char[]	mFieldA		= null;
		private char[]	mFieldB		= null;
		private char[]	mFieldC		= null;
		private char[]	mFieldD		= null;
		private char[]	mFieldE		= null;
		private char[]	mFieldF		= null;
		private char[]	mFieldG		= null;

		/// <summary>
		/// Values 0 to 4 are permanent platforms and 5 to 9 make the key temporary, so it expires
		/// at mDate; only one digit fits in field A.
		/// </summary>
		private int			mPlatform					= 0;
		private int			mLicenseCount				= 0;
		private int			mApplicationID				= 0;
		private int			mPluginID					= 0;
		private int			mApplicationVersionNumber	= 0;
		private int			mPluginVersionNumber		= 0;

		/// <summary>
		/// Expiration date; parsing sets it to 23:59:59 of the encoded day, and IsExpired compares
		/// the clock against it.
		/// </summary>
		private DateTime	mDate;

		// non-licensable settings as a result of the license key parameters
		private bool		mIsValid			= false;
		private bool		mIsTemporary		= false;
		private bool		mIsSingleUser		= false;
		private bool		mIsEvaluationKey	= false;
		private bool		mIsExecAllowed		= false;
		private bool		mIsUnlimitedKey		= false;

		/// <summary>
		/// Either a collection or a generator; GenerateKey only produces a key when it is a
		/// generator.
		/// </summary>
		private object		mInstance			= null;

		public SyveTiaLicense(ISyveTiaLicenseCollection instance, string keyName, string keyValue)
		{
			mInstance = instance;
			mKeyName = keyName;
			mKeyValue = keyValue.ToCharArray();

			// Parses at once, so IsValid and the numeric properties are already set when the
			// constructor returns.
			DecompileKeyStringValue(keyValue);
		}

		public SyveTiaLicense(ISyveTiaLicenseGenerator instance, string keyName, string keyValue)
		{
			mInstance = instance;
			mKeyName = keyName;
			mKeyValue = keyValue.ToCharArray();

			DecompileKeyStringValue(keyValue);
		}

		/// <summary>
		/// Starts a key to be generated: no field exists yet, so KeyValue is null until GenerateKey
		/// builds them; the key name is the application ID as text.
		/// </summary>
		public SyveTiaLicense(ISyveTiaLicenseGenerator instance, Platforms platform, int applicationID, int applicationVersionNumber, int pluginID, int pluginVersionNumber)
		{
			mInstance = instance;
			mPlatform = (int) platform;
			mApplicationID = applicationID;
			mApplicationVersionNumber = applicationVersionNumber;
			mPluginID = pluginID;
			mPluginVersionNumber = pluginVersionNumber;
			this.KeyName = applicationID.ToString();
			mDate = System.DateTime.Now;
			// Count 0 is the single-user value; GenerateKey keeps it unless the LicenseCount
			// setter has built field B.
			mLicenseCount = 0;
		}

		#region Public Members

		public string KeyName
		{
			get { return mKeyName; }
	 		set { mKeyName = value; }
		}

		public string KeyValue
		{
			get
			{
				// Once any field exists, the key is printed from the fields rather than from the
				// raw text.
				if (mFieldA != null || mFieldB != null || mFieldC != null || mFieldD != null || mFieldE != null || mFieldF != null || mFieldG != null)
				{
					// reconstruct KeyValue
					char[] keyValue = new char[29];
					mFieldA.CopyTo(keyValue, 0);
					mFieldB.CopyTo(keyValue, 1);
					mFieldC.CopyTo(keyValue, 4);
					mFieldD.CopyTo(keyValue, 8);
					mFieldE.CopyTo(keyValue, 10);
					mFieldF.CopyTo(keyValue, 16);
					mFieldG.CopyTo(keyValue, 20);
					char[] hyphen = new char[1] {'-'};
					char[] formattedKeyValue = new char[34];
					int keyValueIndex = 0;
					// A hyphen goes at positions 4, 9, 14, 19, 24 and 29 of the 34-character
					// result, leaving 28 key characters in the form
					// XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX.
					int hyphenLocation = 4;
					for (int i = 0; i < formattedKeyValue.Length; i++)
					{
						if (i == hyphenLocation && i != 0)
						{
							hyphen.CopyTo(formattedKeyValue, i);
							hyphenLocation = hyphenLocation + 5;
						}
						else
						{
							formattedKeyValue[i] = keyValue[keyValueIndex];
							keyValueIndex ++;
						}
					}

					StringBuilder buf = new StringBuilder();
					for (int i = 0; i < formattedKeyValue.Length; i++)
						buf.Append(formattedKeyValue[i]);
	
					return buf.ToString();
				}
				else if (mKeyValue != null)
				{
					StringBuilder buf = new StringBuilder();
					foreach (char c in mKeyValue)
						buf.Append(c.ToString());
	
					return buf.ToString();
				}
				else
					return null;
			}
		}

		public bool		IsValid
		{
			get { return mIsValid; }
		}

		public int Platform
		{
			get { return mPlatform; }
		}


		public bool IsSingleUser
		{
			get { return mIsSingleUser; }
		}

		public bool IsEvaluationKey
		{
			get { return mIsEvaluationKey; }
		}

		public bool IsExecAllowed
		{
			get { return mIsExecAllowed; }
		}

		public bool IsUnlimitedKey
		{
			get { return mIsUnlimitedKey; }
		}

		public int LicenseCount
		{
			get
			{
				//return an evaluation as one, to the client/object protecting the product
				int x = mLicenseCount;
				if (mLicenseCount == EVALUATION_EXEC_ENABLED_LICENSE_COUNT)
				{
					x = 1;
				}
				else if (mLicenseCount == EVALUATION_LICENSE_COUNT)
				{
					x = 1;
				}
				return x;
			}
			set
			{
				// Values outside 0 to 999 are ignored without error, since field B holds only
				// three digits; an accepted value rebuilds field B and the flags at once.
				if (value >= 0 && value <= 999)
				{
					mLicenseCount = value;
					ConstructFieldB();
				}
			}
		}
 
		public int ApplicationID
		{
			get { return mApplicationID; }
		}

		public int PluginID
		{
			get { return mPluginID; }
		}

		public int ApplicationVersionNumber
		{
			get	{ return mApplicationVersionNumber;	}
		}

		public int	PluginVersionNumber
		{
			get { return mPluginVersionNumber; }
		}

		public bool IsTemporary
		{
			get { return mIsTemporary; }
		}

		public DateTime ExpirationDate
		{
			get { return mDate;	}
			set	
			{ 
				mDate = value;
				ConstructFieldE();
			}
		}

		/// <summary>
		/// Generate a license key.
		/// </summary>
		public string GenerateKey()
		{
			string license = null;
			// Keys can only be produced through a generator; a license built for a collection
			// returns null here.
			if (typeof(ISyveTiaLicenseGenerator).IsInstanceOfType(mInstance))
			{
				// Without an earlier LicenseCount or ExpirationDate set, the count defaults to 0
				// and the date to now.
				if (mFieldB == null)
				{
					mLicenseCount = 0;
				}
				if (mFieldE == null)
				{
					mDate = System.DateTime.Now;
				}
	
				bool isValid = false;
				// Tries up to ten times and stops once Validate succeeds; isValid is updated in
				// the increment part, after each Validate. After the first pass field G already
				// exists, so ConstructFieldG does nothing and only Validate repeats, rebuilding G
				// from the current members.
				for (int i = 0; isValid == false && i < 10; isValid = mIsValid, i++)
				{
					ConstructFieldG();
					Validate();
				}
				
				// The formatted key is returned even when every try failed, so callers check
				// IsValid.
				license = this.KeyValue;
			}
			return license;
		}
		#endregion

		#region Private Members

		private void ConstructFieldA()
		{
			if (mPlatform <= 4)
			{
				mIsTemporary = false;
			}
			else
			{
				mIsTemporary = true;
			}

			mFieldA = new char[1];

			int tempValue = mPlatform;
			// Adds the code of '0' (48), so platform 3 becomes the character '3'.
			mFieldA[0] = Convert.ToChar(tempValue + 48);
		}

		private void DeconstructFieldA()
		{
			// Unlike the other fields, this reads the raw character code, so any non-digit falls
			// outside 0 to 9 and marks the key invalid.
			int tempValue = mFieldA[0] - 48;

			if (tempValue >= 0 && tempValue <= 9)
			{
				mPlatform = tempValue;
				
				if (mPlatform <= 4)
				{
					mIsTemporary = false;
				}
				else
				{
					mIsTemporary = true;
				}
			}
			else
			{
				this.mIsValid = false;
			}
			
		}

		private void ConstructFieldB()
		{
			// Three decimal digits, hundreds first: a count of 125 becomes '1','2','5' and 0
			// becomes "000".
			mFieldB = new char[3];
			int nUnits = 0;
			int nTens = 0;
			int nHundreds = 0;

			if (mLicenseCount > 0)
			{ 
				nUnits = mLicenseCount % 10;
				nTens = (mLicenseCount % 100) / 10;
				nHundreds = mLicenseCount / 100;
			}

			mFieldB[0] = Convert.ToChar(nHundreds.ToString());
			mFieldB[1] = Convert.ToChar(nTens.ToString());
			mFieldB[2] = Convert.ToChar(nUnits.ToString());

			// Flags are recomputed from the count: 0 means single-user; 997 and 998 are evaluation
			// keys that also force single-user, and only 998 denies exec; 999 is unlimited.
			// DeconstructFieldB repeats the same rules when parsing.
			if (mLicenseCount == 0)
				mIsSingleUser = true;
			else
				mIsSingleUser = false;

			if (mLicenseCount == EVALUATION_EXEC_ENABLED_LICENSE_COUNT)
			{
				mIsEvaluationKey = true;
				mIsExecAllowed = true;
				mIsSingleUser = true;
			}
			else if (mLicenseCount == EVALUATION_LICENSE_COUNT)
			{
				mIsEvaluationKey = true;
				mIsExecAllowed = false;
				mIsSingleUser = true;
			}
			else
			{
				mIsEvaluationKey = false;
				mIsExecAllowed = true;
			}

			if (mLicenseCount == UNLIMITED_LICENSE_COUNT)
			{
				mIsUnlimitedKey = true;
			}
			else
			{
				mIsUnlimitedKey = false;
			}
		}

		private void DeconstructFieldB()
		{
			char a = mFieldB[2];
			// NumericCharToInt maps any non-digit to 0, so each value here is already 0 to 9.
			int first = this.NumericCharToInt(a);
			
			char b = mFieldB[1];
			int second = this.NumericCharToInt(b);
			
			char c = mFieldB[0];
			int third = this.NumericCharToInt(c);

			if (first >= 0 && first <= 9 && second >= 0 && second <= 9 && third >= 0 && third <= 9)
			{
				//construct license count
				mLicenseCount = first + (second * 10) + (third * 100);
				
				if (mLicenseCount == 0)
					mIsSingleUser = true;
				else
					mIsSingleUser = false;

				if (mLicenseCount == EVALUATION_EXEC_ENABLED_LICENSE_COUNT)
				{
					mIsEvaluationKey = true;
					mIsExecAllowed = true;
					mIsSingleUser = true;
				}
				else if (mLicenseCount == EVALUATION_LICENSE_COUNT)
				{
					mIsEvaluationKey = true;
					mIsExecAllowed = false;
					mIsSingleUser = true;
				}
				else
				{
					mIsEvaluationKey = false;
					mIsExecAllowed = true;
				}

				if (mLicenseCount == UNLIMITED_LICENSE_COUNT)
				{
					mIsUnlimitedKey = true;
				}
				else
				{
					mIsUnlimitedKey = false;
				}
				return;
			}
			// Reached only when a digit check fails; the flags then keep their earlier values.
			mIsValid = false;
		}

	
		private void ConstructFieldC()
		{
			// Stores only the last two decimal digits of each ID: application 123 and plugin 7
			// give "2307", and zero or negative IDs give "00".
			mFieldC = new char[4];
			int appUnits = 0;
			int appTens = 0;
			int pgUnits = 0;
			int pgTens = 0;
			if (mApplicationID > 0)
			{ 
				appUnits = mApplicationID % 10;
				appTens = (mApplicationID % 100) / 10;
			}
			if (mPluginID > 0)
			{
				pgUnits = mPluginID % 10;
				pgTens = (mPluginID % 100) / 10;
			}

			mFieldC[0] = IntToNumericChar(appTens);
			mFieldC[1] = IntToNumericChar(appUnits);
			mFieldC[2] = IntToNumericChar(pgTens);
			mFieldC[3] = IntToNumericChar(pgUnits);
		}

		private void DeconstructFieldC()
		{
			// Plugin digits come from slots 2 and 3, application digits from slots 0 and 1, so
			// parsing yields IDs 0 to 99 only.
			int e = this.NumericCharToInt(mFieldC[3]);
			int f = this.NumericCharToInt(mFieldC[2]);
			int g = this.NumericCharToInt(mFieldC[1]);
			int h = this.NumericCharToInt(mFieldC[0]);

			if (e >= 0 && e <= 9 && f >= 0 && f <= 9 && g >= 0 && g <= 9 && h >= 0 && h <= 9)
			{
				mPluginID =  e + (f * 10);
				mApplicationID = g + (h * 10);
				return;
			}
			mIsValid = false;
		}
	
		private void ConstructFieldD()
		{
			// Versions 0 to 15 become one letter each, A to Q without O; for example 14 gives 'P'.
			// Values outside that range become 'A'.
			mFieldD = new char[2];
			mFieldD[0] = IntToAlphaChar1(mApplicationVersionNumber);
			mFieldD[1] = IntToAlphaChar1(mPluginVersionNumber);
		}

		private void DeconstructFieldD()
		{
			// Reverses the letter mapping; a letter outside it reads as 0.
			mApplicationVersionNumber = AlphaCharToInt1(mFieldD[0]);
			mPluginVersionNumber = AlphaCharToInt1(mFieldD[1]);
		}
	
		private void ConstructFieldE()
		{
			// Six digits MMDDYY, keeping only the last two digits of the year.
			mFieldE = new char[6];
			int month = mDate.Month;
			int day = mDate.Day;
			int year = mDate.Year;

			mFieldE[0] = Convert.ToChar(Convert.ToString(month/10));
			mFieldE[1] = Convert.ToChar(Convert.ToString(month%10));
			mFieldE[2] = Convert.ToChar(Convert.ToString(day/10));
			mFieldE[3] = Convert.ToChar(Convert.ToString(day%10));
			mFieldE[4] = Convert.ToChar(Convert.ToString((year % 100)/10));
			mFieldE[5] = Convert.ToChar(Convert.ToString(year % 10));
		}

		private void DeconstructFieldE()
		{
			int monthTens = this.NumericCharToInt(mFieldE[0]);
			int monthUnits = this.NumericCharToInt(mFieldE[1]);
			int month = monthTens * 10 + monthUnits;
			int dayTens = this.NumericCharToInt(mFieldE[2]);
			int dayUnits = this.NumericCharToInt(mFieldE[3]);
			int day = dayTens * 10 + dayUnits;
			int yearTens = this.NumericCharToInt(mFieldE[4]);
			int yearUnits = this.NumericCharToInt(mFieldE[5]);
			int year = yearTens * 10 + yearUnits;

			// Two-digit years above 90 get 1900 added, the rest 2000, and the time is set to the
			// last second of the day so the key holds through that day.
			if (month >= 1 && month <= 12 && day >= 1 && day <= 31 && year >= 0 && year <= 99)
			{
				if (year > 90)
				{
					year = 1900 + year;
				}
				else
				{
					year = 2000 + year;
				}
				mDate = new DateTime(year, month, day, 23, 59, 59);
				return;
			}				
			mIsValid = false;
		}
	
		private void ConstructFieldF()
		{
			// Random letters are made once and kept, so rebuilding field G for validation reuses
			// the parsed or first-generated field F.
			if (mFieldF == null)
			{
				mFieldF = GenerateRandom(4);
			}
		}

		private void ConstructFieldG()
		{
			// Only rebuilds when G is null; Validate clears it to force a rebuild. Fields A to E
			// are reconstructed from the numeric members first, so the check covers the parsed
			// values rather than their raw characters.
			if (mFieldG == null)
			{
				ConstructFieldA();
				ConstructFieldB();
				ConstructFieldC();
				ConstructFieldD();
				ConstructFieldE();
				ConstructFieldF();

				int sizeOfFieldA = mFieldA.Length;
				int sizeOfFieldB = mFieldB.Length;
				int sizeOfFieldC = mFieldC.Length;
				int sizeOfFieldD = mFieldD.Length;
				int sizeOfFieldE = mFieldE.Length;
				int sizeOfFieldF = mFieldF.Length;

				// The six fields total 20 characters and each contributes 4 bits, giving the 80
				// bits BitArrayBlender expects.
				char[] finalConcatenatedCharArray = new char[sizeOfFieldA + sizeOfFieldB + sizeOfFieldC + sizeOfFieldD + sizeOfFieldE + sizeOfFieldF];
				BitArray finalBitArray = new System.Collections.BitArray(finalConcatenatedCharArray.Length * 4);

				mFieldA.CopyTo(finalConcatenatedCharArray, 0);
				mFieldB.CopyTo(finalConcatenatedCharArray, sizeOfFieldA);
				mFieldC.CopyTo(finalConcatenatedCharArray, sizeOfFieldA + sizeOfFieldB);
				mFieldD.CopyTo(finalConcatenatedCharArray, sizeOfFieldA + sizeOfFieldB + sizeOfFieldC);
				mFieldE.CopyTo(finalConcatenatedCharArray, sizeOfFieldA + sizeOfFieldB + sizeOfFieldC + sizeOfFieldD);
				mFieldF.CopyTo(finalConcatenatedCharArray, sizeOfFieldA + sizeOfFieldB + sizeOfFieldC + sizeOfFieldD + sizeOfFieldE);

				for(int i = 0; i<finalConcatenatedCharArray.Length; i++)
				{
					char tempChar = finalConcatenatedCharArray[i];
					int tempInt = 0;
					// Letters A to Q go through AlphaCharToInt1 and R to Z through
					// AlphaCharToInt2, so random letters J to Q use the first mapping; digits keep
					// their value and any other character counts as 0.
					if (tempChar >= 'A' && tempChar <= 'Q')
					{
						//find alpha value 
						tempInt = AlphaCharToInt1(tempChar);
					}
					else if (tempChar >= 'R' && tempChar <= 'Z')
					{
						//find alpha value 
						tempInt = AlphaCharToInt2(tempChar);
					}
					else if (tempChar > '/' && tempChar < ':')
					{
						//find numeric value 
						tempInt = this.NumericCharToInt(tempChar);
					}
				
					//make a temp BitArray
					BitArray tempBitArray = new BitArray(new byte[] { Convert.ToByte(tempInt) });

					//move them over
					int tempLocation = i * 4;
					// Stores the low 4 bits most significant first: value 6 (0110) fills bits i*4
					// to i*4+3 with false, true, true, false.
					for (int j = 0; j < tempBitArray.Length; j++)
					{
						if (j >= 4)
							break;
						else
							finalBitArray.Set(tempLocation + (3 - j), tempBitArray[j]);
					}
				}
				//hash it .. blend it
				finalBitArray = BitArrayBlender(finalBitArray);
				
				// Mixes with a 23-bit shift, cuts the 80 bits to 32 through the lookup in
				// BitArrayBitFlip, then turns those into 8 characters.
				finalBitArray = BitArrayBitSwap(finalBitArray, 23);

				finalBitArray = BitArrayBitFlip(finalBitArray);

				// scramble it
				mFieldG = BitArrayScramble(finalBitArray);
			}
		}

		private void UpdateKeyValues()
		{
			// Fills the numeric members and flags from fields A to E; Validate relies on these
			// members to rebuild field G.
			DeconstructFieldA();
			DeconstructFieldB();
			DeconstructFieldC();
			DeconstructFieldD();
			DeconstructFieldE();
		}

		/// <summary>
		/// returns value from 0-9 in integer.  Returns 0 if outside the range
		/// </summary>
		private int NumericCharToInt(char charValue)
		{
			int intValue = 0;
			int utfValue = charValue;
			// Only '0' to '9' are converted; anything else gives 0.
			if (utfValue >= 48 && utfValue <= 57)
				intValue = utfValue - 48;

			return intValue;
		}

		/// <summary>
		/// returns value from zero to nine
		/// </summary>
		private char IntToNumericChar(int intValue)
		{
			char charValue = '0';
			if (intValue >= 0 && intValue <= 9)
				charValue = (char) (intValue + 48);

			return charValue;
		}

		/// <summary>
		/// returns value from 0-15 integer - base of A -> Q, skipping O.  A alpha will give 0, B alpha will give 1.
		/// </summary>
		private int AlphaCharToInt1(char charValue)
		{
			int intValue = 0;
			int utfValue = charValue;
			// Maps A to N onto 0 to 13 and P, Q onto 14, 15; O and anything outside A to Q give 0.
			if (utfValue >= 65 && utfValue <= 81)
			{
				switch (utfValue)
				{
					case 79:
						break;
					default:
						if (utfValue >= 80)
							intValue = utfValue - 66;
						else
							intValue = utfValue - 65;
						break;
				}
			}
			return intValue;
		}

		/// <summary>
		/// accepts values 0-15 - base of A -> Q, skipping O.
		/// </summary>
		private char IntToAlphaChar1(int intValue)
		{
			char charValue = Convert.ToChar('A');
			if (intValue >= 0 && intValue <= 15)
			{
				// 14 and 15 skip past 'O' to 'P' and 'Q'.
				if (intValue >= 14)
					charValue = (char)(intValue + 66);
				else
					charValue = (char)(intValue + 65);
			}
			return charValue;
		}

		/// <summary>
		/// returns value from 0-15 integer - base of J -> Z, skipping O.  J alpha will give 0, K alpha will give 1.
		/// </summary>
		private int AlphaCharToInt2(char charValue)
		{
			int intValue = 0;
			int utfValue = charValue;
			// J to N give 0 to 4 and P to Z give 5 to 15; O and anything else give 0.
			if (utfValue >= 74 && utfValue <= 90)
			{
				switch (utfValue)
				{
					case 79:
						break;
					default:
						if (utfValue >= 80)
							intValue = utfValue - 75;
						else
							intValue = utfValue - 74;
						break;
				}
			}
			return intValue;
		}

		/// <summary>
		/// accepts values 0-15 - base of J -> Z, skipping O.
		/// </summary>
		private char IntToAlphaChar2(int intValue)
		{
			char charValue = Convert.ToChar('J');
			if (intValue >= 0 && intValue <= 15)
			{
				if (intValue >= 5)
					charValue = (char)(intValue + 75);
				else
					charValue = (char)(intValue + 74);			
			}
			return charValue;
		}

		/// <summary>
		/// generate an array of random characters using the J->Y mapping
		/// </summary>
		private char[] GenerateRandom(int lengthOfArray)
		{
			// Seeded from the clock ticks cut to an int.
			Random RandomGenerator = new Random((int)DateTime.Now.Ticks); 

			char[] randomChars = new char[lengthOfArray];
			byte[] randomBytes = new byte[randomChars.Length]; 

			RandomGenerator.NextBytes(randomBytes);
			for (int j = 0; j < randomBytes.Length; j++)
			{
				BitVector32 bitVector = new BitVector32(randomBytes[j]);
				int startingMask = BitVector32.CreateMask();
				// Masks start at bit 0 and shift one place per pass, and clearing begins on the
				// fifth mask, so only the low 4 bits (0 to 15) of each byte survive; adding 74
				// gives 'J' to 'Y', e.g. byte 0x3A keeps 10 and yields 'T'.
				for (int i = 1; i < 32; i++)
				{
					if (i > 4)
						bitVector[startingMask] = false;

					startingMask = BitVector32.CreateMask(startingMask);
				}
				randomChars[j] = (char)(bitVector.Data + 74); 
			}									
			return randomChars;
		}

		/// <summary>
		/// blend slices of the bit array into an 80 bit bitarray
		/// </summary>
		private BitArray BitArrayBlender(BitArray bitArray)
		{
			// These bounds split the 80 input bits into seven segments: 0-3, 4-15, 16-27, 28-35,
			// 36-59, 60-75 and 76-79; each pair of start variables walks one segment.
			int startField = 0;
			int startA = 4;
			int startB = 4;
			int startC = 16;
			int startD = 16;
			int startE = 28;
			int startF = 28;
			int startG = 36;
			int startH = 36;
			int startI = 60;
			int startJ = 60;
			int startK = 76;
			int startL = 76;
			int end = 80;
			BitArray blendedBitArray = new BitArray(80);
			int switcher = 0;
			bool bitToInsert = false;
			// Each output bit takes the next unused bit of the segment picked by switcher, moving
			// to the next case when that segment is used up; the first outputs come from bits 60,
			// 0, 4, 16, 76 and 28, then 61, 1, and so on.
			for (int k = 0, n = blendedBitArray.Length; k < n; k++)
			{
				bool doneSearching = false;
				while (doneSearching == false)
				{
					switch (switcher)
					{
						case 0:
							if (startI < startK)
							{
								bitToInsert = bitArray[startI];
								doneSearching = true;
								startI++;
							}
							break;
						case 1:
							if (startField < startA)
							{
								bitToInsert = bitArray[startField];
								doneSearching = true;
								startField++;
							}
							break;
						case 2:
							if (startB < startC)
							{
								bitToInsert = bitArray[startB];
								doneSearching = true;
								startB++;
							}
							break;
						case 3:
							if (startD < startE)
							{
								bitToInsert = bitArray[startD];
								doneSearching = true;
								startD++;
							}
							break;
						case 4:
							if (startL < end)
							{
								bitToInsert = bitArray[startL];
								doneSearching = true;
								startL++;
							}
							break;
						case 5:
							if (startF < startG)
							{
								bitToInsert = bitArray[startF];
								doneSearching = true;
								startF++;
							}
							break;
						case 6:
							if (startH < startJ)
							{
								bitToInsert = bitArray[startH];
								doneSearching = true;
								startH++;
							}
							break;
					}
					if (doneSearching == false)
					{
						switcher++;
						if (switcher > 6)
						{
							switcher = 0;
						}
					}
				}
				if (bitToInsert)
				{
					blendedBitArray[k] = true;
				}
				else
				{
					blendedBitArray[k] = false;
				}
				// After a bit is taken the rotation wraps after case 5, so case 6 (bits 36-59) is
				// reached only when a search skips past an exhausted segment; the search itself
				// wraps after case 6. With 80 bits in and 80 taken, every search finds one.
				switcher++;
				if (switcher > 5)
				{
					switcher = 0;
				}
			}
			return blendedBitArray;
		}
	
		/// <summary>
		/// down-shift everything to the right by shiftByIndex, and up-shift everything on the left by shiftByIndex
		/// </summary>
		/// <param name="bitArray"></param>
		/// <param name="shiftByIndex"></param>
		/// <returns></returns>
		private BitArray BitArrayBitSwap(BitArray bitArray, int shiftByIndex)
		{
			// create the right shifted array
			BitArray rightShifted = new BitArray(80);

			// create the left shifted array
			BitArray leftShifted = new BitArray(80);

			// dont allow it to be shifted more than the length of the field
			while (shiftByIndex > bitArray.Length)
			{
				// Runs only when the shift exceeds the length, cutting it to half the length; with
				// the 23 passed in it is skipped.
				shiftByIndex = bitArray.Length / 2;

				if ((shiftByIndex * 2) > bitArray.Length)
				{
					shiftByIndex--;
				}

			}

			// shift the right shifted array
			for (int i = 0; i < (bitArray.Length - shiftByIndex); i++)
				rightShifted[i] = bitArray[i + shiftByIndex];

			// shift the left shifted array
			int locationOfSecondBitSetStart = leftShifted.Length - shiftByIndex;
			// With 80 bits and shift 23, rightShifted holds bits 23-79 at 0-56, and the loop below
			// places bits 22 down to 1 at positions 79 down to 58. BitArray.Xor and Or change the
			// array they are called on, so the input array itself receives the result.
			int locationOfBitToMove = leftShifted.Length - 1 - locationOfSecondBitSetStart;

			for (int i = leftShifted.Length - 1; i > locationOfSecondBitSetStart; i--)
			{
				leftShifted[i] = bitArray[locationOfBitToMove];
				locationOfBitToMove--;
			}

			// XOR them all together
			return bitArray.Xor( rightShifted.Or( leftShifted ) );
		}
	
		private BitArray BitArrayBitFlip(BitArray bitArray)
		{
			// Each value supplies its low 4 bits, least significant first, to a 68-bit table read
			// by the lookup below.
			int[] originalBinaryEntry = {1, 0xC, 0xA, 0xE, 0x8, 1, 0xF, 0x8, 0, 2, 0xB, 1, 8, 0xC, 0xC, 0xD, 0xD};
			BitArray arrayOfConstants = new BitArray(originalBinaryEntry.Length * 4);

			for(int r = 0; r<originalBinaryEntry.Length; r++) 
			{
				int tempHex = originalBinaryEntry[r];
				BitArray altBitArray = new BitArray(new int[] { tempHex }); 

				for (int m = 0; m < 4; m++) 
				{
					arrayOfConstants[(r*4) + m] = altBitArray[m]; //set each bit
				}
			}

			BitArray answerBitArray = new BitArray(32);

			//take five bits at a time and look up two bits for each
			int start = 0;
			// Reads the 80 input bits as 16 groups of five, least significant first, giving an
			// index 0 to 31; the table bits at that index and the next become two output bits, so
			// 80 bits shrink to 32. Group bits 1,0,1,0,0 give index 5 and output table bits 5 and
			// 6.
			for (int i = 0; i < 16; i++) 
			{
				int tempProduct = 0;
				start = i * 5;
				bool inputBit;
				inputBit = bitArray[start]; tempProduct = tempProduct + Convert.ToInt32(inputBit);
				inputBit = bitArray[start+1]; tempProduct = tempProduct + Convert.ToInt32(inputBit) * 2;
				inputBit = bitArray[start+2]; tempProduct = tempProduct + Convert.ToInt32(inputBit) * 4;
				inputBit = bitArray[start+3]; tempProduct = tempProduct + Convert.ToInt32(inputBit) * 8;
				inputBit = bitArray[start+4]; tempProduct = tempProduct + Convert.ToInt32(inputBit) * 16;

				bool insertBit = arrayOfConstants[tempProduct];
				bool insertAnotherEntry = arrayOfConstants[tempProduct+1];
				if (insertBit)  // 1 or 0?
					answerBitArray.Set(i*2, true); 
				else
					answerBitArray.Set(i*2, false);
				if (insertAnotherEntry)
					answerBitArray.Set(i*2+1, true);
				else
					answerBitArray.Set(i*2+1, false);
			}

			return answerBitArray;
		}
	
		/// <summary>
		/// convert each 4 bits of the bit array to a field G character - add 69 to this number.
		/// </summary>
		private char[] BitArrayScramble( BitArray bitArray )
		{
			int bitCounter = 0;
			// 32 bits give 8 characters.
			char[] kValue = new char[bitArray.Length / 4];
			for (int i = 0; i < kValue.Length; i++) 
			{
				BitArray fieldGbit = new BitArray(4);
				for (int j = 0; j < fieldGbit.Length; j++) 
				{
					// The first bit read becomes the most significant of the four, so bits 1,0,1,1
					// give 11.
					fieldGbit.Set(3-j, bitArray[bitCounter]);
					bitCounter++;
				}

				byte[] bitToByteConvert = new byte[1];
				fieldGbit.CopyTo(bitToByteConvert, 0);
				int gAsInt = bitToByteConvert[0];
				// Shifts 0 to 15 onto 'E' through 'T'; 11 becomes 'P'.
				gAsInt = gAsInt + 69;
				kValue[i] = Convert.ToChar(gAsInt);
			}
			return kValue;
		}

		/// <summary>
		/// convert field values from one line character input
		/// </summary>
		private void DecompileKeyStringValue(string value)
		{
			char[] tempCharArray = value.ToCharArray();
			// Strings of 27 characters or fewer are not parsed at all: fields stay null and
			// IsValid stays false.
			if (tempCharArray.Length > 27) 
			{
				//remove -'s and spaces -
				char[] formattedArray = new char[28];
				//remove the hyphens and spaces in array -
				int j = 0;
				int i;
				for (i = 0; i < tempCharArray.Length; i++) 
				{
					// Drops hyphens and spaces and keeps at most 28 other characters; any beyond
					// that are ignored.
					if (tempCharArray[i].CompareTo('-') != 0 && tempCharArray[i].CompareTo(' ') != 0 && j < 28) 
					{
						formattedArray[j] = tempCharArray[i];
						j++;
					}
				}
				// Fewer than 28 key characters cannot hold all fields; the raw text is kept for
				// KeyValue.
				if (j != 28) 
				{
					mKeyValue = value.ToCharArray();
					this.mIsValid = false;
					return;
				}

				// Slices follow the layout: 1 platform, 3 count, 4 IDs, 2 versions, 6 date, 4
				// random, 8 check.
				char[] fieldA = {formattedArray[0]};
				char[] fieldB = {formattedArray[1],formattedArray[2],formattedArray[3]};
				char[] fieldC = {formattedArray[4],formattedArray[5],formattedArray[6],formattedArray[7]};
				char[] fieldD = {formattedArray[8],formattedArray[9]};
				char[] fieldE = {formattedArray[10],formattedArray[11],formattedArray[12],formattedArray[13],formattedArray[14],formattedArray[15]};
				char[] fieldF = {formattedArray[16],formattedArray[17],formattedArray[18],formattedArray[19]};
				char[] fieldG = {formattedArray[20],formattedArray[21],formattedArray[22],formattedArray[23],formattedArray[24],formattedArray[25],formattedArray[26],formattedArray[27]};
				
				mFieldA = fieldA;
				mFieldB = fieldB;
				mFieldC = fieldC;
				mFieldD = fieldD;
				mFieldD = fieldD;
				mFieldE = fieldE;
				mFieldF = fieldF;
				mFieldG = fieldG;

				UpdateKeyValues();

				Validate();
			}
		}

		/// <summary>
		/// validate the license key
		/// </summary>
		private void Validate()
		{
			// Starts false so a key with no fields at all reports invalid.
			this.mIsValid = false;//assume the worst

			if (mFieldA != null || mFieldB != null || mFieldC != null || mFieldD != null || mFieldE != null || mFieldF != null || mFieldG != null)
			{
				// Saves the given check field and clears G so ConstructFieldG rebuilds it from
				// fields A to F; the saved copy is put back afterwards, so a parsed key keeps the
				// check text it was given.
				char[] temp = mFieldG;
				mFieldG = null;
				ConstructFieldG();
				this.mIsValid = true;//regenerate the license field and see if it matches
				// Compares all 8 characters, stopping at the first mismatch.
				for (int i = 0; this.mIsValid && i < mFieldG.Length; i++)
				{
					this.mIsValid = temp[i] == mFieldG[i];
				}
				mFieldG = temp;
				// A temporary key (platform 5 to 9) must also not have passed its expiration date.
				if (this.mIsValid && this.mIsTemporary)
				{
					this.mIsValid = !this.IsExpired;
				}
			}
			
		}

		public bool IsExpired
		{
			get 
			{
				// Counts as expired from the expiration moment itself onward.
				return System.DateTime.Now >= ExpirationDate;
			}
		}
 
		#endregion
	}
}
