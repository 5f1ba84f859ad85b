<?xml version="1.0" encoding="UTF-8"?>
<!--
  document.xsl: preview of one document. Reads the document's WIF (the engine:wif entry of
  $GlobalFiles; layout in wwtransform:common/wif-html.xsl), writes preview.html beside it in the
  preview data folder, linked to preview.css and preview_overrides.css, and returns the page as a
  wwfiles:Files document. Pictures are shown from their files where the adapter left them.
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

 <xsl:template match="/">
  <wwfiles:Files version="1.0">
   <xsl:for-each select="($GlobalFiles/wwfiles:Files/wwfiles:File[@type = 'engine:wif'])[1]">
    <xsl:variable name="VarPagePath" select="wwfilesystem:Combine(wwprojext:GetTargetOutputDirectoryPath(), 'preview.html')" />
    <xsl:variable name="VarPage">
     <html>
      <head>
       <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
       <title><xsl:value-of select="wwfilesystem:GetFileName(wwprojext:GetDocumentPath(@documentID))" /></title>
       <link rel="stylesheet" type="text/css" href="preview.css" />
       <link rel="stylesheet" type="text/css" href="preview_overrides.css" />
      </head>
      <body>
       <xsl:apply-templates select="document(@path)/wwdoc:Document/wwdoc:Content/*" mode="wwhtml" />
      </body>
     </html>
    </xsl:variable>
    <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($VarPage), $VarPagePath, 'utf-8', 'html')" />

    <wwfiles:File path="{$VarPagePath}" displayname="" type="preview:html" checksum="{wwfilesystem:GetChecksum($VarPagePath)}" projectchecksum="" groupID="{@groupID}" documentID="{@documentID}" actionchecksum="" category="" use="" deploy="">
     <wwfiles:Depends path="{@path}" checksum="{wwfilesystem:GetChecksum(@path)}" groupID="{@groupID}" documentID="{@documentID}" />
    </wwfiles:File>
   </xsl:for-each>
  </wwfiles:Files>
 </xsl:template>

</xsl:stylesheet>
