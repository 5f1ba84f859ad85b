// Stand-in for the CookComputing XML-RPC client library, which can't be had: only the members the
// wiki deploy tools call (a generated proxy per interface, structs, faults and system.multicall),
// speaking the XML-RPC wire format (methodCall / methodResponse) over HTTP POST.
// XmlRpcSerializer also serves the stand-in wiki servers under stubs/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
  /// <summary>Marks an interface method as an XML-RPC call; without a name the method's own name is sent.</summary>
  [AttributeUsage(AttributeTargets.Method)]
  public class XmlRpcMethodAttribute : Attribute
  {
    public XmlRpcMethodAttribute()
    {
    }

    public XmlRpcMethodAttribute(string method)
    {
      Method = method;
    }

    public string Method { get; set; }
  }

  /// <summary>An XML-RPC struct: member name to value; a missing member reads as null.</summary>
  public class XmlRpcStruct : Hashtable
  {
  }

  /// <summary>The endpoint a generated proxy sends its calls to.</summary>
  public interface IXmlRpcProxy
  {
    string Url { get; set; }
  }

  /// <summary>Thrown when the server answers with a fault.</summary>
  public class XmlRpcFaultException : Exception
  {
    public XmlRpcFaultException(int faultCode, string faultString)
      : base(String.Format("Server returned a fault exception: [{0}] {1}", faultCode, faultString))
    {
      FaultCode = faultCode;
      FaultString = faultString;
    }

    public int FaultCode { get; private set; }
    public string FaultString { get; private set; }
  }

  /// <summary>One call of a system.multicall batch; the result is typed by the return type of
  /// the method of that name on clientObj.</summary>
  public class CallEntry
  {
    public CallEntry(object clientObj, string methodName, params object[] args)
    {
      ClientObj = clientObj;
      MethodName = methodName;
      Args = args ?? new object[0];
    }

    public object ClientObj { get; private set; }
    public string MethodName { get; private set; }
    public object[] Args { get; private set; }
  }

  /// <summary>Base of every generated proxy: sends calls to Url.</summary>
  public class XmlRpcClientProtocol : IXmlRpcProxy
  {
    public virtual string Url { get; set; }

    /// <summary>Calls the method named by the method's XmlRpcMethod attribute (or its own name).</summary>
    public object Invoke(MethodInfo mi, object[] args)
    {
      XmlRpcMethodAttribute attribute = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(mi, typeof(XmlRpcMethodAttribute));
      string methodName = (attribute != null && !String.IsNullOrEmpty(attribute.Method)) ? attribute.Method : mi.Name;
      return XmlRpcSerializer.ConvertTo(Call(methodName, args), mi.ReturnType);
    }

    /// <summary>Sends the calls as one system.multicall and returns their results as object[];
    /// the first fault among them is thrown as XmlRpcFaultException.</summary>
    public object InvokeMultiCall(CallEntry[] calls)
    {
      object[] entries = new object[calls.Length];
      for (int i = 0; i < calls.Length; i++)
      {
        XmlRpcStruct entry = new XmlRpcStruct();
        entry["methodName"] = calls[i].MethodName;
        entry["params"] = calls[i].Args;
        entries[i] = entry;
      }

      object[] replies = (object[])Call("system.multicall", new object[] { entries });
      object[] results = new object[calls.Length];
      for (int i = 0; i < calls.Length; i++)
      {
        XmlRpcStruct fault = replies[i] as XmlRpcStruct;
        if (fault != null)
          throw XmlRpcSerializer.ToFaultException(fault);

        Type returnType = calls[i].ClientObj.GetType().GetMethod(calls[i].MethodName).ReturnType;
        results[i] = XmlRpcSerializer.ConvertTo(((object[])replies[i])[0], returnType);
      }
      return results;
    }

    private object Call(string methodName, object[] args)
    {
      byte[] body = XmlRpcSerializer.WriteMethodCall(methodName, args);
      HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
      request.Method = "POST";
      request.ContentType = "text/xml";
      request.ContentLength = body.Length;
      using (Stream stream = request.GetRequestStream())
      {
        stream.Write(body, 0, body.Length);
      }

      using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
      {
        if (response.StatusCode != HttpStatusCode.OK)
          throw new WebException(String.Format("{0} answered {1} {2}", Url, (int)response.StatusCode, response.StatusDescription));
        using (Stream stream = response.GetResponseStream())
        {
          return XmlRpcSerializer.ReadMethodResponse(stream);
        }
      }
    }
  }

  /// <summary>Builds, per interface, a class deriving from XmlRpcClientProtocol whose methods hand
  /// their arguments to Invoke.</summary>
  public class XmlRpcProxyGen
  {
    private static readonly Dictionary<Type, Type> smProxyTypes = new Dictionary<Type, Type>();

    public static T Create<T>()
    {
      Type proxyType;
      lock (smProxyTypes)
      {
        if (!smProxyTypes.TryGetValue(typeof(T), out proxyType))
        {
          proxyType = BuildProxyType(typeof(T));
          smProxyTypes[typeof(T)] = proxyType;
        }
      }
      return (T)Activator.CreateInstance(proxyType);
    }

    private static Type BuildProxyType(Type proxyInterface)
    {
      AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("XmlRpcProxy." + proxyInterface.Name), AssemblyBuilderAccess.Run);
      ModuleBuilder module = assembly.DefineDynamicModule("XmlRpcProxy." + proxyInterface.Name);
      TypeBuilder type = module.DefineType(proxyInterface.FullName + "Proxy", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Class,
        typeof(XmlRpcClientProtocol), new Type[] { proxyInterface });
      type.DefineDefaultConstructor(MethodAttributes.Public);

      MethodInfo invoke = typeof(XmlRpcClientProtocol).GetMethod("Invoke");
      MethodInfo fromHandle = typeof(MethodBase).GetMethod("GetMethodFromHandle", new Type[] { typeof(RuntimeMethodHandle), typeof(RuntimeTypeHandle) });

      List<Type> interfaces = new List<Type>(proxyInterface.GetInterfaces());
      interfaces.Add(proxyInterface);
      foreach (Type declaring in interfaces)
      {
        // Url is served by the base class.
        if (declaring == typeof(IXmlRpcProxy))
          continue;

        foreach (MethodInfo mi in declaring.GetMethods())
        {
          ParameterInfo[] parameters = mi.GetParameters();
          Type[] parameterTypes = Array.ConvertAll(parameters, p => p.ParameterType);
          MethodBuilder method = type.DefineMethod(declaring.FullName + "." + mi.Name,
            MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
            mi.ReturnType, parameterTypes);

          ILGenerator il = method.GetILGenerator();
          il.Emit(OpCodes.Ldarg_0);
          il.Emit(OpCodes.Ldtoken, mi);
          il.Emit(OpCodes.Ldtoken, declaring);
          il.Emit(OpCodes.Call, fromHandle);
          il.Emit(OpCodes.Castclass, typeof(MethodInfo));
          il.Emit(OpCodes.Ldc_I4, parameters.Length);
          il.Emit(OpCodes.Newarr, typeof(object));
          for (int i = 0; i < parameters.Length; i++)
          {
            il.Emit(OpCodes.Dup);
            il.Emit(OpCodes.Ldc_I4, i);
            il.Emit(OpCodes.Ldarg, i + 1);
            if (parameterTypes[i].IsValueType)
              il.Emit(OpCodes.Box, parameterTypes[i]);
            il.Emit(OpCodes.Stelem_Ref);
          }
          il.Emit(OpCodes.Call, invoke);
          if (mi.ReturnType == typeof(void))
            il.Emit(OpCodes.Pop);
          else if (mi.ReturnType.IsValueType)
            il.Emit(OpCodes.Unbox_Any, mi.ReturnType);
          else
            il.Emit(OpCodes.Castclass, mi.ReturnType);
          il.Emit(OpCodes.Ret);

          type.DefineMethodOverride(method, mi);
        }
      }
      return type.CreateType();
    }
  }

  /// <summary>The XML-RPC wire format: methodCall and methodResponse documents and their values.</summary>
  public static class XmlRpcSerializer
  {
    private const string DateTimeFormat = "yyyyMMdd'T'HH':'mm':'ss";

    public static byte[] WriteMethodCall(string methodName, object[] args)
    {
      return WriteDocument(writer =>
      {
        writer.WriteStartElement("methodCall");
        writer.WriteElementString("methodName", methodName);
        writer.WriteStartElement("params");
        foreach (object arg in args)
        {
          writer.WriteStartElement("param");
          WriteValue(writer, arg);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.WriteEndElement();
      });
    }

    public static byte[] WriteMethodResponse(object value)
    {
      return WriteDocument(writer =>
      {
        writer.WriteStartElement("methodResponse");
        writer.WriteStartElement("params");
        writer.WriteStartElement("param");
        WriteValue(writer, value);
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
      });
    }

    public static byte[] WriteFault(object faultCode, string faultString)
    {
      XmlRpcStruct fault = new XmlRpcStruct();
      fault["faultCode"] = faultCode;
      fault["faultString"] = faultString;
      return WriteDocument(writer =>
      {
        writer.WriteStartElement("methodResponse");
        writer.WriteStartElement("fault");
        WriteValue(writer, fault);
        writer.WriteEndElement();
        writer.WriteEndElement();
      });
    }

    /// <summary>Reads a methodCall: its name and its parameter values.</summary>
    public static object[] ReadMethodCall(Stream stream, out string methodName)
    {
      XmlElement root = Load(stream);
      methodName = root["methodName"].InnerText.Trim();
      List<object> args = new List<object>();
      XmlElement parameters = root["params"];
      if (parameters != null)
      {
        foreach (XmlElement param in Elements(parameters, "param"))
          args.Add(ReadValue(param["value"]));
      }
      return args.ToArray();
    }

    /// <summary>Reads a methodResponse: the value, or a fault thrown as XmlRpcFaultException.</summary>
    public static object ReadMethodResponse(Stream stream)
    {
      XmlElement root = Load(stream);
      XmlElement fault = root["fault"];
      if (fault != null)
        throw ToFaultException((XmlRpcStruct)ReadValue(fault["value"]));
      return ReadValue(root["params"]["param"]["value"]);
    }

    public static XmlRpcFaultException ToFaultException(XmlRpcStruct fault)
    {
      // Some servers send a string code; one that is not a number reads as 0.
      object code = fault["faultCode"];
      int faultCode;
      if (code is int)
        faultCode = (int)code;
      else
        Int32.TryParse(Convert.ToString(code, CultureInfo.InvariantCulture), out faultCode);
      return new XmlRpcFaultException(faultCode, Convert.ToString(fault["faultString"], CultureInfo.InvariantCulture));
    }

    /// <summary>Turns a read value into the declared type; object[] becomes a typed array.</summary>
    public static object ConvertTo(object value, Type type)
    {
      if (type == typeof(void))
        return null;
      if (value == null)
        return type.IsValueType ? Activator.CreateInstance(type) : null;
      if (type.IsInstanceOfType(value))
        return value;

      object[] items = value as object[];
      if (type.IsArray && items != null)
      {
        Type elementType = type.GetElementType();
        Array array = Array.CreateInstance(elementType, items.Length);
        for (int i = 0; i < items.Length; i++)
          array.SetValue(ConvertTo(items[i], elementType), i);
        return array;
      }
      // When the read value does not match the declared type, Convert.ChangeType coerces it; for
      // example, an int read for a string return becomes its digits. XML-RPC.NET instead rejects
      // such a response with XmlRpcTypeMismatchException.
      return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private static byte[] WriteDocument(Action<XmlWriter> write)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = new UTF8Encoding(false);
        using (XmlWriter writer = XmlWriter.Create(stream, settings))
        {
          writer.WriteStartDocument();
          write(writer);
          writer.WriteEndDocument();
        }
        return stream.ToArray();
      }
    }

    private static void WriteValue(XmlWriter writer, object value)
    {
      writer.WriteStartElement("value");
      // XML-RPC.NET throws XmlRpcNullParameterException for a null argument unless null mapping is
      // turned on; this stub sends it as an empty string instead.
      if (value == null || value is string)
      {
        // A null string (e.g. a missing token) goes out as an empty string.
        writer.WriteElementString("string", (string)value ?? String.Empty);
      }
      else if (value is int)
      {
        writer.WriteElementString("int", ((int)value).ToString(CultureInfo.InvariantCulture));
      }
      else if (value is bool)
      {
        writer.WriteElementString("boolean", (bool)value ? "1" : "0");
      }
      else if (value is double)
      {
        writer.WriteElementString("double", ((double)value).ToString("R", CultureInfo.InvariantCulture));
      }
      else if (value is DateTime)
      {
        writer.WriteElementString("dateTime.iso8601", ((DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture));
      }
      else if (value is byte[])
      {
        writer.WriteElementString("base64", Convert.ToBase64String((byte[])value));
      }
      else if (value is IDictionary)
      {
        writer.WriteStartElement("struct");
        foreach (DictionaryEntry member in (IDictionary)value)
        {
          writer.WriteStartElement("member");
          writer.WriteElementString("name", Convert.ToString(member.Key, CultureInfo.InvariantCulture));
          WriteValue(writer, member.Value);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
      else if (value is IEnumerable)
      {
        writer.WriteStartElement("array");
        writer.WriteStartElement("data");
        foreach (object item in (IEnumerable)value)
          WriteValue(writer, item);
        writer.WriteEndElement();
        writer.WriteEndElement();
      }
      else
      {
        throw new ArgumentException(String.Format("XML-RPC cannot carry a value of type {0}", value.GetType()));
      }
      writer.WriteEndElement();
    }

    private static object ReadValue(XmlElement valueElement)
    {
      XmlElement typed = null;
      foreach (XmlNode child in valueElement.ChildNodes)
      {
        typed = child as XmlElement;
        if (typed != null)
          break;
      }
      // A value with no type element is a string.
      if (typed == null)
        return valueElement.InnerText;

      string text = typed.InnerText;
      switch (typed.LocalName)
      {
        case "string":
          return text;
        case "int":
        case "i4":
          return Int32.Parse(text.Trim(), CultureInfo.InvariantCulture);
        case "boolean":
          return text.Trim() == "1";
        case "double":
          return Double.Parse(text.Trim(), CultureInfo.InvariantCulture);
        case "dateTime.iso8601":
          return DateTime.ParseExact(text.Trim(), DateTimeFormat, CultureInfo.InvariantCulture);
        case "base64":
          return Convert.FromBase64String(text);
        case "nil":
          return null;
        case "struct":
          XmlRpcStruct result = new XmlRpcStruct();
          foreach (XmlElement member in Elements(typed, "member"))
            result[member["name"].InnerText] = ReadValue(member["value"]);
          return result;
        case "array":
          List<object> items = new List<object>();
          foreach (XmlElement item in Elements(typed["data"], "value"))
            items.Add(ReadValue(item));
          return items.ToArray();
        default:
          throw new FormatException(String.Format("Unknown XML-RPC value type <{0}>", typed.LocalName));
      }
    }

    private static IEnumerable<XmlElement> Elements(XmlElement parent, string name)
    {
      foreach (XmlNode child in parent.ChildNodes)
      {
        XmlElement element = child as XmlElement;
        if (element != null && element.LocalName == name)
          yield return element;
      }
    }

    private static XmlElement Load(Stream stream)
    {
      XmlDocument document = new XmlDocument();
      document.PreserveWhitespace = true;
      document.Load(stream);
      return document.DocumentElement;
    }
  }
}
