using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.Logging;


namespace SyveTia.Tools.FrameMaker
{
  public sealed class FrameDocument : FrameFile
  {
    private static bool sDebugStatus;

    internal FrameDocument( FrameApplication applicationInstance, string fullDocumentPath ) : base( applicationInstance, fullDocumentPath ) { }

    internal FrameDocument( FrameApplication applicationInstance, string workingDocumentPath, string originalFilePath ) : base( applicationInstance, workingDocumentPath, originalFilePath ) { }

    static FrameDocument()
    {
      // Read once per process; every document instance shares this flag for temp-file cleanup and
      // adapter debug output.
      sDebugStatus = FrameUtils.IsAdapterInDebug();
    }

    public bool SaveAsMif( string fileName )
    {
      bool success = false;
      // A zero id means no open document; the save is skipped and false is returned. The name is
      // joined to the document's directory, so the output lands next to the source.
      if( mDocId != 0 )
      {
        success = SaveAsMif( mDocId, Path.Combine( mDirectoryName, fileName ), mEncoding );
      }
      return success;
    }

    public bool SaveAsXml( string fileName )
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = SaveAsXml( mDocId, Path.Combine( mDirectoryName, fileName ), mEncoding );
      }
      return success;
    }

    public bool SaveAsHtml( string fileName )
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = SaveAsHtml( mDocId, Path.Combine( mDirectoryName, fileName ), mEncoding );
      }
      return success;
    }

    public bool SaveAsPostScript( string fileName )
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = SaveAsPostScript( mDocId, Path.Combine( mDirectoryName, fileName ), mEncoding );
      }
      return success;
    }

    /// <summary>
    /// Save the document as an adobe PDF file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="pdfJobSettings">The full path to the pdf job file (can be null or empty to use current settings).</param>
    /// <returns>True if successful.</returns>
    public bool SaveAsPDF( string fileName, string pdfJobSettings)
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = SaveAsPDF( mDocId, Path.Combine( mDirectoryName, fileName ), mEncoding, pdfJobSettings );
      }
      return success;
    }

    /// <summary>
    /// Produces the WIF output in three steps: save a temporary MIF, normalize it, then convert the
    /// normalized MIF through the tool adapter. Returns true only when the adapter save completes
    /// without an exception.
    /// </summary>
    public bool SaveAsWif( IProgress paramProgress, IToolAdapter paramToolAdapter, string fileName )
    {
      bool success = false;
      if( mDocId != 0 )
      {
        //  Checks if the path includes the directory. If not MIF will be generated in Frame using the directory path.
        //  Set with both paths for later FileExists and DeleteFile operations.
        string wifFilePath;
        // A bare file name is resolved against the document's own directory. A name that carries a
        // directory is used as given.
        string dirPath = FileUtil.GetDirectoryName( fileName );
        if( dirPath != string.Empty )
          wifFilePath = fileName;
        else
        {
          wifFilePath = Path.Combine( mDirectoryName, fileName );
          fileName = Path.Combine( mDirectoryName, fileName );
        }

        if( wifFilePath != null )
        {
          string wifFileNoExtension = Path.Combine( mDirectoryName, Path.Combine( FileUtil.GetDirectoryName( wifFilePath ), Path.GetFileNameWithoutExtension( wifFilePath ) ) );

          // Both intermediates sit next to the output and share its base name. For example,
          // "out.wif" in "C:\docs" gives "C:\docs\out.tmif" and "C:\docs\out.nmif". Any existing
          // files with those names are overwritten or removed.
          string tempMif = wifFileNoExtension + ".tmif";
          string normalizedMif = wifFileNoExtension + ".nmif";
          try
          {
            // When tempMif is rooted, the Path.Combine inside SaveAsMif returns it unchanged, so
            // the temporary MIF lands exactly where the finally block looks for it.
            if( SaveAsMif( tempMif ) )
            {
              MifNormalizer.Normalize( tempMif, normalizedMif );
              // The normalized file is loaded back as XML for the adapter, so a failed
              // normalization never reaches the WIF save. Any exception on this path leaves the
              // result false.
              MifXmlDocument xmldoc = new MifXmlDocument( this, normalizedMif, sDebugStatus);
              WifDocumentAdapter adapter = new WifDocumentAdapter( paramToolAdapter, xmldoc, sDebugStatus );
              adapter.Save( paramProgress, fileName );
              success = true;
            }
          }
          catch( Exception e )
          {
            // Walks the whole InnerException chain so the root cause reaches the user log, not
            // just the outer wrapper.
            while( e != null )
            {
              Log.User.Error( e.Message );
              e = e.InnerException;
            }
          }
          finally
          {
            // In adapter debug mode the intermediates are kept on disk so the normalization can be
            // inspected. Otherwise they are deleted even when the save failed.
            if( LongPathIO.FileExists( tempMif ) && sDebugStatus == false )
              LongPathIO.DeleteFile( tempMif );
            if( LongPathIO.FileExists( normalizedMif ) && sDebugStatus == false )
              LongPathIO.DeleteFile( normalizedMif );
          }
        }
        else
          Log.User.Error( mResourceManager.GetString( "MifGenerationError" ) );
      }
      return success;
    }

    /// <summary>
    /// Save an image as separate PostScript file
    /// </summary>
    /// <param name="imageUniqueId">The unique id of the image.</param>
    /// <param name="saveFilePath">The path to save the PostScript as.</param>
    public FrameConnectionResult SaveImageAsPostScript( string imageUniqueId, string saveFilePath )
    {
      FrameConnectionResult result = FrameConnectionResult.Failure;
      // Convert.ToUInt32 returns 0 for null, which yields Failure. A non-numeric or negative id
      // throws instead of returning Failure.
      uint imageId = Convert.ToUInt32( imageUniqueId );
      if( imageId != 0 )
        result = ApiSaveGraphicAsPostScript( (uint)mDocId, imageId, saveFilePath, mEncoding );
      return result;
    }

    /// <summary>
    /// Returns unique id to path for every by-reference image whose path is known.
    /// </summary>
    public Hashtable GetByRefImages()
    {
      Hashtable byRefImageList = new Hashtable();

      System.Collections.ArrayList imageIdsArray = GetByRefImageIds( mDocId, mEncoding );

      foreach( int unique_ID in imageIdsArray )
      {
        string byRefImagePath = GetByRefImagePath( mDocId, unique_ID, mEncoding );
        // Graphics without a referenced path are left out, so the table holds only entries that
        // can be resolved to files.
        if( byRefImagePath != string.Empty && byRefImagePath != null )
          byRefImageList.Add( unique_ID, byRefImagePath );
      }

      return byRefImageList;
    }

    public void SetByRefImagePath( int uniqueId, string path )
    {
      SetByRefImagePath( mDocId, uniqueId, path, Encoding );
    }

    /// <summary>
    /// Maps each graphic's unique id to a "paragraphId_index" location string that is distinct
    /// across the whole document.
    /// </summary>
    public System.Collections.Specialized.StringDictionary GetImagesParagraphLocations()
    {
      System.Collections.Specialized.StringDictionary imageLocationDictionary = new System.Collections.Specialized.StringDictionary();

      System.Collections.ArrayList graphicsIds = ApiGetDocumentGraphicIds( mDocId );
      foreach( uint graphicId in graphicsIds )
      {
        // The suffix restarts at 0 for each graphic; uniqueness comes only from the probe below.
        int index = 0;
        string imageId = ApiGetUniqueId( mDocId, graphicId ).ToString();
        int paragraphId = ApiGetContainingParagaphUniqueId( mDocId, graphicId );
        string imageLocation = paragraphId.ToString() + "_" + index.ToString();
        // Several graphics can sit in one paragraph, so the suffix is raised until the location is
        // unused. For example, two graphics in paragraph 42 give "42_0" and "42_1". Each probe
        // scans every stored value, so cost grows quadratically with the graphic count.
        while( imageLocationDictionary.ContainsValue( imageLocation ) )
        {
          ++index;
          imageLocation = paragraphId.ToString() + "_" + index.ToString();
        }
        // The indexer overwrites, so a repeated unique id keeps only its last location.
        imageLocationDictionary[imageId] = imageLocation;
      }
      return imageLocationDictionary;
    }

    public StyleInfoCollection GetParagraphStyles()
    {
      return ApiGetDocumentParagraphStyles( Id, Encoding );
    }

    /// <summary>
    /// Gets the document's character styles.
    /// </summary>
    /// <returns>A dictionary containing the Frame character styles of the document.
    /// Key is character style name, value is style type.</returns>
    public Hashtable GetCharacterStyles()
    {
      return ApiGetDocumentCharacterStyles( Id, Encoding );
    }

    public Hashtable GetTableStyles()
    {
      return ApiGetDocumentTableStyles( Id, Encoding );
    }

    public ConditionCollection GetConditions()
    {
      return ApiGetDocumentConditions( Id, Encoding );
    }

    public bool SetCondition( Condition condition )
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = ApiSetDocumentCondition( Id, condition );
      }
      return success;
    }

    /// <summary>
    /// Disables the the color for a condition assigned to some text in the document. It doesn't change the condition. It doesn't do anything if the color is not specified.
    /// </summary>
    /// <param name="condition">Condition to look for.</param>
    /// <returns>True if successful, false otherwise.</returns>
    public bool DisableConditionColor( Condition condition )
    {
      return ApiDisableConditionColor( Id, condition );
    }

    /// <summary>
    /// Disables the the style for a condition assigned to some text in the document. It doesn't change the condition or the style. It doesn't do anything if the style is not specified.
    /// </summary>
    /// <param name="condition">Condition to look for.</param>
    /// <returns>True if successful, false otherwise.</returns>
    public bool DisableConditionStyle( Condition condition )
    {
      return ApiDisableConditionStyle( Id, condition );
    }

    public bool GetShowAllConditions()
    {
      return ApiGetDocumentShowAllConditions( (uint)Id );
    }

    public bool SetShowAllConditions( bool state )
    {
      return ApiSetDocumentShowAllConditions( (uint)Id, state );
    }

    public bool GetShowCondIndicators()
    {
      return ApiGetDocumentShowCondIndicators( (uint)Id );
    }
    public bool SetShowCondIndicators( bool state )
    {
      return ApiSetDocumentShowCondIndicators( (uint)Id, state );
    }

    public string GetActiveBooleanConditionExpression()
    {
      return ApiGetActiveDocumentBooleanConditionExpression( Id, Encoding );
    }

    public bool SetActiveBooleanConditionExpression( string expression )
    {
      return ApiSetActiveDocumentBooleanConditionExpression( Id, expression, Encoding );
    }

    public VariableCollection GetUserVariables()
    {
      return ApiGetDocumentUserVariables( Id, Encoding );
    }

    public VariableCollection GetSystemVariables()
    {
      return ApiGetDocumentSystemVariables( Id, Encoding );
    }

    public bool SetVariable( Variable variable )
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = ApiSetDocumentVariable( Id, variable, Encoding );
      }
      return success;
    }

    /// <summary>
    /// Get the Marker Types Hashtable from the key:"marker type" and value="type tags"
    /// </summary>
    /// <returns>Marker Types Hashtable</returns>
    public Hashtable GetMarkerTypes()
    {
      return ApiGetDocumentMarkerTypes( Id, Encoding );
    }

    /// <summary>
    /// Get the Marker Types Hashtable from the object attributes.
    /// </summary>
    /// <returns>Marker Types Hashtable</returns>
    public Hashtable GetMarkerTypesFromObjectAttributes()
    {
      return ApiGetMarkerTypesFromObjectAttributes( Id, Encoding );
    }

    /// <summary>
    /// Gets the document's graphic styles.
    /// </summary>
    /// <returns>A dictionary containing the Frame graphic styles of the document.
    /// Key is graphic style name, value is style type.</returns>
    public Hashtable GetGraphicStyles()
    {
      return ApiGetDocumentGraphicStyles( Id, Encoding );
    }

    internal Hashtable GetGraphicStylesFromObjectAttributes()
    {
      return ApiGetDocumentGraphicStylesFromObjectAttributes( Id, Encoding );
    }

    internal Hashtable GetGraphicStylesFromObjectStylename()
    {
      return ApiGetDocumentGraphicStylesFromObjectStylename( Id, Encoding );
    }

    public Hashtable GetPageStyles()
    {
      return ApiGetDocumentPageStyles( Id, Encoding );
    }

    public void IterateXRefs( string basePath )
    {
      // The cross-reference map file name is derived from basePath, so callers must pass the same
      // base path to find the map later.
      string xrefMapFileName = FrameUtils.GetXRefMapFileName( basePath );
      ApiIterateXRefs( Id, xrefMapFileName, Encoding );
    }

    public XRefCollection GetXRefFormats()
    {
      return ApiGetDocumentXRefFormats( Id, Encoding );
    }

    public bool SetXRefFormat( XRef xRef )
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = ApiSetDocumentXRefFormat( mDocId, xRef, Encoding );
      }
      return success;
    }

    public bool UpdateXRefFormats()
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = ApiUpdateDocumentXRefs( mDocId );
      }
      return success;
    }

    public bool ContainsParagraphId( int id )
    {
      return ApiContainsParagraphId( Id, id );
    }

    /// <summary>
    /// Gets the number of pages in the document
    /// </summary>
    /// <param name="docId">The document id (FrameApplication.OpenFile)</param>
    public int GetPageCount( int docId )
    {
      int count = 0;
      if( docId != 0 )
      {
        count = ApiGetPageCount( docId );
      }
      return count;
    }

    public bool ConvertVariablesToText()
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = ApiConvertVariablesToText( (uint)mDocId, mEncoding );
      }
      return success;
    }

    public bool ConvertTimeBasedVariablesToText()
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = ApiConvertTimeBasedVariablesToText( (uint)mDocId, mEncoding );
      }
      return success;
    }

    public bool ConvertTextInsetsToText()
    {
      bool success = false;
      if( mDocId != 0 )
      {
        success = ApiConvertTextInsetsToText( (uint)mDocId, mEncoding );
      }
      return success;
    }

    public bool SelectParagraph( int paragraphId )
    {
      return ApiSelectParagraph( mDocId, paragraphId );
    }

    public bool SelectTable( int tableId )
    {
      return ApiSelectTable( mDocId, tableId );
    }

    public bool SelectImage( int imageId )
    {
      return ApiSelectImage( mDocId, imageId );
    }

    public void SetPDFBookmarkLevels( Dictionary<string, int> tocStylesToLevels )
    {
      ApiSetPDFBookmarkLevels( mDocId, Encoding, tocStylesToLevels );
    }

    //  Checks if the FrameMaker "Delete Empty Text Columns" option is enabled or not.
    public int GetPageRounding_DeleteEmpty()
    {
      return ApiGetPageRounding_DeleteEmpty();
    }

    //  Gets the FrameMaker "Round Up Text Columns" option value for the current document.
    public int GetPageRounding()
    {
      return ApiGetPageRounding( mDocId );
    }

    //  Sets the FrameMaker "Round Up Text Columns" option value for the current document.
    public void SetPageRounding( int pageRounding )
    {
      ApiSetPageRounding( mDocId, pageRounding );
    }

    //  Set true/false to toggle the Frame "Auto Set Change Bars" option
    public void SetAutoChangeBars( bool state )
    {
      ApiSetAutoChangeBars( (uint)mDocId, state );
    }
  }
}
