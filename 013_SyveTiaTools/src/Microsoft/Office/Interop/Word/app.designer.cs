namespace Microsoft.Office.Interop.Word
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Collections;
	

	#pragma warning disable 108, 1591

	/// <summary>
	///     Add-In Interface
	/// </summary>
	[ComImport, Guid("0002097E-0000-0000-C000-000000000046"), TypeIdentifier]
	[DefaultMember("Name")]
	public interface AddIn
	{
		/// <summary>
		///     Name Property
		/// </summary>
		[DispId(0)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		///     Path Property
		/// </summary>
		[DispId(3)]
		string Path
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		///     Installed Property
		/// </summary>
		[DispId(4)]
		bool Installed
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
			[param: In]
			set;
		}

		/// <summary>
		///     Delete Method
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(101)]
		void Delete();
	}

	/// <summary>
	///     Add-Ins Interface
	/// </summary>
	[ComImport, Guid("0002097F-0000-0000-C000-000000000046"), DefaultMember("Item"), TypeIdentifier]
	public interface AddIns : System.Collections.IEnumerable
	{
		/// <summary>
		///     _NewEnum Property
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();

		/// <summary>
		///     Add Method
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Microsoft.Office.Interop.Word.AddIn Add([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Install);

		/// <summary>
		///     Unload Method
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		void Unload([In] bool RemoveFromList);
	}

	/// <summary>
	///     Documents
	/// </summary>
	[ComImport, Guid("0002096C-0000-0000-C000-000000000046"), DefaultMember("Item"), TypeIdentifier]
	public interface Documents : System.Collections.IEnumerable
	{
		/// <summary>
		///     _NewEnum Property
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();

		/// <summary>
		///     Count Property
		/// </summary>
		[DispId(2)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			get;
		}

		/// <summary>
		///     Open Method
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Microsoft.Office.Interop.Word.Document Open([In, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Revert, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Visible, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
	}

	/// <summary>
	///     Options
	/// </summary>
	[ComImport, Guid("000209B7-0000-0000-C000-000000000046"), TypeIdentifier]
	public interface Options
	{
		/// <summary>
		///     Pagination Property
		/// </summary>
		[DispId(19)]
		bool Pagination
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
			[param: In]
			set;
		}

		/// <summary>
		///     UpdateLinksAtOpen Property
		/// </summary>
		[DispId(23)]
		bool UpdateLinksAtOpen
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
			[param: In]
			set;
		}

		/// <summary>
		///     UpdateFieldsAtPrint Property
		/// </summary>
		[DispId(30)]
		bool UpdateFieldsAtPrint
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
			[param: In]
			set;
		}

		/// <summary>
		///     UpdateLinksAtPrint Property
		/// </summary>
		[DispId(36)]
		bool UpdateLinksAtPrint
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(36)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(36)]
			[param: In]
			set;
		}

		/// <summary>
		///     PrintBackground Property
		/// </summary>
		[DispId(37)]
		bool PrintBackground
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(37)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(37)]
			[param: In]
			set;
		}

		/// <summary>
		///     BackgroundSave Property
		/// </summary>
		[DispId(46)]
		bool BackgroundSave
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(46)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(46)]
			[param: In]
			set;
		}

		/// <summary>
		///     CheckSpellingAsYouType Property
		/// </summary>
		[DispId(276)]
		bool CheckSpellingAsYouType
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(276)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(276)]
			[param: In]
			set;
		}

		/// <summary>
		///     CheckGrammarAsYouType Property
		/// </summary>
		[DispId(277)]
		bool CheckGrammarAsYouType
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(277)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(277)]
			[param: In]
			set;
		}

		/// <summary>
		///     SuggestSpellingCorrections Property
		/// </summary>
		[DispId(283)]
		bool SuggestSpellingCorrections
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(283)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(283)]
			[param: In]
			set;
		}

		/// <summary>
		///     CheckGrammarWithSpelling Property
		/// </summary>
		[DispId(285)]
		bool CheckGrammarWithSpelling
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(285)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(285)]
			[param: In]
			set;
		}
	}

	/// <summary></summary>
	[TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdAlertLevel")]
	public enum WdAlertLevel
	{
		wdAlertsNone = 0,
		wdAlertsMessageBox = -2,
		wdAlertsAll = -1,
	}

	/// <summary></summary>
	[TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdSaveOptions")]
	public enum WdSaveOptions
	{
		wdDoNotSaveChanges = 0,
		wdSaveChanges = -1,
		wdPromptToSaveChanges = -2,
	}

	/// <summary>
	///     Word Application Class Description
	/// </summary>
	[ComImport, Guid("00020970-0000-0000-C000-000000000046"), DefaultMember("Name"), TypeIdentifier]
	public interface _Application
	{
		/// <summary>
		///     Name Property
		/// </summary>
		[DispId(0)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		///     Documents Property
		/// </summary>
		[DispId(6)]
		Microsoft.Office.Interop.Word.Documents Documents
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		///     AddIns Property
		/// </summary>
		[DispId(22)]
		Microsoft.Office.Interop.Word.AddIns AddIns
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		///     Visible Property
		/// </summary>
		[DispId(23)]
		bool Visible
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
			[param: In]
			set;
		}

		/// <summary>
		///     Version Property
		/// </summary>
		[DispId(24)]
		string Version
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(24)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		///     Path Property
		/// </summary>
		[DispId(81)]
		string Path
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(81)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		///     Options Property
		/// </summary>
		[DispId(93)]
		Microsoft.Office.Interop.Word.Options Options
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(93)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		///     DisplayAlerts Property
		/// </summary>
		[DispId(94)]
		WdAlertLevel DisplayAlerts
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(94)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(94)]
			[param: In]
			set;                    
		}

		/// <summary>
		///     Quit Method
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1105)]
		void Quit([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);

		/// <summary>
		///     Activate Method
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(385)]
		void Activate();
	}
}
