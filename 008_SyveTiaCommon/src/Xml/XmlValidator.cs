using System;
using System.Xml.Schema;
using System.Xml;
using SyveTia.Common.Logging;
using SyveTia.Common.Xml;
using System.IO;
using SyveTia.Common;

namespace SyveTia.Common.Xml
{
  /// <summary>
  /// Checks whole documents against the schemas added here. ErrorString and Exception describe the
  /// last failure.
  /// </summary>
  public class XmlValidator
  {
    XmlSchemaSet mXmlSchemaSet = null;

    private string mErrorString = String.Empty;
    /// <summary>
    /// gets the error string
    /// </summary>
    public string ErrorString
    {
      get
      {
        return mErrorString;
      }
    }
    
    bool mValidationSuccess;

    Exception mException = null;
    /// <summary>
    /// gets the exceptioon
    /// </summary>
    public Exception Exception
    {
      get
      {
        return mException;
      }
    }

    ValidationType mValidationType;
    /// <summary>
    /// gets or sets the ValidationType
    /// </summary>
    public ValidationType ValidationType
    {
      get
      {
        return mValidationType;
      }
      set
      {
        mValidationType = value;
      }
    }

    /// <summary>
    /// constructor
    /// </summary>
    public XmlValidator()
    {
      mXmlSchemaSet = new XmlSchemaSet();
      mValidationSuccess = true;
      // With None, reading checks well-formedness only. Set ValidationType before calling
      // Validate, because reader settings are built on each call.
      mValidationType = ValidationType.None;
    }

    /// <summary>
    /// adds schema
    /// </summary>
    /// <param name="xsdNameSpace"></param>
    /// <param name="schemaFile"></param>
    public void AddSchema(string xsdNameSpace, string schemaFile)
    {
      mXmlSchemaSet.Add(xsdNameSpace, schemaFile);
    }

    /// <summary>
    /// adds schema
    /// </summary>
    /// <param name="xsdNameSpace"></param>
    /// <param name="xmlReader"></param>
    public void AddSchema(string xsdNameSpace, XmlReader xmlReader)
    {
      // For label or source ppd schemas, both of which are standard schemas, if the schema is already added, it results in an exception as it can't redefine the schema
      try
      {
        mXmlSchemaSet.Add(xsdNameSpace, xmlReader);
      }
      catch (XmlSchemaException xmlSchemaEx)
      {
        System.Console.WriteLine(xmlSchemaEx.Message);
        // Though we throw an exception, the changes done by the add staement are retained 
        // And the current schema is still available. Hence we suppress this exception
      }
    }

    /// <summary>
    /// start the vaildation on a file
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public bool Validate(string path)
    {
      // A missing file throws instead of returning false.
      if (!LongPathIO.FileExists(path))
      {
        throw new FileNotFoundException("File not found", path);
      }

      using (Stream fs = LongPathIO.OpenRead(path))
      {
        return Validate(fs);
      }
    }
    
    public bool Validate(XmlTextReader reader)
    {
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.DtdProcessing = DtdProcessing.Parse;
      settings.ValidationType = mValidationType;
      // New settings take the schema set on every call, so schemas added after one run apply to
      // the next.
      settings.Schemas.Add(mXmlSchemaSet);
      // With the handler attached, validation errors raise the event instead of throwing.
      settings.ValidationEventHandler += new ValidationEventHandler(XMLValidation_EventHandler);

      using (XmlReader xreader2 = XmlReader.Create(reader, settings))
      {
        return Validate(xreader2);
      }
    }

    public bool Validate(XmlReader reader)
    {
      try
      {
        mErrorString = String.Empty;
        mValidationSuccess = true;

        // and then read through it.
        while (reader.Read() && mValidationSuccess == true)
        {
        }
      }
      catch (XmlException xmlex)
      {
        mValidationSuccess = false;
        mErrorString = xmlex.Message;
        mException = xmlex;
      }
      catch (Exception ex)
      {
        mValidationSuccess = false;
        mErrorString = ex.Message;
        mException = ex;
      }

      return mValidationSuccess;
    }

    /// <summary>
    /// start validation on a stream
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public bool Validate(Stream input)
    {
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.DtdProcessing = DtdProcessing.Parse;
      settings.ValidationType = mValidationType;
      settings.Schemas.Add(mXmlSchemaSet);
      settings.ValidationEventHandler += new ValidationEventHandler(XMLValidation_EventHandler);

      using (XmlReader xreader2 = XmlReader.Create(input, settings))
      {
        return Validate(xreader2);
      }
    }
    
    private void XMLValidation_EventHandler(object sender, ValidationEventArgs e)
    {
      // Clearing the flag ends the read loop in Validate.
      mValidationSuccess = false;
      mErrorString = e.Message;
      mException = e.Exception; 
    } 
  }
}
