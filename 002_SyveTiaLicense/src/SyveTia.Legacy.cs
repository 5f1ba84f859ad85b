/*
 * Encodes and checks the legacy license key, a 27-character string shown as
 * A-BBB-CCC-DD-EEEEEE-FFFF-GGGGGGGG. The generating constructor takes platform, product code,
 * version and a temporary flag, the LicenseCount and ExpirationDate setters rebuild their fields,
 * and GenerateKey fills the digit fields, draws four random characters and derives the
 * eight-character check field from the rest. The string constructors split a supplied key into its
 * seven fields, decode them back into values and call Validate, which recomputes the check field
 * from those values and compares it character by character. The check field comes from a fixed
 * pipeline: pack fields A to F plus a second copy of A into 80 bits, interleave them, XOR with a
 * shifted copy, reduce to 32 bits through a small truth table and print each 4-bit group as a
 * letter. A temporary key also passes only while the current time is before its expiration.
 */
using System;
using System.Text;
using System.Management;
using Microsoft.Win32;
using System.Security;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

using System.ComponentModel;


namespace SyveTia.License
{
    /// <summary>
    /// Licensing configurations.
    /// </summary>
    public sealed class LicensingConfigurations
    {
    }

    #region SyveTiaLicense
    /// <summary>
    /// Holds one legacy key both as values (platform, license count, product code, version,
    /// expiration) and as seven char-array fields; the Construct methods turn values into fields
    /// and the Deconstruct methods turn fields back into values, so either side can be filled
    /// first. mIsValid means something only after Validate has run.
    /// </summary>
    sealed class LegacySyveTiaLicense : ISyveTiaLicense
    {

        /// <summary>
        /// Construct SyveTiaLicense instance from key value.
        /// </summary>
        /// <param name="instance">ISyveTiaLicenseCollection</param>
        /// <param name="keyName">string</param>
        /// <param name="keyValue">string</param>
        public LegacySyveTiaLicense(ISyveTiaLicenseCollection instance, string keyName, string keyValue)
        {
            // Accepts a key read from a license collection; because mInstance is then not a
            // generator, GenerateKey on this object returns null.
            this.mInstance = instance;
            this.mKeyName = keyName;
            // A null keyValue throws NullReferenceException here before any decoding; the raw
            // characters are kept so KeyValue can still return them when the string does not split
            // into 27 key characters.
            this.mKeyValue = keyValue.ToCharArray();
            // Decoding also validates; a string of 26 characters or fewer leaves every field null
            // and mIsValid at its default false.
            this.DecompileKeyStringValue(keyValue);
        }

        /// <summary>
        /// Construct SyveTiaLicense instance from key value.
        /// </summary>
        /// <param name="instance">Instance</param>
        /// <param name="keyName">Key Name</param>
        /// <param name="keyValue">Key Value</param>
        public LegacySyveTiaLicense(ISyveTiaLicenseGenerator instance, string keyName, string keyValue)
        {
            // Same decoding path as the collection constructor, but a generator instance lets
            // GenerateKey run on the decoded values.
            this.mInstance = instance;
            this.mKeyName = keyName;
            this.mKeyValue = keyValue.ToCharArray();
            this.DecompileKeyStringValue(keyValue);
        }

        /// <summary>
        /// Construct SyveTiaLicense instance based on passed-in parameters.
        /// </summary>
        /// <param name="instance">Instance</param>
        /// <param name="platform">Platform</param>
        /// <param name="productCode">Product Code</param>
        /// <param name="majorVersionNumber">Major Version Number</param>
        /// <param name="minorVersionNumber">Minor Version Number</param>
        /// <param name="isTemporary">Is Temporary</param>
        public LegacySyveTiaLicense(ISyveTiaLicenseGenerator instance, Platforms platform, int productCode,
            int majorVersionNumber, int minorVersionNumber, bool isTemporary)
        {
            // No field arrays are built here; they stay null until LicenseCount, ExpirationDate or
            // GenerateKey builds them.
            mInstance = instance;
            mPlatform = (int)platform;
            mProductCode = productCode;
            mMajorVersionNumber = majorVersionNumber;
            mMinorVersionNumber = minorVersionNumber;
            // The key name defaults to the product code in decimal, so product 7 gives "7".
            this.KeyName = productCode.ToString();
            // For a temporary key this stays the expiration unless ExpirationDate is set
            // afterwards; IsExpired compares it with the current time.
            mDate = DateTime.Now;
            mIsTemporary = isTemporary;

            mLicenseCount = 0;
        }

        /// <summary>
        /// [get/set] Key Name
        /// </summary>
        public string KeyName
        {
            get
            {
                return mKeyName;
            }
            set
            {
                mKeyName = value;
            }
        }

        /// <summary>
        /// [read-only] Key Value
        /// </summary>
        public string KeyValue
        {
            get
            {
                // Builds the dashed form as soon as any field exists, so it expects all seven
                // arrays to be set once one of them is.
                if (mFieldA != null || mFieldB != null || mFieldC != null ||
                    mFieldD != null || mFieldE != null || mFieldF != null || mFieldG != null)
                {
                    char[] delimiter = new char[] { '-' };
                    // 27 key characters plus 6 dashes; the offsets below put A at 0, B at 2-4, C
                    // at 6-8, D at 10-11, E at 13-18, F at 20-23 and G at 25-32.
                    char[] ret = new char[33];
                    mFieldA.CopyTo(ret, 0);
                    delimiter.CopyTo(ret, 1);
                    mFieldB.CopyTo(ret, 2);
                    delimiter.CopyTo(ret, 5);
                    mFieldC.CopyTo(ret, 6);
                    delimiter.CopyTo(ret, 9);
                    mFieldD.CopyTo(ret, 10);
                    delimiter.CopyTo(ret, 12);
                    mFieldE.CopyTo(ret, 13);
                    delimiter.CopyTo(ret, 19);
                    mFieldF.CopyTo(ret, 20);
                    delimiter.CopyTo(ret, 24);
                    mFieldG.CopyTo(ret, 25);

                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < ret.Length; i++)
                    {
                        sb.Append(ret[i]);
                    }
                    return (sb.ToString());
                }
                else if (mKeyValue != null)
                {
                    // Used when the string was not split into fields: returns the stored
                    // characters unchanged, dashes included.
                    StringBuilder sb = new StringBuilder();
                    foreach (char ch in mKeyValue)
                    {
                        sb.Append(ch.ToString());
                    }
                    return (sb.ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// [read-only] Is Valid
        /// </summary>
        public bool IsValid
        {
            get
            {
                return mIsValid;
            }
        }

        /// <summary>
        /// [read-only] Platform
        /// </summary>
        public int Platform
        {
            get
            {
                return mPlatform;
            }
        }

        /// <summary>
        /// [read-only] Is Single User
        /// </summary>
        public bool IsSingleUser
        {
            get
            {
                return mIsSingleUser;
            }
        }

        /// <summary>
        /// [read-only] Is Evaluation Key
        /// </summary>
        public bool IsEvaluationKey
        {
            get
            {
                return mIsEvaluationKey;
            }
        }

        /// <summary>
        /// [read-only] Is Exec Allowed
        /// </summary>
        public bool IsExecAllowed
        {
            get
            {
                return mIsExecAllowed;
            }
        }

        /// <summary>
        /// [read-only] Is Unlimited Key
        /// </summary>
        public bool IsUnlimitedKey
        {
            get
            {
                return mIsUnlimitedKey;
            }
        }

        /// <summary>
        /// [get/set] License Count
        /// </summary>
        public int LicenseCount
        {
            get
            {
                return mLicenseCount;
            }
            set
            {
                // Counts outside 0-999 are ignored without error, keeping the previous count and
                // field B; the range matches the three decimal digits of field B.
                if (value >= 0 && value <= 999)
                {
                    mLicenseCount = value;
                    // Rebuilding field B also resets the single-user, evaluation, exec and
                    // unlimited flags from the new count.
                    this.ConstructFieldB();
                }
            }
        }

        /// <summary>
        /// ApplicationID for license validation reporting
        /// </summary>
        public int ApplicationID
        {
            get { return mProductCode; }
        }

        /// <summary>
        /// The PlugIn ID
        /// </summary>
        public int PluginID
        {
            get { return 0; }
        }

        /// <summary>
        /// Application Version Number
        /// </summary>
        public int ApplicationVersionNumber
        {
            // Packs the two single-digit version parts, so major 2 and minor 1 give 21.
            get { return mMajorVersionNumber * 10 + mMinorVersionNumber; }
        }

        /// <summary>
        /// Plugin Version Number
        /// </summary>
        public int PluginVersionNumber
        {
            get { return 0; }
        }

        /// <summary>
        /// [read-only] Is Temporary
        /// </summary>
        public bool IsTemporary
        {
            get
            {
                return mIsTemporary;
            }
        }

        /// <summary>
        /// [get/set] Expiration Date
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                return mDate;
            }
            set
            {
                mDate = value;
                // Field E is re-encoded at once, but only a temporary key stores the date digits;
                // a permanent key encodes six zeros whatever the date.
                this.ConstructFieldE();
            }
        }

        /// <summary>
        /// Target method to generate key.
        /// </summary>
        public string GenerateKey()
        {
            string key = null;
            // Only an object built with a generator produces a key; objects from a license
            // collection get null.
            if (typeof(ISyveTiaLicenseGenerator).IsInstanceOfType(mInstance))
            {
                // A null field B means LicenseCount was never set or decoded, since its setter
                // always builds B.
                if (mFieldB == null)
                {
                    mLicenseCount = 0;
                }
                // A null field E means ExpirationDate was never set, so the date becomes the
                // current time.
                if (mFieldE == null)
                {
                    mDate = DateTime.Now;
                }

                bool valid = false;
                // ConstructFieldG does work only while mFieldG is null, so the first pass builds
                // every field including random field F; later passes reuse the stored check field
                // and field F.
                for (int i = 0; (!valid && i < 10); i++)
                {
                    this.ConstructFieldG();
                    this.Validate();
                    valid = mIsValid;
                }

                // The key is returned whether or not the last Validate succeeded.
                key = this.KeyValue;
            }
            return key;
        }

        /// <summary>
        /// Defines the platform the generated key is valid for.
        /// </summary>
        private void ConstructFieldA()
        {
            mFieldA = new char[1];
            int value = mPlatform;
            // Platform 0-9 becomes the digit '0'-'9' (48 is the code of '0'); larger values give a
            // non-digit that DeconstructFieldA rejects.
            mFieldA[0] = Convert.ToChar(value + 48);
        }

        /// <summary>
        /// Reads the platform the key is valid for.
        /// </summary>
        private void DeconstructFieldA()
        {
            // Anything outside '0'-'9' leaves mPlatform unchanged and clears mIsValid.
            int value = mFieldA[0] - 48;
            if (value >= 0 && value <= 9)
            {
                mPlatform = value;
            }
            else
            {
                mIsValid = false;
            }
        }

        /// <summary>
        /// Encodes the license count.
        /// </summary>
        private void ConstructFieldB()
        {
            mFieldB = new char[3];
            int v1 = 0;
            int v2 = 0;
            int v3 = 0;
            // Example: count 42 gives v3=0, v2=4, v1=2 and field "042"; count 999 gives "999";
            // count 0 or less gives "000".
            if (mLicenseCount > 0)
            {
                v1 = mLicenseCount % 10;
                v2 = mLicenseCount % 100 / 10;
                v3 = mLicenseCount / 100;
            }
            // Each digit passes through a one-character string; the setter keeps the count at 999
            // or below, so v3 is a single digit.
            mFieldB[0] = Convert.ToChar(Convert.ToString(v3));
            mFieldB[1] = Convert.ToChar(Convert.ToString(v2));
            mFieldB[2] = Convert.ToChar(Convert.ToString(v1));

            // set control booleans
            if (mLicenseCount == 0)
                mIsSingleUser = true;
            else
                mIsSingleUser = false;

            // These two flags are the same for every legacy key; only single-user (count 0) and
            // unlimited (count 999) depend on the count.
            mIsEvaluationKey = false;
            mIsExecAllowed = true;
            if (mLicenseCount == 999)
                mIsUnlimitedKey = true;
            else
                mIsUnlimitedKey = false;
        }

        /// <summary>
        /// Decodes the license count.
        /// </summary>
        private void DeconstructFieldB()
        {
            char fieldCH2 = mFieldB[2];
            // CharToInt maps non-digits to 0, so a non-digit character decodes as 0 here rather
            // than clearing mIsValid.
            int value2 = this.CharToInt(fieldCH2);
            char fieldCH1 = mFieldB[1];
            int value1 = this.CharToInt(fieldCH1);
            char fieldCH0 = mFieldB[0];
            int value0 = this.CharToInt(fieldCH0);
            if (value2 >= 0 && value2 <= 9 && value1 >= 0 && value1 <= 9 && value0 >= 0 && value0 <= 9)
            {
                // Digits are most significant first: "042" gives 2 + 4*10 + 0*100 = 42.
                mLicenseCount = value2 + value1 * 10 + value0 * 100;
                // set control booleans
                if (mLicenseCount == 0)
                    mIsSingleUser = true;
                else
                    mIsSingleUser = false;

                mIsEvaluationKey = false;
                mIsExecAllowed = true;
                if (mLicenseCount == 999)
                    mIsUnlimitedKey = true;
                else
                    mIsUnlimitedKey = false;
            }
            else
            {
                mIsValid = false;
            }
        }

        /// <summary>
        /// Encodes the product code.
        /// </summary>
        private void ConstructFieldC()
        {
            mFieldC = new char[3];
            int v1 = 0;
            int v2 = 0;
            int v3 = 0;
            // Product codes of 0 or less encode as "000"; a code of 1000 or more makes v3 two
            // digits, and Convert.ToChar then throws FormatException on the two-character string.
            if (mProductCode > 0)
            {
                // Example: product 305 gives v3=3, v2=0, v1=5 and field "305".
                v1 = mProductCode % 10;
                v2 = mProductCode % 100 / 10;
                v3 = mProductCode / 100;
            }
            mFieldC[0] = Convert.ToChar(Convert.ToString(v3));
            mFieldC[1] = Convert.ToChar(Convert.ToString(v2));
            mFieldC[2] = Convert.ToChar(Convert.ToString(v1));
        }

        /// <summary>
        /// Decodes the product code.
        /// </summary>
        private void DeconstructFieldC()
        {
            char fieldCH2 = mFieldC[2];
            int value2 = this.CharToInt(fieldCH2);
            char fieldCH1 = mFieldC[1];
            int value1 = this.CharToInt(fieldCH1);
            char fieldCH0 = mFieldC[0];
            int value0 = this.CharToInt(fieldCH0);
            if (value2 >= 0 && value2 <= 9 && value1 >= 0 && value1 <= 9 && value0 >= 0 && value0 <= 9)
            {
                mProductCode = value2 + value1 * 10 + value0 * 100;
            }
            else
            {
                mIsValid = false;
            }
        }

        /// <summary>
        /// Encodes the version number.
        /// </summary>
        private void ConstructFieldD()
        {

            mFieldD = new char[2];
            // Each version part must be 0-9 to become a digit; DeconstructFieldD reads non-digits
            // back as 0 without touching mIsValid.
            mFieldD[0] = (char)(mMajorVersionNumber + 48);
            mFieldD[1] = (char)(mMinorVersionNumber + 48);
        }

        /// <summary>
        /// Decodes the version number.
        /// </summary>
        private void DeconstructFieldD()
        {
            mMajorVersionNumber = this.CharToInt(mFieldD[0]);
            mMinorVersionNumber = this.CharToInt(mFieldD[1]);
        }

        /// <summary>
        /// Encodes the expiration date.
        /// </summary>
        private void ConstructFieldE()
        {
            mFieldE = new char[6];
            // Only temporary keys carry a date, as MMDDYY: two-digit month, two-digit day and the
            // last two digits of the year.
            if (mIsTemporary)
            {
                int month = mDate.Month;
                int day = mDate.Day;
                int year = mDate.Year;
                // Example: month 3 and day 7 give "0307", followed by the year's last two digits.
                mFieldE[0] = Convert.ToChar(Convert.ToString(month / 10));
                mFieldE[1] = Convert.ToChar(Convert.ToString(month % 10));
                mFieldE[2] = Convert.ToChar(Convert.ToString(day / 10));
                mFieldE[3] = Convert.ToChar(Convert.ToString(day % 10));
                mFieldE[4] = Convert.ToChar(Convert.ToString((year % 100) / 10));
                mFieldE[5] = Convert.ToChar(Convert.ToString(year % 10));
            }
            else
            {
                mFieldE[0] = '0';
                mFieldE[1] = '0';
                mFieldE[2] = '0';
                mFieldE[3] = '0';
                mFieldE[4] = '0';
                mFieldE[5] = '0';
            }
        }

        /// <summary>
        /// Decodes the expiration date.
        /// </summary>
        private void DeconstructFieldE()
        {
            int v1 = this.CharToInt(mFieldE[0]);
            int v2 = this.CharToInt(mFieldE[1]);
            int month = (v1 * 10) + v2;
            v1 = this.CharToInt(mFieldE[2]);
            v2 = this.CharToInt(mFieldE[3]);
            int day = (v1 * 10) + v2;
            v1 = this.CharToInt(mFieldE[4]);
            v2 = this.CharToInt(mFieldE[5]);
            int year = (v1 * 10) + v2;

            // Month 1-12 and day 1-31 pass; a permanent key's "000000" fails on month 0, leaves
            // mDate and mIsTemporary untouched and clears mIsValid, which Validate resets right
            // after. A day too large for its month, such as 31 with month 2, makes the DateTime
            // constructor throw ArgumentOutOfRangeException.
            if (month >= 1 && month <= 12 && day >= 1 && day <= 31 && (year >= 0 && year <= 9999))
            {
                // two-digit year
                if (year > 90)
                    year = (1900 + year);
                else
                    year = (2000 + year);

                if (month == 0 && day == 0)
                {
                    mDate = DateTime.Now;
                    mIsTemporary = false;
                }
                else
                {
                    // The date is set to 23:59:59, so the key counts as unexpired until that time
                    // on the encoded day.
                    mDate = new DateTime(year, month, day, 23, 59, 59, 0);
                    mIsTemporary = true;
                }
            }
            else
            {
                mIsValid = false;
            }
        }

        /// <summary>
        /// Generates the random field.
        /// </summary>
        private void ConstructFieldF()
        {
            // Field F is drawn once and then kept; a decoded key already holds its own four
            // characters here, so Validate rebuilds the check field from them instead of from new
            // random ones.
            if (mFieldF == null)
            {
                mFieldF = GenerateRandom(4);
            }
        }

        /// <summary>
        /// Computes the check field from the other fields.
        /// </summary>
        private void ConstructFieldG()
        {
            if (mFieldG == null)
            {
                // All other fields are rebuilt from the current values first, so the check field
                // reflects those values rather than any decoded arrays; a non-null mFieldG skips
                // everything, which is why Validate nulls it first.
                this.ConstructFieldA();
                this.ConstructFieldB();
                this.ConstructFieldC();
                this.ConstructFieldD();
                this.ConstructFieldE();
                this.ConstructFieldF();

                int fieldAcount = mFieldA.Length;
                int fieldBcount = mFieldB.Length;
                int fieldCcount = mFieldC.Length;
                int fieldDcount = mFieldD.Length;
                int fieldEcount = mFieldE.Length;
                int fieldFcount = mFieldF.Length;

                // build one major array to aid in constructing hash.
                // fieldA will aid in a 'round robin' blend;
                int arrayOfMajorArrayCount = fieldAcount + fieldBcount + fieldCcount + fieldDcount + fieldEcount + fieldFcount + fieldAcount;
                // 1+3+3+2+6+4+1 = 20 characters at 4 bits each gives the 80 bits BitArrayBlender
                // expects.
                char[] arrayOfMajorArray = new char[arrayOfMajorArrayCount];
                BitArray majorArray = new BitArray(arrayOfMajorArray.Length * 4);

                mFieldA.CopyTo(arrayOfMajorArray, 0);
                mFieldB.CopyTo(arrayOfMajorArray, fieldAcount);
                mFieldC.CopyTo(arrayOfMajorArray, fieldAcount + fieldBcount);
                mFieldD.CopyTo(arrayOfMajorArray, fieldAcount + fieldBcount + fieldCcount);
                mFieldE.CopyTo(arrayOfMajorArray, fieldAcount + fieldBcount + fieldCcount + fieldDcount);
                mFieldF.CopyTo(arrayOfMajorArray, fieldAcount + fieldBcount + fieldCcount + fieldDcount + fieldEcount);
                // this is to make the array wrap-around and meet or exceed 80 bits so bit array does not have to perform a round trip on the 80 bit array.
                mFieldA.CopyTo(arrayOfMajorArray, fieldAcount + fieldBcount + fieldCcount + fieldDcount + fieldEcount + fieldFcount);

                for (int i = 0; i < arrayOfMajorArray.Length; i++)
                {
                    char c = arrayOfMajorArray[i];
                    int v = 0;
                    // Letters 'J'-'Y', the ones GenerateRandom emits, map to 0-15 and digits map
                    // to 0-9; characters between ':' and '@' leave v at 0.
                    if (c > '@')
                    {
                        if (c < '[')
                        {
                            // these seem to be the "letter" values
                            c = (char)(c - 74);
                            v = Convert.ToInt32(c);
                        }
                    }
                    else if (c > '/')
                    {
                        if (c < ':')
                        {
                            v = this.CharToInt(c);
                        }
                    }
                    // Only the low four bits of v are copied, most significant first: v = 6 (0110)
                    // fills bits 4i to 4i+3 with false, true, true, false.
                    BitArray ba = new BitArray(new byte[] { Convert.ToByte(v) });
                    int index = 4 * i;
                    for (int bi = 0; bi < ba.Length; bi++)
                    {
                        if (bi >= 4)
                            break;
                        majorArray.Set(index + (3 - bi), ba[bi]);
                    }
                }

                // we have our workload

                BitArray randomizedBitArray = this.BitArrayBlender(majorArray); // blend the bit array
                randomizedBitArray = this.BitArrayBitSwap(randomizedBitArray, 23);  // shift and combine
                randomizedBitArray = this.BitArrayBitFlip(randomizedBitArray); // reduce through the truth matrix
                mFieldG = this.BitArrayScramble(randomizedBitArray);   // turns the key back to  readable characters
            }

        }

        /// <summary>
        /// Reads all values back from the key fields.
        /// </summary>
        private void UpdateKeyValues()
        {
            // Only fields A to E carry values; F stays as decoded for Validate, and G is the check
            // field Validate compares.
            this.DeconstructFieldA();
            this.DeconstructFieldB();
            this.DeconstructFieldC();
            this.DeconstructFieldD();
            this.DeconstructFieldE();
        }

        /// <summary>
        /// Converts a digit character to its value; any other character gives 0.
        /// </summary>
        /// <param name="charValue">The character</param>
        /// <returns>The digit value</returns>
        private int CharToInt(char charValue)
        {
            int value = 0;
            int tryValue = charValue;
            // Digits '0'-'9' (codes 48-57) give 0-9; every other character gives 0, the same as a
            // real '0'.
            if (tryValue >= 48 && tryValue <= 57)
            {
                value = tryValue - 48;
            }

            return (value);
        }

        /// <summary>
        /// Produces lengthOfArray characters from a cryptographic random source, each in 'J'-'Y'.
        /// </summary>
        private char[] GenerateRandom(int lengthOfArray)
        {
            char[] randomResult = new char[lengthOfArray];
            byte[] byteArray = new byte[randomResult.Length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(byteArray);
            }

            for (int i = 0; i < byteArray.Length; i++)
            {
                BitVector32 myBitVector = new BitVector32((int)byteArray[i]);
                // The first mask is bit 0 and each CreateMask(mask) doubles it, so at step b the
                // mask is bit b-1; steps 5 to 31 clear bits 4 to 30 and keep the byte's low four
                // bits.
                int mask = BitVector32.CreateMask();
                for (int bit = 1; bit < 32; bit++)
                {
                    if (bit > 4)
                        myBitVector[mask] = false;
                    mask = BitVector32.CreateMask(mask);
                }
                // Values 0-15 plus 74 give 'J' (74) to 'Y' (89), the range ConstructFieldG decodes
                // back to 0-15.
                randomResult[i] = (char)(myBitVector.Data + 74);
            }
            return (randomResult);
        }

        /// <summary>
        /// A secondary 'hashing' to assist in the generation of a unique 
        /// but reproducible public key for validation.
        /// </summary>
        private BitArray BitArrayBlender(BitArray bitArray)
        {

            // Each pair is a start and an end-exclusive bound in the 80-bit input: A 0-3, B 4-15,
            // C 16-27, D 28-35, E 36-59, F 60-75 and the second copy of A 76-79; the names ending
            // in size hold end positions, not lengths.
            int fieldA0pos = 0;
            int fieldA0size = 4;
            int fieldB0pos = 4;
            int fieldB0size = 16;
            int fieldC0pos = 16;
            int fieldC0size = 28;
            int fieldD0pos = 28;
            int fieldD0size = 36;
            int fieldE0pos = 36;
            int fieldE0size = 60;
            int fieldF0pos = 60;
            int fieldF0size = 76;
            int fieldA1pos = 76;    // these last four just serve to fill the mojo
            int fieldA1size = 80;

            BitArray workbench = new BitArray(80);
            int segmentPointer = 0;
            bool value = false;

            // Each output bit takes the next unread bit of the segment the pointer selects, in
            // order F, A, B, C, second A, D; output bits 0-5 come from input 60, 0, 4, 16, 76 and
            // 28, and bits 6-11 from 61, 1, 5, 17, 77 and 29.
            for (int i0 = 0, lim = workbench.Length; i0 < lim; i0++)
            {
                bool haveValue = false;
                while (!haveValue)
                {
                    switch (segmentPointer)
                    {
                        case 0:
                            if (fieldF0pos < fieldF0size)
                            {
                                value = bitArray[fieldF0pos];
                                haveValue = true;
                                fieldF0pos = fieldF0pos + 1;
                            }
                            break;
                        case 1:
                            if (fieldA0pos < fieldA0size)
                            {
                                value = bitArray[fieldA0pos];
                                haveValue = true;
                                fieldA0pos = fieldA0pos + 1;
                            }
                            break;
                        case 2:
                            if (fieldB0pos < fieldB0size)
                            {
                                value = bitArray[fieldB0pos];
                                haveValue = true;
                                fieldB0pos = fieldB0pos + 1;
                            }
                            break;
                        case 3:
                            if (fieldC0pos < fieldC0size)
                            {
                                value = bitArray[fieldC0pos];
                                haveValue = true;
                                fieldC0pos = fieldC0pos + 1;
                            }
                            break;
                        case 4:
                            if (fieldA1pos < fieldA1size)
                            {
                                value = bitArray[fieldA1pos];
                                haveValue = true;
                                fieldA1pos = fieldA1pos + 1;
                            }
                            break;
                        case 5:
                            if (fieldD0pos < fieldD0size)
                            {
                                value = bitArray[fieldD0pos];
                                haveValue = true;
                                fieldD0pos = fieldD0pos + 1;
                            }
                            break;

                        case 6:
                            if (fieldE0pos < fieldE0size)
                            {
                                value = bitArray[fieldE0pos];
                                haveValue = true;
                                fieldE0pos = fieldE0pos + 1;
                            }
                            break;
                    }
                    // An exhausted segment moves the pointer on; this search wraps only after 6,
                    // and it is the only way to reach segment E. The segments total exactly the 80
                    // output bits, so every search finds a bit.
                    if (haveValue == false)
                    {
                        segmentPointer = segmentPointer + 1;
                        if (segmentPointer > 6)
                        {
                            segmentPointer = 0;
                        }
                    }
                }
                if (value)
                {
                    workbench[i0] = true;
                }
                else
                {
                    workbench[i0] = false;
                }
                segmentPointer = segmentPointer + 1;
                // Wrapping after 5 means a normal step never lands on E; E is read only when the
                // search steps from an exhausted D to 6.
                if (segmentPointer > 5)
                {
                    segmentPointer = 0;
                }

            }
            return (workbench);
        }

        /// <summary>
        /// This takes the sequence of bits and changes their order by bit shifting the array by a specified
        /// index or number of bits.
        /// </summary>
        private BitArray BitArrayBitSwap(BitArray bitArray, int shiftByIndex)
        {
            BitArray left = new BitArray(80);
            BitArray right = new BitArray(80);

            // Shifts larger than the array collapse to half its length; with 80 bits and shift 23
            // the loop is skipped.
            while (shiftByIndex > bitArray.Length)
            {
                shiftByIndex = bitArray.Length / 2;

                if ((shiftByIndex * 2) > bitArray.Length)
                    --shiftByIndex;
            }

            // create the sides
            for (int i0 = 0; i0 < bitArray.Length - shiftByIndex; i0++)
            {
                // Shifted-down copy: left[i] = in[i+23] for i from 0 to 56.
                left[i0] = bitArray[i0 + shiftByIndex];
            }
            // With shift 23, rightBase is 57 and r starts at 22, so right[79] down to right[58]
            // take in[22] down to in[1]; right[57] and below stay false.
            int rightBase = (right.Length - shiftByIndex);
            int r = (right.Length - 1) - rightBase;
            for (int i1 = (right.Length - 1); i1 > rightBase; i1--)
            {
                right[i1] = bitArray[r];
                --r;
            }
            // Or and Xor change the array they are called on and return it, so left and the
            // passed-in array are overwritten; out[0] = in[0] XOR in[23] and out[79] = in[79] XOR
            // in[22].
            return bitArray.Xor(left.Or(right));
        }

        /// <summary>
        /// Maps each 5-bit group of the first 80 bits through a truth matrix to 2 bits
        /// and returns a 32 bit bit array.
        /// </summary>
        private BitArray BitArrayBitFlip(BitArray bitArray)
        {
            // Only the low four bits of each of the 17 entries are used, giving a 68-bit table;
            // indexes reach at most 31 + 1 = 32.
            int[] matrix = new int[] { 1, 12, 10, 14, 8, 1, 15, 8, 0, 2, 11, 1, 8, 12, 12, 13, 13 };
            BitArray truthMatrix = new BitArray(matrix.Length * 4);

            for (int i0 = 0; i0 < matrix.Length; i0++)
            {
                // A BitArray built from an int stores bits least significant first, so entry i
                // supplies table bits 4i to 4i+3 from its bit 0 upward.
                BitArray oldyna = new BitArray(new int[] { matrix[i0] });
                for (int i1 = 0; i1 < 4; i1++)
                {
                    truthMatrix[(i0 * 4) + i1] = oldyna[i1];
                }
            }

            BitArray outcome = new BitArray(32);
            int colCount = 16;  // columns of 2 bits each in the 32 bit result
            int stride = 5;     // bits read per column
            // 16 columns of 5 bits consume exactly the 80 input bits and write 2 bits each, giving
            // 32.
            for (int col = 0; col < colCount; col++)
            {
                int position = col * stride;
                int index = 0;

                // The five bits form an index least significant first: bits 1,0,1,0,0 give 1 + 4 =
                // 5, which reads table bits 5 and 6, bits 1 and 2 of the second entry.
                bool y0 = bitArray[position];
                index = index + Convert.ToInt32(y0);

                y0 = bitArray[position + 1];
                index = index + (Convert.ToInt32(y0) * 2);

                y0 = bitArray[position + 2];
                index = index + (Convert.ToInt32(y0) * 4);

                y0 = bitArray[position + 3];
                index = index + (Convert.ToInt32(y0) * 8);

                y0 = bitArray[position + 4];
                index = index + (Convert.ToInt32(y0) * 16);

                bool left = truthMatrix[index];
                bool right = truthMatrix[index + 1];

                if (left)
                    outcome.Set(col * 2, true);
                else
                    outcome.Set(col * 2, false);

                if (right)
                    outcome.Set((col * 2) + 1, true);
                else
                    outcome.Set((col * 2) + 1, false);
            }
            return outcome;
        }

        /// <summary>
        /// This does the job of interpreting the array of bits into readable characters, four bits per character.
        /// </summary>
        private char[] BitArrayScramble(BitArray bitArray)
        {
            int bitArrayLocation = 0;
            // 32 input bits give 8 characters.
            char[] value = new char[bitArray.Length / 4];

            for (int i = 0; i < value.Length; i++)
            {
                BitArray unscrambled = new BitArray(4);
                for (int j = 0; j < unscrambled.Length; j++)
                {
                    // The first bit of each group becomes the most significant, the same order
                    // ConstructFieldG used to pack nibbles.
                    unscrambled.Set((3 - j), bitArray[bitArrayLocation]);
                    bitArrayLocation = bitArrayLocation + 1;
                }
                byte[] decimalResult = new byte[1];
                unscrambled.CopyTo(decimalResult, 0);
                int decimalOffset = (int)decimalResult[0];
                // Adding 69 maps 0-15 to 'E' through 'T', so a check field is always eight letters
                // in that range.
                decimalOffset = decimalOffset + 69;
                value[i] = Convert.ToChar(decimalOffset);
            }
            return (value);
        }

        /// <summary>
        /// This method decompiles a key string into its fields.
        /// </summary>
        private void DecompileKeyStringValue(string value)
        {
            char[] valueCharArray = value.ToCharArray();

            // if the string is less than the length of a max key don't pass it on...
            if (valueCharArray.Length > 26)
            {
                // Dashes are dropped wherever they appear and only the first 27 other characters
                // are kept, so longer strings are cut off and count never exceeds 27.
                char[] args = new char[27];
                int argsCount = 0;
                int length = valueCharArray.Length;
                int count = 0;
                char ch;
                for (int x = 0; x < length; x++)
                {
                    ch = valueCharArray[x];
                    if (ch.CompareTo('-') != 0)
                    {
                        if (count < 27)
                        {
                            args[count] = ch;
                            count = count + 1;
                        }
                    }
                }
                argsCount = count;
                // this should only work for types of SyveTia keys, so it will set them correctly here if they pass.
                if (argsCount == 27)
                {
                    // Split sizes mirror KeyValue: 1, 3, 3, 2, 6, 4 and 8 characters.
                    mFieldA = new char[] { args[0] };
                    mFieldB = new char[] { args[1], args[2], args[3] };
                    mFieldC = new char[] { args[4], args[5], args[6] };
                    mFieldD = new char[] { args[7], args[8] };
                    mFieldE = new char[] { args[9], args[10], args[11], args[12], args[13], args[14] };
                    mFieldF = new char[] { args[15], args[16], args[17], args[18] };
                    mFieldG = new char[] { args[19], args[20], args[21], args[22], args[23], args[24], args[25], args[26] };

                    // The raw value becomes the 27 bare characters, though KeyValue rebuilds the
                    // dashed form from the fields.
                    mKeyValue = args;

                    // ...and make decisions
                    this.UpdateKeyValues();
                    // Decoding must come first: Validate recomputes the check field from
                    // mPlatform, mLicenseCount and the other values just decoded.
                    this.Validate();

                }
                else
                {
                    // Strings over 26 characters with fewer than 27 non-dash characters are kept
                    // as given and marked invalid.
                    mKeyValue = value.ToCharArray();
                    mIsValid = false;
                }
            }
        }

        /// <summary>
        /// Validate the license
        /// </summary>
        private void Validate()
        {
            // Starting from false also discards any false set by a Deconstruct method during
            // decoding; the result depends only on the check comparison and, for temporary keys,
            // expiry.
            mIsValid = false;
            if (mFieldA != null || mFieldB != null || mFieldC != null ||
                mFieldD != null || mFieldE != null || mFieldF != null || mFieldG != null)
            {
                char[] fieldG = mFieldG;    // keep the current check field
                // Nulling the field lets ConstructFieldG run, which also rebuilds fields A to E
                // from the current values; the saved copy is restored after the comparison so the
                // object keeps the key's own check field.
                mFieldG = null;
                this.ConstructFieldG();     // compute the expected check field
                mIsValid = true;

                // compare the current check field with the expected one
                for (int x = 0; mIsValid && x < mFieldG.Length; x++)
                {
                    // Stops at the first differing character; every path that sets the stored
                    // field gives it 8 characters.
                    mIsValid = fieldG[x] == mFieldG[x];
                }
                mFieldG = fieldG;
                // Permanent keys skip the expiry check.
                if (mIsValid && mIsTemporary)
                {
                    mIsValid = !this.IsExpired;
                }
            }
        }

        /// <summary>
        /// [read-only] Is Expired
        /// </summary>
        public bool IsExpired
        {
            get
            {
                // A key counts as expired from the exact expiration moment onward, in local time.
                return (DateTime.Now >= this.ExpirationDate ? true : false);
            }
        }

        private string mKeyName;
        /// <summary>
        /// Raw key characters, read by KeyValue only when no field array is set.
        /// </summary>
        private char[] mKeyValue;
        /// <summary>
        /// Seven key fields: A platform digit, B license count, C product code, D version, E date,
        /// F random, G check.
        /// </summary>
        private char[] mFieldA;
        private char[] mFieldB;
        private char[] mFieldC;
        private char[] mFieldD;
        private char[] mFieldE;
        private char[] mFieldF;
        private char[] mFieldG;
        private int mPlatform;
        private int mLicenseCount;
        private int mProductCode;
        private int mMajorVersionNumber;
        private int mMinorVersionNumber;
        private DateTime mDate;
        /// <summary>
        /// Written by Validate; false until it has run.
        /// </summary>
        private bool mIsValid;
        private bool mIsTemporary;
        private bool mIsSingleUser;
        private bool mIsEvaluationKey;
        private bool mIsExecAllowed;
        private bool mIsUnlimitedKey;
        /// <summary>
        /// The generator or license collection passed in; only its type is checked, in GenerateKey.
        /// </summary>
        private object mInstance;
    }
    #endregion
}
