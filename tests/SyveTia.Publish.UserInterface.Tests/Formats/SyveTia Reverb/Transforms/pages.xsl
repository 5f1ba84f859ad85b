<?xml version="1.0" encoding="UTF-8"?>
<!--
  pages.xsl: stage of the Pages pipeline. Writes one HTML page per WIF document the engine hands in
  ($GlobalInput entries of type engine:wif) to <output>/<group>/<document>.html, copies the
  document's pictures beside it to <output>/<group>/images/, and returns the list of what it wrote
  as a wwfiles:Files document; pages and pictures are marked deploy="true".

  WIF elements read (namespace urn:SyveTia-Document-Schema, prefix wwdoc; see
  wwtransform:common/wif-html.xsl for how each becomes HTML):
   wwdoc:Document
    wwdoc:Styles/*/wwdoc:ParagraphStyle|wwdoc:CharacterStyle|wwdoc:TableStyle (@name, wwdoc:Style)
    wwdoc:Content
     wwdoc:Paragraph (@stylename)
      wwdoc:TextRun (@stylename): wwdoc:Text (@value), wwdoc:LineBreak, wwdoc:Link (@url),
                                  wwdoc:Note (wwdoc:Paragraph ...), wwdoc:Frame
     wwdoc:Table (@stylename): wwdoc:TableHead | wwdoc:TableBody | wwdoc:TableFoot / wwdoc:TableRow /
                               wwdoc:TableCell (@columnspan; wwdoc:Paragraph | wwdoc:Table)
     wwdoc:Frame (@id): wwdoc:Facets/wwdoc:Facet[@type='document']/
                        wwdoc:Attribute[@name='source']/@value = the picture's file
    wwdoc:Style/wwdoc:Attribute (@name @value)

  Stage parameter: ParameterExtension, the page file extension (".html").
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:msxsl="urn:schemas-microsoft-com:xslt"
                xmlns:wwdoc="urn:SyveTia-Document-Schema"
                xmlns:wwfiles="urn:SyveTia-Engine-Files-Schema"
                xmlns:wwexsldoc="urn:SyveTia-XSLT-Extension-Document"
                xmlns:wwprojext="urn:SyveTia-XSLT-Extension-Project"
                xmlns:wwfilesystem="urn:SyveTia-XSLT-Extension-FileSystem"
                exclude-result-prefixes="msxsl wwdoc wwexsldoc wwprojext wwfilesystem">

 <xsl:import href="wwtransform:common/wif-html.xsl" />

 <xsl:output method="xml" encoding="UTF-8" indent="yes" />

 <xsl:param name="GlobalInput" />
 <xsl:param name="GlobalPipelineName" />
 <xsl:param name="GlobalProject" />
 <xsl:param name="GlobalFiles" />
 <xsl:param name="ParameterExtension" select="'.html'" />

 <xsl:variable name="GlobalOutputDirectoryPath" select="wwprojext:GetTargetOutputDirectoryPath()" />

 <!-- Pictures are copied to images/<document>_<frame id>.<extension> beside the page. -->
 <xsl:template name="wwhtml-image-src">
  <xsl:param name="ParamFrame" />
  <xsl:value-of select="concat('images/', $ParamFrame/ancestor::wwdoc:Document/@wwhtml-name, '_', $ParamFrame/@id, wwfilesystem:GetExtension($ParamFrame/wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']/@value))" />
 </xsl:template>

 <xsl:template match="/">
  <wwfiles:Files version="1.0">
   <xsl:for-each select="$GlobalInput/wwfiles:Files/wwfiles:File[@type = 'engine:wif']">
    <xsl:variable name="VarWifPath" select="@path" />
    <xsl:variable name="VarGroupID" select="@groupID" />
    <xsl:variable name="VarDocumentID" select="@documentID" />
    <xsl:variable name="VarName" select="wwfilesystem:MakeValidFileName(wwfilesystem:GetFileNameWithoutExtension($VarWifPath))" />
    <xsl:variable name="VarGroupDirectoryPath" select="wwfilesystem:Combine($GlobalOutputDirectoryPath, wwfilesystem:MakeValidFileName(wwprojext:GetGroupName($VarGroupID)))" />
    <xsl:variable name="VarPagePath" select="wwfilesystem:Combine($VarGroupDirectoryPath, concat($VarName, $ParameterExtension))" />
    <xsl:variable name="VarWif" select="document($VarWifPath)" />
    <xsl:variable name="VarTitle" select="wwfilesystem:GetFileName(wwprojext:GetDocumentPath($VarDocumentID))" />

    <!-- The page -->
    <xsl:variable name="VarPage">
     <html>
      <head>
       <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
       <title><xsl:value-of select="$VarTitle" /></title>
       <!-- Only when there are rules: the page writer leaves an empty style element unclosed. -->
       <xsl:variable name="VarCss">
        <xsl:call-template name="wwhtml-css">
         <xsl:with-param name="ParamDocument" select="$VarWif" />
        </xsl:call-template>
       </xsl:variable>
       <xsl:if test="string-length($VarCss) &gt; 0">
        <style type="text/css">
         <xsl:value-of select="$VarCss" />
        </style>
       </xsl:if>
      </head>
      <body>
       <xsl:for-each select="$VarWif/wwdoc:Document">
        <!-- The page name travels with the document for the picture references. -->
        <xsl:variable name="VarNamedDocument">
         <wwdoc:Document wwhtml-name="{$VarName}">
          <xsl:copy-of select="wwdoc:Styles | wwdoc:Content" />
         </wwdoc:Document>
        </xsl:variable>
        <xsl:apply-templates select="msxsl:node-set($VarNamedDocument)/wwdoc:Document/wwdoc:Content/*" mode="wwhtml" />
       </xsl:for-each>
      </body>
     </html>
    </xsl:variable>
    <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($VarPage), $VarPagePath, 'utf-8', 'html')" />

    <wwfiles:File path="{$VarPagePath}" displayname="{$VarTitle}" type="page" checksum="{wwfilesystem:GetChecksum($VarPagePath)}" projectchecksum="" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" actionchecksum="" category="pages" use="external" deploy="true">
     <wwfiles:Depends path="{$VarWifPath}" checksum="{wwfilesystem:GetChecksum($VarWifPath)}" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" />
    </wwfiles:File>

    <!-- The pictures -->
    <xsl:for-each select="$VarWif//wwdoc:Frame[wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']]">
     <xsl:variable name="VarSourcePath" select="wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']/@value" />
     <xsl:variable name="VarImagePath" select="wwfilesystem:Combine($VarGroupDirectoryPath, 'images', concat($VarName, '_', @id, wwfilesystem:GetExtension($VarSourcePath)))" />
     <xsl:for-each select="wwfilesystem:CopyFile($VarSourcePath, $VarImagePath)/wwfiles:Files/wwfiles:File">
      <wwfiles:File path="{@path}" displayname="" type="image" checksum="{@checksum}" projectchecksum="" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" actionchecksum="" category="images" use="external" deploy="true">
       <wwfiles:Depends path="{$VarWifPath}" checksum="{wwfilesystem:GetChecksum($VarWifPath)}" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" />
      </wwfiles:File>
     </xsl:for-each>
    </xsl:for-each>
   </xsl:for-each>
  </wwfiles:Files>
 </xsl:template>

</xsl:stylesheet>
