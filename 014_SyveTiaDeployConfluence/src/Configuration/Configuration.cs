/*
 * Holds the six connection settings and stores them as newline-separated text encrypted with
 * DPAPI. Save writes the text form from ToString, and Load decrypts a file and parses it back
 * through FromString, so both must keep the same line order. Static validators check single fields
 * and return a message for the user. ConfigurationUpdate pairs an original configuration with an
 * optional replacement that ConfigureAction reads after its form closes.
 */
using System;
using System.IO;
using System.Text;

using com.obviex;

using SyveTia.Deploy.Confluence.Log;
using SyveTia.Deploy.Confluence.Properties;

namespace SyveTia.Deploy.Confluence.Configuration
{
   public class Configuration
   {
      /// <summary>
      /// Passed to Encrypt in Save and to Decrypt in Load, so both sides use the same value.
      /// </summary>
      private static readonly string SYVETIA_SALT = "SyveTia.Deploy.Confluence";

      /// <summary>
      /// Returns null instead of throwing when the file is missing, locked, fails to decrypt or
      /// fails to parse. Every message in the exception chain goes to stderr and the log.
      /// </summary>
      public static Configuration Load(string path)
      {
          Configuration ret = null;

          try
          {
              // use Decryption
              using (FileStream configFile = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1024))
              {
                  using (TextReader reader = new StreamReader(configFile))
                  {

                    string rawContents = reader.ReadToEnd();
                    reader.Close();
                    
                    string additionalEntropy;

                    // The decrypted plain text goes straight into the parsing constructor. A bad
                    // boolean line throws there and ends up in the catch below.
                    ret = new Configuration(DPAPI.Decrypt(rawContents, SYVETIA_SALT, out additionalEntropy));

                  }
              }
          }
          catch (Exception ex)
          {
            for (Exception currEx = ex; currEx != null; currEx = currEx.InnerException)
            {
              Console.Error.WriteLine(currEx.Message);
              Logger.Error(currEx.Message);
            }
          }

          return ret;
      }

      /// <summary>
      /// Returns false on any failure, including a null configuration, which fails at ToString and
      /// is caught.
      /// </summary>
      public static bool Save(Configuration configuration, string path)
      {
         bool success = false;

         try
         {
          string serializedConfiguration = configuration.ToString();

          string encryptedConfiguration = DPAPI.Encrypt(DPAPI.KeyType.UserKey, serializedConfiguration, SYVETIA_SALT);

            // FileMode.Create replaces any existing file at path.
            using (FileStream configFile = new FileStream(path, FileMode.Create))
            {
                using (TextWriter writer = new StreamWriter(configFile))
                {
                    writer.Write(encryptedConfiguration);
                    writer.Close();
                }
            }

            success = true;
         }
         catch (Exception ex)
         {
            for (Exception currEx = ex; currEx != null; currEx = currEx.InnerException)
            {
               Console.Error.WriteLine(currEx.Message);
               Logger.Error(currEx.Message);
            }
         }

         return success;
      }

      public static bool ValidateWikiLocation(string wikiLocation, out string validationMessage)
      {
         bool ret;

         if (wikiLocation.Length > 0)
         {
            try
            {
               Uri parsedWikiLocation = new Uri(wikiLocation);
               if (parsedWikiLocation.Scheme == Uri.UriSchemeHttp)
               {
                  ret = true;
                  validationMessage = string.Empty;
               }
               else if (parsedWikiLocation.Scheme == Uri.UriSchemeHttps)
               {
                  ret = true;
                  validationMessage = string.Empty;
               }
               else
               {
                  ret = false;
                  validationMessage = Resources.WikiLocation_InvalidScheme;
               }
            }
            catch (UriFormatException ex)
            {
               ret = false;
               validationMessage = ex.Message;
            }
         }
         else
         {
            ret = false;
            validationMessage = Resources.WikiLocation_Empty;
         }

         return ret;
      }

      /// <summary>
      /// An empty key is valid. Otherwise the key is resolved as a relative path against a fixed
      /// base, and the resolved path must decode back to exactly the same text. For example, "DOC"
      /// becomes "/DOC" and is accepted, and "a b" becomes "/a%20b", which unescapes to "a b" and
      /// is accepted. "x?y" gets a query and is rejected, and "a/../b" collapses to "/b" and is
      /// rejected.
      /// </summary>
      public static bool ValidateSpaceKey(string spaceKey, out string validationMessage)
      {
         bool ret;

         // We accept if it's empty, we will get a list of spaces if its
         // empty and we can print that out.
         if (spaceKey.Length == 0)
         {
             ret = true;
             validationMessage = string.Empty;
         }
         else
         {
             try
             {
                 Uri baseURI = new Uri(@"http://wiki.example/");

                 Uri parsedSpaceKey = new Uri(baseURI, spaceKey);

                 if ((parsedSpaceKey.PathAndQuery.Length > 0) && (parsedSpaceKey.Query.Length == 0))
                 {

                     if (string.Compare(Uri.UnescapeDataString(parsedSpaceKey.PathAndQuery.Substring(1)), spaceKey, StringComparison.Ordinal) == 0)
                     {

                        ret = true;
                        validationMessage = string.Empty;

                     }
                     else
                     {

                        ret = false;
                        validationMessage = Resources.SpaceKey_InvalidPath;

                     }
                  }
                  else
                  {
                     ret = false;
                     validationMessage = Resources.SpaceKey_InvalidPath;
                  }
                 
             }
             catch (UriFormatException ex)
             {
                 ret = false;
                 validationMessage = ex.Message;
             }
         }

         return ret;
      }

      public static bool ValidateParentPage(string parentPage, out string validationMessage)
      {
         bool ret;

         // filter alerted characters
         char[] alertedChars = new char[] { ':', '@', '/', '\\', '|', '^', '#', ';', '[', ']', '{', '}', '<', '>' };
         // Split returns more than one piece as soon as any listed character appears, so
         // "Home/Docs" is rejected. An empty name gives one piece, passes the prefix checks and is
         // valid.
         if (parentPage.Split(alertedChars).Length > 1)
         {
            ret = false;
            validationMessage = string.Format(Resources.DisallowedCharacters, parentPage);
         }
         else if (parentPage.StartsWith("$") ||
            parentPage.StartsWith("..") ||
            parentPage.StartsWith("~"))
         {
            ret = false;
            validationMessage = string.Format(Resources.DisallowedCharacters, parentPage);
         }
         else
         {
            ret = true;
            validationMessage = string.Empty;
         }

         return ret;
      }

      /// <summary>
      /// The name is checked only when name-and-password login is on; otherwise any value,
      /// including empty, passes.
      /// </summary>
      public static bool ValidateUserName(bool useNameAndPassword, string userName, out string validationMessage)
      {
         bool ret;

         if (useNameAndPassword)
         {
            if (userName.Length > 0)
            {
               ret = true;
               validationMessage = string.Empty;
            }
            else
            {
               ret = false;
               validationMessage = Resources.UserName_Empty;
            }
         }
         else
         {
            ret = true;
            validationMessage = string.Empty;
         }

         return ret;
      }

      /// <summary>
      /// Same rule as ValidateUserName, applied to the password.
      /// </summary>
      public static bool ValidateUserPassword(bool useNameAndPassword, string userPassword, out string validationMessage)
      {
         bool ret;

         if (useNameAndPassword)
         {
            if (userPassword.Length > 0)
            {
               ret = true;
               validationMessage = string.Empty;
            }
            else
            {
               ret = false;
               validationMessage = Resources.UserPassword_Empty;
            }
         }
         else
         {
            ret = true;
            validationMessage = string.Empty;
         }

         return ret;
      }

      /// <summary>
      /// All strings start empty rather than null, so validators and ToString work on a new
      /// instance.
      /// </summary>
      public Configuration()
      {
         this.mWikiLocation = string.Empty;
         this.mSpaceKey = string.Empty;
         this.mParentPage = string.Empty;
         this.mUseNameAndPassword = false;
         this.mUserName = string.Empty;
         this.mUserPassword = string.Empty;
      }

      /// <summary>
      /// The parameter order differs from the serialized line order in ToString, so the two must
      /// not be confused.
      /// </summary>
      public Configuration(string wikiLocation, string spaceKey, string parentPage, bool useNameAndPassword, string userName, string userPassword)
      {
         this.mWikiLocation = wikiLocation;
         this.mSpaceKey = spaceKey;
         this.mParentPage = parentPage;
         this.mUseNameAndPassword = useNameAndPassword;
         this.mUserName = userName;
         this.mUserPassword = userPassword;
      }

      public Configuration(string serializedConfiguration)
      {
         FromString(serializedConfiguration);
      }

      public string WikiLocation { get { return mWikiLocation; } }
      public string SpaceKey { get { return mSpaceKey; } }
      public string ParentPage { get { return mParentPage; } }
      public bool UseNameAndPassword { get { return mUseNameAndPassword; } }
      public string UserName { get { return mUserName; } }
      public string UserPassword { get { return mUserPassword; } }

      /// <summary>
      /// Writes one value per line in this order: location, space key, flag, user name, password,
      /// parent page. FromString reads back in the same order. The flag is written as "True" or
      /// "False".
      /// </summary>
      public override string ToString()
      {
         StringBuilder buf = new StringBuilder();
         buf.AppendLine(mWikiLocation);
         buf.AppendLine(mSpaceKey);
         buf.AppendLine(mUseNameAndPassword.ToString());
         buf.AppendLine(mUserName);
         buf.AppendLine(mUserPassword);
         buf.AppendLine(mParentPage);

         return buf.ToString();
      }

      private void FromString(string serializedConfiguration)
      {
         using (StringReader reader = new StringReader(serializedConfiguration))
         {
            this.mWikiLocation = reader.ReadLine();
            this.mSpaceKey = reader.ReadLine();
            string useNameAndPasswordAsString = reader.ReadLine();
            // Convert.ToBoolean accepts "True"/"False" in any case and maps a missing line (null)
            // to false. Other text throws a FormatException, which Load catches.
            this.mUseNameAndPassword = Convert.ToBoolean(useNameAndPasswordAsString);
            this.mUserName = reader.ReadLine();
            this.mUserPassword = reader.ReadLine();

			// The parent page is the last line, so text holding only the first five lines reads
			// null here, which becomes an empty string.
			try
			{
				// only in PPx2
				this.mParentPage = reader.ReadLine() ?? string.Empty;
			}
			catch
			{
				this.mParentPage = string.Empty;
			}
         }
      }

      private string mWikiLocation;
      private string mSpaceKey;
      private string mParentPage;
      private bool mUseNameAndPassword;
      private string mUserName;
      private string mUserPassword;
   }

   /// <summary>
   /// A null Update means no replacement was produced. ConfigureAction.Execute treats any non-null
   /// value as the edited result.
   /// </summary>
   public class ConfigurationUpdate
   {
      public ConfigurationUpdate(Configuration original)
      {
         this.mOriginal = original;
         this.mUpdate = null;
      }

      public Configuration Original { get { return mOriginal; } }
      public Configuration Update { get { return mUpdate; } set { this.mUpdate = value; } }

      private Configuration mOriginal;
      private Configuration mUpdate;
   }
}
